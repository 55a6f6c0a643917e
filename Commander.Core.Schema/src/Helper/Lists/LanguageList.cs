/*
 * Maps a language ID to a text. Label resolves a text with a fallback chain so that a caller
 * always gets a string back.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Lists
{
    public class LanguageList : Dictionary<byte, string>
    {
        #region construction, destruction
        public LanguageList() : base()
        {
            // Seeds language 1 with an empty text, so every list starts with that key.
            this.Add(1, "");
        }
        #endregion

        #region public
        /// <summary>
        /// Overwrites the text of an existing ID instead of throwing the way Dictionary.Add would
        /// on a duplicate.
        /// </summary>
        public void AddLanguage(byte id, string value)
        {
            if (this.ContainsKey(id))
            {
                this[id] = value;
            }
            else
            {
                this.Add(id, value);
            }
        }

        /// <summary>
        /// Resolution order: the requested ID's text if it is non-empty, otherwise the first
        /// non-empty text in the dictionary's enumeration order, otherwise "". An empty string
        /// therefore counts as "no translation".
        /// </summary>
        public string Label(byte id)
        {
            if (this.ContainsKey(id))
            {
                var text = this[id];
                if (text != "")
                {
                    return text;
                }
            }
            foreach ( var item in this)
            {
                if (item.Value != "")
                {
                    return item.Value;
                }
            }
            return "";
        }
        #endregion
    }
}
