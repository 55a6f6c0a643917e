/*
 * Holds the settings of one digital output: its function (Status), measurement channel, limit
 * type, value and hysteresis, impulse quantity and width, and output. Every setter compares
 * against the stored field and, on a real change, sets Modified and raises notifications for both
 * the value and its matching Selected pair, so bound combo boxes follow. Limits and combo lists
 * come from the schema held by the base object. CopyParameterToEditor and CopyParameterFromEditor
 * move values between two instances through those setters. UpdateInformation sets visibility from
 * the overlay mode and Index, and trims the status and measurement lists. CalcImpulseMaxima
 * derives the impulse rates from width and quantity.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Commander.Core.Lng;
using Commander.Core.Schema.Converters.Parameter.OutputSettings;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarOutput.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Visibility;

#endregion

namespace Commander.Core.Schema.Helper.Parameter.OutputSettings
{
    /// <summary>
    /// Adds the digital-output fields to the base output object; the schema reference, Index,
    /// Modified, measurement state and RaisePropertyChanged used here are inherited.
    /// </summary>
    public class OutputSettingsDigitalOutputObject : OutputSettingsBaseOutputObject
    {
        private RadarOutputParameterDigitalOutputFunction _status;
        private RadarOutputParameterDigitalOutputLimitType _limittype;
        private double _limitvalue;
        private double _limithysteresis;
        /// <summary>
        /// Only the impulse quantity starts at a named value; the other enum fields start at their
        /// enum's zero value until values are copied in.
        /// </summary>
        private RadarOutputParameterDigitalOutputImpulseVolume _impulsequantity = RadarOutputParameterDigitalOutputImpulseVolume.Impulse1;
        private RadarOutputParameterDigitalOutputImpulseWidth _impulsewidth;
        /// <summary>
        /// Both rate fields are derived values, written only by CalcImpulseMaxima and exposed
        /// through read-only properties.
        /// </summary>
        private int _impulseperminute = 0;
        private double _impulseoutputperminute = 0f;
        private OutputSettingsParameterDigitalOutputOutput _output;

        /// <summary>
        /// Per-instance copy of the schema's status list, so UpdateInformation can remove entries
        /// for this output without changing the schema's dictionary.
        /// </summary>
        private readonly Dictionary<RadarOutputParameterDigitalOutputFunction, string> _statuscomboitems;
        /// <summary>
        /// Unit-labelled impulse quantity texts, rebuilt by SetMeasurementChannelNumber and
        /// returned by ImpulseQuantityComboItems only while measurement is visible and a unit is
        /// set.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string> _impulsequantitycomboitems;

        public RadarOutputParameterDigitalOutputFunction Status
        {
            get => _status;
            set
            {
                // The equality guard stops Modified and notifications when a binding writes back
                // the same value; SelectedStatus is raised too so the combo selection updates.
                if ((_status) != value)
                {
                    _status = value;
                    Modified = true;
                    RaisePropertyChanged(() => Status);
                    RaisePropertyChanged(() => SelectedStatus);
                }
            }
        }

        /// <summary>
        /// Clamps the channel to the schema's digital-output range before the base stores it, e.g.
        /// with a range of 1 to 4, 0 becomes 1 and 9 becomes 4. Then, in Full or ReadOnly
        /// measurement mode, it relabels the impulse quantities with the measurement unit.
        /// </summary>
        internal override void SetMeasurementChannelNumber(byte value)
        {
            // Check for border
            if (value < _schema.Parameter.OutputSettings.DigitalOutputMeasurementChannelNumberMinimum)
            {
                value = _schema.Parameter.OutputSettings.DigitalOutputMeasurementChannelNumberMinimum;
            } else if (value > _schema.Parameter.OutputSettings.DigitalOutputMeasurementChannelNumberMaximum)
            {
                value = _schema.Parameter.OutputSettings.DigitalOutputMeasurementChannelNumberMaximum;
            }

            base.SetMeasurementChannelNumber(value);

            switch (VisibilityModeMeasurement)
            {
                case VisibilityModes.Full:
                case VisibilityModes.ReadOnly:
                    // With no unit the previous labels stay in the dictionary, but
                    // ImpulseQuantityComboItems then returns the schema list, so they are not
                    // shown.
                    if (!string.IsNullOrEmpty(MeasurementUnit))
                    {
                        // Dictionary aktualisieren bzw. füllen
                        _impulsequantitycomboitems.Clear();
                        foreach (var item in _schema.Parameter.OutputSettings.DigitalOutputImpulseQuantityComboItems)
                        {
                            // Each label is quantity, unit and the localized per-impulse text,
                            // e.g. a quantity of 10 with unit m³ gives "10 m³/" followed by that
                            // text.
                            var str = string.Format("{0} {1}/{2}", OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(item.Key), MeasurementUnit, LanguageMng.Instance.GetString("BaseImpulseForPerImpulse"));
                            _impulsequantitycomboitems.Add(item.Key, str);
                        }

                    }
                    // Raised in both visible modes even when the unit is empty, so bindings
                    // re-read whichever list the getter now picks; in Invisible mode nothing is
                    // rebuilt or raised.
                    RaisePropertyChanged(() => ImpulseQuantityComboItems);
                    RaisePropertyChanged(() => SelectedImpulseQuantity);
                    break;
            }
        }

        public RadarOutputParameterDigitalOutputLimitType LimitType
        {
            get => _limittype;
            set
            {
                if ((_limittype) != value)
                {
                    _limittype = value;
                    Modified = true;
                    RaisePropertyChanged(() => LimitType);
                    RaisePropertyChanged(() => SelectedLimitType);
                }
            }
        }

        public double LimitValue
        {
            get => _limitvalue;
            set
            {
                // Check for border
                if (value < _schema.Parameter.OutputSettings.DigitalOutputLimitValueMinimum)
                {
                    value = _schema.Parameter.OutputSettings.DigitalOutputLimitValueMinimum;
                } else if (value > _schema.Parameter.OutputSettings.DigitalOutputLimitValueMaximum)
                {
                    value = _schema.Parameter.OutputSettings.DigitalOutputLimitValueMaximum;
                }

                // The comparison runs after clamping, so a value clamped to the stored one raises
                // nothing; e.g. with a maximum of 100 and 100 stored, setting 150 changes nothing
                // and leaves Modified as it was.
                if ((_limitvalue) != value)
                {
                    _limitvalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => LimitValue);
                }
            }
        }

        public double LimitHysteresis
        {
            get => _limithysteresis;
            set
            {
                // Check for border
                if (value < _schema.Parameter.OutputSettings.DigitalOutputLimitHysteresisMinimum)
                {
                    value = _schema.Parameter.OutputSettings.DigitalOutputLimitHysteresisMinimum;
                } else if (value > _schema.Parameter.OutputSettings.DigitalOutputLimitHysteresisMaximum)
                {
                    value = _schema.Parameter.OutputSettings.DigitalOutputLimitHysteresisMaximum;
                }

                // Same clamp-then-compare rule as LimitValue, using the schema's hysteresis
                // bounds.
                if ((_limithysteresis) != value)
                {
                    _limithysteresis = value;
                    Modified = true;
                    RaisePropertyChanged(() => LimitHysteresis);
                }
            }
        }

        public RadarOutputParameterDigitalOutputImpulseVolume ImpulseQuantity
        {
            get => _impulsequantity;
            set
            {
                if ((_impulsequantity) != value)
                {
                    _impulsequantity = value;
                    Modified = true;
                    RaisePropertyChanged(() => ImpulseQuantity);
                    RaisePropertyChanged(() => SelectedImpulseQuantity);
                    // The rates depend on the quantity, so they are recomputed here, after the
                    // field is assigned, and only on a real change.
                    CalcImpulseMaxima();
                }
            }
        }

        public RadarOutputParameterDigitalOutputImpulseWidth ImpulseWidth
        {
            get => _impulsewidth;
            set
            {
                if ((_impulsewidth) != value)
                {
                    _impulsewidth = value;
                    Modified = true;
                    RaisePropertyChanged(() => ImpulseWidth);
                    RaisePropertyChanged(() => SelectedImpulseWidth);
                    // CalcImpulseMaxima reads _impulsewidth, so it has to run after the new width
                    // is stored.
                    CalcImpulseMaxima();
                }
            }
        }

        /// <summary>
        /// Read-only results of CalcImpulseMaxima; they never set Modified.
        /// </summary>
        public int ImpulsePerMinute => _impulseperminute;

        public double ImpulseOutputPerMinute => _impulseoutputperminute;

        public OutputSettingsParameterDigitalOutputOutput Output
        {
            get => _output;
            set
            {
                if ((_output) != value)
                {
                    _output = value;
                    Modified = true;
                    RaisePropertyChanged(() => Output);
                    RaisePropertyChanged(() => SelectedOutput);
                }
            }
        }

        public Dictionary<RadarOutputParameterDigitalOutputFunction, string> StatusComboItems => _statuscomboitems;

        /// <summary>
        /// Pairs the current Status with its combo text for binding; setting it goes through
        /// Status, so the guard and notifications apply.
        /// </summary>
        public KeyValuePair<RadarOutputParameterDigitalOutputFunction, string> SelectedStatus
        {
            get
            {
                // End if enum does not exist
                foreach (var item in StatusComboItems)
                {
                    if (item.Key == Status)
                        return item;
                }

                // Fallback when Status is not in the list, for example after UpdateInformation
                // removed LimitMonitor or ImpulseOutput: the converter supplies a text so the
                // selection still has a label.
                var converter = new RadarOutputParameterDigitalOutputFunctionValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputFunction,string>(_status,(string) converter.Convert(_status,null,null,null));
            }
            set { Status = value.Key; }
        }

        /// <summary>
        /// Returns the schema's dictionary itself, unlike the status list, which this object copies
        /// in its constructor.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputLimitType, string> LimitTypeComboItems => _schema.Parameter.OutputSettings.DigitalOutputLimitTypeComboItems;

        public KeyValuePair<RadarOutputParameterDigitalOutputLimitType, string> SelectedLimitType
        {
            get
            {
                // End if enum does not exist
                foreach (var item in LimitTypeComboItems)
                {
                    if (item.Key == LimitType)
                        return item;
                }

                var converter = new RadarOutputParameterDigitalOutputLimitTypeValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputLimitType, string>(_limittype, (string)converter.Convert(_limittype, null, null, null));
            }
            set { LimitType = value.Key; }
        }

        /// <summary>
        /// Chooses between the unit-labelled per-instance list and the schema's plain list; the
        /// labelled one is returned only in Full or ReadOnly measurement mode with a non-empty
        /// MeasurementUnit.
        /// </summary>
        public Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string> ImpulseQuantityComboItems
        {
            get
            {
                switch (VisibilityModeMeasurement)
                {
                    case VisibilityModes.Full:
                    case VisibilityModes.ReadOnly:
                        if (!string.IsNullOrEmpty(MeasurementUnit))
                        {
                            return _impulsequantitycomboitems;
                        }
                        else
                        {
                            return _schema.Parameter.OutputSettings.DigitalOutputImpulseQuantityComboItems;
                        }
                    default:
                        return _schema.Parameter.OutputSettings.DigitalOutputImpulseQuantityComboItems;
                }
            }
        }

        public KeyValuePair<RadarOutputParameterDigitalOutputImpulseVolume, string> SelectedImpulseQuantity
        {
            get
            {
                // Searches whichever list ImpulseQuantityComboItems currently returns, so the
                // selected text changes with the measurement unit.
                foreach (var item in ImpulseQuantityComboItems)
                {
                    if (item.Key == ImpulseQuantity)
                        return item;
                }

                var converter = new RadarOutputParameterDigitalOutputImpulseVolumeValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputImpulseVolume, string>(_impulsequantity, (string)converter.Convert(_impulsequantity, null, null, null));
            }
            set { ImpulseQuantity = value.Key; }
        }

        public Dictionary<RadarOutputParameterDigitalOutputImpulseWidth, string> ImpulseWidthComboItems => _schema.Parameter.OutputSettings.DigitalOutputImpulseWidthComboItems;

        public KeyValuePair<RadarOutputParameterDigitalOutputImpulseWidth, string> SelectedImpulseWidth
        {
            get
            {
                // End if enum does not exist
                foreach (var item in ImpulseWidthComboItems)
                {
                    if (item.Key == ImpulseWidth)
                        return item;
                }

                var converter = new RadarOutputParameterDigitalOutputImpulseWidthValueConverter();
                return new KeyValuePair<RadarOutputParameterDigitalOutputImpulseWidth, string>(_impulsewidth, (string)converter.Convert(_impulsewidth, null, null, null));
            }
            set { ImpulseWidth = value.Key; }
        }

        public Dictionary<OutputSettingsParameterDigitalOutputOutput, string> OutputComboItems => _schema.Parameter.OutputSettings.DigitalOutputOutputComboItems;

        public KeyValuePair<OutputSettingsParameterDigitalOutputOutput, string> SelectedOutput
        {
            get
            {
                // End if enum does not exist
                foreach (var item in OutputComboItems)
                {
                    if (item.Key == Output)
                        return item;
                }

                var converter = new OutputSettingsParameterDigitalOutputOutputValueConverter();
                return new KeyValuePair<OutputSettingsParameterDigitalOutputOutput, string>(_output, (string)converter.Convert(_output, null, null, null));
            }
            set { Output = value.Key; }
        }

        private VisibilityModes _visibilitymodeoutput;

        /// <summary>
        /// Unlike the other properties, the setter has no equality check: every assignment raises a
        /// notification, and it never sets Modified.
        /// </summary>
        public VisibilityModes VisibilityModeOutput
        {
            get
            {
                return _visibilitymodeoutput;
            }
            set
            {
                _visibilitymodeoutput = value;
                RaisePropertyChanged(() => VisibilityModeOutput);
            }
        }

        /// <summary>
        /// The impulse quantity list starts empty and gets entries only once
        /// SetMeasurementChannelNumber runs with a visible measurement and a unit.
        /// </summary>
        public OutputSettingsDigitalOutputObject(SchemaObject schema, int index) : base(schema, index)
        {
            _statuscomboitems = new Dictionary<RadarOutputParameterDigitalOutputFunction, string>();
            foreach (var item in _schema.Parameter.OutputSettings.DigitalOutputStatusComboItems)
            {
                _statuscomboitems.Add(item.Key, item.Value);
            }

            _impulsequantitycomboitems = new Dictionary<RadarOutputParameterDigitalOutputImpulseVolume, string>();
        }

        /// <summary>
        /// The order matters. The copy goes through the setters, which recompute the rates only
        /// when a value changes, so CalcImpulseMaxima runs explicitly afterward in case the copied
        /// values match the defaults. UpdateInformation runs after UpdateComboItems so its removals
        /// apply to the refreshed lists. Modified is cleared last, because the setters set it
        /// during the copy.
        /// </summary>
        public void CopyParameterToEditor(OutputSettingsDigitalOutputObject item)
        {
            CopyParameter(item);
            UpdateComboItems();
            UpdateInformation();
            CalcImpulseMaxima();
            Modified = false;
        }

        /// <summary>
        /// Writes back only when the given object reports changes; this object's Modified then
        /// turns true only if at least one copied value differs.
        /// </summary>
        public void CopyParameterFromEditor(OutputSettingsDigitalOutputObject item)
        {
            if (item.Modified)
                CopyParameter(item);
        }

        /// <summary>
        /// A null argument is ignored. Each assignment uses the property setter, so clamping,
        /// Modified and notifications apply, and ImpulseQuantity and ImpulseWidth recompute the
        /// rates when they change.
        /// </summary>
        private void CopyParameter(OutputSettingsDigitalOutputObject item)
        {
            if (item != null)
            {
                Label = item.Label;
                Status = item.Status;
                MeasurementChannelNumber = item.MeasurementChannelNumber;
                LimitType = item.LimitType;
                LimitValue = item.LimitValue;
                LimitHysteresis = item.LimitHysteresis;
                ImpulseQuantity = item.ImpulseQuantity;
                ImpulseWidth = item.ImpulseWidth;
                Output = item.Output;
            }
        }

        /// <summary>
        /// Does nothing without a schema. For overlay modes 1, 2 and 3: Index 0 hides Status and
        /// drops LimitMonitor from the status list, Index 1 hides the entry and drops
        /// ImpulseOutput, and other indices become ReadOnly. Any other overlay mode changes
        /// nothing.
        /// </summary>
        internal override void UpdateInformation()
        {
            if (_schema != null)
            {
                var overlayMode = SchemaHelper.OverlayMode(_schema);
                switch (overlayMode)
                {
                    case 1:
                        switch (Index)
                        {
                            case 0:
                                VisibilityMode = VisibilityModes.Full;
                                VisibilityModeStatus = VisibilityModes.Invisible; // Status wird in der DigitalOutput-Klasse definiert
                                VisibilityModeMeasurement = VisibilityModes.Full;
                                VisibilityModeOutput = VisibilityModes.ReadOnly;
                                // Removal is permanent for this instance; the ContainsKey guard
                                // keeps repeated calls from failing once the entry is gone.
                                if (_statuscomboitems.ContainsKey(RadarOutputParameterDigitalOutputFunction.LimitMonitor))
                                    _statuscomboitems.Remove(RadarOutputParameterDigitalOutputFunction.LimitMonitor);
                                break;
                            case 1:
                                VisibilityMode = VisibilityModes.Invisible;
                                VisibilityModeStatus = VisibilityModes.Invisible;
                                VisibilityModeMeasurement = VisibilityModes.Invisible;
                                VisibilityModeOutput = VisibilityModes.ReadOnly;
                                if (_statuscomboitems.ContainsKey(RadarOutputParameterDigitalOutputFunction.ImpulseOutput))
                                    _statuscomboitems.Remove(RadarOutputParameterDigitalOutputFunction.ImpulseOutput);
                                // Aus den Selektorlisten einige Elemente entfernen
                                var delMeasIndex = new List<int>();
                                // Keys are collected first and removed in a second loop, so the
                                // collection is never changed while it is being enumerated.
                                foreach (var item in MeasurementComboItems)
                                {
                                    // Keys are compared one lower, so keeping index 1, 2 and 4
                                    // leaves keys 2, 3 and 5 in overlay mode 1.
                                    var index = item.Key - 1;
                                    if (index != 1 &&
                                        index != 2 &&
                                        index != 4)
                                    {
                                        delMeasIndex.Add(item.Key);
                                    }
                                }
                                foreach (var del_Index in delMeasIndex)
                                {
                                    MeasurementComboItems.Remove(del_Index);
                                }
                                break;
                            default:
                                VisibilityMode = VisibilityModes.ReadOnly;
                                break;
                        }
                        break;
                    case 2:
                    case 3:
                        switch (Index)
                        {
                            case 0:
                                VisibilityMode = VisibilityModes.Full;
                                VisibilityModeStatus = VisibilityModes.Invisible;
                                VisibilityModeMeasurement = VisibilityModes.Full;
                                VisibilityModeOutput = VisibilityModes.ReadOnly;
                                if (_statuscomboitems.ContainsKey(RadarOutputParameterDigitalOutputFunction.LimitMonitor))
                                    _statuscomboitems.Remove(RadarOutputParameterDigitalOutputFunction.LimitMonitor);
                                break;
                            case 1:
                                VisibilityMode = VisibilityModes.Invisible;
                                VisibilityModeStatus = VisibilityModes.Invisible;
                                VisibilityModeMeasurement = VisibilityModes.Invisible;
                                VisibilityModeOutput = VisibilityModes.ReadOnly;
                                if (_statuscomboitems.ContainsKey(RadarOutputParameterDigitalOutputFunction.ImpulseOutput))
                                    _statuscomboitems.Remove(RadarOutputParameterDigitalOutputFunction.ImpulseOutput);
                                // Aus den Selektorlisten einige Elemente entfernen
                                var delMeasIndex = new List<int>();
                                foreach (var item in MeasurementComboItems)
                                {
                                    // Overlay modes 2 and 3 keep index 0, 1 and 2, i.e. keys 1, 2
                                    // and 3; the rest of this branch matches mode 1.
                                    var index = item.Key - 1;
                                    if (index != 0 &&
                                        index != 1 &&
                                        index != 2)
                                    {
                                        delMeasIndex.Add(item.Key);
                                    }
                                }
                                foreach (var del_Index in delMeasIndex)
                                {
                                    MeasurementComboItems.Remove(del_Index);
                                }
                                break;
                            default:
                                VisibilityMode = VisibilityModes.ReadOnly;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Quantity x Time = Maxima/Minute
        /// </summary>
        private void CalcImpulseMaxima()
        {
            // Wert muss in Sekunden sein
            double width = OutputSettingsParameterHelpers.RadarOutputParameterDigitalOutputImpulseWidthDuration(_impulsewidth);
            // 1/2 für High/Low
            width *= 2;
            // Minimum darstellen
            _impulseperminute = Convert.ToInt32(60/width);
            // Trace of the rate above: a 0.5 s impulse doubles to 1 s for high plus low, giving
            // 60/1 = 60 impulses per minute; 0.4 s gives 60/0.8 = 75. Convert.ToInt32 rounds to
            // the nearest integer, so 60/0.7 ≈ 85.7 becomes 86.
            RaisePropertyChanged(() => ImpulsePerMinute);
            // Output per minute is the quantity per impulse times the rounded impulse rate, e.g.
            // 10 per impulse at 60 impulses per minute gives 600.
            _impulseoutputperminute = OutputSettingsParameterHelpers.DigitalOutputImpulseQuantity(_impulsequantity);
            _impulseoutputperminute *= _impulseperminute;
            RaisePropertyChanged(() => ImpulseOutputPerMinute);
        }
    }
}
