/*
 * Whole-number item with a unit label and a Minimum..Maximum range. SetValue validates and clamps
 * input, skips values equal to the current one and raises DisplayedRowsChanged for display
 * attributes before storing. For attributes 6 and 43 the comparison is numeric and GetValue pads
 * to two digits. Validate also caps row counts tied to the measurement table, and DoShowMessage
 * warns when such a table is reduced. UnitChanged updates the unit label and scales the value by
 * the combo's factor.
 */
using System;

using MvvmCross;

using Commander.Core.Base.Helpers.Mediators;

using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;

using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Schema.Helper.Schema.Events;

using Commander.Core.Lng;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemInteger : SchemaItem
    {
        private string   _unit = "";
        private int      _minimum;
        private int      _maximum;

        public string   Unit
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
                catch
                { }

                return (-99999999).ToString();            
            }
            set
            {
                try
                {
                    // Text that Convert.ToInt32 rejects, such as "" or "1.5", resets the bound to
                    // -99999999; Maximum falls back to 99999999.
                    _minimum = Convert.ToInt32(value);
                }
                catch
                {
                    _minimum = -99999999;
                }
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
                catch{}

                return 99999999.ToString();
            }
            set
            {
                try
                {
                    _maximum = Convert.ToInt32(value);
                }
                catch
                {
                    _maximum = 99999999;
                }
            }
        }

        /// <summary>
        /// Length of the longer bound text, sign included: range -100..5000 gives 4, and a minimum
        /// of -99999999 gives 9.
        /// </summary>
        public int MaxLength
        {
            get
            {
                int maxlength = Minimum.Length;

                if (maxlength < Maximum.Length)
                {
                    maxlength = Maximum.Length;
                }

                return maxlength;
            }
        }

        public override string GetValue()
        {
            byte  attribute = this.Attribute;

            // For attributes 6 and 43, the stored text is read as an unsigned number, with 0 for
            // text that fails to convert, and shown with two digits: "7" becomes "07".
            if ((attribute == 6) || (attribute == 43))
            {
                uint  intvalue = ValueHelper.StringToUInt(base.GetValue(), 0u);

                return intvalue.ToString("D2"); // === output: 01 or 10
            }

            return base.GetValue();
        }

        public override void SetValue(string value)
        {
            if (Validate(ref value))
            {
                byte  attribute = this.Attribute;

                if ((attribute == 6) || (attribute == 43))
                {
                    // Numeric comparison, so "7" and "07" count as the same value and raise no
                    // events.
                    if (ValueHelper.StringToUInt(this.Value, 0u) != ValueHelper.StringToUInt(value, 0u))
                    {
                        CallEvents(value);

                        base.SetValue(value);
                    }
                }
                else
                {
                    if (this.Value != value)
                    {
                        CallEvents(value);

                        base.SetValue(value);
                    }
                }
            }
        }

        private bool Validate(ref string value)
        {
            int  dV;

            // Text that is not a whole number fails here and SetValue drops it; in-range numbers
            // keep their text unless a case below rewrites it.
            if (int.TryParse(value, out dV))
            {
                if (dV < _minimum)
                {
                    value = _minimum.ToString();
                    dV    = _minimum;
                }
                else if (dV > _maximum)
                {
                    value = _maximum.ToString();
                    dV    = _maximum;
                }

                // dV is clamped together with value, so the table checks below work on the clamped
                // number.
                SchemaItem item;
    
                switch (this.Attribute)
                {
                    case AttributeConstants.CHECK_DISPLAY_SETUP:
                    {
                        // The measurement table is found by attribute in this item's schema. Which
                        // branch applies depends on whether the table's Reference or its
                        // TechnicsReference equals this item's Address.
                        item = SchemaHelper.ItemOfAttribute(this.Schema.MainMenu, AttributeConstants.MEASUREMENT_TABLE);

                        if ((item != null) && (item is SchemaItemTable))
                        {
                            if (item.Reference == this.Address)
                            {
                                // While loading, a table whose TechnicsReference is 65535 gets
                                // TechnicsRows set to RowCount minus this value, and the value is
                                // kept. Otherwise the value is capped at RowCount - TechnicsRows,
                                // so 20 rows with 5 technics rows allow at most 15.
                                if (this.Schema.Loading && ((item as SchemaItemTable).TechnicsReference == 65535))
                                {
                                    (item as SchemaItemTable).TechnicsRows = (item as SchemaItemTable).RowCount - dV;
                                    value    = dV.ToString();
                                }
                                else if (dV > ((item as SchemaItemTable).RowCount - (item as SchemaItemTable).TechnicsRows))
                                {
                                    dV       = (item as SchemaItemTable).RowCount - (item as SchemaItemTable).TechnicsRows;
                                    value    = dV.ToString();
                                }
                            }
                            else
                            {
                                if ((item as SchemaItemTable).TechnicsReference == this.Address)
                                {
                                    // Capped first at TechnicsRowsMax, then at RowCount -
                                    // DisplayedRows: with 20 rows, 12 displayed and a maximum of
                                    // 10, an input of 9 becomes 8.
                                    if (dV > (item as SchemaItemTable).TechnicsRowsMax)
                                    {
                                        dV    = (item as SchemaItemTable).TechnicsRowsMax;
                                        value = dV.ToString();
                                    }

                                    if (dV > ((item as SchemaItemTable).RowCount - (item as SchemaItemTable).DisplayedRows))
                                    {
                                        dV    = (item as SchemaItemTable).RowCount - (item as SchemaItemTable).DisplayedRows;
                                        value = dV.ToString();
                                    }
                                }
                            }
                        }
                    }
                    break;

                    // Zero-padded to eight digits: 42 becomes "00000042".
                    case AttributeConstants.CHANGE_SOMMERID:      value = dV.ToString("D8"); break;

                    case AttributeConstants.CHANGE_STATIONNUMBER: value = dV.ToString("D8"); break;

                    default: break;
                }

                return true;
            }

            return false;
        }

        private void  CallEvents(string value)
        {
            // Called before base.SetValue, so handlers still see the old Value alongside the new
            // value in the event.
            switch (this.Attribute)
            {
                case AttributeConstants.CHECK_DISPLAY:
                case AttributeConstants.CHECK_DISPLAY_SETUP:
                {
                    this.CallValueChanging(EventTypes.DisplayedRowsChanged, value, this);
                }
                break;

                default: break;
            }
        }

        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            base.DoValueChanging(sender, e);
                    
            if (e.Type == EventTypes.UnitChanged)
            {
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

                        if (this.Value != "0")
                        {
                            // CalcMult gets the combo's stored Value, still the previous option
                            // because the combo raises UnitChanged before storing, and the new ID
                            // from e.Value. Unlike the float item, this scaling also runs while
                            // loading.
                            double  mult = (e.Item as SchemaItemCombo).ComboItems.CalcMult((e.Item as SchemaItemCombo).Value, e.Value);

                            if (mult != 1)
                            {
                                // Scaling rounds the product to a whole number, so a factor such
                                // as 0.5 on 3 still leaves a text that Convert.ToInt32 on Value
                                // can parse.
                                this.Value = Math.Round(Convert.ToInt32(this.Value) * mult).ToString();

                                RaisePropertyChanged(() => this.Value);
                            }
                        }
                    }
                }
            }
        }

        public override void DoShowMessage(object sender, SchemaEventArgs e)
        {
            // Both alerts are suppressed while the schema is loading.
            if (this.Schema.Loading == false)
            {
                switch (e.Type)
                {
                    case EventTypes.DisplayedRowsChanged:
                    {
                        // Warns when the item that raised DisplayedRowsChanged references this
                        // item's address; the texts come from LanguageMng by key.
                        if (e.Item.Reference == this.Address)
                        {
                            Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgSchemaMeasurementTableReduced"), null,
                                                                                                                          LanguageMng.Instance.GetString("MsgTitleWarning"),
                                                                                                                          LanguageMng.Instance.GetString("ButtonOk"));
                        }
                    }
                    break;

                    case EventTypes.TechnicsRowsChanged:
                    {
                        // Warns only when the sender is a table whose TechnicsReference is this
                        // item's address.
                        if ((e.Item is SchemaItemTable) && ((e.Item as SchemaItemTable).TechnicsReference == this.Address))
                        {
                            Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(LanguageMng.Instance.GetString("MsgSchemaTechnicsTableReduced"), null,
                                                                                                                          LanguageMng.Instance.GetString("MsgTitleWarning"),
                                                                                                                          LanguageMng.Instance.GetString("ButtonOk"));
                        }
                    }
                    break;

                    default: break;
                }
            }
        }      

        public SchemaItemInteger(SchemaObject schema) : base(schema)
        {
        }

        public SchemaItemInteger(SchemaObject schema, SchemaColumnItemInteger columnitem, SchemaRowItem rowitem)
            : base(schema)
        {            
            this.AdoptColumnProperties(columnitem, rowitem);

            this.Unit    = columnitem.Unit;
            // Bounds go through the text setters, so invalid column text falls back to -99999999
            // or 99999999.
            this.Minimum = columnitem.Minimum;
            this.Maximum = columnitem.Maximum;
        }
    }
}
