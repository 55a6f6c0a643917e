/*
 * Holds the radar auxiliary input settings as a bindable object, with per-schema limits and combo
 * lists for status and supply. CreateParameter resets the limits to the constants, clears the
 * values, then replaces each limit with the one from a matching schema menu item and decides
 * whether the input is active. UpdateParameter then loads values and combo lists from the schema,
 * and UpdateSchema writes values back; both do nothing unless the input is active. Editor copies
 * are filled by CopyParameterToEditor and written back by CopyParameterFromEditor. Every value
 * change goes through a clamping setter that sets Modified, and Modified notifies mediator
 * colleagues.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarAux.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Text;

namespace Commander.Core.Schema.Helper.Parameter.RadarAux
{
    /// <summary>
    /// Each setter clamps against the instance limit fields, not the constants, so the limits in
    /// effect are the ones last set by CreateParameter or CopyInformation.
    /// </summary>
    public class RadarAuxObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Set true only in CreateParameter, when the mean-value item exists and is an integer
        /// item, and copied by CopyInformation; it gates both UpdateParameter and UpdateSchema.
        /// </summary>
        private bool _auxactive;
        public bool AuxActive
        {
            get { return _auxactive; }
        }

        private int _meanvaluenumber = RadarAuxConstants.MEANVALUENUMBER_DEFAULT;
        public int MeanValueNumber
        {
            get { return _meanvaluenumber; }
            // Clamps first, then compares. With limits 1 to 120, 0 becomes 1 and 500 becomes 120.
            // If the clamped value equals the current one, no event is raised and Modified is left
            // unchanged.
            set
            {
                if (value < _meanvaluenumberminimum)
                {
                    value = _meanvaluenumberminimum;
                }
                else if (value > _meanvaluenumbermaximum)
                {
                    value = _meanvaluenumbermaximum;
                }
                if (_meanvaluenumber != value)
                {
                    _meanvaluenumber = value;
                    Modified = true;
                    RaisePropertyChanged<int>(() => MeanValueNumber);
                }
            }
        }
        /// <summary>
        /// An instance field rather than the constant, so that schema limits read in
        /// CreateParameter, or copied from another object, take effect in the setter.
        /// </summary>
        private int _meanvaluenumberminimum = RadarAuxConstants.MEANVALUENUMBER_MINIMUM;

        private int _meanvaluenumbermaximum = RadarAuxConstants.MEANVALUENUMBER_MAXIMUM;

        private RadarAuxParameterStatus _status;
        public RadarAuxParameterStatus Status
        {
            get { return _status; }
            // SelectedStatus is raised as well because its getter is derived from _status.
            set
            {
                if (_status != value)
                {
                    _status = value;
                    Modified = true;
                    RaisePropertyChanged<RadarAuxParameterStatus>(() => Status);
                    RaisePropertyChanged<KeyValuePair<RadarAuxParameterStatus, string>>(() => SelectedStatus);
                }
            }
        }

        private CommonSettingsParameterSupply _supply;
        public CommonSettingsParameterSupply Supply
        {
            get { return _supply; }
            // SelectedSupply is raised as well because its getter is derived from _supply.
            set
            {
                if (_supply != value)
                {
                    _supply = value;
                    Modified = true;
                    RaisePropertyChanged<CommonSettingsParameterSupply>(() => Supply);
                    RaisePropertyChanged<KeyValuePair<CommonSettingsParameterSupply, string>>(() => SelectedSupply);
                }
            }
        }

        private int _warmuptime = RadarAuxConstants.WARMUPTIME_DEFAULT;
        public int WarmUpTime
        {
            get { return _warmuptime; }
            // With the constant limits 0 to 255, an input of 300 is stored as 255 and an input of
            // -1 is stored as 0.
            set
            {
                if (value < _warmuptimeminimum)
                {
                    value = _warmuptimeminimum;
                }
                else if (value > _warmuptimemaximum)
                {
                    value = _warmuptimemaximum;
                }
                if (_warmuptime != value)
                {
                    _warmuptime = value;
                    Modified = true;
                    RaisePropertyChanged<int>(() => WarmUpTime);
                }
            }
        }
        private int _warmuptimeminimum = RadarAuxConstants.WARMUPTIME_MINIMUM;

        private int _warmuptimemaximum = RadarAuxConstants.WARMUPTIME_MAXIMUM;

        private double _inputspan = RadarAuxConstants.INPUTSPAN_DEFAULT;
        public double InputSpan
        {
            get { return _inputspan; }
            // Clamped to the limits, then compared exactly as doubles, so any different bit
            // pattern counts as a change.
            set
            {
                if (value < _inputspanminimum)
                {
                    value = _inputspanminimum;
                }
                else if (value > _inputspanmaximum)
                {
                    value = _inputspanmaximum;
                }
                if (_inputspan != value)
                {
                    _inputspan = value;
                    Modified = true;
                    RaisePropertyChanged<double>(() => InputSpan);
                }
            }
        }
        private double _inputspanminimum = RadarAuxConstants.INPUTSPAN_MINIMUM;

        private double _inputspanmaximum = RadarAuxConstants.INPUTSPAN_MAXIMUM;

        private double _inputvalue = RadarAuxConstants.INPUTVALUE_DEFAULT;
        public double InputValue
        {
            get { return _inputvalue; }
            // The same clamp-then-compare pattern as InputSpan, with its own limit pair.
            set
            {
                if (value < _inputvalueminimum)
                {
                    value = _inputvalueminimum;
                }
                else if (value > _inputvaluemaximum)
                {
                    value = _inputvaluemaximum;
                }
                if (_inputvalue != value)
                {
                    _inputvalue = value;
                    Modified = true;
                    RaisePropertyChanged<double>(() => InputValue);
                }
            }
        }
        private double _inputvalueminimum = RadarAuxConstants.INPUTVALUE_MINIMUM;

        private double _inputvaluemaximum = RadarAuxConstants.INPUTVALUE_MAXIMUM;

        /// <summary>
        /// Filled only by UpdateParameter and empty until then. CopyComboItems hands over the same
        /// dictionary instance, so an editor and its source share one list, and a later
        /// UpdateParameter on either object clears and refills it for both.
        /// </summary>
        private Dictionary<RadarAuxParameterStatus, string> _statuscomboitems;
        public Dictionary<RadarAuxParameterStatus, string> StatusComboItems
        {
            get { return _statuscomboitems; }
        }

        public KeyValuePair<RadarAuxParameterStatus, string> SelectedStatus
        {
            // Linear search for the entry whose key matches _status. When the list has no such
            // key, for example before UpdateParameter has run, a pair is built with the
            // converter's label, so a binding still gets a text.
            get
            {
                foreach (KeyValuePair<RadarAuxParameterStatus, string> item in _statuscomboitems)
                {
                    if (item.Key == _status)
                    {
                        return item;
                    }
                }
                RadarAuxParameterStatusValueConverter converter = new RadarAuxParameterStatusValueConverter();
                return new KeyValuePair<RadarAuxParameterStatus, string>(_status, (string)converter.Convert(_status, null, null, null));
            }
            // Only the key is used; the label in the pair is ignored.
            set
            {
                Status = value.Key;
            }
        }

        private Dictionary<CommonSettingsParameterSupply, string> _supplycomboitems;
        public Dictionary<CommonSettingsParameterSupply, string> SupplyComboItems
        {
            get { return _supplycomboitems; }
        }

        public KeyValuePair<CommonSettingsParameterSupply, string> SelectedSupply
        {
            // Same lookup and converter fallback as SelectedStatus, but over the supply list.
            get
            {
                foreach (KeyValuePair<CommonSettingsParameterSupply, string> item in _supplycomboitems)
                {
                    if (item.Key == _supply)
                    {
                        return item;
                    }
                }
                CommonSettingsParameterSupplyValueConverter converter = new CommonSettingsParameterSupplyValueConverter();
                return new KeyValuePair<CommonSettingsParameterSupply, string>(_supply, (string)converter.Convert(_supply, null, null, null));
            }
            set
            {
                Supply = value.Key;
            }
        }

        private bool _modified;
        public bool Modified
        {
            get { return _modified; }
            // Raised in both directions, true and false, so colleagues are told both when a value
            // changes and when a load or save resets the flag.
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged<bool>(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        private SchemaObject _schema;

        /// <summary>
        /// Creates empty dictionaries so that the Selected getters can loop safely before any
        /// schema is read; the limits start from the field initialisers.
        /// </summary>
        public RadarAuxObject(SchemaObject schema)
        {
            _schema = schema;
            _statuscomboitems = new Dictionary<RadarAuxParameterStatus, string>();
            _supplycomboitems = new Dictionary<CommonSettingsParameterSupply, string>();
        }

        /// <summary>
        /// Goes through the setters, so the defaults are clamped against the current limits, and
        /// each real change raises PropertyChanged and can set Modified. The last step writes the
        /// field directly, so resetting Modified raises neither PropertyChanged nor the mediator
        /// notification.
        /// </summary>
        public void Clear()
        {
            MeanValueNumber = RadarAuxConstants.MEANVALUENUMBER_DEFAULT;
            Status = RadarAuxConstants.STATUS_DEFAULT;
            Supply = RadarAuxConstants.SUPPLY_DEFAULT;
            WarmUpTime = RadarAuxConstants.WARMUPTIME_DEFAULT;
            InputSpan = RadarAuxConstants.INPUTSPAN_DEFAULT;
            InputValue = RadarAuxConstants.INPUTVALUE_DEFAULT;
            _modified = false;
        }

        /// <summary>
        /// The order matters. The combo lists come first so that SelectedStatus and SelectedSupply
        /// find their entries when Status and Supply raise events. The limits come next so that the
        /// values are clamped against the source's limits. For example, if the editor's maximum is
        /// 120 and the source has a maximum of 200 and a value of 150, copying the value first
        /// would store 120.
        /// </summary>
        public void CopyParameterToEditor(RadarAuxObject item)
        {
            CopyComboItems(item);
            CopyInformation(item);
            CopyParameter(item);
            Modified = false;
        }

        /// <summary>
        /// Writes the editor's values back only when the editor reports a change, so an untouched
        /// editor leaves this object as it is. The item must not be null, because its Modified is
        /// read before any check.
        /// </summary>
        public void CopyParameterFromEditor(RadarAuxObject item)
        {
            if (item.Modified)
            {
                CopyParameter(item);
            }
        }

        /// <summary>
        /// The values pass through this object's setters and are clamped against its own limits,
        /// not the source's. A null item is ignored. Modified ends false even if values changed.
        /// </summary>
        private void CopyParameter(RadarAuxObject item)
        {
            if (item != null)
            {
                MeanValueNumber = item.MeanValueNumber;
                Status = item.Status;
                Supply = item.Supply;
                WarmUpTime = item.WarmUpTime;
                InputSpan = item.InputSpan;
                InputValue = item.InputValue;
                Modified = false;
            }
        }

        private void CopyComboItems(RadarAuxObject item)
        {
            if (item != null)
            {
                // Assigns the references, so no new dictionaries are made.
                _statuscomboitems = item.StatusComboItems;
                _supplycomboitems = item.SupplyComboItems;
            }
        }

        private void CopyInformation(RadarAuxObject item)
        {
            if (item != null)
            {
                // Writes the private fields directly, so no events are raised and no clamping is
                // applied.
                _auxactive = item._auxactive;
                _meanvaluenumberminimum = item._meanvaluenumberminimum;
                _meanvaluenumbermaximum = item._meanvaluenumbermaximum;
                _warmuptimeminimum = item._warmuptimeminimum;
                _warmuptimemaximum = item._warmuptimemaximum;
                _inputspanminimum = item._inputspanminimum;
                _inputspanmaximum = item._inputspanmaximum;
                _inputvalueminimum = item._inputvalueminimum;
                _inputvaluemaximum = item._inputvaluemaximum;
            }
        }

        /// <summary>
        /// Missing items, or items of an unexpected type, keep the constant limits. Status and
        /// supply are not read here. Limits read from the schema apply only to later assignments,
        /// because the values set by Clear are not re-checked against them.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            _schema = schema;
            _auxactive = false;
            _meanvaluenumberminimum = RadarAuxConstants.MEANVALUENUMBER_MINIMUM;
            _meanvaluenumbermaximum = RadarAuxConstants.MEANVALUENUMBER_MAXIMUM;
            _warmuptimeminimum = RadarAuxConstants.WARMUPTIME_MINIMUM;
            _warmuptimemaximum = RadarAuxConstants.WARMUPTIME_MAXIMUM;
            _inputspanminimum = RadarAuxConstants.INPUTSPAN_MINIMUM;
            _inputspanmaximum = RadarAuxConstants.INPUTSPAN_MAXIMUM;
            _inputvalueminimum = RadarAuxConstants.INPUTVALUE_MINIMUM;
            _inputvaluemaximum = RadarAuxConstants.INPUTVALUE_MAXIMUM;
            // Clear runs before the new limits are read, so defaults are clamped against the
            // constant limits.
            Clear();
            SchemaItem mainmenu = _schema.MainMenu;
            // Lookups happen only when the main menu is a menu item; otherwise the constant limits
            // stay in place and the input stays inactive.
            if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
            {
                SchemaItem item = null;
                item = SchemaHelper.ItemOfIndex(mainmenu, "generic-analog-in-mean-value-number");
                if (item != null)
                {
                    SchemaItemInteger myitem = item as SchemaItemInteger;
                    if (myitem != null)
                    {
                        // The input counts as active only when this item is present and is an
                        // integer item; the other items do not affect it.
                        _auxactive = true;
                        // The constant is passed as the default to use when the schema's minimum
                        // or maximum text does not give a number.
                        _meanvaluenumberminimum = ValueHelper.StringToInt(myitem.Minimum, RadarAuxConstants.MEANVALUENUMBER_MINIMUM);
                        _meanvaluenumbermaximum = ValueHelper.StringToInt(myitem.Maximum, RadarAuxConstants.MEANVALUENUMBER_MAXIMUM);
                    }
                }
                item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-warm-up-time");
                if (item != null)
                {
                    SchemaItemInteger myitem = item as SchemaItemInteger;
                    if (myitem != null)
                    {
                        _warmuptimeminimum = ValueHelper.StringToInt(myitem.Minimum, RadarAuxConstants.WARMUPTIME_MINIMUM);
                        _warmuptimemaximum = ValueHelper.StringToInt(myitem.Maximum, RadarAuxConstants.WARMUPTIME_MAXIMUM);
                    }
                }
                item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-2.5v-input-span");
                if (item != null)
                {
                    SchemaItemFloat myitem = item as SchemaItemFloat;
                    if (myitem != null)
                    {
                        _inputspanminimum = ValueHelper.DecimalStringToFloat(myitem.Minimum, RadarAuxConstants.INPUTSPAN_MINIMUM);
                        _inputspanmaximum = ValueHelper.DecimalStringToFloat(myitem.Maximum, RadarAuxConstants.INPUTSPAN_MAXIMUM);
                    }
                }
                item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-input-value-0v");
                if (item != null)
                {
                    SchemaItemFloat myitem = item as SchemaItemFloat;
                    if (myitem != null)
                    {
                        _inputvalueminimum = ValueHelper.DecimalStringToFloat(myitem.Minimum, RadarAuxConstants.INPUTVALUE_MINIMUM);
                        _inputvaluemaximum = ValueHelper.DecimalStringToFloat(myitem.Maximum, RadarAuxConstants.INPUTVALUE_MAXIMUM);
                    }
                }
            }
        }

        /// <summary>
        /// The schema is stored even when the input is inactive. Values are assigned through the
        /// setters, so schema values outside the limits are clamped.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            _schema = schema;
            if (_auxactive)
            {
                SchemaItem mainmenu = _schema.MainMenu;
                if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
                {
                    SchemaItem item = null;
                    item = SchemaHelper.ItemOfIndex(mainmenu, "generic-analog-in-mean-value-number");
                    if (item != null)
                    {
                        MeanValueNumber = ValueHelper.StringToInt(item.Value, RadarAuxConstants.MEANVALUENUMBER_DEFAULT);
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-status");
                    if (item != null)
                    {
                        SchemaItemCombo myitem = item as SchemaItemCombo;
                        if (myitem != null)
                        {
                            // The list is rebuilt from scratch on each call. Ids that map to the
                            // same enum value are added only once. For example, with a version
                            // below 28000, ids 1, 2 and 4 give Off, On and Off, so the list holds
                            // only Off and On.
                            _statuscomboitems.Clear();
                            RadarAuxParameterStatusValueConverter converter = new RadarAuxParameterStatusValueConverter();
                            foreach (Helper.Lists.ComboItem comboitem in myitem.ComboItems)
                            {
                                RadarAuxParameterStatus status = RadarAuxParameterHelpers.Status(comboitem.ID, _schema);
                                if (!_statuscomboitems.ContainsKey(status))
                                {
                                    _statuscomboitems.Add(status, (string)converter.Convert(status, null, null, null));
                                }
                            }
                            // Set after the list is rebuilt, so the SelectedStatus event finds the
                            // matching entry.
                            Status = RadarAuxParameterHelpers.Status(item.Value, schema);
                        }
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-supply");
                    if (item != null)
                    {
                        SchemaItemCombo myitem = item as SchemaItemCombo;
                        if (myitem != null)
                        {
                            // The same rebuild as the status list, using the supply id mapping
                            // from the common settings helpers.
                            _supplycomboitems.Clear();
                            CommonSettingsParameterSupplyValueConverter converter = new CommonSettingsParameterSupplyValueConverter();
                            foreach (Helper.Lists.ComboItem comboitem in myitem.ComboItems)
                            {
                                CommonSettingsParameterSupply status = Helper.Parameter.CommonSettings.CommonSettingsParameterHelpers.Supply(comboitem.ID, _schema);
                                if (!_supplycomboitems.ContainsKey(status))
                                {
                                    _supplycomboitems.Add(status, (string)converter.Convert(status, null, null, null));
                                }
                            }
                            // As with Status, assigned after the list so the SelectedSupply event
                            // finds its entry.
                            Supply = Helper.Parameter.CommonSettings.CommonSettingsParameterHelpers.Supply(item.Value, schema);
                        }
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-warm-up-time");
                    if (item != null)
                    {
                        WarmUpTime = ValueHelper.StringToInt(item.Value, RadarAuxConstants.WARMUPTIME_DEFAULT);
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-2.5v-input-span");
                    if (item != null)
                    {
                        InputSpan = ValueHelper.DecimalStringToFloat(item.Value, RadarAuxConstants.INPUTSPAN_DEFAULT);
                    }
                    item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-input-value-0v");
                    if (item != null)
                    {
                        InputValue = ValueHelper.DecimalStringToFloat(item.Value, RadarAuxConstants.INPUTVALUE_DEFAULT);
                    }
                }
            }
            // Values loaded from the schema become the unmodified baseline, and this reset happens
            // even when the input is inactive.
            Modified = false;
        }

        /// <summary>
        /// The argument is only checked for null and passed to the id converters; the items are
        /// written into the menu of the schema stored by the last CreateParameter or
        /// UpdateParameter.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                if (_auxactive)
                {
                    SchemaItem mainmenu = _schema.MainMenu;
                    if ((mainmenu != null) && (mainmenu is SchemaItemMenu))
                    {
                        SchemaItem item = null;
                        item = SchemaHelper.ItemOfIndex(mainmenu, "generic-analog-in-mean-value-number");
                        if (item != null)
                        {
                            item.Value = ValueHelper.IntToString(MeanValueNumber, RadarAuxConstants.MEANVALUENUMBER_DEFAULT.ToString());
                        }
                        item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-status");
                        if (item != null)
                        {
                            // The enum is turned back into a byte id. The fallback text is the id
                            // of the default Off, which maps to 1, so it gives "1"; Status On
                            // gives 2.
                            item.Value = ValueHelper.ByteToString(RadarAuxParameterHelpers.Status(Status, schema), RadarAuxParameterHelpers.Status(RadarAuxConstants.STATUS_DEFAULT, schema).ToString());
                        }
                        item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-supply");
                        if (item != null)
                        {
                            // Same pattern for supply, with the id of the default Switched as the
                            // fallback text.
                            item.Value = ValueHelper.ByteToString(Helper.Parameter.CommonSettings.CommonSettingsParameterHelpers.Supply(Supply, schema), Helper.Parameter.CommonSettings.CommonSettingsParameterHelpers.Supply(RadarAuxConstants.SUPPLY_DEFAULT, schema).ToString());
                        }
                        item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-warm-up-time");
                        if (item != null)
                        {
                            item.Value = ValueHelper.IntToString(WarmUpTime, RadarAuxConstants.WARMUPTIME_DEFAULT.ToString());
                        }
                        item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-2.5v-input-span");
                        if (item != null)
                        {
                            // Both float values are written with the same formatting arguments.
                            item.Value = ValueHelper.FloatToString(InputSpan, 10, true);
                        }
                        item = SchemaHelper.ItemOfIndex(mainmenu, "rq-analog-in-input-value-0v");
                        if (item != null)
                        {
                            item.Value = ValueHelper.FloatToString(InputValue, 10, true);
                        }
                    }
                }
                // Reset only when a schema was given; with null nothing is written and Modified
                // keeps its value.
                Modified = false;
            }
        }
    }
}
