/*
 * Maps each content placeholder token to a localized description taken from the language manager.
 * The constructor calls Update once, so a new list is filled at once, and later Update calls clear
 * and refill it for another schema. Every device type currently falls into the single default
 * branch.
 */
using System.Collections.Generic;
using Commander.Core.Lng;
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable.Lists
{
    /// <summary>
    /// Messages table Content codes list
    /// </summary>
    public class MessagesTableContentCodesList : Dictionary<string, string>
    {
        public MessagesTableContentCodesList(SchemaObject schema)
        {
            Update(schema);
        }
        public void Update(SchemaObject schema)
        {
            // Clear must come first because Dictionary.Add throws ArgumentException on a duplicate
            // key, so refilling without it would fail on the first token.
            Clear();
            // With only a default case, any DeviceTypeID yields the same eleven entries; a null
            // schema throws here.
            switch (schema.DeviceTypeID)
            {
                default:
                {
                    // Keys are the literal values of MessagesTableContentCodesConstants, written
                    // out again rather than referenced.
                    Add("%sid%", LanguageMng.Instance.GetString("MessagesTableContentCodesStationID"));
                    Add("%sname%", LanguageMng.Instance.GetString("MessagesTableContentCodesStationName"));
                    Add("%cname%", LanguageMng.Instance.GetString("MessagesTableContentCodesChannelName"));
                    Add("%cunit%", LanguageMng.Instance.GetString("MessagesTableContentCodesChannelUnit"));
                    Add("%cval%", LanguageMng.Instance.GetString("MessagesTableContentCodesChannelValue"));
                    Add("%tval%", LanguageMng.Instance.GetString("MessagesTableContentCodesChannelLimit"));
                    Add("%time%", LanguageMng.Instance.GetString("MessagesTableContentCodesMessageTime"));
                    Add("%date%", LanguageMng.Instance.GetString("MessagesTableContentCodesMessageDate"));
                    Add("%wnum%", LanguageMng.Instance.GetString("MessagesTableContentCodesMessageNumber"));
                    Add("%rval%", LanguageMng.Instance.GetString("MessagesTableContentCodesViolationValue"));
                    Add("%cpXX%", LanguageMng.Instance.GetString("MessagesTableContentCodesChannelValuePosition"));
                    break;
                }
            }
        }
    }
}
