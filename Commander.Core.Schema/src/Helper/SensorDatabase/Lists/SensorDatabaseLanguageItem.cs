/*
 * Holds one language's text for a sensor database entry. When Value changes, the item sets
 * Modified, which passes true to its owning SensorDatabaseLanguageList, and then raises a
 * property-changed notification for bindings.
 */
using MvvmCross.ViewModels;

namespace Commander.Core.Schema.Helper.SensorDatabase.Lists
{
    public class SensorDatabaseLanguageItem : MvxNotifyPropertyChanged
    {
        private string _language;
        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Only a different string counts as an edit. Assigning the same text neither marks
                // anything modified nor notifies.
                if (_value != value)
                {
                    _value = value;
                    
                    this.Modified = true;
                    RaisePropertyChanged(() => Value);
                }
            }
        }

        readonly SensorDatabaseLanguageList _list;

        public bool Modified
        {
            set
            {
                if (value && _list != null)
                {
                    _list.Modified = value;
                }
            }
        }

        public SensorDatabaseLanguageItem(string language, string value, SensorDatabaseLanguageList list)
        {
            _language = language;
            // Fields are set directly rather than through the Value setter, so building an item
            // never flags the list as modified.
            _value = value;

            _list = list;
        }
    }
}
