/*
 * Holds the measurement-side uncertainty parameters of a TQ measurement as a bindable item. The
 * constructor stamps a new ID and creation time, takes IsSave from the session and calls
 * InitParam. InitParam fills the tracer amount and probe resolution according to the measurement
 * mode, most of the remaining values from mode-independent settings, and the calibration range
 * from a fixed constant. Each value setter skips values that ValueHelper.DoubleEqual treats as
 * equal; otherwise it stores the value, sets Modified and raises notifications. Modified
 * broadcasts a data-update message through the Mediator whenever it flips. InitParam and CopyFrom
 * write fields directly and refresh all bindings at the end, so loading values never marks the
 * item modified; CopyFrom also clears the flag.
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
    public class TQUncertaintyParamMeasurementObject : DatabaseBaseObject
    {
        #region private members
        private Guid _id;
        /// <summary>
        /// Declared with new, so Version reads and writes this field rather than any _version in
        /// the base class. CopyFrom does not copy it.
        /// </summary>
        new public string _version = "1.0.0";
        private DateTime _creationtime;
        //---------- info -----------
        private double _uncertaintytraceramount;
        private double _uncertaintylimit;
        private double _uncertaintycalibrationrange;
        private double _uncertaintymixingoneprobeonly;
        private double _uncertaintyintervaltime;
        private double _uncertaintytracerloss;
        private double _uncertaintyflowsteadiness;
        private double _uncertaintyresidualerrors;
        private double _uncertaintytemperature;
        private double _uncertaintydeltatemperature;
        private double _resolutionprobe;
        /// <summary>
        /// Set by any effective setter edit; it is cleared only by CopyFrom or by an explicit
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
        public double UncertaintyTracerAmount
        {
            get { return _uncertaintytraceramount; }
            set
            {
                // Example: if 0.01 is stored and a value DoubleEqual treats as 0.01 is assigned,
                // nothing happens. Retyping an unchanged number therefore neither marks the item
                // modified nor raises notifications.
                if (!ValueHelper.DoubleEqual(_uncertaintytraceramount, value))
                {
                    _uncertaintytraceramount = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyTracerAmount);
                }
            }
        }
        public double UncertaintyLimit
        {
            get { return _uncertaintylimit; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintylimit, value))
                {
                    _uncertaintylimit = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyLimit);
                    // The limit also drives the combo selection, so SelectedUncertaintyLimit is
                    // announced with it.
                    RaisePropertyChanged(() => SelectedUncertaintyLimit);
                }
            }
        }
        public double UncertaintyCalibrationRange
        {
            get { return _uncertaintycalibrationrange; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintycalibrationrange, value))
                {
                    _uncertaintycalibrationrange = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyCalibrationRange);
                }
            }
        }
        public double UncertaintyMixingOneProbeOnly
        {
            get { return _uncertaintymixingoneprobeonly; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintymixingoneprobeonly, value))
                {
                    _uncertaintymixingoneprobeonly = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyMixingOneProbeOnly);
                }
            }
        }
        public double UncertaintyIntervalTime
        {
            get { return _uncertaintyintervaltime; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintyintervaltime, value))
                {
                    _uncertaintyintervaltime = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyIntervalTime);
                }
            }
        }
        public double UncertaintyTracerLoss
        {
            get { return _uncertaintytracerloss; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintytracerloss, value))
                {
                    _uncertaintytracerloss = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyTracerLoss);
                }
            }
        }
        public double UncertaintyFlowSteadiness
        {
            get { return _uncertaintyflowsteadiness; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintyflowsteadiness, value))
                {
                    _uncertaintyflowsteadiness = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyFlowSteadiness);
                }
            }
        }
        public double UncertaintyResidualErrors
        {
            get { return _uncertaintyresidualerrors; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintyresidualerrors, value))
                {
                    _uncertaintyresidualerrors = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyResidualErrors);
                }
            }
        }
        public double UncertaintyTemperature
        {
            get { return _uncertaintytemperature; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintytemperature, value))
                {
                    _uncertaintytemperature = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyTemperature);
                }
            }
        }
        public double UncertaintyDeltaTemperature
        {
            get { return _uncertaintydeltatemperature; }
            set
            {
                if (!ValueHelper.DoubleEqual(_uncertaintydeltatemperature, value))
                {
                    _uncertaintydeltatemperature = value;
                    Modified = true;
                    RaisePropertyChanged(() => UncertaintyDeltaTemperature);
                }
            }
        }
        public double ResolutionProbe
        {
            get { return _resolutionprobe; }
            set
            {
                if (!ValueHelper.DoubleEqual(_resolutionprobe, value))
                {
                    _resolutionprobe = value;
                    Modified = true;
                    RaisePropertyChanged(() => ResolutionProbe);
                }
            }
        }
        //--------- combo ------------
        public Dictionary<double, string> UncertaintyLimitComboList
        {
            get
            {
                return TQUncertaintyLimitList.Instance;
            }
        }
        public KeyValuePair<double, string> SelectedUncertaintyLimit
        {
            get
            {
                // Matches the stored limit against the list keys with exact ==. If no key matches,
                // the getter returns a new pair of the raw value and its text from
                // UnitPercentList, so a configured limit outside the list still has something to
                // display. That pair is built fresh on each read.
                foreach (KeyValuePair<double, string> kvp in UncertaintyLimitComboList)
                {
                    if (kvp.Key == _uncertaintylimit)
                    {
                        return kvp;
                    }
                }
                return new KeyValuePair<double, string>(_uncertaintylimit, UnitPercentList.Instance.ValueFromBaseAsString(_uncertaintylimit));
            }
            set
            {
                // Goes through UncertaintyLimit, so an unchanged key does nothing and a new key
                // marks the item modified and refreshes both the limit and the selection.
                UncertaintyLimit = (double)value.Key;
            }
        }
        public bool Modified
        {
            get { return _modified; }
            set
            {
                // The mediator message goes out only on a real flip. That is the first effective
                // edit after a reset, or a CopyFrom on a modified item.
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
        public TQUncertaintyParamMeasurementObject(TQMeasurementModes tqmeasurementmode)  : base()
        {
            // Setting CreationTime and ID through their properties raises notifications, unlike
            // the direct field writes in InitParam.
            CreationTime = DateTime.Now;
            ID = Guid.NewGuid();

            // IsSave comes from the session's uncertainty-module setting, not from ConfigObject.
            IsSave = ConfigSession.Instance.ModuleUncertainty;

            InitParam(tqmeasurementmode);
        }
        /// <summary>
        /// Can be called again after construction to reload defaults for another mode. ID,
        /// CreationTime, IsSave and Modified stay as they are.
        /// </summary>
        public void InitParam(TQMeasurementModes tqmeasurementmode)
        {
            // The tracer amount depends on the mode: Fluorescence uses its own setting, while
            // Conductivity and every other mode fall back to the conductivity setting.
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    _uncertaintytraceramount = ConfigObject.Instance.UncertaintyConductivityUncertaintyTracerAmount;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _uncertaintytraceramount = ConfigObject.Instance.UncertaintyFluorescenceUncertaintyTracerAmount;
                    break;
                default:
                    _uncertaintytraceramount = ConfigObject.Instance.UncertaintyConductivityUncertaintyTracerAmount;
                    break;
            }
            // These values come from settings that do not depend on the measurement mode, so they
            // are the same for every mode.
            _uncertaintylimit = ConfigObject.Instance.UncertaintyLimit;
            // A fixed constant rather than a setting, so reinitialising restores this same value
            // whatever the mode or configuration.
            _uncertaintycalibrationrange = 0.03;
            _uncertaintymixingoneprobeonly = ConfigObject.Instance.UncertaintyMixingOneProbeOnly;
            _uncertaintyintervaltime = ConfigObject.Instance.UncertaintyIntervalTime;
            _uncertaintytracerloss = ConfigObject.Instance.UncertaintyTracerLoss;
            _uncertaintyflowsteadiness = ConfigObject.Instance.UncertaintyFlowSteadiness;
            _uncertaintyresidualerrors = ConfigObject.Instance.UncertaintyResidualErrors;
            _uncertaintytemperature = ConfigObject.Instance.UncertaintyTemperature;
            _uncertaintydeltatemperature = ConfigObject.Instance.UncertaintyDeltaTemperature;
            // The probe resolution follows the same mode rule as the tracer amount: only
            // Fluorescence has its own setting, and every other mode uses the conductivity one.
            switch (tqmeasurementmode)
            {
                case TQMeasurementModes.Conductivity:
                    _resolutionprobe = ConfigObject.Instance.UncertaintyConductivityResolutionProbe;
                    break;
                case TQMeasurementModes.Fluorescence:
                    _resolutionprobe = ConfigObject.Instance.UncertaintyFluorescenceResolutionProbe;
                    break;
                default:
                    _resolutionprobe = ConfigObject.Instance.UncertaintyConductivityResolutionProbe;
                    break;
            }
            // None of the writes above went through the setters, so no notifications fired and
            // Modified keeps its previous value. This single call is left to announce all the new
            // values.
            RaiseAllPropertiesChanged();
        }
        /// <summary>
        /// Copies every value, the creation time and IsSave from reference, leaving this item's ID
        /// and Version as they are. A null reference leaves the item untouched.
        /// </summary>
        public void CopyFrom(TQUncertaintyParamMeasurementObject reference)
        {
            if (reference != null)
            {
                _creationtime = reference.CreationTime;
                _uncertaintytraceramount = reference.UncertaintyTracerAmount;
                _uncertaintylimit = reference.UncertaintyLimit;
                _uncertaintycalibrationrange = reference.UncertaintyCalibrationRange;
                _uncertaintymixingoneprobeonly = reference.UncertaintyMixingOneProbeOnly;
                _uncertaintyintervaltime = reference.UncertaintyIntervalTime;
                _uncertaintytracerloss = reference.UncertaintyTracerLoss;
                _uncertaintyflowsteadiness = reference.UncertaintyFlowSteadiness;
                _uncertaintyresidualerrors = reference.UncertaintyResidualErrors;
                _uncertaintytemperature = reference.UncertaintyTemperature;
                _uncertaintydeltatemperature = reference.UncertaintyDeltaTemperature;
                _resolutionprobe = reference.ResolutionProbe;
                _issave = reference.IsSave;

                // Clears the flag through the property, so a modified item sends one mediator
                // update and a clean one sends none. All bindings are then refreshed.
                Modified = false;
                RaiseAllPropertiesChanged();
            }
        }
        /// <summary>
        /// Re-raises notifications for the stored values so bindings re-read them, without changing
        /// the fields or Modified.
        /// </summary>
        public void UpdateValues()
        {
            RaisePropertyChanged(() => UncertaintyTracerAmount);
            RaisePropertyChanged(() => UncertaintyLimit);
            RaisePropertyChanged(() => UncertaintyMixingOneProbeOnly);
            RaisePropertyChanged(() => UncertaintyIntervalTime);
            RaisePropertyChanged(() => UncertaintyTracerLoss);
            RaisePropertyChanged(() => UncertaintyFlowSteadiness);
            RaisePropertyChanged(() => UncertaintyResidualErrors);
            RaisePropertyChanged(() => UncertaintyTemperature);
            RaisePropertyChanged(() => UncertaintyDeltaTemperature);
            RaisePropertyChanged(() => ResolutionProbe);
        }
    }
}
