using System.Linq.Expressions;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Models;
using Melvato.Core.Connection.Helper.Bluetooth;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using MvvmCross.ViewModels;

namespace Commander.Core.Base.Model.Config
{
    /// <summary>
    /// Config Session.
    /// </summary>
    public class ConfigSession : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Overlaymode.
        /// </summary>
        /// <value><c>true</c> if overlaymode; otherwise, <c>false</c>.</value>
        public bool OverlayMode
        {
            get
            {
                // This reads the session of ConfigObject, not ProgramSessionInit. Nothing here
                // raises PropertyChanged for OverlayMode, so bindings do not refresh when that
                // session changes.
                switch (ConfigObject.Instance.ProgramSession)
                {
                    case ProgramSession.RQCommanderOverlay:
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Program session.
        /// </summary>
        /// <value>The program session init.</value>
        public ProgramSession ProgramSessionInit { get; set; } = ProgramSession.Commander;

        /// <summary>
        /// Debugs the mode.
        /// </summary>
        /// <value><c>true</c> if debug mode; otherwise, <c>false</c>.</value>
        public bool DebugMode => _debugmode;

        /// <summary>
        /// Admins the valid.
        /// </summary>
        /// <value><c>true</c> if admin valid; otherwise, <c>false</c>.</value>
        public bool AdminValid => _adminvalid;

        /// <summary>
        /// Sommers the license.
        /// </summary>
        /// <value><c>true</c> if melvato license; otherwise, <c>false</c>.</value>
        public bool MelvatoLicense
        {
            get
            {
                // Admin access only counts when both AdminValid and the ConfigObject admin flag
                // are set. Otherwise the stored license flag decides.
                if (AdminValid && ConfigObject.Instance.Admin)
                    return true;
                return _sommerlicense;
            }
        }


        /// <summary>
        /// Standards the profile mode.
        /// </summary>
        /// <value><c>true</c> if standard profile mode; otherwise, <c>false</c>.</value>
        public bool CommanderProfileStandardOnly => _commanderprofilestandardonly;

        /// <summary>
        /// Mouse move only profile mode.
        /// </summary>
        /// <value><c>true</c> if mouse move only profile mode; otherwise, <c>false</c>.</value>
        public bool OverlayProfileMouseMoveOnly => _overlayprofilemousemoveonly;

        /// <summary>
        /// Whether the application runs in popup mode.
        /// </summary>
        /// <value><c>true</c> if popup mode; otherwise, <c>false</c>.</value>
        public bool PopupMode
        {
            get
            {
                return _popupmode;
            }
            set
            {
                // The value is only stored and announced when it actually changes. Repeated writes
                // of the same value stay silent. The other guarded setters follow the same rule.
                if (_popupmode!=value)
                {
                    _popupmode = value;
                    RaisePropertyChanged(() => PopupMode);
                }
            }
        }

        private bool _popupmode;

        /// <summary>
        /// Whether the profiler shows the k factor.
        /// </summary>
        public bool FlagProfilerShowKFactor { get; }

        public bool RadioActive => _radioactive;

        /// <summary>
        /// Uncertainty.
        /// </summary>
        /// <value><c>true</c> if module uncertainty; otherwise, <c>false</c>.</value>
        public bool ModuleUncertainty => _moduleuncertainty;

        /// <summary>
        /// Requirements the calculation.
        /// </summary>
        /// <value><c>true</c> if module tracer requirement calculation; otherwise, <c>false</c>.</value>
        public bool ModuleTracerRequirementCalculation => _moduletracerrequirementcalculation;

        /// <summary>
        /// Tracers the zoom range.
        /// </summary>
        /// <value><c>true</c> if module tracer zoom range; otherwise, <c>false</c>.</value>
        public bool ModuleTracerZoomRange => _moduletracerzoomrange;

        /// <summary>
        /// Tracers the background.
        /// </summary>
        /// <value><c>true</c> if module tracer background; otherwise, <c>false</c>.</value>
        public bool ModuleTracerBackground
        {
            get
            {
                // This is always false on Android, whatever the stored flag says.
                if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.Android)
                {
                    return false;
                }
                return _moduletracerbackground;
            }
        }
        /// <summary>
        /// Background value offset.
        /// </summary>
        /// <value><c>true</c> if module tracer background value offset; otherwise, <c>false</c>.</value>
        public bool ModuleTracerBackgroundValueOffset => _moduletracerbackground && _moduletracerbackgroundvalueoffset;

        /// <summary>
        /// Constants the rate.
        /// </summary>
        /// <value><c>true</c> if module tracer constant rate; otherwise, <c>false</c>.</value>
        public bool ModuleTracerConstantRate => _moduletracerconstantrate;

        /// <summary>
        /// Edits the calibration.
        /// </summary>
        /// <value><c>true</c> if module tracer edit calibration; otherwise, <c>false</c>.</value>
        public bool ModuleTracerEditCalibration => _moduletracereditcalibration;

        /// <summary>
        /// Ratings the curve activations.
        /// </summary>
        /// <value><c>true</c> if module rating curve activations; otherwise, <c>false</c>.</value>
        public bool ModuleRatingCurveActivations => _moduleratingcurveactivations;

        /// <summary>
        /// This is only true on Android, and only when the stored flag is also set.
        /// </summary>
        public bool ModuleRadarGun => (CommonObject.Instance.ProgramPlatform == ProgramPlatform.Android && _moduleradargun);

        /// <summary>
        /// Recoverys the mode.
        /// </summary>
        /// <value><c>true</c> if recovery mode; otherwise, <c>false</c>.</value>
        public bool RecoveryMode => _recoverymode;

        /// <summary>
        /// Firmwares the management.
        /// </summary>
        /// <value><c>true</c> if firmware management; otherwise, <c>false</c>.</value>
        public bool FirmwareManagement
        {
            get
            {
                // This is always false on Android, whatever the stored flag says.
                if (CommonObject.Instance.ProgramPlatform == ProgramPlatform.Android)
                {
                    return false;
                }
                return _firmwaremanagement;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether QCommander is active.
        /// </summary>
        /// <value><c>true</c> if q commander active; otherwise, <c>false</c>.</value>
        public bool QCommanderActive
        {
            get
            {
                return _qcommanderactive;
            }
            set
            {
                if (_qcommanderactive!=value)
                {
                    _qcommanderactive = value;
                    RaisePropertyChanged(() => QCommanderActive);
                }
            }
        }

        public bool RQCommanderOverlayActive
        {
            get
            {
                return _rqcommanderoverlayactive;
            }
            set
            {
                if (_rqcommanderoverlayactive != value)
                {
                    _rqcommanderoverlayactive = value;
                    RaisePropertyChanged(() => RQCommanderOverlayActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether R RpCommander is active. 
        /// </summary>
        /// <value><c>true</c> if r rp commander active; otherwise, <c>false</c>.</value>
        public bool RPCommanderActive
        {
            get
            {
                return _rpcommanderactive;
            }
            set
            {
                if (_rpcommanderactive != value)
                {
                    _rpcommanderactive = value;
                    RaisePropertyChanged(() => RPCommanderActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether TqCommander is active.
        /// </summary>
        /// <value><c>true</c> if tq commander active; otherwise, <c>false</c>.</value>
        public bool TQCommanderActive
        {
            get
            {
                return _tqcommanderactive;
            }
            set
            {
                if (_tqcommanderactive != value)
                {
                    _tqcommanderactive = value;
                    RaisePropertyChanged(() => TQCommanderActive);
                }
            }
        }

        /// <summary>
        /// Mdses the active.
        /// </summary>
        /// <value><c>true</c> if m ds active; otherwise, <c>false</c>.</value>
        public bool MDSActive => _mdsactive;

        private bool _extensionprofile;

        /// <summary>
        /// Extensions the profile.
        /// </summary>
        /// <value><c>true</c> if extension profile; otherwise, <c>false</c>.</value>
        public bool ExtensionProfile
        {
            get
            {
                // For admins this always reads true. The setter still stores and notifies, so the
                // user's choice comes back once Admin is off.
                if (ConfigObject.Instance.Admin)
                    return true;
                return _extensionprofile;
            }
            set
            {
                if (_extensionprofile!=value)
                {
                    _extensionprofile = value;
                    RaisePropertyChanged(() => ExtensionProfile);
                }
            }
        }

        /// <summary>
        /// Changing ConfigObject.Instance.Admin raises nothing here. Call this afterwards so
        /// bindings re-read ExtensionProfile.
        /// </summary>
        public void UpdateExtensions()
        {
            RaisePropertyChanged(() => ExtensionProfile);
        }

        public string[] Modules = { "tq.commander", "rp.commander", "profile.commander"};

        private BluetoothScanTypes _bluetoothscantype;

        /// <summary>
        /// Gets or sets the type of the scan.
        /// </summary>
        /// <value>The type of the scan.</value>
        public BluetoothScanTypes BluetoothScanType
        {
            get
            {
                return _bluetoothscantype;
            }
            set
            {
                if (_bluetoothscantype!=value)
                {
                    _bluetoothscantype = value;
                    RaisePropertyChanged(() => BluetoothScanType);
                }
            }
        }

        /// <summary>
        /// Profile-Forms usage allowed
        /// </summary>
        public bool ProfileShowForms => _profileshowforms;

        /// <summary>
        /// Profile-Linzer usage allowed
        /// </summary>
        public bool ProfileShowFormLinzer => _profileshowformlinzer;

        /// <summary>
        /// Profile-Ellipse usage allowed
        /// </summary>
        public bool ProfileShowFormEllipse => _profileshowformellipse;

        /// <summary>
        /// The session starts on TQMeasurement. Assigning this initial value does not notify the
        /// mediator.
        /// </summary>
        private DataTypes _datatype = DataTypes.TQMeasurement;

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public DataTypes DataType
        {
            get
            {
                return _datatype;
            }
            set
            {
                if (_datatype!=value)
                {
                    _datatype = value;
                    // The field is assigned before the mediator call, so colleagues reading
                    // DataType see the new value. The message carries no payload, so listeners
                    // have to read DataType from this instance.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_DATATYPE_CHANGED, null);
                    RaisePropertyChanged(() => DataType);
                }
            }
        }

        private TQMeasurementModes _tqmeasurementmode;

        /// <summary>
        /// TQ measurement mode.
        /// </summary>
        /// <value>The tq measurement mode.</value>
        public TQMeasurementModes TQMeasurementMode
        {
            get
            {
                return _tqmeasurementmode;
            }
            set
            {
                if (_tqmeasurementmode!=value)
                {
                    _tqmeasurementmode = value;
                    RaisePropertyChanged(() => TQMeasurementMode);
                }
            }
        }

        private TQCalibrationDisplayTypes _tqcalibrationdisplaytype;

        public TQCalibrationDisplayTypes TQCalibrationDisplayType
        {
            get
            {
                return _tqcalibrationdisplaytype;
            }
            set
            {
                if (_tqcalibrationdisplaytype!=value)
                {
                    _tqcalibrationdisplaytype = value;
                    RaisePropertyChanged(() => TQCalibrationDisplayType);
                }
            }
        }

        /// <summary>
        /// The default is MeasurementValues, but the getter may switch it to Conductivity when the
        /// measurement mode is Conductivity.
        /// </summary>
        private TQMeasurementDisplayTypes _tqmeasurementdisplaytype = TQMeasurementDisplayTypes.MeasurementValues;

        /// <summary>
        /// TQ measurement display type.
        /// </summary>
        /// <value>The tq measurement display type.</value>
        public TQMeasurementDisplayTypes TQMeasurementDisplayType
        {
            get
            {
                // The getter corrects the stored display type against the measurement mode and
                // keeps that correction in the field. Conductivity display under Fluorescence mode
                // becomes MeasurementValues, and MeasurementValues under Conductivity mode becomes
                // Conductivity. All other display types are returned unchanged. The correction
                // raises no PropertyChanged, so bindings only see it on their next read.
                switch (_tqmeasurementdisplaytype)
                {
                    case TQMeasurementDisplayTypes.Conductivity:
                        if (_tqmeasurementmode == TQMeasurementModes.Fluorescence)
                        {
                            _tqmeasurementdisplaytype = TQMeasurementDisplayTypes.MeasurementValues;
                        }
                        break;

                    case TQMeasurementDisplayTypes.MeasurementValues:
                        if (_tqmeasurementmode == TQMeasurementModes.Conductivity)
                        {
                            _tqmeasurementdisplaytype = TQMeasurementDisplayTypes.Conductivity;
                        }
                        break;
                }
                return _tqmeasurementdisplaytype;
            }
            set
            {
                if (_tqmeasurementdisplaytype!=value)
                {
                    _tqmeasurementdisplaytype = value;
                    // The switch reads the field just assigned, so the edit type is cleared
                    // according to the new display type, not the old one.
                    switch (_tqmeasurementdisplaytype)
                    {
                        case TQMeasurementDisplayTypes.Conductivity:
                            // Under a conductivity display, only the listed edit types are reset
                            // to None. Any other edit type stays active.
                            switch (_tqmeasurementedittype)
                            {
                                case TQMeasurementEditTypes.EditRating:
                                case TQMeasurementEditTypes.EditRT:
                                case TQMeasurementEditTypes.EditReset2Zero:
                                case TQMeasurementEditTypes.EditResetConductivity:
                                case TQMeasurementEditTypes.EditCoefficient:
                                    // Going through the property setter raises its own
                                    // notification, but only if the edit type actually changes.
                                    TQMeasurementEditType = TQMeasurementEditTypes.None;
                                    break;
                            }
                            break;

                        case TQMeasurementDisplayTypes.Temperature:
                            TQMeasurementEditType = TQMeasurementEditTypes.None;
                            break;
                    }
                    RaisePropertyChanged(() => TQMeasurementDisplayType);
                    // Raised even when the edit type was left alone, so views refresh both
                    // together after every display change.
                    RaisePropertyChanged(() => TQMeasurementEditType);
                }
            }
        }

        private TQMeasurementEditTypes _tqmeasurementedittype;

        /// <summary>
        /// TQ measurement edit type.
        /// </summary>
        /// <value>The tq measurement edit type.</value>
        public TQMeasurementEditTypes TQMeasurementEditType
        {
            get
            {
                return _tqmeasurementedittype;
            }
            set
            {
                if (_tqmeasurementedittype!=value)
                {
                    _tqmeasurementedittype = value;
                    RaisePropertyChanged(() => TQMeasurementEditType);
                }
            }
        }

        private TQInjectionModes _injectionmode;

        /// <summary>
        /// Gets or sets the injection mode.
        /// </summary>
        /// <value>The injection mode.</value>
        public TQInjectionModes InjectionMode
        {
            get
            {
                // Without the constant-rate module, callers always get SlugInjection. The stored
                // mode is kept and is returned again once the module flag is true.
                if (!ModuleTracerConstantRate)
                {
                    return TQInjectionModes.SlugInjection;
                }
                return _injectionmode;
            }
            set
            {
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    RaisePropertyChanged(() => InjectionMode);
                }
            }
        }

        /// <summary>
        /// Can calibration be edited by the user?
        /// </summary>
        /// <value><c>true</c> if tq calibration edit; otherwise, <c>false</c>.</value>
        public bool TQCalibrationEdit
        {
            get
            {
                return _tqcalibrationedit;
            }
            set
            {
                if (_tqcalibrationedit!=value)
                {
                    _tqcalibrationedit = value;
                    RaisePropertyChanged(() => TQCalibrationEdit);
                }
            }
        }

        /// <summary>
        /// Calibration editing is enabled by default.
        /// </summary>
        private bool _tqcalibrationedit = true;
        private bool _autoscale = true;
        /// <summary>
        /// Gets or sets a value indicating whether x axis <c>AutoScale</c>.
        /// </summary>
        /// <value><c>true</c> if auto scale; otherwise, <c>false</c>.</value>
        public bool AutoScale
        {
            get
            {
                return _autoscale;
            }
            set
            {
                // Unlike most setters here, this raises on every assignment, even if the value
                // does not change.
                _autoscale = value;
                RaisePropertyChanged(() => AutoScale);
            }
        }

        private bool _fixedrange = ConfigConstants.CONFIG_DEF_MEASUREMENT_PLOT_TIMERANGE_FIXED;
        /// <summary>
        /// Gets or sets a value indicating whether x axis use <c>FixedRange</c>.
        /// </summary>
        /// <value><c>true</c> if fixed range; otherwise, <c>false</c>.</value>
        public bool FixedRange
        {
            get
            {
                return _fixedrange;
            }
            set
            {
                // Raises on every assignment, even if the value does not change.
                _fixedrange = value;
                RaisePropertyChanged(() => FixedRange);
            }
        }

        private int _plotvalueminimum;

        /// <summary>
        /// Gets or sets x axis <c>PlotValueMinimum</c>.
        /// </summary>
        /// <value>The plot value minimum.</value>
        public int PlotValueMinimum {
            get
            {
                return _plotvalueminimum;
            }
            set
            {
                // A minimum is accepted only if it is strictly below the current maximum.
                // Otherwise it is dropped with no notification. With the default range 0–1000,
                // setting 1000 is ignored and 999 is kept. When moving the range up, for example
                // to 2000–3000, set the maximum first. Otherwise the minimum of 2000 is rejected.
                if (_plotvaluemaximum>value)
                {
                    _plotvalueminimum = value;
                    RaisePropertyChanged(() => PlotValueMinimum);
                }
            }
        }

        /// <summary>
        /// The range starts at 0–1000. The minimum has no initializer, so it starts at the int
        /// default of zero.
        /// </summary>
        private int _plotvaluemaximum = ConfigConstants.CONFIG_MAX_PLOT_VALUERANGE;

        /// <summary>
        /// Gets or sets x axis <c>PlotValueMaximum</c>.
        /// </summary>
        /// <value>The plot value maximum.</value>
        public int PlotValueMaximum
        {
            get
            {
                return _plotvaluemaximum;
            }
            set
            {
                // A maximum is accepted only if it is strictly above the current minimum. When
                // moving the range down, set the minimum first. From 2000–3000, setting the
                // maximum to 500 is ignored until the minimum is below 500.
                if (_plotvalueminimum<value)
                {
                    _plotvaluemaximum = value;
                    RaisePropertyChanged(() => PlotValueMaximum);
                }
            }
        }

        private bool _uncertaintyshowparamlist = ConfigConstants.CONFIG_DEF_UNCERTAINTY_SHOWPARAMLIST;

        /// <summary>
        /// Gets or sets the initial state before uncertainty params are being changed.
        /// </summary>
        /// <value><c>true</c> if uncertainty show param list; otherwise, <c>false</c>.</value>
        public bool UncertaintyShowParamList
        {
            get
            {
                return _uncertaintyshowparamlist;
            }
            set
            {
                if (_uncertaintyshowparamlist!=value)
                {
                    _uncertaintyshowparamlist = value;
                    RaisePropertyChanged(() => UncertaintyShowParamList);
                }
            }
        }

        private int _connectiontypeint;

        /// <summary>
        /// Gets or sets the type of the connection int.
        /// </summary>
        /// <value>The type of the connection int.</value>
        public int ConnectionTypeInt
        {
            get
            {
                return _connectiontypeint;
            }
            set
            {
                // This setter raises no PropertyChanged, so bound views do not see changes.
                _connectiontypeint = value;
            }
        }

        /// <summary>
        /// The radiodialogactive flage.
        /// </summary>
        public bool _radiodialogactive = false;

        /// <summary>
        /// Gets or sets a value indicating whether the radiodialog is active.
        /// </summary>
        /// <value><c>true</c> if radio dialog active; otherwise, <c>false</c>.</value>
        public bool RadioDialogActive
        {
            get
            {
                return _radiodialogactive;
            }
            set
            {
                if (_radiodialogactive != value)
                {
                    _radiodialogactive = value;
                    RaisePropertyChanged(() => RadioDialogActive);
                }
            }
        }

        /// <summary>
        /// The instance is created lazily on first access to Instance. The constructor reads
        /// ConfigObject.Instance, so ConfigObject must be usable before the first access.
        /// </summary>
        private static ConfigSession _instance;

        /// <summary>
        /// <see cref="ConfigSession" /> for <c>Instance</c> singleton.
        /// </summary>
        /// <value>The instance.</value>
        public static ConfigSession Instance => _instance ?? (_instance = new ConfigSession());

        /// <summary>
        /// The readonly flags are fixed for the lifetime of the instance. The properties built on
        /// them never raise PropertyChanged. Flags without an initializer are false.
        /// </summary>
        private readonly bool _sommerlicense = true;
        private readonly bool _recoverymode = true;
        private readonly bool _moduleuncertainty = true;
        private readonly bool _moduletracerrequirementcalculation = true;
        private readonly bool _adminvalid = true;
        private readonly bool _commanderprofilestandardonly = true;
        private readonly bool _overlayprofilemousemoveonly = true;
        private readonly bool _profileshowforms;
        private readonly bool _profileshowformlinzer;
        private readonly bool _profileshowformellipse;
        private readonly bool _firmwaremanagement;
        private readonly bool _radioactive = true;
        private readonly bool _moduletracerzoomrange;
        private readonly bool _moduletracerbackground;
        private readonly bool _moduletracerbackgroundvalueoffset = true;
        private readonly bool _moduletracerconstantrate;
        private readonly bool _moduletracereditcalibration;
        private readonly bool _moduleratingcurveactivations;
        private readonly bool _debugmode;
        private readonly bool _moduleradargun = true;

        private bool _qcommanderactive;
        /// <summary>
        /// The overlay flag starts true, while the other commander flags start false.
        /// </summary>
        private bool _rqcommanderoverlayactive = true;
        private bool _rpcommanderactive;
        private bool _tqcommanderactive;
        private readonly bool _mdsactive = true;

        /// <summary>
        /// The constructor is private, so the shared Instance is the only way to get a
        /// ConfigSession.
        /// </summary>
        private ConfigSession()
        {
            // A Selection scan type is not taken over from ConfigObject. In that case the scan type
            // keeps the enum's default value.
            if (ConfigObject.Instance.BluetoothScanType != BluetoothScanTypes.Selection)
            {
                _bluetoothscantype = ConfigObject.Instance.BluetoothScanType;
            }
        }
    }
}
