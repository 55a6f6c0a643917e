/*
 * Represents one measured channel for display and plotting: an ID, a label, a unit, the value as
 * text, an active flag and a set of warning thresholds. Setting Unit rebuilds the unit list used
 * for conversions. Setting Value marks the item active once a value passes
 * MeasurementHelper.CheckValue and then re-evaluates the warning level. BaseValue converts between
 * the displayed text and a number through the unit list. The test and adjust commands send the
 * path of the linked schema item through the Mediator.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Commander.Core.Base.Helpers.Measurement;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Data.Helper.DataChannels;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Measurement.Constants;
using Commander.Core.Schema.Models.Items;

using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Measurement
{
    public class MeasurementItem : DataPlotSeriesItem
    {
        #region members
        private byte _id;
        private string _label = "";
        private string _unit = "";
        private string _value = "";
        /// <summary>
        /// Set automatically when the first value passing CheckValue arrives, and never cleared by
        /// the value setter.
        /// </summary>
        private bool _active;
        private bool _technics;
        /// <summary>
        /// Read-only reference: CopyFrom clears and refills this list in place rather than
        /// replacing it.
        /// </summary>
        private readonly List<MeasurementWarningItem> _warninglist = new List<MeasurementWarningItem>();
        private MeasurementWarningModes _warning;
        /// <summary>
        /// Starts from an empty unit. The Unit setter replaces it along with _unittype whenever the
        /// unit text changes.
        /// </summary>
        private UnitList _unitlist = new UnitList("");
        private UnitTypes _unittype;

        private SchemaItem _schemaitemtest;
        private SchemaItem _schemaitemadjust;
        #endregion

        #region properties
        public byte ID
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                RaisePropertyChanged(() => Label);
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                // The equality check skips rebuilding the unit list and raising the notification
                // when the same unit is set again.
                if (_unit != value)
                {
                    _unit = value;
                    // UnitListOfUnit returns the list and fills _unittype through its out
                    // parameter, so the two always change together.
                    _unitlist = UnitHelper.UnitListOfUnit(_unit, out _unittype);
                    RaisePropertyChanged(() => Unit);
                }
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Only switches false to true. An invalid value later leaves Active unchanged.
                if ((!_active) && (MeasurementHelper.CheckValue(_value)))
                {
                    Active = true;
                }
                RaisePropertyChanged(() => Value);
                // Warnings are re-evaluated from BaseValue, which parses the new _value, so they
                // always reflect the latest text.
                CheckWarning();
            }
        }

        /// <summary>
        /// Write-only. The number passes through the unit list's ValueToBaseAsFloat, and the result
        /// goes to BaseValue, which formats it back into Value and so triggers activation and the
        /// warning check.
        /// </summary>
        public double ValueToBase
        {
            set
            {
                BaseValue = _unitlist.ValueToBaseAsFloat(value, _unittype);
            }
        }

        public double BaseValue
        {
            get
            {
                // A value passing CheckValue is converted through the unit list. Any other text is
                // parsed directly with DecimalStringToFloat.
                return MeasurementHelper.CheckValue(_value) ? _unitlist.ValueToBaseAsFloat(_value, _unittype) : _value.DecimalStringToFloat();
            }
            set
            {
                // The same CheckValue gate as the getter: accepted numbers are formatted through
                // the unit list, and anything else is stored as its plain ToString text.
                if (MeasurementHelper.CheckValue(value))
                {
                    Value = _unitlist.ValueFromBaseAsString(value, _unittype);
                }
                else
                {
                    Value = value.ToString();
                }
            }
        }

        public bool Active
        {
            get { return _active; }
            set
            {
                _active = value;
                RaisePropertyChanged(() => Active);
            }
        }

        public bool Technics
        {
            get { return _technics; }
            set
            {
                _technics = value;
                RaisePropertyChanged(() => Technics);
            }
        }

        public List<MeasurementWarningItem> WarningList
        {
            get { return _warninglist; }
        }

        public MeasurementWarningModes Warning
        {
            get { return _warning; }
            set
            {
                if (_warning != value)
                {
                    _warning = value;
                    RaisePropertyChanged(() => Warning);
                }
            }
        }

        public bool ShowAdjust
        {
            get
            {
                // Computed on each read from the adjust link and the shared connection's
                // IsPossible flag.
                return (_schemaitemadjust != null) && (ConnectionObject.Instance.IsPossible);
            }
        }

        public UnitListTypes UnitListType
        {
            get { return _unitlist.Type; }
        }

        public SchemaItem SchemaItemTest
        {
            get { return _schemaitemtest; }
            set
            {
                _schemaitemtest = value;
                RaisePropertyChanged(() => SchemaItemTest);
            }
        }

        public SchemaItem SchemaItemAdjust
        {
            get { return _schemaitemadjust; }
            set
            {
                _schemaitemadjust = value;
                RaisePropertyChanged(() => SchemaItemAdjust);
            }
        }
        #endregion

        /// <summary>
        /// Lets bindings fetch localized strings by key through LanguageMng.
        /// </summary>
        public string this[string index]
        {
            get
            {
                return LanguageMng.Instance.GetString(index);
            }
        }

        public ConfigObject Config
        {
            get
            {
                return ConfigObject.Instance;
            }
        }

        public IMvxCommand PerformTestCommand
        {
            // A new command object is built on each read, and it calls PerformTest when executed.
            get { return new MvxCommand(() => this.PerformTest()); }
        }

        void PerformTest()
        {
            if (SchemaItemTest != null)
            {
                // Publishes the test schema item's path under MEDIATOR_ITEMCOMMAND. Without a
                // linked item nothing is sent.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ITEMCOMMAND, SchemaItemTest.Path );
            }
        }

        public IMvxCommand PerformAdjustCommand
        {
            get { return new MvxCommand(() => this.PerformAdjust()); }
        }

        void PerformAdjust()
        {
            if (SchemaItemAdjust != null)
            {
                // The same mediator message as PerformTest, but carrying the adjust item's path.
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ITEMCOMMAND, SchemaItemAdjust.Path);
            }
        }

        #region public
        /// <summary>
        /// Null input is ignored. Unit is copied before Value so the Value setter's warning check
        /// uses the new unit list. That check still sees this item's old warning list, so the
        /// copied Warning value, not a re-check, is what remains. Warning items are copied one by
        /// one, while the schema items are shared references.
        /// </summary>
        public void CopyFrom(MeasurementItem copyfrom)
        {
            if (copyfrom != null)
            {
                this.ID = copyfrom.ID;
                this.Label = copyfrom.Label;
                this.Unit = copyfrom.Unit;
                this.Value = copyfrom.Value;
                this.Active = copyfrom.Active;
                this.Technics = copyfrom.Technics;
                this.Warning = copyfrom.Warning;
                this._warninglist.Clear();
                foreach (MeasurementWarningItem warningitem in copyfrom.WarningList)
                {
                    this._warninglist.Add( new MeasurementWarningItem() { Warning = warningitem.Warning, CompareMode = warningitem.CompareMode, Value = warningitem.Value } );
                }
                this.SchemaItemTest = copyfrom.SchemaItemTest;
                this.SchemaItemAdjust = copyfrom.SchemaItemAdjust;
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Finds the warning level by testing BaseValue against each threshold in list order. A NaN
        /// measurement or a NaN threshold is skipped.
        /// </summary>
        void CheckWarning()
        {
            if (_warninglist.Count == 0)
            {
                // With no thresholds this sets None through the setter, and the loop below then
                // has nothing to check.
                Warning = MeasurementWarningModes.None;
            }

            // Resets the field directly, without notification, so the setter calls below see a
            // change and notify.
            _warning = MeasurementWarningModes.None;
            var actualvalue = BaseValue;
            if ( ! double.IsNaN(actualvalue) )
            {
                foreach (var item in _warninglist)
                {
                    if ( ! double.IsNaN(item.Value) )
                    {
                        bool check = false;
                        switch (item.CompareMode)
                        {
                            case ValueCompareModes.Larger:
                                // Each mode reads as "threshold compared with measurement": Larger
                                // fires when the threshold is larger than the value. For example,
                                // a threshold of 5 with a measurement of 3 gives 3 < 5, so it
                                // fires.
                                check = actualvalue < item.Value;
                                break;
                            case ValueCompareModes.LargerEqual:
                                check = actualvalue <= item.Value;
                                break;
                            case ValueCompareModes.Equal:
                                check = actualvalue == item.Value;
                                break;
                            case ValueCompareModes.SmallerEqual:
                                check = actualvalue >= item.Value;
                                break;
                            case ValueCompareModes.Smaller:
                                check = actualvalue > item.Value;
                                break;
                        }
                        if (check)
                        {
                            switch (item.Warning)
                            {
                                case MeasurementWarningModes.Warning:
                                    Warning = MeasurementWarningModes.Warning;
                                    // A Warning hit ends the scan immediately, so it outranks
                                    // everything else.
                                    return;
                                case MeasurementWarningModes.Message:
                                    Warning = MeasurementWarningModes.Message;
                                    // A Message hit keeps scanning, so a later Warning item can
                                    // still raise the level.
                                    break;
                            }
                        }
                    }
                }
            }
            // Reached when no Warning matched, so subscribers are notified even when the level
            // stays None.
            RaisePropertyChanged(() => Warning);
        }
        #endregion
    }
}
