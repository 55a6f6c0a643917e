/*
 * Keeps an observable list of ComboItem entries that share one language setting, with lookup by ID
 * and add-or-update helpers for texts and multipliers. AddLanguage and AddMult both find an entry
 * through ItemOfID and create and append it when the ID is new, so IDs stay unique when entries
 * are added through them. CalcMult turns two IDs given as strings into the ratio of their
 * multipliers and falls back to 1 on any failure.
 */
using System;
using System.Collections.ObjectModel;

namespace Commander.Core.Schema.Helper.Lists
{
    public class ComboItemList : ObservableCollection<ComboItem>
    {
        #region properties
        /// <summary>
        /// The list has no language field of its own: reading takes the first item's LanguageID,
        /// and an empty list reports the default 1.
        /// </summary>
        public byte LanguageID
        {
            get
            {
                if (this.Count > 0)
                {
                    return this[0].LanguageID;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                // Pushes the value into every item, and each item then raises its own Label
                // notification. On an empty list this does nothing, so the getter still returns 1
                // afterwards.
                foreach (ComboItem item in this)
                {
                    item.LanguageID = value;
                }
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Convert.ToInt32 throws on non-numeric text, and the empty catch turns that into null. A
        /// number outside 0–255, such as "300", parses but can never equal a byte ID, so it also
        /// yields null.
        /// </summary>
        public ComboItem ItemOfID(string id)
        {
            try
            {
                if (!string.IsNullOrEmpty(id))
                {
                    var byteId = Convert.ToInt32(id);
                    foreach (var item in this)
                    {
                        if (item.ID == byteId)
                        {
                            return item;
                        }
                    }
                }
            }
            catch {; }
            return null;
        }

        public ComboItem ItemOfID(byte id)
        {
            try
            {
                foreach (var item in this)
                {
                    if (item.ID == id)
                    {
                        return item;
                    }
                }
            }
            catch {; }
            return null;
        }

        /// <summary>
        /// Upsert: a known ID gets its text for language lng replaced or added. An unknown ID
        /// becomes a new item appended at the end.
        /// </summary>
        public void AddLanguage(byte id, byte lng, string value)
        {
            var item = this.ItemOfID(id);
            if (item != null)
            {
                item.LanguageList.AddLanguage(lng, value);
            }
            else
            {
                item = new ComboItem() { ID = id };
                item.LanguageList.AddLanguage(lng, value);
                this.Add(item);
            }
        }

        /// <summary>
        /// Same upsert pattern as AddLanguage, but for the multiplier. A new item keeps only
        /// LanguageList's seeded empty text for language 1.
        /// </summary>
        public void AddMult(byte id, double value)
        {
            var item = ItemOfID(id);
            if (item != null)
            {
                item.Mult = value;
            }
            else
            {
                item  = new ComboItem() { ID = id, Mult = value };
                this.Add(item);
            }
        }

        /// <summary>
        /// Returns fromMult / toMult. For example, an item with Mult 1000 converted to an item with
        /// Mult 1 gives 1000. It returns 1 for empty strings, text that Convert.ToByte rejects
        /// (non-numeric, or outside 0–255), or an ID that is not in the list.
        /// </summary>
        public double CalcMult(string fromvalue, string tovalue)
        {
            if ((fromvalue == "") || (tovalue == ""))
            {
                return 1;
            }
            try
            {
                byte fromid = Convert.ToByte(fromvalue);
                byte toid = Convert.ToByte(tovalue);
                double fromMult = double.NaN;
                double toMult = double.NaN;
                // Scans the whole list without breaking, so if an ID appears twice the later
                // item's Mult is used.
                foreach (var item in this)
                {
                    if (item.ID == fromid)
                    {
                        fromMult = item.Mult;
                    }
                    if (item.ID == toid)
                    {
                        toMult = item.Mult;
                    }
                }
                return (double.IsNaN(fromMult) || double.IsNaN(toMult)) ? 1 : (fromMult / toMult);
            }
            catch
            {
                return 1;
            }
        }


        #endregion
    }
}
