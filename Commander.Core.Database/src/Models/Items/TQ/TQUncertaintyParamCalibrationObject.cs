/*
 * Holds the calibration-side uncertainty parameters of a TQ measurement as a bindable item: flask
 * and pipette tolerance, operator uncertainty and calibration solution uncertainty. The
 * constructor stamps a new ID and creation time, takes IsSave from the session and fills the four
 * values from the configuration for the given measurement mode. Each value setter ignores values
 * that ValueHelper.DoubleEqual treats as equal. Otherwise it stores the value, sets Modified and
 * raises notifications, and Modified broadcasts a data-update message through the Mediator
 * whenever it flips. CopyFrom and InitParam write the fields directly, so loading values never
 * marks the item modified, and then refresh all bindings at once.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models.Items.Database;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;


namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQUncertaintyParamCalibrationObject : DatabaseBaseObject
    {
        #region private members
        private Guid _id;
        /// <summary>
        /// Declared with new, so Version reads and writes this field rather than any _version
        /// declared in the base class.
        /// </summary>
        new public string _version = "1.0.0";
        private DateTime _creationtime;
        //---------- info -----------
        private double _toleranceflask;
        private double _tolerancepipette;
        private double _uncertaintyoperator;
        private double _uncertaintycalibrationsolution;
        /// <summary>
        /// Set by any effective value edit; it is cleared only by CopyFrom or by an explicit
        /// assignment.
        /// </summary>
        private bool _modified;
        private bool _issave;
        #endregion

        #region properties
        public Guid ID
        {
            get { return _id; }
            set { _id = value; RaisePropertyChanged(() => ID); }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        public DateTime CreationTime
        {
            get { return _creationtime; }
            set { _creationtime = value; RaisePropertyChanged(() => CreationTime); }
        }
        //-------------------- toleranz pipette --------------
        public double ToleranceFlask
        {
            get { return _toleranceflask; }
            set
            {
                // DoubleEqual guards the write, so re-entering a value it judges equal neither
                // marks the item modified nor raises notifications.
                if (!ValueHelper.DoubleEqual(_toleranceflask, value))
                {
                    _toleranceflask = value;
                    Modified = true;
                    RaisePropertyChanged(() => ToleranceFlask);
                }
            }
        }
        public double TolerancePipette
        {
            get { return _tolerancepipette; }
            set
            {
                if (!ValueHelper.DoubleEqual(_tolerancepipette, value))
                {
                    _tolerancepipette = value;
                    Modified = true;
                    RaisePropertyChanged(() => TolerancePipette);
                }
            }
        }
        public double UncertaintyOperator
        {
            get { return _uncertaintyoperator; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintyoperator, value))
                {
                    _uncertaintyoperator = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyOperator);
                    // SelectedUncertaintyOperator is derived from this field, so the combo
                    // selection is announced along with it.
                    RaisePropertyChanged(() => SelectedUncertaintyOperator);
                }
            }
        }
        public double UncertaintyCalibrationSolution
        {
            get { return _uncertaintycalibrationsolution; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintycalibrationsolution, value))
                {
                    _uncertaintycalibrationsolution = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyCalibrationSolution);
                }
            }
        }
        //--------- combo ------------
        public Dictionary<double, string> UncertaintyOperatorComboList
        {
            get
            {
                return TQUncertaintyOperatorList.Instance;
            }
        }
        public KeyValuePair<double, string> SelectedUncertaintyOperator
        {
            get
            {
                // Matches the stored value against the list keys with exact ==, not with
                // DoubleEqual. Example: if 0.02 is stored and is a key, that entry with its label
                // is returned. A value with no matching key gets a freshly built pair whose text
                // comes from UnitPercentList, so the combo can still show a value that is not in
                // the list.
                foreach (KeyValuePair<double, string> kvp in UncertaintyOperatorComboList)
                {
                    if (kvp.Key == _uncertaintyoperator)
                    {
                        return kvp;
                    }
                }
                return new KeyValuePair<double, string>(_uncertaintyoperator, UnitPercentList.Instance.ValueFromBaseAsString(_uncertaintyoperator));
            }
            set
            {
                // Goes through UncertaintyOperator, so combo selections get the same equality
                // check, Modified flag and both notifications.
                UncertaintyOperator = (double)value.Key;
            }
        }
        public bool Modified
        {
            get { return _modified; }
            set
            {
                // Because of this guard, the mediator message goes out only when the flag flips.
                // That happens on the first effective edit after a reset, not on every later edit.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }
        public bool IsSave
        {
            get { return _issave; }
            set
            {
                _issave = value;
            }
        }
        #endregion
        public TQUncertaintyParamCalibrationObject(TQMeasurementModes tqmeasurementmode)  : base()
        {
            // Setting CreationTime and ID through their properties raises notifications, unlike
            // the direct field writes in InitParam.
            CreationTime = DateTime.Now;
            ID = Guid.NewGuid();

            // IsSave is seeded from the session's uncertainty-module setting, not from
            // ConfigObject.
            IsSave = ConfigSession.Instance.ModuleUncertainty;

            InitParam(tqmeasurementmode);
        }
        /// <summary>
        /// Can be called again after construction to reload the config defaults for another mode.
        /// ID, CreationTime, IsSave and Modified stay as they are.
        /// </summary>
        public void InitParam(TQMeasurementModes tqmeasurementmode)
        {
            // Only Fluorescence has its own settings; Conductivity and every other mode, through
            // default, use the conductivity set.
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    _toleranceflask = ConfigObject.Instance.UncertaintyConductivityToleranceFlask;
                    _tolerancepipette = ConfigObject.Instance.UncertaintyConductivityTolerancePipette;
                    _uncertaintyoperator = ConfigObject.Instance.UncertaintyConductivityUncertaintyOperator;
                    _uncertaintycalibrationsolution = ConfigObject.Instance.UncertaintyConductivityUncertaintyCalibrationSolution;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _toleranceflask = ConfigObject.Instance.UncertaintyFluorescenceToleranceFlask;
                    _tolerancepipette = ConfigObject.Instance.UncertaintyFluorescenceTolerancePipette;
                    _uncertaintyoperator = ConfigObject.Instance.UncertaintyFluorescenceUncertaintyOperator;
                    _uncertaintycalibrationsolution = ConfigObject.Instance.UncertaintyFluorescenceUncertaintyCalibrationSolution;
                    break;
                default:
                    _toleranceflask = ConfigObject.Instance.UncertaintyConductivityToleranceFlask;
                    _tolerancepipette = ConfigObject.Instance.UncertaintyConductivityTolerancePipette;
                    _uncertaintyoperator = ConfigObject.Instance.UncertaintyConductivityUncertaintyOperator;
                    _uncertaintycalibrationsolution = ConfigObject.Instance.UncertaintyConductivityUncertaintyCalibrationSolution;
                    break;
            }
            // The fields above were written without the setters, so no notifications fired and
            // Modified keeps its previous value. This single call is left to announce the new
            // values.
            RaiseAllPropertiesChanged();
        }
        /// <summary>
        /// Copies the four values, the creation time and IsSave from reference but keeps this
        /// item's own ID and Version. A null reference leaves the item unchanged.
        /// </summary>
        public void CopyFrom(TQUncertaintyParamCalibrationObject reference)
        {
            if (reference != null)
            {
                _creationtime = reference.CreationTime;
                _toleranceflask = reference.ToleranceFlask;
                _tolerancepipette = reference.TolerancePipette;
                _uncertaintyoperator = reference.UncertaintyOperator;
                _uncertaintycalibrationsolution = reference.UncertaintyCalibrationSolution;
                _issave = reference.IsSave;

                // Cleared through the property, so a previously modified item broadcasts the reset
                // through the mediator and an already clean item sends nothing.
                Modified = false;
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// Re-raises notifications for the four values so bindings re-read them. Unlike InitParam
        /// and CopyFrom, it touches neither the fields nor Modified.
        /// </summary>
        public void UpdateValues()
        {
            RaisePropertyChanged(() => ToleranceFlask);
            RaisePropertyChanged(() => TolerancePipette);
            RaisePropertyChanged(() => UncertaintyOperator);
            RaisePropertyChanged(() => UncertaintyCalibrationSolution);
        }
    }
}
