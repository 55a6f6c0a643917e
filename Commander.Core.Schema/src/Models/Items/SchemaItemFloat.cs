/*
 * Decimal number item with a unit label and a Minimum..Maximum range; SetValue clamps input before
 * storing it, and an empty value is kept only for FLOAT_EMPTY items. On UnitChanged from a text
 * item, the label follows the text. From a combo item, the label becomes the chosen option's label
 * and the number is converted. Temperatures go through UnitHelper, and other units use the factor
 * ComboItems.CalcMult gives between the previous and the new option.
 */
using System;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;

using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Schema.Events;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemFloat : SchemaItem
    {
        private string   _unit = "";
        private double   _minimum;
        private double   _maximum;

        public string  Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        public string   Minimum
        {
            get
            {
                try
                {
                    return _minimum.ToString();
                }
                catch { }

                return (-99999999).ToString();
            }
            set
            {
                // Text that fails to parse makes the bound -99999999; Maximum falls back to
                // 99999999 instead.
                _minimum = ValueHelper.DecimalStringToFloat(value, -99999999d);
            }
        }
        public string   Maximum
        {
            get
            {
                try
                {
                    return _maximum.ToString();
                }
                catch { }

                return 99999999.ToString();
            }
            set
            {
                _maximum = ValueHelper.DecimalStringToFloat(value, 99999999d);
            }
        }

        /// <summary>
        /// Fixed input length of nine characters, independent of the range.
        /// </summary>
        public int MaxLength
        {
            get { return 9; }
        }

        public override void SetValue(string value)
        {
            if (Validate(ref value))
            {
                if (this.Value != value)
                {
                    CallEvents(value);

                    base.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Out-of-range input is clamped: with range 0..100, "150" becomes "100" and "-3" becomes
        /// "0". In-range text is stored as typed, and unparseable text becomes the minimum.
        /// </summary>
        private bool Validate(ref string value)
        {
            if (value != "")
            {
                try
                {
                    // Text that cannot be parsed falls back to the minimum.
                    double dV = ValueHelper.DecimalStringToFloat(value, double.NaN);

                    if (double.IsNaN(dV) || dV < _minimum)
                    {
                        value = _minimum.ToString();
                    }
                    else if (dV > _maximum)
                    {
                        value = _maximum.ToString();
                    }

                    return true;
                }
                catch { }
            }

            // Empty input, or an exception while parsing, is accepted only for FLOAT_EMPTY items;
            // otherwise SetValue ignores the call.
            if (this.ItemType == ItemTypeConstants.FLOAT_EMPTY)
            {
                return true;
            }

            return false;
        }

        private void  CallEvents(string value)
        {
        }

        // Event processing
        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            base.DoValueChanging(sender, e);

            if (e.Type == EventTypes.UnitChanged)
            {
                // A text item's value becomes the unit label as it stands, with no change to the
                // number.
                if (e.Item is SchemaItemText)
                {
                    this.Unit = e.Value;
                    RaisePropertyChanged(() => Unit);
                    
                    return;
                }

                if (e.Item is SchemaItemCombo)
                {
                    ComboItem  comboitem = (e.Item as SchemaItemCombo).ComboItems.ItemOfID(e.Value);

                    if (comboitem != null)
                    {
                        this.Unit = comboitem.Label;
                        RaisePropertyChanged(() => Unit);

                        // A value of exactly "0" keeps its number and only gets the new label.
                        if (this.Value != "0")
                        {
                            if (e.Item.Attribute == AttributeConstants.VALUE_UNIT_TEMPERATURE)
                            {
                                byte attribute = this.Attribute;
                                // Attributes 240 to 254 use CalcTemperatureNoOffset and all others
                                // use CalcTemperature. Both get the combo's stored Value, still
                                // the previous unit because the combo raises UnitChanged before
                                // storing, plus the new ID in e.Value. This conversion also runs
                                // while the schema is loading.
                                if ((attribute >= 240) && (attribute <= 254))
                                {
                                    this.Value = UnitHelper.CalcTemperatureNoOffset(this.Value, (e.Item as SchemaItemCombo).Value, e.Value);
                                }
                                else
                                {
                                    this.Value = UnitHelper.CalcTemperature(this.Value, (e.Item as SchemaItemCombo).Value, e.Value);
                                }

                                RaisePropertyChanged(() => this.Value);
                            }
                            else
                            {
                                // Factor scaling is skipped while loading, so values read in keep
                                // their stored numbers.
                                if (!this.Schema.Loading)
                                {
                                    double mult = (e.Item as SchemaItemCombo).ComboItems.CalcMult((e.Item as SchemaItemCombo).Value, e.Value);

                                    if (mult != 1)
                                    {
                                        // A factor of 1000 turns "2.5" into "2500"; text that does
                                        // not parse counts as 1. FloatRoundCheck and FloatToString
                                        // then format the product.
                                        double newvalue = ValueHelper.DecimalStringToFloat(this.Value, 1d) * mult;

                                        this.Value = ValueHelper.FloatToString(ValueHelper.FloatRoundCheck(newvalue));

                                        RaisePropertyChanged(() => this.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public SchemaItemFloat(SchemaObject schema) : base(schema)
        {
        }

        public SchemaItemFloat(SchemaObject schema, SchemaColumnItemFloat columnitem, SchemaRowItem rowitem)
            : base(schema)
        {            
            this.AdoptColumnProperties(columnitem, rowitem);

            this.Unit    = columnitem.Unit;
            this.Minimum = columnitem.Minimum;
            this.Maximum = columnitem.Maximum;
        }
    }
}
