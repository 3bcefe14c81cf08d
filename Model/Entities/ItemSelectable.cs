using System.Collections.Generic;
using System.ComponentModel;

namespace Model.Entities
{
    /// <summary>
    /// A leaf of a selection tree: a module of the users' permission tree, or a value of the report filters.
    /// </summary>
    public class ItemSelectable : INotifyPropertyChanged
    {
        private bool isSelected;

        public ItemSelectable(string description, bool isSelected, List<ItemSelectable> items = null, int tag = 0)
        {
            Description = description;
            this.isSelected = isSelected;
            Items = items;
            Tag = tag;
        }

        public string Description { get; set; }

        /// <summary>The choices offered for this item.</summary>
        public List<ItemSelectable> Items { get; set; }

        public int Tag { get; private set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
