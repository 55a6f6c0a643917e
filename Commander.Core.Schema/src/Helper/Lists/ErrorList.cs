/*
 * Maps a ushort error code to a LanguageList of texts for that code. AddLanguage merges a text
 * into the code's existing list, or creates the list on first use.
 */
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Lists
{
    public class ErrorList : Dictionary<ushort, LanguageList>
    {
        #region public
        public void AddLanguage(ushort id, byte lng, string value)
        {
            if (this.ContainsKey(id))
            {
                (this[id]).AddLanguage(lng, value);
            }
            else
            {
                // A new LanguageList already holds language 1 with an empty text, and the added
                // language is merged on top.
                var languagelist = new LanguageList();
                languagelist.AddLanguage(lng, value);
                this.Add(id, languagelist);
            }
        }
        #endregion
    }
}
