/*
 * Item groups equipment details with a list of item strings and a list of tags. ItemTag raises
 * PropertyChanged only when tagname changes, so bindings follow edits to that name but not to id
 * or tagLabel.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalmeDex
{
    public class Item
    {
        public List<string> items { get; set; } = new List<string>();
        public string equipmentName { get; set; }
        public string itemType { get; set; }
        public string areaName { get; set; }
        public List<ItemTag> itemTag { get; set; } = new List<ItemTag>();
    }
    public class ItemTag : INotifyPropertyChanged
    {

        private string _tagname;

        public string id { get; set; }
        public string tagname
        {
            get
            {
                return _tagname;
            }
            set
            {
                // String != compares contents, so assigning an equal string raises no event. The
                // field is updated before the event, so handlers read the new name.
                if (_tagname != value)
                {
                    _tagname = value;
                    OnPropertyChanged(nameof(tagname));
                }
            }
        }

        public string tagLabel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
