/*
 * Minimum and Maximum are read and written as date text, and text that fails to parse resets a
 * bound to its default date. SetValue stores a value only when Validate accepts it and it differs
 * from the current one. Validate rewrites the text into the normalized or clamped form before that
 * comparison.
 */
using System;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Helper.Schema.Events;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models.Items
{
    /// <summary>
    /// Date entry held as a Melvato date string and clamped to the Minimum..Maximum range, by
    /// default 2000-01-01 to 2099-01-01.
    /// </summary>
    public class SchemaItemDate : SchemaItem
    {
        private DateTime  _minimum = ValueHelper.MelvatoDateToDateTime("2000-01-01");
        private DateTime  _maximum = ValueHelper.MelvatoDateToDateTime("2099-01-01");  

        public string  Minimum
        {
            get
            {
                try
                {
                    return ValueHelper.DateTimeToMelvatoDate(_minimum);
                }
                catch
                {}

                return "2000-01-01";
            }
            set
            {
                try
                {
                    _minimum = ValueHelper.MelvatoDateToDateTime(value);
                }
                catch
                {
                    _minimum = ValueHelper.MelvatoDateToDateTime("2000-01-01");
                }
            }
        }
        public string  Maximum
        {
            get
            {
                try
                {
                    return ValueHelper.DateTimeToMelvatoDate(_maximum);
                }
                catch
                { }

                return "2099-01-01";
            }
            set
            {
                try
                {
                    _maximum = ValueHelper.MelvatoDateToDateTime(value);
                }
                catch
                {
                    _maximum = ValueHelper.MelvatoDateToDateTime("2099-01-01");
                }
            }
        }

        public override void SetValue(string value)
        {
            if (Validate(ref value))
            {
                if (this.Value != value)
                {
                    base.SetValue(value);
                }
            }
        }
        
        /// <summary>
        /// Only date parts are compared. "1999-05-01" becomes the minimum's text, and an in-range
        /// date is formatted again, so one date written in different text forms compares equal in
        /// SetValue.
        /// </summary>
        private bool Validate(ref string value)
        {
            try
            {
                DateTime  dt = ValueHelper.MelvatoDateToDateTime(value);

                if (dt.Date < _minimum.Date)
                {
                    value = ValueHelper.DateTimeToMelvatoDate(_minimum);
                }
                else if (dt.Date > _maximum.Date)
                {
                    value = ValueHelper.DateTimeToMelvatoDate(_maximum);
                }
                else
                {
                    value = ValueHelper.DateTimeToMelvatoDate(dt);
                }

                return true;
            }
            catch
            {
                // Unparseable text sets value to the minimum but returns false, so SetValue stores
                // nothing.
                value = ValueHelper.DateTimeToMelvatoDate(_minimum);
                
                return false;
            }
        }

        public SchemaItemDate(SchemaObject schema): base(schema)
        {   
        }

        public SchemaItemDate(SchemaObject schema, SchemaColumnItemDate columnitem, SchemaRowItem rowitem) : base(schema)
        {            
            this.AdoptColumnProperties(columnitem, rowitem);

            // Bounds are set through the text setters, so bad column text falls back to the
            // default dates.
            this.Minimum = columnitem.Minimum;
            this.Maximum = columnitem.Maximum;
        }
    }
}
