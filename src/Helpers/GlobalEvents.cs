/*
 * Handles Return in a TextBox that does not accept returns by passing the key event to that
 * control's MoveNextByTabIndex.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sylania.Helpers
{
  public class GlobalEvents
  {
    public static void Control_KeyDown(object sender, KeyEventArgs e)
    {
      var control = sender as TextBox;
      // A sender that is not a TextBox gives null here, which never equals false, so it is
      // ignored.
      if (e.Key == Key.Return & control?.AcceptsReturn == false)
      {
        var element = sender as Control;
        if (element == null) return;
        element.MoveNextByTabIndex(e);
      }
    }
  }
}
