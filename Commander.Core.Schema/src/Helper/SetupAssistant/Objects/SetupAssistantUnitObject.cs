/*
 * Models one unit entry edited in the setup assistant: its label, its unit type and the number of
 * decimal places, all bindable through change notifications. Changes to Label, UnitType and
 * Decimals set Modified, whose transitions are reported both as a property change and through
 * OnModifiedChanging. The unit string, the selected combo entry and the decimal-places enum are
 * derived from _unittype or _decimals, so writing any of them routes through UnitType or Decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MvvmCross.ViewModels;

using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Lng;

using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;


namespace Commander.Core.Schema.Helper.SetupAssistant.Objects
{
    /// <summary>
    /// <see cref="SetupAssistantUnitObject"/> object class definition
    /// </summary>
    public class SetupAssistantUnitObject : MvxNotifyPropertyChanged
    {
        public SetupAssistantUnitTypes Type { get; set; }

        private string _label;
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                if (_label != value)
                {
                    _label = value;
                    Modified = true;
                    RaisePropertyChanged(() => Label);
                }
            }
        }

        private UnitTypes _unittype;
        public UnitTypes UnitType
        {
            get
            {
                return _unittype;
            }
            set
            {
                if (_unittype != value)
                {
                    _unittype = value;
                    Modified = true;
                    RaisePropertyChanged(() => UnitType);
                    RaisePropertyChanged(() => Unit);
                    RaisePropertyChanged(() => SelectedUnit);
                }
            }
        }

        public string Unit
        {
            get
            {
                // The text comes from the type; a written string is mapped back to a type and
                // stored via UnitType, keeping Modified and notifications in step.
                return UnitList.UnitOfType(_unittype);
            }
            set
            {
                UnitType = UnitList.TypeFromUnit(value);
            }
        }

        public string UnitIndex { get; set; } = "NOT_SET";

        /// <summary>
        /// Decimals defaults to 2 and is held between _decimalsminimum and _decimalsmaximum, which
        /// DecimalsMaximum may change.
        /// </summary>
        private byte _decimals = 2;
        private readonly byte _decimalsminimum = 0;
        private byte _decimalsmaximum = 5;

        public MeasurementTableParameterDecimalPlaces DecimalPlaces
        {
            get
            {
                // Maps 0 to 5 decimals onto the enum; any other stored count, possible only after
                // DecimalsMaximum is raised above 5, reads as DP2.
                switch (_decimals)
                {
                    case 0: return MeasurementTableParameterDecimalPlaces.None;
                    case 1: return MeasurementTableParameterDecimalPlaces.DP1;
                    case 2: return MeasurementTableParameterDecimalPlaces.DP2;
                    case 3: return MeasurementTableParameterDecimalPlaces.DP3;
                    case 4: return MeasurementTableParameterDecimalPlaces.DP4;
                    case 5: return MeasurementTableParameterDecimalPlaces.DP5;
                    default: return MeasurementTableParameterDecimalPlaces.DP2;
                }
            }
            set
            {
                // An unlisted enum value falls back to 2 decimals; going through Decimals applies
                // the clamp and sets Modified.
                switch (value)
                {
                    case MeasurementTableParameterDecimalPlaces.None: Decimals = 0; break;
                    case MeasurementTableParameterDecimalPlaces.DP1: Decimals = 1; break;
                    case MeasurementTableParameterDecimalPlaces.DP2: Decimals = 2; break;
                    case MeasurementTableParameterDecimalPlaces.DP3: Decimals = 3; break;
                    case MeasurementTableParameterDecimalPlaces.DP4: Decimals = 4; break;
                    case MeasurementTableParameterDecimalPlaces.DP5: Decimals = 5; break;
                    default: Decimals = 2; break;
                }
            }
        }

        public byte Decimals
        {
            get
            {
                return _decimals;
            }
            set
            {
                // Out-of-range input is clamped rather than rejected: with the maximum at 5,
                // setting 8 stores 5.
                if (value < _decimalsminimum)
                {
                    value = _decimalsminimum;
                }
                else if (value > _decimalsmaximum)
                {
                    value = _decimalsmaximum;
                }

                if (_decimals != value)
                {
                    _decimals =  value;
                    Modified = true;
                }

                // Notifications are raised even when the clamped value equals the stored one, so a
                // control that sent 8 is refreshed to show 5 again.
                RaisePropertyChanged(() => Decimals);
                RaisePropertyChanged(() => DecimalPlaces);
            }
        }

        public string DecimalsIndex { get; set; } = "NOT_SET";

        public byte DecimalsMaximum
        {
            set
            {
                // Only the limit changes; a current Decimals value above a newly lowered maximum
                // is kept until Decimals is set again.
                _decimalsmaximum = value;
            }
        }

        public delegate void ChangingEvent(object sender, EventArgs e);
        public event ChangingEvent OnModifiedChanging;

        public void CallModifiedChanging()
        {
            if (OnModifiedChanging != null) OnModifiedChanging(this, new EventArgs());
        }

        public SetupAssistantUnitObject()
        {
            // The field initializer has already created the list, so this empties its dictionary,
            // leaving UnitsComboList empty until something fills it.
            _unitlist.UnitDictionary.Clear();
        }

        private readonly UnitList _unitlist = new UnitList();
        public UnitList UnitList
        {
            get { return _unitlist; }
        }

        public UnitDictionary UnitsComboList
        {
            get { return _unitlist.UnitDictionary; }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnit
        {
            get
            {
                // Returns the entry whose key matches the current unit type, otherwise falls back
                // to the first entry, so the dictionary must not be empty when this is read.
                foreach (KeyValuePair<UnitTypes, UnitObject> item in UnitsComboList)
                {
                    if (item.Key == _unittype)
                    {
                        return item;
                    }
                }
                return UnitsComboList.First();
            }
            set
            {
                // Only the key is used, so the selection goes through UnitType and marks the
                // object modified.
                UnitType = value.Key;
            }
        }

        private bool _modified;
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Only transitions are reported: setting true twice fires the event once, so an
                // owner must reset Modified to false to hear the next edit.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    CallModifiedChanging();
                }
            }
        }

        public ConfigObject Config
        {
            get { return ConfigObject.Instance; }
        }
    }
}
