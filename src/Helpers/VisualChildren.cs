/*
 * Collects every descendant of a visual-tree element that is of type T, depth first, so each match
 * comes before its own descendants.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Sylania.Helpers
{
  public class VisualChildren<T> where T : DependencyObject
  {
    public IEnumerable<T> Find(DependencyObject parent)
    {
      List<T> list = new List<T>();
      if (parent != null)
      {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
          DependencyObject child = VisualTreeHelper.GetChild(parent, i);
          if (child != null && child is T)
          {
            list.Add((T)child);
          }
          // Recursion runs into every child, matching or not, so matches nested under other
          // element types are still found.
          foreach (T data in Find(child))
          {
            list.Add(data);
          }
        }
      }
      return list;
    }
  }
}
