using System.Collections.ObjectModel;

namespace Model.Entities
{
    /// <summary>
    /// A root of a selection tree, holding its items.
    /// </summary>
    public class RootItemSelectable
    {
        public RootItemSelectable(bool isExpanded, string description)
        {
            IsExpanded = isExpanded;
            Description = description;
        }

        public bool IsExpanded { get; set; }
        public string Description { get; set; }
        public ObservableCollection<ItemSelectable> Items { get; set; } = new ObservableCollection<ItemSelectable>();
    }
}
