/*
 * Backs an options screen whose settings are each kept in a private field and exposed as a
 * bindable property that raises MvvmCross change notifications. Choice settings come in threes: a
 * value property, a dictionary of key-to-label entries, and a Selected pair property. The Selected
 * getter finds the current key in that dictionary or builds a fallback pair, and its setter routes
 * the key back through the value property. Most value setters set Modified and keep numbers or
 * text in range by clamping or by refusing the input. Page decides which options page is shown and
 * drives DefaultIsEnabled, while BluetoothScanType is written straight into ConfigSession instead
 * of setting Modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connections.Helper.Lists;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Connection.Converters;
using Melvato.Core.Connection.Helper.Bluetooth;

namespace Commander.Core.App.ViewModels
{
    public partial class TracerOptionsViewModel : ViewModelBase, MvvmCross.ViewModels.IMvxViewModel<ValueReference<OptionsPages>>
    {
        #region Private Variables

        /// <summary>
        /// Backs Page; DefaultIsEnabled is computed from it on every read, so the two must be
        /// notified together.
        /// </summary>
        private OptionsPages _page;

        private string _language;
        private int _fontsize;
        /// <summary>
        /// Backs FontSizeList and is the dictionary that SelectedFontSize searches; a font size
        /// missing from it still gets a fallback pair.
        /// </summary>
        private Dictionary<int, string> _fontsizelist;
        private AuthorizationType _authorizationtype;
        /// <summary>
        /// Backs AuthorizationTypeList; when a type has no entry here, SelectedAuthorizationType
        /// builds its label with AuthorizationTypeValueConverter.
        /// </summary>
        private Dictionary<AuthorizationType, string> _authorizationtypelist;
        private StartUpTypes _startuptype;
        private bool _externalstorage;
        private bool _autoconnect;
        /// <summary>
        /// Backs AutoConnectList and is searched directly by SelectedAutoConnect, whose fallback
        /// calls First() on it, so it must hold at least one entry when bound.
        /// </summary>
        private Dictionary<bool, string> _autoconnectlist;
        private int _valuerequestinterval;
        private string _bluetoothpin;
        /// <summary>
        /// The only setting here whose setter writes to ConfigSession instead of setting Modified,
        /// and that write is skipped for BluetoothScanTypes.Selection.
        /// </summary>
        private BluetoothScanTypes _bluetoothscantype;
        
        // unit
        private UnitTypes _unittypedistancedissolution;
        private UnitTypes _unittypedistancelevel;
        private UnitTypes _unittypedischarge;
        private UnitTypes _unittypevolume;
        private UnitTypes _unittypetemperature;
        private UnitTypes _unittypetqmassconductivity;
        private UnitTypes _unittypetqmassfluorescence;
        private UnitTypes _unittypetqconcentrationconductivity;
        private UnitTypes _unittypetqconcentrationfluorescence;
        private UnitTypes _unittypetqconcentrationadditionconductivity;
        private UnitTypes _unittypetqconcentrationadditionfluorescence;

        // measurement
        private TQInjectionModes _measurementinjectionmode;
        private double _measurementconductivitytraceramount;
        private double _measurementfluorescencetraceramount;
        private double _measurementconductivityinjectionrate;
        private double _measurementfluorescenceinjectionrate;
        private string _measurementoperator;
        private bool _measurementplottimerangefixed;
        /// <summary>
        /// Bool-keyed label dictionary in the same key-to-text form that the Selected properties of
        /// this class search.
        /// </summary>
        private Dictionary<bool, string> _measurementplottimerangefixedlist;
        private int _measurementplottimerange;
        private bool _measurementcalibrationrange;
        private bool _measurementshowinformation;
        private TQMeasurementGapModes _measurementgapmode;
        private int _measurementgaplimit;

        // calibration
        private int _calibrationassistantwaitingduration;
        private int _calibrationassistantmixingduration;
        private double _calibrationconductivityinitialvolume;
        private double _calibrationconductivityadditionvolume;
        private double _calibrationconductivityadditionconcentration;
        private double _calibrationfluorescenceinitialvolume;
        private double _calibrationfluorescenceadditionvolume;
        private double _calibrationfluorescenceadditionconcentration;
        private double _calibrationconductivitysecondaryinitialvolume;
        private double _calibrationconductivityinjectionsolutionvolume;
        private double _calibrationfluorescencesecondaryinitialvolume;
        private double _calibrationfluorescenceinjectionsolutionvolume;
        private double _calibrationconductivityminimumincrease;
        private double _calibrationfluorescenceminimumincrease;
        private double _calibrationconductivityminimumincreaseconstantrate;
        private double _calibrationfluorescenceminimumincreaseconstantrate;
        private TQCalibrationCalculationTypes _calibrationcalculationtype;
        private bool _calibrationcalculationusedpoints;
        private int _calibrationminimumadditionsnumber;
        private Dictionary<bool, string> _calibrationcalculationusedpointslist;
        private bool _calibrationlinesregression;
        private bool _calibrationmeasurementrange;
        private bool _calibrationcolumnsdelta;

        // evaluation
        private bool _evaluationshow;
        private double _evaluationlimitdeviationred;
        private double _evaluationlimitdeviationyellow;
        private double _evaluationlimitmaximumdeltaconductivityred;
        private double _evaluationlimitmaximumdeltaconductivityyellow;
        private double _evaluationlimitmaximumdeltafluorescencered;
        private double _evaluationlimitmaximumdeltafluorescenceyellow;
        private double _evaluationlimitmaximumpercentred;
        private double _evaluationlimitmaximumpercentyellow;
        private double _evaluationlimitstartdeltaconductivityred;
        private double _evaluationlimitstartdeltaconductivityyellow;
        private double _evaluationlimitstartdeltafluorescencered;
        private double _evaluationlimitstartdeltafluorescenceyellow;
        private double _evaluationlimitenddeltaconductivityred;
        private double _evaluationlimitenddeltaconductivityyellow;
        private double _evaluationlimitenddeltafluorescencered;
        private double _evaluationlimitenddeltafluorescenceyellow;
        private double _evaluationcoefficientminimumconductivityred;
        private double _evaluationcoefficientminimumconductivityyellow;
        private double _evaluationcoefficientmaximumconductivityred;
        private double _evaluationcoefficientmaximumconductivityyellow;
        private double _evaluationcoefficientminimumfluorescencered;
        private double _evaluationcoefficientminimumfluorescenceyellow;
        private double _evaluationcoefficientmaximumfluorescencered;
        private double _evaluationcoefficientmaximumfluorescenceyellow;
        private double _evaluationcorrelationred;
        private double _evaluationcorrelationyellow;
        private int _evaluationcalibrationpointsred;
        private int _evaluationcalibrationpointsyellow;
        private double _evaluationcalibrationrangeconductivityred;
        private double _evaluationcalibrationrangeconductivityyellow;
        private double _evaluationcalibrationrangefluorescencered;
        private double _evaluationcalibrationrangefluorescenceyellow;
        private double _evaluationcalibrationrangepercentred;
        private double _evaluationcalibrationrangepercentyellow;
        private double _evaluationcalibrationbasevalueconductivityred;
        private double _evaluationcalibrationbasevalueconductivityyellow;
        private double _evaluationcalibrationbasevaluefluorescencered;
        private double _evaluationcalibrationbasevaluefluorescenceyellow;
        private double _evaluationcalibrationmaximumvalueconductivityred;
        private double _evaluationcalibrationmaximumvalueconductivityyellow;
        private double _evaluationcalibrationmaximumvaluefluorescencered;
        private double _evaluationcalibrationmaximumvaluefluorescenceyellow;

        // uncertainty
        private bool _uncertaintyshow;
        private bool _uncertaintyshowparamlist;
        private double _uncertaintyconductivityuncertaintytraceramount;
        private double _uncertaintyFluorescenceuncertaintytraceramount;
        private double _uncertaintylimit;
        private double _uncertaintymixingoneprobeonly;
        private double _uncertaintyintervaltime;
        private double _uncertaintytracerloss;
        private double _uncertaintyflowsteadiness;
        private double _uncertaintyresidualerrors;
        private double _uncertaintytemperature;
        private double _uncertaintydeltatemperature;
        private double _uncertaintyconductivitytoleranceflask;
        private double _uncertaintyfluorescencetoleranceflask;
        private double _uncertaintyconductivitytolerancepipette;
        private double _uncertaintyfluorescencetolerancepipette;
        private double _uncertaintyconductivityuncertaintyoperator;
        private double _uncertaintyfluorescenceuncertaintyoperator;
        private double _uncertaintyconductivityuncertaintycalibrationsolution;
        private double _uncertaintyfluorescenceuncertaintycalibrationsolution;
        private TQUncertaintyAssessmentModes _uncertaintyassessmentmode;
        private double _uncertaintyassessmentcustomlimitexcellent;
        private double _uncertaintyassessmentcustomlimitgood;
        private double _uncertaintyassessmentcustomlimitfair;

        // plot
        private int _plotlinethickness;
        private Dictionary<int, string> _plotlinethicknesslist;
        private bool _plotarea;

        // report
        private bool _reportpicturespage;
        private bool _reportcalibrationpage;
        private bool _reportprominentpointspage;
        private bool _reportpageuncertainty;
        
        // fendeza-import
        private string _biberdevicenumber;
        private bool _biberautomatic;
        private string _biberautomaticpath;

        // csverexport
        private Dictionary<string, string> _csvcolumnseparatorlist;
        private Dictionary<string, string> _csvdecimalseparatorlist;
        
        // sommerdata
        private string _sommerdatapath;
        private StationFolderDefault _sommerdatadefault;
        private bool _showimporttqdatabase;

        /// <summary>
        /// Flag field; the setters in this code assign the Modified property rather than writing
        /// this field directly.
        /// </summary>
        private bool _modified;

        #endregion

        #region Values

        /// <summary>
        /// Page
        /// </summary>
        public OptionsPages Page
        {
            get => _page;
            set
            {
                // No equality check here, so every assignment raises both notifications, even when
                // the same page is set again.
                _page = value;

                RaisePropertyChanged(() => Page);
                // DefaultIsEnabled has no backing field and is derived from Page, so a binding
                // would keep its old value unless it is notified here as well.
                RaisePropertyChanged(() => DefaultIsEnabled);
            }
        }

        /// <summary>
        /// Default is Enabled
        /// </summary>
        public bool DefaultIsEnabled
        {
            get
            {
                // Five pages (Connection and the four Line pages) return true; every other
                // OptionsPages value, including any added later, falls to the default and returns
                // false.
                switch(Page)
                {
                    case OptionsPages.Connection:
                    case OptionsPages.LineCalibration:
                    case OptionsPages.LineEvaluation:
                    case OptionsPages.LineMeasurement:
                    case OptionsPages.LineUncertainty:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Language
        /// </summary>
        public string Language
        {
            get => _language;
            set
            {
                // No equality check, so choosing the language that is already set still marks the
                // options as modified.
                _language = value;
                Modified = true;

                RaisePropertyChanged(() => Language);
                // SelectedLanguage is recomputed from _language, so it is notified too; the
                // Language notification keeps plain-string bindings in step.
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        /// <summary>
        /// Gets the Language List
        /// </summary>
        public Dictionary<string, string> LanguageList => LngMng.Languages;

        /// <summary>
        /// Get or Set Selected Language
        /// </summary>
        public KeyValuePair<string, string> SelectedLanguage
        {
            get
            {
                // Linear search by key; a _language that is null or not among LngMng.Languages
                // drops through to the fallback below.
                foreach (var x in LanguageList)
                {
                    if (x.Key == _language)
                    {
                        return x;
                    }
                }

                // The fallback is the first entry of LngMng.Languages. ElementAt(0) throws when
                // that dictionary is empty, so at least one language must be loaded before this
                // getter is read.
                return new KeyValuePair<string, string>(LngMng.Languages.ElementAt(0).Key, LngMng.Languages.ElementAt(0).Value);
            }
            // The setter uses only the key, so the pair's label is ignored and Language's setter
            // does the storing and notifying.
            set => Language = value.Key;
        }

        /// <summary>
        /// Font Size
        /// </summary>
        public int FontSize
        {
            get => _fontsize;
            set
            {
                _fontsize = value;

                // Clamps into [CONFIG_MIN_FONTSIZE, CONFIG_MAX_FONTSIZE]. A value below the
                // minimum is stored as the minimum, a value above the maximum as the maximum, and
                // one in range is kept as given.
                if (_fontsize < ConfigConstants.CONFIG_MIN_FONTSIZE)
                {
                    _fontsize = ConfigConstants.CONFIG_MIN_FONTSIZE;
                }
                else if (_fontsize > ConfigConstants.CONFIG_MAX_FONTSIZE)
                {
                    _fontsize = ConfigConstants.CONFIG_MAX_FONTSIZE;
                }

                // Set even when the clamped result equals the old size, because the setter does no
                // equality check.
                Modified = true;

                // Only SelectedFontSize is notified, so views bound to FontSize directly are not
                // told when it changes or is clamped.
                RaisePropertyChanged(() => SelectedFontSize);
            }
        }

        /// <summary>
        /// Font Size list
        /// </summary>
        public Dictionary<int, string> FontSizeList => _fontsizelist;

        /// <summary>
        /// Select Font Size
        /// </summary>
        public KeyValuePair<int, string> SelectedFontSize
        {
            get
            {
                // Looks for an entry whose key equals the stored size, which is already clamped.
                foreach (var x in FontSizeList)
                {
                    if (x.Key == _fontsize)
                    {
                        return x;
                    }
                }

                // When the size is not in the list, a pair is made from the number and its own
                // text. For example, 13 becomes (13, "13"), so the picker can still show a clamped
                // or unlisted size.
                return new KeyValuePair<int, string>(_fontsize, _fontsize.ToString());
            }
            set => FontSize = value.Key;
        }

        /// <summary>
        /// Authottization Type
        /// </summary>
        public AuthorizationType AuthorizationType
        {
            get => _authorizationtype;
            set
            {
                _authorizationtype = value;
                Modified = true;

                // As with FontSize, only the Selected pair is notified, not AuthorizationType
                // itself.
                RaisePropertyChanged(() => SelectedAuthorizationType);
            }
        }

        /// <summary>
        /// Authottization Type List
        /// </summary>
        public Dictionary<AuthorizationType, string> AuthorizationTypeList => _authorizationtypelist;

        /// <summary>
        /// Select SelectedAuthorizationType
        /// </summary>
        public KeyValuePair<AuthorizationType, string> SelectedAuthorizationType
        {
            get
            {
                foreach (var x in AuthorizationTypeList)
                {
                    if (x.Key == _authorizationtype)
                    {
                        return x;
                    }
                }

                // Fallback for a type with no list entry: the label comes from
                // AuthorizationTypeValueConverter, called with null target type, parameter and
                // culture.
                var valueConverter = new AuthorizationTypeValueConverter();
                return new KeyValuePair<AuthorizationType, string> (_authorizationtype, (string)valueConverter.Convert(_authorizationtype, null, null, null));
            }
            set => AuthorizationType = value.Key;
        }
        
        /// <summary>
        /// StartUp Type
        /// </summary>
        public StartUpTypes StartUpType
        {
            get => _startuptype;
            set
            {
                _startuptype = value;
                Modified = true;

                // Only SelectedStartUpType is notified; StartUpType itself raises no change.
                RaisePropertyChanged(() => SelectedStartUpType);
            }
        }

        /// <summary>
        /// StartUp Type List
        /// </summary>
        public Dictionary<StartUpTypes, string> StartUpTypeList => StartUpTypesList.Instance;

        /// <summary>
        /// Select SelectedStartUpType
        /// </summary>
        public KeyValuePair<StartUpTypes, string> SelectedStartUpType
        {
            get
            {
                foreach (var x in StartUpTypeList)
                {
                    if (x.Key == _startuptype)
                    {
                        return x;
                    }
                }

                // Same fallback shape as SelectedAuthorizationType, with StartUpTypeValueConverter
                // supplying the label for a type that has no entry in StartUpTypeList.
                var valueConverter = new StartUpTypeValueConverter();
                return new KeyValuePair<StartUpTypes, string> (_startuptype, (string)valueConverter.Convert(_startuptype, null, null, null));
            }
            set => StartUpType = value.Key;
        }

        /// <summary>
        /// Update Info Show
        /// </summary>
        public bool UpdateInfoShow
        {
            get => _updateinfoshow;
            set
            {
                _updateinfoshow = value;
                Modified = true;

                RaisePropertyChanged(() => UpdateInfoShow);
                // Both the bool and its Selected pair are notified, because the pair is derived
                // from _updateinfoshow on each read.
                RaisePropertyChanged(() => SelectedUpdateInfoShow);
            }
        }

        /// <summary>
        /// Update Info Show List
        /// </summary>
        public Dictionary<bool, string> UpdateInfoShowList => ShowHideList.Instance;

        /// <summary>
        /// Select Update Info Show
        /// </summary>
        public KeyValuePair<bool, string> SelectedUpdateInfoShow
        {
            get
            {
                foreach (var x in UpdateInfoShowList)
                {
                    if (x.Key == _updateinfoshow)
                    {
                        return x;
                    }
                }

                // The fallback is the first entry of ShowHideList; it is reached only if the list
                // has no key matching the current bool.
                return UpdateInfoShowList.First();
            }
            set => UpdateInfoShow = value.Key;
        }
        
        /// <summary>
        /// External Storage
        /// </summary>
        public bool ExternalStorage
        {
            get => _externalstorage;
            set
            {
                _externalstorage = value;
                Modified = true;

                // Plain bool with no list, so only its own notification is needed.
                RaisePropertyChanged(() => ExternalStorage);
            }
        }
        
        /// <summary>
        /// Auto Connect
        /// </summary>
        public bool AutoConnect
        {
            get => _autoconnect;
            set
            {
                // Only a real change is stored, so selecting the current value again leaves
                // Modified untouched and raises nothing.
                if (_autoconnect != value)
                {
                    _autoconnect = value;
                    Modified = true;

                    RaisePropertyChanged(() => AutoConnect);
                    RaisePropertyChanged(() => SelectedAutoConnect);
                }
            }
        }

        /// <summary>
        /// Auto Connect List
        /// </summary>
        public Dictionary<bool, string> AutoConnectList => _autoconnectlist;

        /// <summary>
        /// Select Auto Connect
        /// </summary>
        public KeyValuePair<bool, string> SelectedAutoConnect
        {
            get
            {
                foreach (var x in _autoconnectlist)
                {
                    if (x.Key == _autoconnect)
                    {
                        return x;
                    }
                }

                // Same fallback as SelectedUpdateInfoShow, but over _autoconnectlist, which is
                // read through the field and not the property.
                return _autoconnectlist.First();
            }
            set => AutoConnect = value.Key;
        }

        /// <summary>
        /// Startup Scantime
        /// </summary>
        public int StartupScanTime
        {
            get => _startupscantime;
            set
            {
                // The incoming value is clamped before it is compared, so any input outside
                // [CONFIG_MIN_STARTUP_SCANTIME, CONFIG_MAX_STARTUP_SCANTIME] is compared as the
                // nearest bound.
                if (value < ConfigConstants.CONFIG_MIN_STARTUP_SCANTIME)
                {
                    value = ConfigConstants.CONFIG_MIN_STARTUP_SCANTIME;
                }
                else if (value > ConfigConstants.CONFIG_MAX_STARTUP_SCANTIME)
                {
                    value = ConfigConstants.CONFIG_MAX_STARTUP_SCANTIME;
                }

                // Modified is set only when the clamped value differs. If the field already holds
                // the maximum and a larger number is entered, it clamps to that same maximum and
                // nothing is marked.
                if (_startupscantime != value)
                {
                    _startupscantime = value;
                    Modified = true;
                }
                // Raised even when nothing changed, so a view showing an out-of-range entry
                // rereads the getter and displays the clamped value.
                RaisePropertyChanged(() => StartupScanTime);
            }
        }

        /// <summary>
        /// Value Request Interval
        /// </summary>
        public int ValueRequestInterval
        {
            get => _valuerequestinterval;
            set
            {
                // Same clamp-then-compare pattern as StartupScanTime, bounded by
                // CONFIG_MIN_VALUE_REQUEST_INTERVAL and CONFIG_MAX_VALUE_REQUEST_INTERVAL.
                if (value < ConfigConstants.CONFIG_MIN_VALUE_REQUEST_INTERVAL)
                {
                    value = ConfigConstants.CONFIG_MIN_VALUE_REQUEST_INTERVAL;
                }
                else if (value > ConfigConstants.CONFIG_MAX_VALUE_REQUEST_INTERVAL)
                {
                    value = ConfigConstants.CONFIG_MAX_VALUE_REQUEST_INTERVAL;
                }
                
                if (_valuerequestinterval != value)
                {
                    _valuerequestinterval = value;
                    Modified = true;
                }

                // Always raised, so the view is pushed back to the clamped or unchanged interval
                // after any entry.
                RaisePropertyChanged(() => ValueRequestInterval);
            }
        }

        /// <summary>
        /// Bluetooth Pin
        /// </summary>
        public string BluetoothPin
        {
            get => _bluetoothpin;
            set
            {
                if (_bluetoothpin != value)
                {
                    // Only a pin whose length lies within CONFIG_MINLENGTH_BLUETOOTHPIN to
                    // CONFIG_MAXLENGTH_BLUETOOTHPIN is stored; text that is too short or too long
                    // leaves the old pin in place.
                    if (value.Length >= ConfigConstants.CONFIG_MINLENGTH_BLUETOOTHPIN && value.Length <= ConfigConstants.CONFIG_MAXLENGTH_BLUETOOTHPIN)
                    {
                        _bluetoothpin = value;
                    }

                    // Set for any differing input, whether or not the new pin was accepted by the
                    // length check above.
                    Modified = true;

                    // Raised after a rejected pin as well, so the view rereads the getter and
                    // shows the pin that is still stored.
                    RaisePropertyChanged(() => BluetoothPin);
                }
            }
        }

        /// <summary>
        /// Bluetooth BLE Pin
        /// </summary>
        public string BluetoothLEPin
        {
            get => _bluetoothlepin;
            set
            {
                // Unlike BluetoothPin, no length check and no equality check are made; any string
                // is stored and marks the options as modified.
                _bluetoothlepin = value;
                Modified = true;

                RaisePropertyChanged(() => BluetoothLEPin);
            }
        }
        
        /// <summary>
        /// Radio BaudRate
        /// </summary>
        public int RadioBaudRate
        {
            get => _radiobaudrate;
            set
            {
                if(_radiobaudrate != value)
                {
                    // A baud rate is accepted only if it is a key of ConnectionRadioBaudRatesList;
                    // any other number is ignored and Modified stays as it was.
                    if (RadioBaudRatesList.ContainsKey(value))
                    {
                        _radiobaudrate = value;
                        Modified = true;
                    }

                    // Notifications are raised for rejected values too, which makes a bound picker
                    // or field fall back to the rate still stored.
                    RaisePropertyChanged(() => RadioBaudRate);
                    RaisePropertyChanged(() => SelectedRadioBaudRate);
                }
            }
        }
        
        /// <summary>
        /// Radio Baud Rates List
        /// </summary>
        public Dictionary<int, string> RadioBaudRatesList => ConnectionRadioBaudRatesList.Instance;

        /// <summary>
        /// Get or Set Selected Radio Baud Rate
        /// </summary>
        public KeyValuePair<int, string> SelectedRadioBaudRate
        {
            get
            {
                foreach (var x in RadioBaudRatesList)
                {
                    if (x.Key == _radiobaudrate)
                    {
                        return x;
                    }
                }

                // Fallback for a stored rate that has no list entry: a pair labelled with the
                // rate's own text, for example (1200, "1200").
                return new KeyValuePair<int, string>(_radiobaudrate, Convert.ToString(_radiobaudrate));
            }
            set => RadioBaudRate = value.Key;
        }
        
        /// <summary>
        /// USB BaudRate
        /// </summary>
        public int UsbBaudRate
        {
            get => _usbbaudrate;
            set
            {
                if(_usbbaudrate != value)
                {
                    // Same membership rule as RadioBaudRate, checked against
                    // ConnectionBaudRatesList.
                    if (UsbBaudRatesList.ContainsKey(value))
                    {
                        _usbbaudrate = value;
                        Modified = true;
                    }

                    // Raised after a rejected rate as well, so the view is brought back to the USB
                    // rate that is still stored.
                    RaisePropertyChanged(() => UsbBaudRate);
                    RaisePropertyChanged(() => SelectedUsbBaudRate);
                }
            }
        }
        
        /// <summary>
        /// USB Baud Rates List
        /// </summary>
        public Dictionary<int, string> UsbBaudRatesList => ConnectionBaudRatesList.Instance;

        /// <summary>
        /// Get or Set Selected USB Baud Rate
        /// </summary>
        public KeyValuePair<int, string> SelectedUsbBaudRate
        {
            get
            {
                foreach (var x in UsbBaudRatesList)
                {
                    if (x.Key == _usbbaudrate)
                    {
                        return x;
                    }
                }

                // Builds a pair from the number's own text when the stored USB rate has no entry
                // in the list.
                return new KeyValuePair<int, string>(_usbbaudrate, Convert.ToString(_usbbaudrate));
            }
            set => UsbBaudRate = value.Key;
        }

        /// <summary>
        /// Bluetooth Scan Type
        /// </summary>
        public BluetoothScanTypes BluetoothScanType
        {
            get => _bluetoothscantype;
            set
            {
                // Stored locally for every value, including Selection, so the picker can show it;
                // Modified is never set for this setting.
                _bluetoothscantype = value;

                // Only scan types other than Selection are written into ConfigSession; choosing
                // Selection leaves the session's current scan type unchanged.
                if (_bluetoothscantype != BluetoothScanTypes.Selection)
                {
                    ConfigSession.BluetoothScanType = _bluetoothscantype;
                }

                // Only the Selected pair is notified; BluetoothScanType itself raises no change.
                RaisePropertyChanged(() => SelectedBluetoothScanType);
            }
        }

        /// <summary>
        /// Bluetooth Scan Type List
        /// </summary>
        public Dictionary<BluetoothScanTypes, string> BluetoothScanTypesComboList => BluetoothScanTypesList.Instance;

        /// <summary>
        /// Select Bluetooth Scan Type
        /// </summary>
        public KeyValuePair<BluetoothScanTypes, string> SelectedBluetoothScanType
        {
            get
            {
                foreach (var x in BluetoothScanTypesComboList)
                {
                    if (x.Key == _bluetoothscantype)
                    {
                        return x;
                    }
                }

                // Label fallback through BluetoothScanTypesValueConverter, for a scan type that
                // has no entry in BluetoothScanTypesList.
                var valueConverter = new BluetoothScanTypesValueConverter();
                return new KeyValuePair<BluetoothScanTypes, string>(_bluetoothscantype, (string)valueConverter.Convert(_bluetoothscantype, null, null, null));
            }
            // This goes through the BluetoothScanType setter, which updates ConfigSession and
            // raises the change notification.
            set => BluetoothScanType = value.Key;
        }

        /// <summary>
        /// Unit Type Distance-Dissolution
        /// </summary>
        public UnitTypes UnitTypeDistanceDissolution
        {
            get => _unittypedistancedissolution;
            set
            {
                // No equality check, so every assignment sets Modified; only
                // SelectedUnitDistanceDissolution is notified.
                _unittypedistancedissolution = value;
                Modified = true;

                RaisePropertyChanged(() => SelectedUnitDistanceDissolution);
            }
        }

        /// <summary>
        /// Unit Distance-Dissolution Combo List
        /// </summary>
        public Dictionary<UnitTypes, UnitObject> UnitDistanceDissolutionComboList => UnitTQDistanceDissolutionList.Instance.UnitDictionary;

        /// <summary>
        /// Select Unit Distance-Dissolution
        /// </summary>
        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDistanceDissolution
        {
            get
            {
                foreach (var x in UnitDistanceDissolutionComboList)
                {
                    if (x.Key == _unittypedistancedissolution)
                    {
                        return x;
                    }
                }

                // When the stored unit is not in the dictionary, a fresh Distance_m pair is built
                // from the localized "UnitDistance_m" text and fixed numeric arguments; that pair
                // is not one of the dictionary's own objects.
                return new KeyValuePair<UnitTypes, UnitObject>(UnitTypes.Distance_m, new UnitObject(LngMng.GetString("UnitDistance_m"), 1, 3));
            }
            // Only the key is stored, so any UnitObject in the incoming pair is discarded and the
            // getter later returns the dictionary's own object for that key.
            set => UnitTypeDistanceDissolution = value.Key;
        }

        /// <summary>
        /// Unit Type Distance-Level
        /// </summary>
        public UnitTypes UnitTypeDistanceLevel
        {
            get => _unittypedistancelevel;
            set
            {
                // Same pattern as UnitTypeDistanceDissolution: stored without an equality check,
                // Modified set, and only the Selected pair notified.
                _unittypedistancelevel = value;
                Modified = true;

                RaisePropertyChanged(() => SelectedUnitDistanceLevel);
            }
        }

        /// <summary>
        /// Unit Distance-Level Combo List
        /// </summary>
        public Dictionary<UnitTypes, UnitObject> UnitDistanceLevelComboList => UnitTQDistanceLevelList.Instance.UnitDictionary;

        /// <summary>
        /// Select Unit Distance-Level
        /// </summary>
        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDistanceLevel
        {
            get
            {
                foreach (var x in UnitDistanceLevelComboList)
                {
                    if (x.Key == _unittypedistancelevel)
                    {
                        return x;
                    }
                }

                // The fallback for distance-level is Distance_cm rather than Distance_m, built
                // from the localized "UnitDistance_cm" text and fixed numeric arguments.
                return new KeyValuePair<UnitTypes, UnitObject>(UnitTypes.Distance_cm, new UnitObject(LngMng.GetString("UnitDistance_cm"), 0.01, 1));
            }
            // Routes the selected key through UnitTypeDistanceLevel, which marks the options as
            // modified and notifies this property.
            set => UnitTypeDistanceLevel = value.Key;
        }
        #endregion
    }
}
