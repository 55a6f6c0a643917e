/*
 * Keeps the per-language texts of one sensor database entry as an observable list of
 * SensorDatabaseLanguageItem, starting with one empty entry for each language in LanguageMng.
 * SetValue updates or appends entries, and CopyFrom replays another list through SetValue. Value
 * picks the text for the configured language, falling back to "en". An item edit sets this list's
 * Modified, which passes true on to the owning sensor object.
 */
using System.Collections.ObjectModel;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;

namespace Commander.Core.Schema.Helper.SensorDatabase.Lists
{
    public class SensorDatabaseLanguageList
    {
        readonly ObservableCollection<SensorDatabaseLanguageItem> _list = new ObservableCollection<SensorDatabaseLanguageItem>();
        public ObservableCollection<SensorDatabaseLanguageItem> List { get { return _list; } }

        readonly SensorDatabaseInfoObject _sensor;

        readonly ConfigObject Config = ConfigObject.Instance;
        readonly LanguageMng LngMng = LanguageMng.Instance;

        public SensorDatabaseLanguageList(SensorDatabaseInfoObject sensor)
        {
            _sensor = sensor;

            foreach (var item in LngMng.Languages)
            {
                // Seeding goes through Add, which passes the text to the item constructor, so
                // these empty entries do not mark the sensor modified.
                Add(item.Key, "");
            }
        }

        public void Clear()
        {
            _list.Clear();
        }

        void Add(string language, string value)
        {
            SensorDatabaseLanguageItem item = new SensorDatabaseLanguageItem(language, value, this);
            _list.Add(item);
        }

        bool ContainsLanguage(string language)
        {
            foreach (var item in _list)
            {
                if (item.Language.Equals(language))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns "" both for a missing language and for an empty text, so callers cannot tell the
        /// two apart.
        /// </summary>
        string GetValue(string language)
        {
            if (ContainsLanguage(language))
            {
                foreach (var item in _list)
                {
                    if (item.Language.Equals(language))
                    {
                        return item.Value;
                    }
                }
            }
            return "";
        }

        public string Value
        {
            get
            {
                // Example: with Config.Language "de" and an empty or absent German entry, the
                // English text is returned. If "en" is also absent or empty, the result is "".
                string rtnval = GetValue(Config.Language);
                if (!string.IsNullOrEmpty(rtnval))
                {
                    return rtnval;
                }
                return GetValue("en");
            }
        }


        public void SetValue(string language, string value)
        {
            // Every entry with a matching language is updated. A new entry is appended only when
            // none matches, and appending does not raise Modified.
            if (ContainsLanguage(language))
            {
                foreach (var item in _list)
                {
                    if (item.Language.Equals(language))
                    {
                        item.Value = value;
                    }
                }
            }
            else
            {
                Add(language, value);
            }
        }

        public void CopyFrom(SensorDatabaseLanguageList copyfrom)
        {
            if (copyfrom != null)
            {
                foreach (var item in copyfrom.List)
                {
                    SetValue(item.Language, item.Value);
                }
            }
        }

        public bool Modified
        {
            set
            {
                if (value && _sensor != null)
                {
                    _sensor.Modified = value;
                }
            }
        }

    }
}
