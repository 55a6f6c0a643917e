/*
 * A time-of-day parameter that is bounded by a minimum and a maximum, stored as TimeSpan and
 * exposed as text through ValueHelper. SetValue passes input through Validate, which clamps it
 * into range and rewrites it in ValueHelper's format. Only the dynamic-max time type accepts an
 * empty value.
 */
using System;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemTime : SchemaItem
    {
        public SchemaItemTime(SchemaObject schema)
            : base(schema)
        {
        }

        public SchemaItemTime(SchemaObject schema, SchemaColumnItemTime columnitem, SchemaRowItem rowitem)
            : base(schema)
        {
            AdoptColumnProperties(columnitem, rowitem);
            // Bounds come from the column; text that cannot be converted falls back to the default
            // bounds in the setters.
            Minimum = columnitem.Minimum;
            Maximum = columnitem.Maximum;
        }

        /// <summary>
        /// The default range is 00:00:00 to 23:59:59.
        /// </summary>
        private TimeSpan _minimum = ValueHelper.MelvatoTimeToTimeSpan("00:00:00");

        public string Minimum
        {
            get
            {
                try
                {
                    return ValueHelper.TimeSpanToMelvatoTime(_minimum);
                }
                catch
                {
                    return "00:00:00";
                }
            }
            set
            {
                try
                {
                    _minimum = ValueHelper.MelvatoTimeToTimeSpan(value);
                }
                catch
                {
                    _minimum = ValueHelper.MelvatoTimeToTimeSpan("00:00:00");
                }
            }
        }

        private TimeSpan _maximum = ValueHelper.MelvatoTimeToTimeSpan("23:59:59");

        public string Maximum
        {
            get
            {
                try
                {
                    return ValueHelper.TimeSpanToMelvatoTime(_maximum);
                }
                catch
                {
                    return "23:59:59";
                }
            }
            set
            {
                try
                {
                    _maximum = ValueHelper.MelvatoTimeToTimeSpan(value);
                }
                catch
                {
                    _maximum = ValueHelper.MelvatoTimeToTimeSpan("23:59:59");
                }
            }
        }

        /// <summary>
        /// Values that fail validation or equal the current value are dropped without a change.
        /// </summary>
        public override void SetValue(string value)
        {
            if (Validate(ref value) && Value != value)
                base.SetValue(value);
        }

        /// <summary>
        /// Empty input, and "24:00:01" for the dynamic-max type, are accepted as an empty value.
        /// Other input is clamped: with a minimum of 06:00:00, "05:30:00" becomes "06:00:00". Text
        /// that cannot be converted returns false, so SetValue ignores it even though the ref value
        /// is set to the minimum.
        /// </summary>
        private bool Validate(ref string value)
        {
            if (value == "")
                return (ItemType == SchemaItemHelper.SchemaItemType.SchemaItemTimeDynamicMax ? true : false);
            if (value == "24:00:01" && ItemType == SchemaItemHelper.SchemaItemType.SchemaItemTimeDynamicMax)
            {
                value = "";
                return true;
            }
            try
            {
                var time =ValueHelper.MelvatoTimeToTimeSpan(value);
                if (time < _minimum)
                {
                    value = ValueHelper.TimeSpanToMelvatoTime(_minimum);
                }
                else if (time > _maximum)
                {
                    value = ValueHelper.TimeSpanToMelvatoTime(_maximum);
                }
                else
                {
                    value = ValueHelper.TimeSpanToMelvatoTime(time);
                }
                return true;
            }
            catch
            {
                value = ValueHelper.TimeSpanToMelvatoTime(_minimum);
                return false;
            }
        }
    }
}
