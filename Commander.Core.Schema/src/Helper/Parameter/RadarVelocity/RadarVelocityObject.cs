/*
 * Holds the radar velocity measurement settings as a bindable view model and moves them between a
 * device schema, XML and other instances of the same class. A new schema is taken in two calls.
 * CreateParameter decides which parameters the schema offers and reads their ranges, and
 * UpdateParameter then reads the values and choice lists of those parameters. User edits go
 * through the property setters, which clamp numbers to the ranges and raise Modified. UpdateSchema
 * writes active values back, and SaveXml and LoadXml persist them. The per-parameter active flags
 * gate each of these steps, and Modified reports edits to the mediator.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;

using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Visibility;
using Melvato.Core.Common.Helpers.Xml;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;

using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity
{
    /// <summary>
    /// Editable velocity parameters of the radar sensor, bound to the UI through property change
    /// notifications. Each parameter has an Active flag, which is true only when the schema or the
    /// loaded XML provides it. Only active parameters are read from the schema, written back or
    /// saved. Numeric values are always kept within their current minimum and maximum.
    /// </summary>
    public class RadarVelocityObject : MvxNotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Each parameter owns a group of fields: an active flag, its value and, for numbers, a
        /// minimum and a maximum, plus visibility modes for three of them. The flags start false. A
        /// freshly built object therefore reads no value from a schema, writes none back and saves
        /// none until CreateParameter, LoadXml, CopyInformation or CopyFrom switches flags on. The
        /// value setters never look at these flags, so an inactive parameter still accepts and
        /// clamps assignments.
        /// </summary>
        private bool _viewingdirectionactive = false;

        /// <summary>
        /// The field initialisers hold the same enum defaults that Clear restores, and UpdateSchema
        /// uses the same members for its fallback mapping. A change to one of these defaults needs
        /// all three places kept in step.
        /// </summary>
        private RadarVelocityParameterViewingDirection _viewingdirection = RadarVelocityParameterViewingDirection.Upstream;

        private bool _possibleflowdirectionactive = false;

        /// <summary>
        /// Only possible flow direction, yaw angle and measurement duration have visibility modes.
        /// They have no setters. UpdateParameter, Clear and CopyInformation write these fields
        /// directly, so a change never raises a notification for them.
        /// </summary>
        private VisibilityModes _possibleflowdirectionvisibilitymode = VisibilityModes.Invisible;

        /// <summary>
        /// In every branch of UpdateParameter and in Clear, the plain and advanced modes of one
        /// parameter are given opposite values: when one is Visible the other is Invisible. Only
        /// the field initialisers leave both Invisible.
        /// </summary>
        private VisibilityModes _possibleflowdirectionadvancedvisibilitymode = VisibilityModes.Invisible;

        private RadarVelocityParameterPossibleFlowDirection _possibleflowdirection = RadarVelocityParameterPossibleFlowDirection.JustDownstream;

        private bool _riverinclinationactive = false;

        /// <summary>
        /// The setter clamps against the bounds as they are at the moment of assignment. A later
        /// change to the bounds, through CreateParameter or CopyInformation, never re-clamps a
        /// value that is already stored.
        /// </summary>
        private int _riverinclination = 0;

        private int _riverinclinationminimum = 0;

        /// <summary>
        /// 90 is also the fallback CreateParameter uses when the schema's Maximum text cannot be
        /// parsed, so an unreadable bound leaves the range as it started.
        /// </summary>
        private int _riverinclinationmaximum = 90;

        private bool _yawangleactive = false;

        /// <summary>
        /// Yaw angle has a plain visibility mode only and no advanced counterpart.
        /// </summary>
        private VisibilityModes _yawanglevisibilitymode = VisibilityModes.Invisible;

        private int _yawangle = 0;

        private int _yawangleminimum = 0;

        private int _yawanglemaximum = 60;

        private bool _measurementdurationactive = false;

        private VisibilityModes _measurementdurationvisibilitymode = VisibilityModes.Invisible;

        /// <summary>
        /// This is the only visibility field that starts Visible.
        /// </summary>
        private VisibilityModes _measurementdurationadvancedvisibilitymode = VisibilityModes.Visible;

        /// <summary>
        /// 20 is also the parse fallback in UpdateParameter and the fallback text passed in
        /// UpdateSchema. It lies inside the default range of 5..240, so it is never clamped there.
        /// </summary>
        private int _measurementduration = 20;

        private int _measurementdurationminimum = 5;

        private int _measurementdurationmaximum = 240;

        private bool _filternumberactive = false;

        /// <summary>
        /// Filter number starts at its own lower bound, 1.
        /// </summary>
        private int _filternumber = 1;

        private int _filternumberminimum = 1;

        private int _filternumbermaximum = 120;

        private bool _filtertypeactive = false;

        private RadarCommonParameterFilterType _filtertype = RadarCommonParameterFilterType.MovingAverage;

        private bool _minimumvelocityactive = false;

        /// <summary>
        /// Velocity values are doubles. 0.15 and 10 are also the parse fallbacks UpdateParameter
        /// uses for the two velocity limits.
        /// </summary>
        private double _minimumvelocity = 0.15;

        private double _minimumvelocityminimum = 0;

        /// <summary>
        /// Both velocity limits share the default range 0..99999.999. These are the same numbers
        /// CreateParameter falls back to when a schema bound is unreadable.
        /// </summary>
        private double _minimumvelocitymaximum = 99999.999;

        private bool _maximumvelocityactive = false;

        private double _maximumvelocity = 10;

        private double _maximumvelocityminimum = 0;

        private double _maximumvelocitymaximum = 99999.999;

        private bool _measurementspotoptimizationactive = false;

        private RadarVelocityParameterMeasurementSpotOptimization _measurementspotoptimization = RadarVelocityParameterMeasurementSpotOptimization.Standard;

        private bool _measurementtypeactive = false;

        private RadarVelocityParameterMeasurementType _measurementtype = RadarVelocityParameterMeasurementType.Continuous;

        private bool _stopminimumqualityactive = false;

        /// <summary>
        /// 30 lies inside the default range 7..100. The lower bound is 7, not 0, so any assignment
        /// from 0 to 6 is stored as 7.
        /// </summary>
        private int _stopminimumquality = 30;

        private int _stopminimumqualityminimum = 7;

        private int _stopminimumqualitymaximum = 100;

        private bool _stopmaxoppositedircetionactive = false;

        /// <summary>
        /// The default 150 lies well inside 0..1000.
        /// </summary>
        private int _stopmaxoppositedircetion = 150;

        private int _stopmaxoppositedircetionminimum = 0;

        private int _stopmaxoppositedircetionmaximum = 1000;

        private bool _stopnumbervalidmeasurementsactive = false;

        /// <summary>
        /// The default 3 lies inside 1..20.
        /// </summary>
        private int _stopnumbervalidmeasurements = 3;

        private int _stopnumbervalidmeasurementsminimum = 1;

        private int _stopnumbervalidmeasurementsmaximum = 20;

        private bool _stopbehavioractive = false;

        private RadarVelocityParameterStopBehavior _stopbehavior = RadarVelocityParameterStopBehavior.UseReplaceValue;

        private bool _stopreplacevalueactive = false;

        /// <summary>
        /// The replace value and the start velocity have the widest ranges in the class,
        /// -9999999..99999999, and both accept negative numbers. The default -99 is negative.
        /// </summary>
        private double _stopreplacevalue = -99;

        private double _stopreplacevalueminimum = -9999999;

        private double _stopreplacevaluemaximum = 99999999;

        private bool _startvelocityatwllactive = false;

        /// <summary>
        /// The 0.0 here agrees with the 0 fallback UpdateParameter uses for this parameter.
        /// </summary>
        private double _startvelocityatwll = 0.0;

        private double _startvelocityatwllminimum = -9999999;

        private double _startvelocityatwllmaximum = 99999999;

        private bool _velocityoutputactive = false;

        private RadarVelocityParameterVelocityOutput _velocityoutput = RadarVelocityParameterVelocityOutput.SurfaceVelocity;

        private bool _measurementspotweightactive = false;

        private int _measurementspotweight = 0;

        /// <summary>
        /// Measurement spot weight is the only integer parameter whose default range includes
        /// negative numbers. Its range is -100..100, with the default 0 at its centre.
        /// </summary>
        private int _measurementspotweightminimum = -100;

        private int _measurementspotweightmaximum = 100;

        /// <summary>
        /// Choice lists keyed by enum, with the display text from the matching value converter.
        /// They are filled by UpdateParameter and may be shared with another object through
        /// CopyComboItems.
        /// </summary>
        private Dictionary<RadarVelocityParameterViewingDirection, String> _viewingdirectioncomboitems;

        private Dictionary<RadarVelocityParameterPossibleFlowDirection, String> _possibleflowdirectioncomboitems;

        /// <summary>
        /// Dictionary keys are unique, so each enum value appears at most once in a list. The text
        /// stored with it is the converter's output for that enum value, not a label read from the
        /// schema.
        /// </summary>
        private Dictionary<RadarCommonParameterFilterType, String> _filtertypecomboitems;

        private Dictionary<RadarVelocityParameterMeasurementSpotOptimization, String> _measurementspotoptimizationcomboitems;

        private Dictionary<RadarVelocityParameterMeasurementType, String> _measurementtypecomboitems;

        private Dictionary<RadarVelocityParameterStopBehavior, String> _stopbehaviorcomboitems;

        private Dictionary<RadarVelocityParameterVelocityOutput, String> _velocityoutputcomboitems;

        /// <summary>
        /// Starts false. Each value setter sets it to true when its value really changes.
        /// CopyParameter, CopyParameterToEditor, UpdateParameter and UpdateSchema clear it through
        /// the property, which notifies. Clear writes the field directly, which does not notify.
        /// </summary>
        private bool _modified = false;

        /// <summary>
        /// The schema used by UpdateParameter and UpdateSchema. It is replaced by each
        /// CreateParameter and UpdateParameter call.
        /// </summary>
        private SchemaObject _schema;

        #endregion Members

        #region Properties

        /// <summary>
        /// The active flags are read-only from outside. Only this class's own methods change them,
        /// by writing the fields directly, so no notification tells bindings that a flag changed.
        /// </summary>
        public bool ViewingDirectionActive
        {
            get { return _viewingdirectionactive; }
        }

        public RadarVelocityParameterViewingDirection ViewingDirection
        {
            get
            {
                return _viewingdirection;
            }
            set
            {
                // Enum setters do not check the value against the choice list, so any enum value
                // is accepted. The Selected property is notified as well, so the combo display
                // follows the value.
                if (_viewingdirection != value)
                {
                    _viewingdirection = value;
                    // Modified is set before the value notifications are raised. The mediator
                    // message therefore goes out first, and handlers of ViewingDirection already
                    // see Modified as true.
                    Modified = true;
                    RaisePropertyChanged(() => ViewingDirection);
                    // SelectedViewingDirection has no field of its own; its getter rebuilds the
                    // pair from the list each time, so this notification is all a combo needs to
                    // follow the new value.
                    RaisePropertyChanged(() => SelectedViewingDirection);
                }
            }
        }

        public bool PossibleFlowDirectionActive
        {
            get { return _possibleflowdirectionactive; }
        }

        public VisibilityModes PossibleFlowDirectionVisibilityMode
        {
            get { return _possibleflowdirectionvisibilitymode; }
        }

        public VisibilityModes PossibleFlowDirectionAdvancedVisibilityMode
        {
            get { return _possibleflowdirectionadvancedvisibilitymode; }
        }

        public RadarVelocityParameterPossibleFlowDirection PossibleFlowDirection
        {
            get
            {
                return _possibleflowdirection;
            }
            set
            {
                if (_possibleflowdirection != value)
                {
                    _possibleflowdirection = value;
                    Modified = true;
                    RaisePropertyChanged(() => PossibleFlowDirection);
                    RaisePropertyChanged(() => SelectedPossibleFlowDirection);
                }
            }
        }

        public bool RiverInclinationActive
        {
            get { return _riverinclinationactive; }
        }

        /// <summary>
        /// Values outside the current range are clamped to the nearest bound rather than rejected.
        /// With the default range 0..90, setting -5 stores 0 and setting 120 stores 90. The range
        /// itself comes from the schema through CreateParameter, or from another object through
        /// CopyInformation.
        /// </summary>
        public int RiverInclination
        {
            get
            {
                return _riverinclination;
            }
            set
            {
                // Validation
                if (value < _riverinclinationminimum)
                {
                    value = _riverinclinationminimum;
                }
                else if (value > _riverinclinationmaximum)
                {
                    value = _riverinclinationmaximum;
                }

                // Setter
                if (_riverinclination != value)
                {
                    _riverinclination = value;
                    Modified = true;
                    RaisePropertyChanged(() => RiverInclination);
                }
            }
        }

        public bool YawAngleActive
        {
            get { return _yawangleactive; }
        }

        public VisibilityModes YawAngleVisibilityMode
        {
            get { return _yawanglevisibilitymode; }
        }

        /// <summary>
        /// Clamped like RiverInclination. With the default range 0..60, an assignment of 75 stores
        /// 60. With a schema range of 10..45 read by CreateParameter, an assignment of 5 stores 10.
        /// </summary>
        public int YawAngle
        {
            get
            {
                return _yawangle;
            }
            set
            {
                // Validation
                if (value < _yawangleminimum)
                {
                    value = _yawangleminimum;
                }
                else if (value > _yawanglemaximum)
                {
                    value = _yawanglemaximum;
                }

                // Setter
                if (_yawangle != value)
                {
                    // Reached only when the clamped value differs from the stored one. With 60
                    // stored under 0..60, assigning 80 clamps to 60 and equals the stored value,
                    // so nothing is marked modified and nothing is raised.
                    _yawangle = value;
                    Modified = true;
                    RaisePropertyChanged(() => YawAngle);
                }
            }
        }

        public bool MeasurementDurationActive
        {
            get { return _measurementdurationactive; }
        }

        public VisibilityModes MeasurementDurationVisibilityMode
        {
            get { return _measurementdurationvisibilitymode; }
        }

        public VisibilityModes MeasurementDurationAdvancedVisibilityMode
        {
            get { return _measurementdurationadvancedvisibilitymode; }
        }

        /// <summary>
        /// Default range 5..240, so 3 becomes 5 and 300 becomes 240. This clamped value is the one
        /// SaveXml writes and UpdateSchema turns into text.
        /// </summary>
        public int MeasurementDuration
        {
            get
            {
                return _measurementduration;
            }
            set
            {
                // Validation
                if (value < _measurementdurationminimum)
                {
                    // The lower bound is tested first, and the upper bound only in the else
                    // branch. For a range whose minimum lies above its maximum, say 50..10, an
                    // assignment of 30 stores 50 and one of 60 stores 10.
                    value = _measurementdurationminimum;
                }
                else if (value > _measurementdurationmaximum)
                {
                    value = _measurementdurationmaximum;
                }

                // Setter
                if (_measurementduration != value)
                {
                    _measurementduration = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementDuration);
                }
            }
        }

        public bool FilterNumberActive
        {
            get { return _filternumberactive; }
        }

        /// <summary>
        /// Default range 1..120: an assignment of 0 stores 1, and one of 200 stores 120.
        /// </summary>
        public int FilterNumber
        {
            get
            {
                return _filternumber;
            }
            set
            {
                // Validation
                if (value < _filternumberminimum)
                {
                    value = _filternumberminimum;
                }
                else if (value > _filternumbermaximum)
                {
                    value = _filternumbermaximum;
                }

                // Setter
                if (_filternumber != value)
                {
                    _filternumber = value;
                    Modified = true;
                    RaisePropertyChanged(() => FilterNumber);
                }
            }
        }

        public bool FilterTypeActive
        {
            get { return _filtertypeactive; }
        }

        public RadarCommonParameterFilterType FilterType
        {
            get
            {
                return _filtertype;
            }
            set
            {
                if (_filtertype != value)
                {
                    _filtertype = value;
                    Modified = true;
                    RaisePropertyChanged(() => FilterType);
                    RaisePropertyChanged(() => SelectedFilterType);
                }
            }
        }

        public bool MinimumVelocityActive
        {
            get { return _minimumvelocityactive; }
        }

        /// <summary>
        /// A plain comparison is used here, so any difference in the double, however small, counts
        /// as a change and marks the object modified.
        /// </summary>
        public double MinimumVelocity
        {
            get
            {
                return _minimumvelocity;
            }
            set
            {
                // Validation
                if (value < _minimumvelocityminimum)
                {
                    // With the default range 0..99999.999, -0.2 stores 0, while the default 0.15
                    // passes unchanged.
                    value = _minimumvelocityminimum;
                }
                else if (value > _minimumvelocitymaximum)
                {
                    value = _minimumvelocitymaximum;
                }

                // Setter
                if (_minimumvelocity != value)
                {
                    _minimumvelocity = value;
                    Modified = true;
                    RaisePropertyChanged(() => MinimumVelocity);
                }
            }
        }

        public bool MaximumVelocityActive
        {
            get { return _maximumvelocityactive; }
        }

        /// <summary>
        /// The setter checks only this property's own bounds, which CreateParameter reads from a
        /// separate schema item; it does not read MinimumVelocity.
        /// </summary>
        public double MaximumVelocity
        {
            get
            {
                return _maximumvelocity;
            }
            set
            {
                // Validation
                if (value < _maximumvelocityminimum)
                {
                    value = _maximumvelocityminimum;
                }
                else if (value > _maximumvelocitymaximum)
                {
                    value = _maximumvelocitymaximum;
                }

                // Setter
                if (_maximumvelocity != value)
                {
                    _maximumvelocity = value;
                    Modified = true;
                    RaisePropertyChanged(() => MaximumVelocity);
                }
            }
        }

        public bool MeasurementSpotOptimizationActive
        {
            get { return _measurementspotoptimizationactive; }
        }

        public RadarVelocityParameterMeasurementSpotOptimization MeasurementSpotOptimization
        {
            get
            {
                return _measurementspotoptimization;
            }
            set
            {
                if (_measurementspotoptimization != value)
                {
                    _measurementspotoptimization = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementSpotOptimization);
                    RaisePropertyChanged(() => SelectedMeasurementSpotOptimization);
                }
            }
        }

        public bool MeasurementTypeActive
        {
            get { return _measurementtypeactive; }
        }

        public RadarVelocityParameterMeasurementType MeasurementType
        {
            get
            {
                return _measurementtype;
            }
            set
            {
                if (_measurementtype != value)
                {
                    _measurementtype = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementType);
                    RaisePropertyChanged(() => SelectedMeasurementType);
                }
            }
        }

        public bool StopMinimumQualityActive
        {
            get { return _stopminimumqualityactive; }
        }

        /// <summary>
        /// Default range 7..100: an assignment of 0 stores 7.
        /// </summary>
        public int StopMinimumQuality
        {
            get
            {
                return _stopminimumquality;
            }
            set
            {
                // Validation
                if (value < _stopminimumqualityminimum)
                {
                    value = _stopminimumqualityminimum;
                }
                else if (value > _stopminimumqualitymaximum)
                {
                    value = _stopminimumqualitymaximum;
                }

                // Setter
                if (_stopminimumquality != value)
                {
                    _stopminimumquality = value;
                    Modified = true;
                    RaisePropertyChanged(() => StopMinimumQuality);
                }
            }
        }

        public bool StopMaxOppositeDircetionActive
        {
            get { return _stopmaxoppositedircetionactive; }
        }

        /// <summary>
        /// Default range 0..1000: -5 stores 0, and 1500 stores 1000.
        /// </summary>
        public int StopMaxOppositeDircetion
        {
            get
            {
                return _stopmaxoppositedircetion;
            }
            set
            {
                // Validation
                if (value < _stopmaxoppositedircetionminimum)
                {
                    value = _stopmaxoppositedircetionminimum;
                }
                else if (value > _stopmaxoppositedircetionmaximum)
                {
                    value = _stopmaxoppositedircetionmaximum;
                }

                // Setter
                if (_stopmaxoppositedircetion != value)
                {
                    _stopmaxoppositedircetion = value;
                    Modified = true;
                    RaisePropertyChanged(() => StopMaxOppositeDircetion);
                }
            }
        }

        public bool StopNumberValidMeasurementsActive
        {
            get { return _stopnumbervalidmeasurementsactive; }
        }

        /// <summary>
        /// Default range 1..20: an assignment of 25 stores 20, and one of 0 stores 1.
        /// </summary>
        public int StopNumberValidMeasurements
        {
            get
            {
                return _stopnumbervalidmeasurements;
            }
            set
            {
                // Validation
                if (value < _stopnumbervalidmeasurementsminimum)
                {
                    value = _stopnumbervalidmeasurementsminimum;
                }
                else if (value > _stopnumbervalidmeasurementsmaximum)
                {
                    value = _stopnumbervalidmeasurementsmaximum;
                }

                // Setter
                if (_stopnumbervalidmeasurements != value)
                {
                    _stopnumbervalidmeasurements = value;
                    Modified = true;
                    RaisePropertyChanged(() => StopNumberValidMeasurements);
                }
            }
        }

        public bool StopBehaviorActive
        {
            get { return _stopbehavioractive; }
        }

        public RadarVelocityParameterStopBehavior StopBehavior
        {
            get
            {
                return _stopbehavior;
            }
            set
            {
                if (_stopbehavior != value)
                {
                    _stopbehavior = value;
                    Modified = true;
                    RaisePropertyChanged(() => StopBehavior);
                    RaisePropertyChanged(() => SelectedStopBehavior);
                }
            }
        }

        public bool StopReplaceValueActive
        {
            get { return _stopreplacevalueactive; }
        }

        /// <summary>
        /// Default range -9999999..99999999. The default -99 passes unchanged unless a schema
        /// supplies a narrower range.
        /// </summary>
        public double StopReplaceValue
        {
            get
            {
                return _stopreplacevalue;
            }
            set
            {
                // Validation
                if (value < _stopreplacevalueminimum)
                {
                    value = _stopreplacevalueminimum;
                }
                else if (value > _stopreplacevaluemaximum)
                {
                    value = _stopreplacevaluemaximum;
                }

                // Setter
                if (_stopreplacevalue != value)
                {
                    _stopreplacevalue = value;
                    Modified = true;
                    RaisePropertyChanged(() => StopReplaceValue);
                }
            }
        }

        public bool StartVelocityAtWLLActive
        {
            get { return _startvelocityatwllactive; }
        }

        /// <summary>
        /// Same wide default range as StopReplaceValue. Negative values are accepted.
        /// </summary>
        public double StartVelocityAtWLL
        {
            get
            {
                return _startvelocityatwll;
            }
            set
            {
                // Validation
                if (value < _startvelocityatwllminimum)
                {
                    value = _startvelocityatwllminimum;
                }
                else if (value > _startvelocityatwllmaximum)
                {
                    value = _startvelocityatwllmaximum;
                }

                // Setter
                if (_startvelocityatwll != value)
                {
                    _startvelocityatwll = value;
                    Modified = true;
                    RaisePropertyChanged(() => StartVelocityAtWLL);
                }
            }
        }

        public bool VelocityOutputActive
        {
            get { return _velocityoutputactive; }
        }

        public RadarVelocityParameterVelocityOutput VelocityOutput
        {
            get
            {
                return _velocityoutput;
            }
            set
            {
                if (_velocityoutput != value)
                {
                    _velocityoutput = value;
                    Modified = true;
                    RaisePropertyChanged(() => VelocityOutput);
                    RaisePropertyChanged(() => SelectedVelocityOutput);
                }
            }
        }

        public bool MeasurementSpotWeightActive
        {
            get { return _measurementspotweightactive; }
        }

        /// <summary>
        /// Default range -100..100: -150 stores -100, and 150 stores 100.
        /// </summary>
        public int MeasurementSpotWeight
        {
            get
            {
                return _measurementspotweight;
            }
            set
            {
                // Validation
                if (value < _measurementspotweightminimum)
                {
                    value = _measurementspotweightminimum;
                }
                else if (value > _measurementspotweightmaximum)
                {
                    value = _measurementspotweightmaximum;
                }

                // Setter
                if (_measurementspotweight != value)
                {
                    _measurementspotweight = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementSpotWeight);
                }
            }
        }

        /// <summary>
        /// Returns the instance the class fills, not a copy. Callers, and any object that took it
        /// through CopyComboItems, see every Clear and Add that UpdateParameter makes.
        /// </summary>
        public Dictionary<RadarVelocityParameterViewingDirection, String> ViewingDirectionComboItems
        {
            get { return _viewingdirectioncomboitems; }
        }

        /// <summary>
        /// Wraps the current value as a key/text pair for the combo binding. The entry from the
        /// choice list is preferred. If the value is not in the list, for instance before the list
        /// is filled or after the schema dropped that choice, a pair with the converter's text is
        /// built so the combo still shows a label.
        /// </summary>
        public KeyValuePair<RadarVelocityParameterViewingDirection, String> SelectedViewingDirection
        {
            get
            {
                // UpdateParameter skips repeated keys, so the list holds at most one entry per
                // enum value and the first match is the only match.
                foreach (KeyValuePair<RadarVelocityParameterViewingDirection, String> combdata in _viewingdirectioncomboitems)
                {
                    if (combdata.Key == _viewingdirection)
                    {
                        return combdata;
                    }
                }

                RadarVelocityViewingDirectionValueConverter converter = new RadarVelocityViewingDirectionValueConverter();
                // Only the enum value is passed to the converter; the target type, parameter and
                // culture arguments are null.
                return new KeyValuePair<RadarVelocityParameterViewingDirection, String>(_viewingdirection, (string)converter.Convert(_viewingdirection, null, null, null));
            }
            set
            {
                // Only the key is used. Setting it raises notifications for both this property and
                // ViewingDirection.
                ViewingDirection = value.Key;
            }
        }

        public Dictionary<RadarVelocityParameterPossibleFlowDirection, String> PossibleFlowDirectionComboItems
        {
            get { return _possibleflowdirectioncomboitems; }
        }

        public KeyValuePair<RadarVelocityParameterPossibleFlowDirection, String> SelectedPossibleFlowDirection
        {
            get
            {
                foreach (KeyValuePair<RadarVelocityParameterPossibleFlowDirection, String> combdata in _possibleflowdirectioncomboitems)
                {
                    if (combdata.Key == _possibleflowdirection)
                    {
                        return combdata;
                    }
                }

                // The fallback creates a new converter on each read; nothing is cached between
                // reads.
                RadarVelocityPossibleFlowDirectionValueConverter converter = new RadarVelocityPossibleFlowDirectionValueConverter();
                return new KeyValuePair<RadarVelocityParameterPossibleFlowDirection, String>(_possibleflowdirection, (string)converter.Convert(_possibleflowdirection, null, null, null));
            }
            set
            {
                PossibleFlowDirection = value.Key;
            }
        }

        public Dictionary<RadarCommonParameterFilterType, String> FilterTypeComboItems
        {
            get { return _filtertypecomboitems; }
        }

        public KeyValuePair<RadarCommonParameterFilterType, String> SelectedFilterType
        {
            get
            {
                // Before the first UpdateParameter, the list is empty. The loop then finds
                // nothing, and the getter takes the converter path.
                foreach (KeyValuePair<RadarCommonParameterFilterType, String> combdata in _filtertypecomboitems)
                {
                    if (combdata.Key == _filtertype)
                    {
                        return combdata;
                    }
                }

                RadarCommonParameterFilterTypeValueConverter converter = new RadarCommonParameterFilterTypeValueConverter();
                return new KeyValuePair<RadarCommonParameterFilterType, String>(_filtertype, (string)converter.Convert(_filtertype, null, null, null));
            }
            set
            {
                FilterType = value.Key;
            }
        }

        public Dictionary<RadarVelocityParameterMeasurementSpotOptimization, String> MeasurementSpotOptimizationComboItems
        {
            get { return _measurementspotoptimizationcomboitems; }
        }

        public KeyValuePair<RadarVelocityParameterMeasurementSpotOptimization, String> SelectedMeasurementSpotOptimization
        {
            get
            {
                foreach (KeyValuePair<RadarVelocityParameterMeasurementSpotOptimization, String> combdata in _measurementspotoptimizationcomboitems)
                {
                    if (combdata.Key == _measurementspotoptimization)
                    {
                        return combdata;
                    }
                }

                RadarVelocityParameterMeasurementSpotOptimizationValueConverter converter = new RadarVelocityParameterMeasurementSpotOptimizationValueConverter();
                return new KeyValuePair<RadarVelocityParameterMeasurementSpotOptimization, String>(_measurementspotoptimization, (string)converter.Convert(_measurementspotoptimization, null, null, null));
            }
            set
            {
                MeasurementSpotOptimization = value.Key;
            }
        }

        public Dictionary<RadarVelocityParameterMeasurementType, String> MeasurementTypeComboItems
        {
            get { return _measurementtypecomboitems; }
        }

        public KeyValuePair<RadarVelocityParameterMeasurementType, String> SelectedMeasurementType
        {
            get
            {
                foreach (KeyValuePair<RadarVelocityParameterMeasurementType, String> combdata in _measurementtypecomboitems)
                {
                    if (combdata.Key == _measurementtype)
                    {
                        return combdata;
                    }
                }

                RadarVelocityParameterMeasurementTypeValueConverter converter = new RadarVelocityParameterMeasurementTypeValueConverter();
                return new KeyValuePair<RadarVelocityParameterMeasurementType, String>(_measurementtype, (string)converter.Convert(_measurementtype, null, null, null));
            }
            set
            {
                MeasurementType = value.Key;
            }
        }

        public Dictionary<RadarVelocityParameterStopBehavior, String> StopBehaviorComboItems
        {
            get { return _stopbehaviorcomboitems; }
        }

        public KeyValuePair<RadarVelocityParameterStopBehavior, String> SelectedStopBehavior
        {
            get
            {
                foreach (KeyValuePair<RadarVelocityParameterStopBehavior, String> combdata in _stopbehaviorcomboitems)
                {
                    if (combdata.Key == _stopbehavior)
                    {
                        return combdata;
                    }
                }

                RadarVelocityParameterStopBehaviorValueConverter converter = new RadarVelocityParameterStopBehaviorValueConverter();
                return new KeyValuePair<RadarVelocityParameterStopBehavior, String>(_stopbehavior, (string)converter.Convert(_stopbehavior, null, null, null));
            }
            set
            {
                StopBehavior = value.Key;
            }
        }

        public Dictionary<RadarVelocityParameterVelocityOutput, String> VelocityOutputComboItems
        {
            get { return _velocityoutputcomboitems; }
        }

        public KeyValuePair<RadarVelocityParameterVelocityOutput, String> SelectedVelocityOutput
        {
            get
            {
                foreach (KeyValuePair<RadarVelocityParameterVelocityOutput, String> combdata in _velocityoutputcomboitems)
                {
                    if (combdata.Key == _velocityoutput)
                    {
                        return combdata;
                    }
                }

                RadarVelocityParameterVelocityOutputValueConverter converter = new RadarVelocityParameterVelocityOutputValueConverter();
                return new KeyValuePair<RadarVelocityParameterVelocityOutput, String>(_velocityoutput, (string)converter.Convert(_velocityoutput, null, null, null));
            }
            set
            {
                VelocityOutput = value.Key;
            }
        }

        /// <summary>
        /// Every real change of the flag, in either direction, raises its own notification and also
        /// informs the mediator's setup-assistant step colleagues. Assigning the same value sends
        /// nothing.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    // The field is written before the notification and the mediator call, so both
                    // already see the new value of the flag.
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    // The message carries a null payload. A listener learns only that the flag
                    // changed and must read Modified to tell which way.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SETUPASSISTANTSTEP_MODIFIED, null);
                }
            }
        }

        public SchemaObject Schema
        {
            // Returns the schema last given to the constructor, CreateParameter or
            // UpdateParameter. UpdateSchema reads its menu from this schema, not from its
            // argument.
            get { return _schema; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The lists start empty but not null. This lets the Selected properties run before the
        /// first UpdateParameter, which then fall back to the converter text.
        /// </summary>
        public RadarVelocityObject(SchemaObject schema)
        {
            // Set given schema
            _schema = schema;

            // Each object starts with its own empty lists. They become shared only when
            // CopyComboItems replaces these references with another object's.
            _viewingdirectioncomboitems = new Dictionary<RadarVelocityParameterViewingDirection, string>();
            _possibleflowdirectioncomboitems = new Dictionary<RadarVelocityParameterPossibleFlowDirection, string>();
            _filtertypecomboitems = new Dictionary<RadarCommonParameterFilterType, string>();
            _measurementspotoptimizationcomboitems = new Dictionary<RadarVelocityParameterMeasurementSpotOptimization, string>();
            _measurementtypecomboitems = new Dictionary<RadarVelocityParameterMeasurementType, string>();
            _stopbehaviorcomboitems = new Dictionary<RadarVelocityParameterStopBehavior, string>();
            _velocityoutputcomboitems = new Dictionary<RadarVelocityParameterVelocityOutput, string>();
        }

        #endregion Constructor

        #region Management

        /// <summary>
        /// Resets every active flag and value to the class defaults; ranges and combo lists are not
        /// reset. Values go through the setters, so bindings are notified and each default is
        /// clamped to the current range. For example, a MeasurementDuration of 20 under a range of
        /// 30..240 becomes 30. Modified is cleared through the field at the end, so no Modified
        /// notification and no mediator message is sent for that reset.
        /// </summary>
        public void Clear()
        {
            // Each flag is cleared through its field. The value setter that follows does not read
            // the flag, so the order within a pair has no effect.
            _viewingdirectionactive = false;
            // A value that already equals its default raises nothing. Any other value triggers
            // Modified = true and the mediator message.
            ViewingDirection = RadarVelocityParameterViewingDirection.Upstream;

            _possibleflowdirectionactive = false;
            // Visibility fields are written directly and raise no notification.
            _possibleflowdirectionvisibilitymode = VisibilityModes.Invisible;
            // Here the advanced mode is Show, while the field starts as Hide. UpdateParameter
            // later sets both modes anyway.
            _possibleflowdirectionadvancedvisibilitymode = VisibilityModes.Visible;
            PossibleFlowDirection = RadarVelocityParameterPossibleFlowDirection.JustDownstream;

            _riverinclinationactive = false;
            // The default constant passes through the setter's clamp. Because Clear keeps the
            // ranges, it is clamped to whatever range the previous schema or CopyInformation left.
            RiverInclination = RadarVelocityConstants.RIVERINCLINATION_DEFAULT;

            _yawangleactive = false;
            _yawanglevisibilitymode = VisibilityModes.Invisible;
            YawAngle = RadarVelocityConstants.YAWANGLE_DEFAULT;

            _measurementdurationactive = false;
            _measurementdurationvisibilitymode = VisibilityModes.Invisible;
            _measurementdurationadvancedvisibilitymode = VisibilityModes.Visible;
            MeasurementDuration = RadarVelocityConstants.MEASUREMENTDURATION_DEFAULT;

            _filternumberactive = false;
            FilterNumber = RadarVelocityConstants.FILTERNUMBER_DEFAULT;

            _filtertypeactive = false;
            FilterType = RadarCommonParameterFilterType.MovingAverage;

            _minimumvelocityactive = false;
            MinimumVelocity = RadarVelocityConstants.MINIMUMVELOCITY_DEFAULT;

            _maximumvelocityactive = false;
            MaximumVelocity = RadarVelocityConstants.MAXIMUMVELOCITY_DEFAULT;

            _measurementspotoptimizationactive = false;
            MeasurementSpotOptimization = RadarVelocityParameterMeasurementSpotOptimization.Standard;

            _measurementtypeactive = false;
            MeasurementType = RadarVelocityParameterMeasurementType.Continuous;

            _stopminimumqualityactive = false;
            StopMinimumQuality = RadarVelocityConstants.STOPMINIMUMQUALITY_DEFAULT;

            _stopmaxoppositedircetionactive = false;
            StopMaxOppositeDircetion = RadarVelocityConstants.STOPMAXOPPOSITEDIRCETION_DEFAULT;

            _stopnumbervalidmeasurementsactive = false;
            StopNumberValidMeasurements = RadarVelocityConstants.STOPNUMBERVALIDMEASUREMENTS_DEFAULT;

            _stopbehavioractive = false;
            StopBehavior = RadarVelocityParameterStopBehavior.UseReplaceValue;

            _stopreplacevalueactive = false;
            StopReplaceValue = RadarVelocityConstants.STOPREPLACEVALUE_DEFAULT;

            _startvelocityatwllactive = false;
            StartVelocityAtWLL = RadarVelocityConstants.STARTVELOCITYATWLL_DEFAULT;

            _velocityoutputactive = false;
            VelocityOutput = RadarVelocityParameterVelocityOutput.SurfaceVelocity;

            _measurementspotweightactive = false;
            MeasurementSpotWeight = RadarVelocityConstants.MEASUREMENTSPOTWEIGHT_DEFAULT;

            // Setting the field directly avoids the mediator message, but any Modified = true
            // raised by the setters above has already been announced.
            _modified = false;
        }

        #endregion Management

        #region Control

        /// <summary>
        /// Copies the editor state from a source object. Combo lists and ranges are copied before
        /// the values, because each value setter clamps against this object's own minimum and
        /// maximum. If the order were reversed, a value would be clamped against stale ranges. For
        /// example, a yaw angle of 70 from a source allowing 0..90 would become 60 under the field
        /// default of 0..60. Modified is cleared at the end, so the freshly loaded editor starts
        /// out unchanged.
        /// </summary>
        public void CopyParameterToEditor(RadarVelocityObject item)
        {
            // After this call, both objects refer to the same dictionary instances. A later
            // UpdateParameter on either object clears and refills the lists both of them see.
            CopyComboItems(item);
            // CopyInformation gives this object the source's flags and ranges. CopyParameter's
            // clamping then uses the source's bounds, so values lying within those bounds arrive
            // unchanged.
            CopyInformation(item);
            // The enum setters raise the Selected notifications. Because CopyComboItems ran first,
            // those getters look up the source's lists rather than the editor's previous ones.
            CopyParameter(item);

            // CopyParameter already clears Modified, but only when item is not null. This line
            // clears it in every case.
            Modified = false;
        }

        /// <summary>
        /// Writes editor values back only when the editor reports a change. An unmodified editor
        /// leaves this object untouched, including its own Modified flag.
        /// </summary>
        public void CopyParameterFromEditor(RadarVelocityObject item)
        {
            // item must not be null. Its Modified is read before any check, unlike in the private
            // copy helpers, which test for null themselves.
            if (item.Modified)
            {
                // Only the values come back. Flags, ranges and combo lists stay this object's own.
                // CopyParameter clears this object's Modified, while the editor's own flag stays
                // true.
                CopyParameter(item);
            }
        }

        /// <summary>
        /// Copies only the values, through the property setters. Each value is clamped to this
        /// object's current range and raises its change notifications. The setters mark the object
        /// modified, so Modified is reset once all values are copied. A null item does nothing.
        /// </summary>
        private void CopyParameter(RadarVelocityObject item)
        {
            if (item != null)
            {
                // Each setter clamps against this object's own bounds. On the
                // CopyParameterFromEditor path no ranges are copied first. A yaw angle of 70 from
                // an editor allowing 0..90 is therefore stored as 60 if this object still has
                // 0..60.
                ViewingDirection = item.ViewingDirection;
                PossibleFlowDirection = item.PossibleFlowDirection;
                RiverInclination = item.RiverInclination;
                YawAngle = item.YawAngle;
                MeasurementDuration = item.MeasurementDuration;
                FilterNumber = item.FilterNumber;
                // Enum setters also raise their Selected notifications. Those getters use whatever
                // lists this object holds at that moment.
                FilterType = item.FilterType;
                MinimumVelocity = item.MinimumVelocity;
                MaximumVelocity = item.MaximumVelocity;
                MeasurementSpotOptimization = item.MeasurementSpotOptimization;
                MeasurementType = item.MeasurementType;
                StopMinimumQuality = item.StopMinimumQuality;
                StopMaxOppositeDircetion = item.StopMaxOppositeDircetion;
                StopNumberValidMeasurements = item.StopNumberValidMeasurements;
                StopBehavior = item.StopBehavior;
                StopReplaceValue = item.StopReplaceValue;
                StartVelocityAtWLL = item.StartVelocityAtWLL;
                VelocityOutput = item.VelocityOutput;
                MeasurementSpotWeight = item.MeasurementSpotWeight;

                // Resets the flag the setters above may have raised. Copying counts as
                // synchronising, not as an edit.
                Modified = false;
            }
        }

        /// <summary>
        /// Shares the source's combo lists by reference rather than copying their entries. A null
        /// item leaves the current lists in place.
        /// </summary>
        private void CopyComboItems(RadarVelocityObject item)
        {
            if (item != null)
            {
                // After these assignments this object no longer refers to its previous
                // dictionaries. Later Clear and Add calls by either object affect the shared
                // instances.
                _viewingdirectioncomboitems = item.ViewingDirectionComboItems;
                _possibleflowdirectioncomboitems = item.PossibleFlowDirectionComboItems;
                _filtertypecomboitems = item.FilterTypeComboItems;
                _measurementspotoptimizationcomboitems = item.MeasurementSpotOptimizationComboItems;
                _measurementtypecomboitems = item.MeasurementTypeComboItems;
                _stopbehaviorcomboitems = item.StopBehaviorComboItems;
                _velocityoutputcomboitems = item.VelocityOutputComboItems;
            }
        }

        /// <summary>
        /// Copies the active flags, visibility modes and allowed ranges, but no values. This is
        /// done through the fields, so no change notifications are raised and Modified is
        /// untouched. Filter type, measurement type and the other combo parameters have no range,
        /// so only their flags are copied.
        /// </summary>
        private void CopyInformation(RadarVelocityObject item)
        {
            if (item != null)
            {
                // The source's private fields are read directly, which C# allows within the same
                // class. No property getters run and nothing is clamped.
                _viewingdirectionactive = item._viewingdirectionactive;

                _possibleflowdirectionactive = item._possibleflowdirectionactive;
                _possibleflowdirectionvisibilitymode = item._possibleflowdirectionvisibilitymode;
                _possibleflowdirectionadvancedvisibilitymode = item._possibleflowdirectionadvancedvisibilitymode;

                _riverinclinationactive = item._riverinclinationactive;
                _riverinclinationminimum = item._riverinclinationminimum;
                _riverinclinationmaximum = item._riverinclinationmaximum;

                _yawangleactive = item._yawangleactive;
                _yawanglevisibilitymode = item._yawanglevisibilitymode;
                _yawangleminimum = item._yawangleminimum;
                _yawanglemaximum = item._yawanglemaximum;

                _measurementdurationactive = item._measurementdurationactive;
                _measurementdurationvisibilitymode = item._measurementdurationvisibilitymode;
                _measurementdurationadvancedvisibilitymode = item._measurementdurationadvancedvisibilitymode;
                _measurementdurationminimum = item._measurementdurationminimum;
                _measurementdurationmaximum = item._measurementdurationmaximum;

                _filternumberactive = item._filternumberactive;
                _filternumberminimum = item._filternumberminimum;
                _filternumbermaximum = item._filternumbermaximum;

                _filtertypeactive = item._filtertypeactive;

                _minimumvelocityactive = item._minimumvelocityactive;
                _minimumvelocityminimum = item._minimumvelocityminimum;
                _minimumvelocitymaximum = item._minimumvelocitymaximum;

                _maximumvelocityactive = item._maximumvelocityactive;
                _maximumvelocityminimum = item._maximumvelocityminimum;
                _maximumvelocitymaximum = item._maximumvelocitymaximum;

                _measurementspotoptimizationactive = item._measurementspotoptimizationactive;

                _measurementtypeactive = item._measurementtypeactive;

                _stopminimumqualityactive = item._stopminimumqualityactive;
                _stopminimumqualityminimum = item._stopminimumqualityminimum;
                _stopminimumqualitymaximum = item._stopminimumqualitymaximum;

                _stopmaxoppositedircetionactive = item._stopmaxoppositedircetionactive;
                _stopmaxoppositedircetionminimum = item._stopmaxoppositedircetionminimum;
                _stopmaxoppositedircetionmaximum = item._stopmaxoppositedircetionmaximum;

                _stopnumbervalidmeasurementsactive = item._stopnumbervalidmeasurementsactive;
                _stopnumbervalidmeasurementsminimum = item._stopnumbervalidmeasurementsminimum;
                _stopnumbervalidmeasurementsmaximum = item._stopnumbervalidmeasurementsmaximum;

                _stopbehavioractive = item._stopbehavioractive;

                _stopreplacevalueactive = item._stopreplacevalueactive;
                _stopreplacevalueminimum = item._stopreplacevalueminimum;
                _stopreplacevaluemaximum = item._stopreplacevaluemaximum;

                _startvelocityatwllactive = item._startvelocityatwllactive;
                _startvelocityatwllminimum = item._startvelocityatwllminimum;
                _startvelocityatwllmaximum = item._startvelocityatwllmaximum;

                // The velocity output flag is copied as the source holds it, including a flag
                // switched off by the overlay branch of UpdateParameter.
                _velocityoutputactive = item._velocityoutputactive;

                _measurementspotweightactive = item._measurementspotweightactive;
                _measurementspotweightminimum = item._measurementspotweightminimum;
                _measurementspotweightmaximum = item._measurementspotweightmaximum;
            }
        }

        #endregion Control

        #region Parameter NEW

        /// <summary>
        /// First of two steps for a new schema. This step decides which parameters the schema
        /// offers and reads their allowed ranges. It does not read the current values;
        /// UpdateParameter does that afterwards and only for parameters marked active here. Clear
        /// resets flags and values but not the ranges. A parameter absent from this schema
        /// therefore keeps any range from an earlier schema, but stays inactive.
        /// </summary>
        public void CreateParameter(SchemaObject schema)
        {
            // Set given schema
            _schema = schema;

            // Set parameter to default
            Clear();

            // Read schema and get parameter
            SchemaItem rootmenu = _schema.MainMenu;
            // Without a menu root nothing becomes active, so the later update, write-back and XML
            // save all skip every parameter.
            if ((rootmenu != null) && (rootmenu is SchemaItemMenu))
            {
                // Reaching this point needs a non-null schema, since MainMenu was read from it
                // without a check. Clear has just reset every flag to false, so each lookup below
                // can only switch a flag on.
                SchemaItem tmpitem;

                // ViewingDirection
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-viewing-direction");
                // A combo parameter is active only when the schema item really is a combo. An item
                // of another type under the same index is ignored.
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    // Only the flag is set here. The choice list and the current value are left
                    // for UpdateParameter.
                    _viewingdirectionactive = true;
                }

                // PossibleFlowDirection
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-possible-flow-directions");
                // Each index string must be the same in CreateParameter, UpdateParameter and
                // UpdateSchema, because each method looks the item up again by that string.
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _possibleflowdirectionactive = true;
                }

                // RiverInclination
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-river-inclination");
                if (tmpitem != null)
                {
                    // A numeric parameter is active only when the item has the expected numeric
                    // type. The range comes from the item's Minimum and Maximum strings. When a
                    // string cannot be parsed, the given fallback is used, which matches the field
                    // default.
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _riverinclinationactive = true;
                        // If the schema gives, say, Minimum "5" and Maximum "45", later values are
                        // clamped into 5..45. A value of 60 read from the device would then be
                        // stored as 45.
                        _riverinclinationminimum = ValueHelper.StringToInt(val.Minimum, 0);
                        _riverinclinationmaximum = ValueHelper.StringToInt(val.Maximum, 90);
                    }
                }

                // YawAngle
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-yaw-angle");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _yawangleactive = true;
                        // The two bounds are parsed independently. An unreadable Minimum falls
                        // back to 0 while a readable Maximum is still used, for example 0..45.
                        _yawangleminimum = ValueHelper.StringToInt(val.Minimum, 0);
                        _yawanglemaximum = ValueHelper.StringToInt(val.Maximum, 60);
                    }
                }

                // MeasurementDuration
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-duration");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _measurementdurationactive = true;
                        _measurementdurationminimum = ValueHelper.StringToInt(val.Minimum, 5);
                        _measurementdurationmaximum = ValueHelper.StringToInt(val.Maximum, 240);
                    }
                }

                // FilterNumber
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-values");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _filternumberactive = true;
                        _filternumberminimum = ValueHelper.StringToInt(val.Minimum, 1);
                        _filternumbermaximum = ValueHelper.StringToInt(val.Maximum, 120);
                    }
                }

                // FilterType
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-type-velocity");
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _filtertypeactive = true;
                }

                // MinimumVelocity
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-minimum-velocity");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemFloat val)
                    {
                        _minimumvelocityactive = true;
                        // Float ranges are parsed as decimal strings. An unparsable bound falls
                        // back to 0 or 99999.999, the same as the field defaults.
                        _minimumvelocityminimum = ValueHelper.DecimalStringToFloat(val.Minimum, 0);
                        _minimumvelocitymaximum = ValueHelper.DecimalStringToFloat(val.Maximum, 99999.999);
                    }
                }

                // MaximumVelocity
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-maximum-velocity");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemFloat val)
                    {
                        // Minimum and maximum velocity take their ranges from separate schema
                        // items, so each limit can have different bounds.
                        _maximumvelocityactive = true;
                        _maximumvelocityminimum = ValueHelper.DecimalStringToFloat(val.Minimum, 0);
                        _maximumvelocitymaximum = ValueHelper.DecimalStringToFloat(val.Maximum, 99999.999);
                    }
                }

                // MeasurementSpotOptimization
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-optimization");
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _measurementspotoptimizationactive = true;
                }

                // MeasurementType
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-type");
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _measurementtypeactive = true;
                }

                // StopMinimumQuality
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-min-quality");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _stopminimumqualityactive = true;
                        // Unparsable bounds fall back to 7 and 100, the field defaults.
                        _stopminimumqualityminimum = ValueHelper.StringToInt(val.Minimum, 7);
                        _stopminimumqualitymaximum = ValueHelper.StringToInt(val.Maximum, 100);
                    }
                }

                // StopMaxOppositeDircetion
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-max-opp-direction");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _stopmaxoppositedircetionactive = true;
                        _stopmaxoppositedircetionminimum = ValueHelper.StringToInt(val.Minimum, 0);
                        _stopmaxoppositedircetionmaximum = ValueHelper.StringToInt(val.Maximum, 1000);
                    }
                }

                // StopNumberValidMeasurements
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-number-valid-meas");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _stopnumbervalidmeasurementsactive = true;
                        _stopnumbervalidmeasurementsminimum = ValueHelper.StringToInt(val.Minimum, 1);
                        _stopnumbervalidmeasurementsmaximum = ValueHelper.StringToInt(val.Maximum, 20);
                    }
                }

                // StopBehavior
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-behaviour");
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _stopbehavioractive = true;
                }

                // StopReplaceValue
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-replace-value");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemFloat val)
                    {
                        _stopreplacevalueactive = true;
                        // The replace value and the start velocity use a very wide default range,
                        // so in practice the fallback hardly limits them.
                        _stopreplacevalueminimum = ValueHelper.DecimalStringToFloat(val.Minimum, -9999999);
                        _stopreplacevaluemaximum = ValueHelper.DecimalStringToFloat(val.Maximum, 99999999);
                    }
                }

                // StartVelocityAtWLL
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-velocity-wll");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemFloat val)
                    {
                        _startvelocityatwllactive = true;
                        _startvelocityatwllminimum = ValueHelper.DecimalStringToFloat(val.Minimum, -9999999);
                        _startvelocityatwllmaximum = ValueHelper.DecimalStringToFloat(val.Maximum, 99999999);
                    }
                }

                // VelocityOutput
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-velocity-output");
                if ((tmpitem != null) && (tmpitem is SchemaItemCombo))
                {
                    _velocityoutputactive = true;
                }

                // MeasurementSpotWeight
                tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-weighting");
                if (tmpitem != null)
                {
                    if (tmpitem is SchemaItemInteger val)
                    {
                        _measurementspotweightactive = true;
                        // The fallbacks -100 and 100 reproduce the default range, which is
                        // symmetric around zero.
                        _measurementspotweightminimum = ValueHelper.StringToInt(val.Minimum, -100);
                        _measurementspotweightmaximum = ValueHelper.StringToInt(val.Maximum, 100);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current values, and the choice lists of combo parameters, from the schema.
        /// Only parameters marked active by CreateParameter or LoadXml are read. The visibility
        /// modes are then set from the overlay mode or the program session. At the end Modified is
        /// cleared, because the object now mirrors the schema.
        /// </summary>
        public void UpdateParameter(SchemaObject schema)
        {
            // Set given schema
            _schema = schema;

            // Read schema and get parameter
            SchemaItem rootmenu = _schema.MainMenu;
            // Unlike CreateParameter, nothing is cleared first. Inactive parameters keep their
            // current values and lists, and an active parameter whose item is missing keeps its
            // old value.
            if ((rootmenu != null) && (rootmenu is SchemaItemMenu))
            {
                SchemaItem tmpitem;

                // ViewingDirection
                if (_viewingdirectionactive)
                {
                    // The item is looked up again by the same index string CreateParameter used.
                    // If this schema lacks the item, the parameter stays active and keeps its
                    // previous value and list.
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-viewing-direction");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            // The list is rebuilt from scratch, so choices the new schema no
                            // longer offers disappear from the combo.
                            _viewingdirectioncomboitems.Clear();
                            // The converter supplies the display text for each key, so the combo
                            // shows text derived from the enum value, not the schema's own combo
                            // text.
                            RadarVelocityViewingDirectionValueConverter converter = new RadarVelocityViewingDirectionValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                // Several schema IDs can map to the same enum key. The ContainsKey
                                // check keeps only the first one; a second Add with the same key
                                // would throw.
                                RadarVelocityParameterViewingDirection key = RadarVelocityParameterHelpers.ViewingDirection(comb.ID, _schema);
                                if (!_viewingdirectioncomboitems.ContainsKey(key))
                                {
                                    _viewingdirectioncomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            // The value is set after the list is rebuilt. That way the
                            // SelectedViewingDirection notification raised by the setter finds the
                            // entry in the new list instead of falling back to the converter text.
                            ViewingDirection = RadarVelocityParameterHelpers.ViewingDirection(tmpitem.Value, schema);
                        }
                    }
                }

                // PossibleFlowDirection
                if (_possibleflowdirectionactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-possible-flow-directions");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            // Clearing a list that is shared through CopyComboItems changes it for
                            // both objects at once. A Dictionary raises no change events, and the
                            // ComboItems properties are not notified here, so bound controls are
                            // not told about new entries.
                            _possibleflowdirectioncomboitems.Clear();
                            RadarVelocityPossibleFlowDirectionValueConverter converter = new RadarVelocityPossibleFlowDirectionValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                // _schema and schema refer to the same object at this point,
                                // because schema was assigned to _schema at the top of the method.
                                RadarVelocityParameterPossibleFlowDirection key = RadarVelocityParameterHelpers.PossibleFlowDirection(comb.ID, _schema);
                                if (!_possibleflowdirectioncomboitems.ContainsKey(key))
                                {
                                    _possibleflowdirectioncomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            // If the schema value maps to a key that is not among the combo
                            // entries, the Selected getter falls back to the converter text for
                            // it.
                            PossibleFlowDirection = RadarVelocityParameterHelpers.PossibleFlowDirection(tmpitem.Value, schema);
                        }
                    }
                }

                // RiverInclination
                if (_riverinclinationactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-river-inclination");
                    if (tmpitem != null)
                    {
                        // Numeric items are read without a type check. An unparsable value falls
                        // back to the default given here and then passes through the setter's
                        // clamp.
                        RiverInclination = ValueHelper.StringToInt(tmpitem.Value, 0);
                    }
                }

                // YawAngle
                if (_yawangleactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-yaw-angle");
                    if (tmpitem != null)
                    {
                        // Yaw falls back to 0 when the text cannot be parsed. With a schema range
                        // of 10..45, that 0 is stored as 10.
                        YawAngle = ValueHelper.StringToInt(tmpitem.Value, 0);
                    }
                }

                // MeasurementDuration
                if (_measurementdurationactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-duration");
                    if (tmpitem != null)
                    {
                        // The fallback 20 is itself clamped. With a schema range of 30..240, an
                        // unreadable value ends up as 30.
                        MeasurementDuration = ValueHelper.StringToInt(tmpitem.Value, 20);
                    }
                }

                // FilterNumber
                if (_filternumberactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-values");
                    if (tmpitem != null)
                    {
                        // Fallback 1, the bottom of the default filter range.
                        FilterNumber = ValueHelper.StringToInt(tmpitem.Value, 1);
                    }
                }

                // FilterType
                if (_filtertypeactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-type-velocity");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            _filtertypecomboitems.Clear();
                            RadarCommonParameterFilterTypeValueConverter converter = new RadarCommonParameterFilterTypeValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                RadarCommonParameterFilterType key = RadarVelocityParameterHelpers.FilterType(comb.ID, _schema);
                                if (!_filtertypecomboitems.ContainsKey(key))
                                {
                                    _filtertypecomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            FilterType = RadarVelocityParameterHelpers.FilterType(tmpitem.Value, schema);
                        }
                    }
                }

                // MinimumVelocity
                if (_minimumvelocityactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-minimum-velocity");
                    if (tmpitem != null)
                    {
                        // Float values are parsed as decimal strings, with the class defaults as
                        // fallbacks.
                        MinimumVelocity = ValueHelper.DecimalStringToFloat(tmpitem.Value, 0.15);
                    }
                }

                // MaximumVelocity
                if (_maximumvelocityactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-maximum-velocity");
                    if (tmpitem != null)
                    {
                        // The fallback 10.0 matches the field default for the maximum velocity.
                        MaximumVelocity = ValueHelper.DecimalStringToFloat(tmpitem.Value, 10.0);
                    }
                }

                // MeasurementSpotOptimization
                if (_measurementspotoptimizationactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-optimization");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            _measurementspotoptimizationcomboitems.Clear();
                            RadarVelocityParameterMeasurementSpotOptimizationValueConverter converter = new RadarVelocityParameterMeasurementSpotOptimizationValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                RadarVelocityParameterMeasurementSpotOptimization key = RadarVelocityParameterHelpers.MeasurementSpotOptimization(comb.ID, _schema);
                                if (!_measurementspotoptimizationcomboitems.ContainsKey(key))
                                {
                                    _measurementspotoptimizationcomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            MeasurementSpotOptimization = RadarVelocityParameterHelpers.MeasurementSpotOptimization(tmpitem.Value, schema);
                        }
                    }
                }

                // MeasurementType
                if (_measurementtypeactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-type");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            _measurementtypecomboitems.Clear();
                            RadarVelocityParameterMeasurementTypeValueConverter converter = new RadarVelocityParameterMeasurementTypeValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                RadarVelocityParameterMeasurementType key = RadarVelocityParameterHelpers.MeasurementType(comb.ID, _schema);
                                if (!_measurementtypecomboitems.ContainsKey(key))
                                {
                                    _measurementtypecomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            MeasurementType = RadarVelocityParameterHelpers.MeasurementType(tmpitem.Value, schema);
                        }
                    }
                }

                // StopMinimumQuality
                if (_stopminimumqualityactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-min-quality");
                    if (tmpitem != null)
                    {
                        // The fallback 30 lies inside the default range 7..100. It is stored
                        // unchanged unless the schema narrowed that range, for example to 40..100,
                        // which stores 40.
                        StopMinimumQuality = ValueHelper.StringToInt(tmpitem.Value, 30);
                    }
                }

                // StopMaxOppositeDircetion
                if (_stopmaxoppositedircetionactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-max-opp-direction");
                    if (tmpitem != null)
                    {
                        // The fallback 150 is clamped to the schema range. With a range of 0..100
                        // it is stored as 100.
                        StopMaxOppositeDircetion = ValueHelper.StringToInt(tmpitem.Value, 150);
                    }
                }

                // StopNumberValidMeasurements
                if (_stopnumbervalidmeasurementsactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-number-valid-meas");
                    if (tmpitem != null)
                    {
                        StopNumberValidMeasurements = ValueHelper.StringToInt(tmpitem.Value, 3);
                    }
                }

                // StopBehavior
                if (_stopbehavioractive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-behaviour");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            _stopbehaviorcomboitems.Clear();
                            RadarVelocityParameterStopBehaviorValueConverter converter = new RadarVelocityParameterStopBehaviorValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                RadarVelocityParameterStopBehavior key = RadarVelocityParameterHelpers.StopBehavior(comb.ID, _schema);
                                if (!_stopbehaviorcomboitems.ContainsKey(key))
                                {
                                    _stopbehaviorcomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            StopBehavior = RadarVelocityParameterHelpers.StopBehavior(tmpitem.Value, schema);
                        }
                    }
                }

                // StopReplaceValue
                if (_stopreplacevalueactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-replace-value");
                    if (tmpitem != null)
                    {
                        // The fallback -99 is kept under the default wide range, but a schema
                        // range starting at 0 would store it as 0.
                        StopReplaceValue = ValueHelper.DecimalStringToFloat(tmpitem.Value, -99);
                    }
                }

                // StartVelocityAtWLL
                if (_startvelocityatwllactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-velocity-wll");
                    if (tmpitem != null)
                    {
                        StartVelocityAtWLL = ValueHelper.DecimalStringToFloat(tmpitem.Value, 0);
                    }
                }

                // VelocityOutput
                if (_velocityoutputactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-velocity-output");
                    if (tmpitem != null)
                    {
                        if (tmpitem is SchemaItemCombo val)
                        {
                            _velocityoutputcomboitems.Clear();
                            RadarVelocityParameterVelocityOutputValueConverter converter = new RadarVelocityParameterVelocityOutputValueConverter();
                            foreach (ComboItem comb in val.ComboItems)
                            {
                                RadarVelocityParameterVelocityOutput key = RadarVelocityParameterHelpers.VelocityOutput(comb.ID, _schema);
                                if (!_velocityoutputcomboitems.ContainsKey(key))
                                {
                                    _velocityoutputcomboitems.Add(key, (string)converter.Convert(key, null, null, null));
                                }
                            }

                            VelocityOutput = RadarVelocityParameterHelpers.VelocityOutput(tmpitem.Value, schema);
                        }
                    }
                }

                // MeasurementSpotWeight
                if (_measurementspotweightactive)
                {
                    tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-weighting");
                    if (tmpitem != null)
                    {
                        // The fallback 0 sits in the middle of the default range -100..100.
                        MeasurementSpotWeight = ValueHelper.StringToInt(tmpitem.Value, 0);
                    }
                }
            }

            // Special case overlay mode
            if (SchemaHelper.OverlayMode(_schema) == 1)
            {
                // OverlayMode is compared with 1 only; any other result falls through to the
                // session check. These visibility writes raise no notifications, so a view sees
                // them only when it reads the properties again.
                _possibleflowdirectionvisibilitymode = VisibilityModes.Visible;
                _possibleflowdirectionadvancedvisibilitymode = VisibilityModes.Invisible;
                _yawanglevisibilitymode = VisibilityModes.Visible;
                _measurementdurationvisibilitymode = VisibilityModes.Visible;
                _measurementdurationadvancedvisibilitymode = VisibilityModes.Invisible;
                // In overlay mode velocity output is switched off even if the schema offers it. As
                // a result, UpdateSchema does not write it and SaveXml does not save it. This flag
                // stays off until CreateParameter, LoadXml, CopyInformation or CopyFrom sets it
                // again.
                _velocityoutputactive = false;
            }
            else if (ConfigObject.Instance.ProgramSession == ProgramSession.XPress)
            {
                // The XPress session gets the same visibility as overlay mode, but the velocity
                // output flag is left as it is.
                _possibleflowdirectionvisibilitymode = VisibilityModes.Visible;
                _possibleflowdirectionadvancedvisibilitymode = VisibilityModes.Invisible;
                _yawanglevisibilitymode = VisibilityModes.Visible;
                _measurementdurationvisibilitymode = VisibilityModes.Visible;
                _measurementdurationadvancedvisibilitymode = VisibilityModes.Invisible;
            }
            else
            {
                // Every other session shows the advanced variants and hides the plain ones.
                _possibleflowdirectionvisibilitymode = VisibilityModes.Invisible;
                _possibleflowdirectionadvancedvisibilitymode = VisibilityModes.Visible;
                _yawanglevisibilitymode = VisibilityModes.Invisible;
                _measurementdurationvisibilitymode = VisibilityModes.Invisible;
                _measurementdurationadvancedvisibilitymode = VisibilityModes.Visible;
            }

            // Set after all the setters above, which may each have raised Modified. Loading from
            // the schema does not count as a user edit.
            Modified = false;
        }

        /// <summary>
        /// Writes the values of active parameters back into the schema items. Nothing happens when
        /// schema is null, and Modified then stays as it is. The items are looked up in _schema,
        /// while the enum-to-byte mapping uses the schema passed in.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                SchemaItem rootmenu = _schema.MainMenu;
                if ((rootmenu != null) && (rootmenu is SchemaItemMenu))
                {
                    SchemaItem tmpitem;

                    // ViewingDirection
                    if (_viewingdirectionactive)
                    {
                        // Items are changed in place through their Value property. Nothing is
                        // added to the menu or removed from it.
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-viewing-direction");
                        if (tmpitem != null)
                        {
                            // The enum is mapped to its schema byte and then written as text. The
                            // second argument is the text of the Upstream mapping, which serves as
                            // the fallback string.
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.ViewingDirection(ViewingDirection, schema), RadarVelocityParameterHelpers.ViewingDirection(RadarVelocityParameterViewingDirection.Upstream, schema).ToString());
                        }
                    }

                    // PossibleFlowDirection
                    if (_possibleflowdirectionactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-possible-flow-directions");
                        if (tmpitem != null)
                        {
                            // This uses the helper overload that takes an enum and the schema. It
                            // is the reverse of the string-to-enum form UpdateParameter calls with
                            // tmpitem.Value.
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.PossibleFlowDirection(PossibleFlowDirection, schema), RadarVelocityParameterHelpers.PossibleFlowDirection(RadarVelocityParameterPossibleFlowDirection.JustDownstream, schema).ToString());
                        }
                    }

                    // RiverInclination
                    if (_riverinclinationactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-river-inclination");
                        if (tmpitem != null)
                        {
                            // Integer parameters are always rewritten, even if the stored text
                            // already holds the same number.
                            tmpitem.Value = ValueHelper.IntToString(RiverInclination, 0.ToString());
                        }
                    }

                    // YawAngle
                    if (_yawangleactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-yaw-angle");
                        if (tmpitem != null)
                        {
                            // Integers are written with IntToString. The second argument is the
                            // default value as text, here 0.
                            tmpitem.Value = ValueHelper.IntToString(YawAngle, 0.ToString());
                        }
                    }

                    // MeasurementDuration
                    if (_measurementdurationactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-duration");
                        if (tmpitem != null)
                        {
                            // The fallback text 20 matches the field default of
                            // MeasurementDuration.
                            tmpitem.Value = ValueHelper.IntToString(MeasurementDuration, 20.ToString());
                        }
                    }

                    // FilterNumber
                    if (_filternumberactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-values");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.IntToString(FilterNumber, 1.ToString());
                        }
                    }

                    // FilterType
                    if (_filtertypeactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-filter-type-velocity");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.FilterType(FilterType, schema), RadarVelocityParameterHelpers.FilterType(RadarCommonParameterFilterType.MovingAverage, schema).ToString());
                        }
                    }

                    // MinimumVelocity
                    if (_minimumvelocityactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-minimum-velocity");
                        if (tmpitem != null)
                        {
                            // Float values are rewritten only when they differ from the stored
                            // text within DoubleEqual's tolerance. This leaves the schema's own
                            // formatting untouched when nothing changed. Stored text that cannot
                            // be parsed reads as double.MinValue, so it always differs and gets
                            // replaced.
                            if (!ValueHelper.DoubleEqual(ValueHelper.DecimalStringToFloat(tmpitem.Value, double.MinValue), MinimumVelocity))
                            {
                                // The value is formatted by FloatToString with the arguments 10
                                // and true.
                                tmpitem.Value = ValueHelper.FloatToString(MinimumVelocity, 10, true);
                            }
                        }
                    }

                    // MaximumVelocity
                    if (_maximumvelocityactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-maximum-velocity");
                        if (tmpitem != null)
                        {
                            // If the stored text reads as 10 and MaximumVelocity is 10.0, the two
                            // compare equal and the text is kept. If MaximumVelocity is 12.5, they
                            // differ and the text is replaced.
                            if (!ValueHelper.DoubleEqual(ValueHelper.DecimalStringToFloat(tmpitem.Value, double.MinValue), MaximumVelocity))
                            {
                                tmpitem.Value = ValueHelper.FloatToString(MaximumVelocity, 10, true);
                            }
                        }
                    }

                    // MeasurementSpotOptimization
                    if (_measurementspotoptimizationactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-optimization");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.MeasurementSpotOptimization(MeasurementSpotOptimization, schema), RadarVelocityParameterHelpers.MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization.Standard, schema).ToString());
                        }
                    }

                    // MeasurementType
                    if (_measurementtypeactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-measurement-type");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.MeasurementType(MeasurementType, schema), RadarVelocityParameterHelpers.MeasurementType(RadarVelocityParameterMeasurementType.Continuous, schema).ToString());
                        }
                    }

                    // StopMinimumQuality
                    if (_stopminimumqualityactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-min-quality");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.IntToString(StopMinimumQuality, System.Convert.ToString(30));
                        }
                    }

                    // StopMaxOppositeDircetion
                    if (_stopmaxoppositedircetionactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-max-opp-direction");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.IntToString(StopMaxOppositeDircetion, System.Convert.ToString(150));
                        }
                    }

                    // StopNumberValidMeasurements
                    if (_stopnumbervalidmeasurementsactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-number-valid-meas");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.IntToString(StopNumberValidMeasurements, System.Convert.ToString(3));
                        }
                    }

                    // StopBehavior
                    if (_stopbehavioractive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-behaviour");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.StopBehavior(StopBehavior, schema), RadarVelocityParameterHelpers.StopBehavior(RadarVelocityParameterStopBehavior.UseReplaceValue, schema).ToString());
                        }
                    }

                    // StopReplaceValue
                    if (_stopreplacevalueactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-replace-value");
                        if (tmpitem != null)
                        {
                            // The same comparison applies here. A value of -99 against stored text
                            // that parses as -99 leaves the text as it is.
                            if (!ValueHelper.DoubleEqual(ValueHelper.DecimalStringToFloat(tmpitem.Value, double.MinValue), StopReplaceValue))
                            {
                                tmpitem.Value = ValueHelper.FloatToString(StopReplaceValue, 10, true);
                            }
                        }
                    }

                    // StartVelocityAtWLL
                    if (_startvelocityatwllactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-stop-velocity-wll");
                        if (tmpitem != null)
                        {
                            if (!ValueHelper.DoubleEqual(ValueHelper.DecimalStringToFloat(tmpitem.Value, double.MinValue), StartVelocityAtWLL))
                            {
                                tmpitem.Value = ValueHelper.FloatToString(StartVelocityAtWLL, 10, true);
                            }
                        }
                    }

                    // VelocityOutput
                    if (_velocityoutputactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-velocity-output");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.ByteToString(RadarVelocityParameterHelpers.VelocityOutput(VelocityOutput, schema), RadarVelocityParameterHelpers.VelocityOutput(RadarVelocityParameterVelocityOutput.SurfaceVelocity, schema).ToString());
                        }
                    }

                    // MeasurementSpotWeight
                    if (_measurementspotweightactive)
                    {
                        tmpitem = SchemaHelper.ItemOfIndex(rootmenu, "rq-discharge-meas-spot-weighting");
                        if (tmpitem != null)
                        {
                            tmpitem.Value = ValueHelper.IntToString(MeasurementSpotWeight, System.Convert.ToString(0));
                        }
                    }
                }

                // The object now matches the schema it has written to, so the edit state is
                // cleared.
                Modified = false;
            }
        }

        #endregion Parameter NEW

        #region Persistence

        /// <summary>
        /// Writes only the active parameters, each as a child element of a RadarVelocity element.
        /// If xroot is already that element, it is used directly; otherwise a new RadarVelocity
        /// child is added on each call. Ranges, combo lists and visibility modes are not saved.
        /// </summary>
        public void SaveXml(XElement xroot)
        {
            // xroot must not be null, because its Name is read straight away. LoadXml, by
            // contrast, checks for null first.
            XElement xsetting = xroot;

            // This comparison works through XName's implicit conversion from string. It matches
            // only an element named RadarVelocity that has no namespace.
            if (xsetting.Name != "RadarVelocity")
            {
                xsetting = XmlHelper.AddXElement(xroot, "RadarVelocity");
            }

            // Save parameter
            if (ViewingDirectionActive)
            {
                // Element names must stay identical to the ones LoadXml looks for. A renamed
                // element would still be saved but would be read back as an inactive parameter.
                XmlHelper.AddXElement(xsetting, "ViewingDirection", XmlHelper.EnumToXml<RadarVelocityParameterViewingDirection>(ViewingDirection));
            }

            if (PossibleFlowDirectionActive)
            {
                XmlHelper.AddXElement(xsetting, "PossibleFlowDirection", XmlHelper.EnumToXml<RadarVelocityParameterPossibleFlowDirection>(PossibleFlowDirection));
            }

            if (RiverInclinationActive)
            {
                // Integers and floats go through XmlHelper conversions, which LoadXml reverses
                // with XmlToInt and XmlToFloat.
                XmlHelper.AddXElement(xsetting, "RiverInclination", XmlHelper.IntToXml(RiverInclination));
            }

            if (YawAngleActive)
            {
                XmlHelper.AddXElement(xsetting, "YawAngle", XmlHelper.IntToXml(YawAngle));
            }

            if (MeasurementDurationActive)
            {
                XmlHelper.AddXElement(xsetting, "MeasurementDuration", XmlHelper.IntToXml(MeasurementDuration));
            }

            if (FilterNumberActive)
            {
                XmlHelper.AddXElement(xsetting, "FilterNumber", XmlHelper.IntToXml(FilterNumber));
            }

            if (FilterTypeActive)
            {
                XmlHelper.AddXElement(xsetting, "FilterType", XmlHelper.EnumToXml<RadarCommonParameterFilterType>(FilterType));
            }

            if (MinimumVelocityActive)
            {
                XmlHelper.AddXElement(xsetting, "MinimumVelocity", XmlHelper.FloatToXml(MinimumVelocity));
            }

            if (MaximumVelocityActive)
            {
                XmlHelper.AddXElement(xsetting, "MaximumVelocity", XmlHelper.FloatToXml(MaximumVelocity));
            }

            if (MeasurementSpotOptimizationActive)
            {
                XmlHelper.AddXElement(xsetting, "MeasurementSpotOptimization", XmlHelper.EnumToXml<RadarVelocityParameterMeasurementSpotOptimization>(MeasurementSpotOptimization));
            }

            if (MeasurementTypeActive)
            {
                XmlHelper.AddXElement(xsetting, "MeasurementType", XmlHelper.EnumToXml<RadarVelocityParameterMeasurementType>(MeasurementType));
            }

            if (StopMinimumQualityActive)
            {
                XmlHelper.AddXElement(xsetting, "StopMinimumQuality", XmlHelper.IntToXml(StopMinimumQuality));
            }

            if (StopMaxOppositeDircetionActive)
            {
                XmlHelper.AddXElement(xsetting, "StopMaxOppositeDircetion", XmlHelper.IntToXml(StopMaxOppositeDircetion));
            }

            if (StopNumberValidMeasurementsActive)
            {
                XmlHelper.AddXElement(xsetting, "StopNumberValidMeasurements", XmlHelper.IntToXml(StopNumberValidMeasurements));
            }

            if (StopBehaviorActive)
            {
                XmlHelper.AddXElement(xsetting, "StopBehavior", XmlHelper.EnumToXml<RadarVelocityParameterStopBehavior>(StopBehavior));
            }

            if (StopReplaceValueActive)
            {
                XmlHelper.AddXElement(xsetting, "StopReplaceValue", XmlHelper.FloatToXml(StopReplaceValue));
            }

            if (StartVelocityAtWLLActive)
            {
                XmlHelper.AddXElement(xsetting, "StartVelocityAtWLL", XmlHelper.FloatToXml(StartVelocityAtWLL));
            }

            if (VelocityOutputActive)
            {
                XmlHelper.AddXElement(xsetting, "VelocityOutput", XmlHelper.EnumToXml<RadarVelocityParameterVelocityOutput>(VelocityOutput));
            }

            if (MeasurementSpotWeightActive)
            {
                // An object with no active parameter still produces an empty RadarVelocity element
                // when xroot is not already one.
                XmlHelper.AddXElement(xsetting, "MeasurementSpotWeight", XmlHelper.IntToXml(MeasurementSpotWeight));
            }
        }

        /// <summary>
        /// Restores values from XML. The active flag of each parameter follows exactly whether its
        /// element is present. Loaded values go through the setters, so they are clamped to the
        /// ranges this object holds at the time of loading, which the XML does not carry. A null
        /// xroot leaves everything unchanged.
        /// </summary>
        public void LoadXml(XElement xroot)
        {
            if (xroot != null)
            {
                // The same name test as in SaveXml lets a caller pass either the RadarVelocity
                // element itself or its parent.
                XElement xsetting = xroot;

                if (xsetting.Name != "RadarVelocity")
                {
                    // When the RadarVelocity child is missing, xsetting is whatever SelectXElement
                    // returns for a missing element. The lookups below then decide each flag from
                    // that result.
                    xsetting = XmlHelper.SelectXElement(xroot, "RadarVelocity");
                }

                XElement xelement;

                // Load parameter
                xelement = XmlHelper.SelectXElement(xsetting, "ViewingDirection");
                // The flag is reset before the lookup, so a parameter saved as inactive stays
                // inactive even if an earlier schema had activated it.
                _viewingdirectionactive = false;
                // Presence alone decides the flag. The element's text is not checked before it is
                // converted.
                if (xelement != null)
                {
                    _viewingdirectionactive = true;
                    // The enum text is converted by XmlToEnum, the counterpart of SaveXml's
                    // EnumToXml.
                    ViewingDirection = XmlHelper.XmlToEnum<RadarVelocityParameterViewingDirection>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "PossibleFlowDirection");
                _possibleflowdirectionactive = false;
                if (xelement != null)
                {
                    _possibleflowdirectionactive = true;
                    PossibleFlowDirection = XmlHelper.XmlToEnum<RadarVelocityParameterPossibleFlowDirection>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "RiverInclination");
                _riverinclinationactive = false;
                if (xelement != null)
                {
                    _riverinclinationactive = true;
                    // Setting a value this way marks the object modified, since LoadXml does not
                    // reset Modified.
                    RiverInclination = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "YawAngle");
                _yawangleactive = false;
                if (xelement != null)
                {
                    _yawangleactive = true;
                    // Loaded numbers are clamped to the ranges held at this moment. A yaw angle of
                    // 70 saved under a 0..90 schema loads as 60 into an object still at the
                    // default 0..60. Ranges therefore need to be in place, for example through
                    // CreateParameter, before loading.
                    YawAngle = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MeasurementDuration");
                _measurementdurationactive = false;
                if (xelement != null)
                {
                    _measurementdurationactive = true;
                    MeasurementDuration = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "FilterNumber");
                _filternumberactive = false;
                if (xelement != null)
                {
                    _filternumberactive = true;
                    FilterNumber = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "FilterType");
                _filtertypeactive = false;
                if (xelement != null)
                {
                    _filtertypeactive = true;
                    FilterType = XmlHelper.XmlToEnum<RadarCommonParameterFilterType>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MinimumVelocity");
                _minimumvelocityactive = false;
                if (xelement != null)
                {
                    _minimumvelocityactive = true;
                    // Float text goes through XmlToFloat, the counterpart of FloatToXml in
                    // SaveXml.
                    MinimumVelocity = XmlHelper.XmlToFloat(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MaximumVelocity");
                _maximumvelocityactive = false;
                if (xelement != null)
                {
                    _maximumvelocityactive = true;
                    MaximumVelocity = XmlHelper.XmlToFloat(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MeasurementSpotOptimization");
                _measurementspotoptimizationactive = false;
                if (xelement != null)
                {
                    _measurementspotoptimizationactive = true;
                    MeasurementSpotOptimization = XmlHelper.XmlToEnum<RadarVelocityParameterMeasurementSpotOptimization>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MeasurementType");
                _measurementtypeactive = false;
                if (xelement != null)
                {
                    _measurementtypeactive = true;
                    MeasurementType = XmlHelper.XmlToEnum<RadarVelocityParameterMeasurementType>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StopMinimumQuality");
                _stopminimumqualityactive = false;
                if (xelement != null)
                {
                    _stopminimumqualityactive = true;
                    StopMinimumQuality = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StopMaxOppositeDircetion");
                _stopmaxoppositedircetionactive = false;
                if (xelement != null)
                {
                    _stopmaxoppositedircetionactive = true;
                    StopMaxOppositeDircetion = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StopNumberValidMeasurements");
                _stopnumbervalidmeasurementsactive = false;
                if (xelement != null)
                {
                    _stopnumbervalidmeasurementsactive = true;
                    StopNumberValidMeasurements = XmlHelper.XmlToInt(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StopBehavior");
                _stopbehavioractive = false;
                if (xelement != null)
                {
                    _stopbehavioractive = true;
                    StopBehavior = XmlHelper.XmlToEnum<RadarVelocityParameterStopBehavior>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StopReplaceValue");
                _stopreplacevalueactive = false;
                if (xelement != null)
                {
                    _stopreplacevalueactive = true;
                    StopReplaceValue = XmlHelper.XmlToFloat(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "StartVelocityAtWLL");
                _startvelocityatwllactive = false;
                if (xelement != null)
                {
                    _startvelocityatwllactive = true;
                    StartVelocityAtWLL = XmlHelper.XmlToFloat(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "VelocityOutput");
                _velocityoutputactive = false;
                if (xelement != null)
                {
                    _velocityoutputactive = true;
                    VelocityOutput = XmlHelper.XmlToEnum<RadarVelocityParameterVelocityOutput>(xelement.Value);
                }

                xelement = XmlHelper.SelectXElement(xsetting, "MeasurementSpotWeight");
                _measurementspotweightactive = false;
                if (xelement != null)
                {
                    _measurementspotweightactive = true;
                    // There is no final reset of Modified. After loading, Modified is true if any
                    // value changed, and the mediator has already been told.
                    MeasurementSpotWeight = XmlHelper.XmlToInt(xelement.Value);
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the active flags and values from another object, but not the ranges, combo lists
        /// or visibility modes. Values are clamped to this object's ranges. Modified becomes true
        /// if any value changed, and it is not reset here. A null reference does nothing.
        /// </summary>
        public void CopyFrom(RadarVelocityObject reference)
        {
            if (reference != null)
            {
                // Flags are read through the public Active getters, while CopyInformation reads
                // the fields directly. Both return the same stored flags.
                _viewingdirectionactive = reference.ViewingDirectionActive;
                // The flag is set through the field before the value, so it raises no notification
                // of its own. The value setter notifies only when the value actually changes.
                ViewingDirection = reference.ViewingDirection;

                _possibleflowdirectionactive = reference.PossibleFlowDirectionActive;
                PossibleFlowDirection = reference.PossibleFlowDirection;

                _riverinclinationactive = reference.RiverInclinationActive;
                // Ranges are not copied. A river inclination of 80 from a reference allowing 0..90
                // is stored as 45 if this object's range is 5..45.
                RiverInclination = reference.RiverInclination;

                _yawangleactive = reference.YawAngleActive;
                YawAngle = reference.YawAngle;

                _measurementdurationactive = reference.MeasurementDurationActive;
                MeasurementDuration = reference.MeasurementDuration;

                _filternumberactive = reference.FilterNumberActive;
                FilterNumber = reference.FilterNumber;

                _filtertypeactive = reference.FilterTypeActive;
                FilterType = reference.FilterType;

                _minimumvelocityactive = reference.MinimumVelocityActive;
                MinimumVelocity = reference.MinimumVelocity;

                _maximumvelocityactive = reference.MaximumVelocityActive;
                MaximumVelocity = reference.MaximumVelocity;

                _measurementspotoptimizationactive = reference.MeasurementSpotOptimizationActive;
                MeasurementSpotOptimization = reference.MeasurementSpotOptimization;

                _measurementtypeactive = reference.MeasurementTypeActive;
                MeasurementType = reference.MeasurementType;

                _stopminimumqualityactive = reference.StopMinimumQualityActive;
                StopMinimumQuality = reference.StopMinimumQuality;

                _stopmaxoppositedircetionactive = reference.StopMaxOppositeDircetionActive;
                StopMaxOppositeDircetion = reference.StopMaxOppositeDircetion;

                _stopnumbervalidmeasurementsactive = reference.StopNumberValidMeasurementsActive;
                StopNumberValidMeasurements = reference.StopNumberValidMeasurements;

                _stopbehavioractive = reference.StopBehaviorActive;
                StopBehavior = reference.StopBehavior;

                _stopreplacevalueactive = reference.StopReplaceValueActive;
                StopReplaceValue = reference.StopReplaceValue;

                _startvelocityatwllactive = reference.StartVelocityAtWLLActive;
                StartVelocityAtWLL = reference.StartVelocityAtWLL;

                _velocityoutputactive = reference.VelocityOutputActive;
                // The velocity output flag follows the reference. A flag that the overlay branch
                // switched off can therefore be switched on again here.
                VelocityOutput = reference.VelocityOutput;

                _measurementspotweightactive = reference.MeasurementSpotWeightActive;
                // Modified stays true if any value changed. Any caller that needs a clean state
                // must clear it afterwards.
                MeasurementSpotWeight = reference.MeasurementSpotWeight;
            }
        }

        #endregion
    }
}
