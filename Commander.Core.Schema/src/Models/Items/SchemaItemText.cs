/*
 * A free-text parameter whose input is checked against a character set that depends on the system
 * ID, then cut to a maximum length. SetValue stores a value only if it passes the check and
 * differs from the current one. For most attributes, storing a value also raises a UnitChanged
 * event, sent before the base value is set.
 */
using System;
using System.Text.RegularExpressions;
using Commander.Core.Schema.Helper.Schema.Events;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemText : SchemaItem
    {
        public SchemaItemText(SchemaObject schema, ushort systemid)
            : base(schema)
        {
            _systemid = systemid;
        }

        public SchemaItemText(SchemaObject schema, SchemaColumnItemText columnitem, SchemaRowItem rowitem,
            ushort systemid)
            : base(schema)
        {
            _systemid = systemid;
            AdoptColumnProperties(columnitem, rowitem);
            MaxLength = columnitem.MaxLength;
        }

        private int _maxlength = 32;
        /// <summary>
        /// 65535 marks an undefined system ID, which selects the same pattern as IDs below 35000.
        /// </summary>
        private readonly ushort _systemid = 65535; // undefined

        /// <summary>
        /// Text that Convert.ToInt32 rejects sets the limit to 32.
        /// </summary>
        public string MaxLength
        {
            get
            {
                try
                {
                    return _maxlength.ToString();
                }
                catch
                {
                    return 32.ToString();
                }
            }
            set
            {
                try
                {
                    _maxlength = Convert.ToInt32(value);
                }
                catch
                {
                    _maxlength = Convert.ToInt32(32);
                }
            }
        }

        /// <summary>
        /// Validate may shorten the value, so the comparison with the current value uses the cut
        /// text.
        /// </summary>
        public override void SetValue(string value)
        {
            if (Validate(ref value) && Value != value)
            {
                CallEvents(value);
                base.SetValue(value);
            }
        }

        /// <summary>
        /// IDs below 35000 or undefined use the narrowest pattern, IDs below 36400 add further
        /// characters, and higher IDs widen it again. Input that does not match is rejected whole.
        /// Longer input is cut, not rejected, so "abcdefg" with a limit of 5 becomes "abcde".
        /// </summary>
        private bool Validate(ref string value)
        {
            Regex regex;
            if (_systemid < 35000 || _systemid == 65535)
                regex = new Regex("^[ \"$-:<->@-{}-\x007F]*?$");
            else if (_systemid < 36400)
                regex = new Regex("^[ \"$-:<->@-{}-\x007FÄÖÜäöüßµ°²³]*?$");
            else
                regex = new Regex("^[ -\"$-:<->@-{}-\x007FÄÖÜäöüßµ°²³]*?$");
            if (!regex.IsMatch(value))
                return false;
            if (value.Length > _maxlength)
                value = value.Substring(0, _maxlength);
            return true;
        }

        /// <summary>
        /// Unlike the integer combo, UnitsAndLanguage is not in the exempt list here, so it does
        /// raise UnitChanged.
        /// </summary>
        private void CallEvents(string value)
        {
            switch (Attribute)
            {
                case ParameterAttributes.AlarmsAnalogOut:
                case ParameterAttributes.AnalogInput:
                case ParameterAttributes.ValveIrrigation:
                case ParameterAttributes.UnitsIO:
                case ParameterAttributes.Controller_Value:
                    break;
                default:
                    CallValueChanging(EventTypes.UnitChanged, value,this);
                    break;
            }
        }
    }
}
