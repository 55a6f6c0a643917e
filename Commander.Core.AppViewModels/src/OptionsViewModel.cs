/*
 * Backs the options screen: Initialize copies each Config setting into a private field, bindings
 * edit those fields through properties, and SubmitConfig writes them back to Config and starts
 * unit, plot and list refreshes, with Save persisting the file afterwards. Each combo box binds a
 * list dictionary to a Selected pair that looks up the stored key and builds a substitute pair
 * when the key is missing. Sliders bind Seek properties that hold the value minus its configured
 * minimum. Navigation calls Prepare, then Initialize. BackCommand closes without submitting,
 * though BluetoothScanType has already reached ConfigSession by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Models;
using Commander.Core.Connections.Models;
using Commander.Core.Data.Models;
using Commander.Core.Database.Helper.Database.Lists;
using Commander.Core.Database.Helper.Profiler.Lists;
using Commander.Core.Database.Models;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Options;
using Melvato.Core.Common.Helpers.Print.Constants;
using Melvato.Core.Common.Helpers.Print.Lists;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Connection.Converters;
using Melvato.Core.Connection.Helper.Bluetooth;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Converters;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Commander.Core.App.ViewModels
{
    /// <summary>
    /// Implements IMvxViewModel&lt;ValueReference&lt;OptionsPages&gt;&gt;, so MvvmCross hands the
    /// navigation parameter to Prepare before Initialize. All edits stay in this instance's fields
    /// until SubmitConfig copies them into Config.
    /// </summary>
    public class OptionsViewModel : ViewModelBase, IMvxViewModel<ValueReference<OptionsPages>>
    {
        #region Variables

        /// <summary>
        /// Set from the navigation parameter in Prepare. The class's own code never reads it back,
        /// so it only matters to whatever binds Page.
        /// </summary>
        private OptionsPages _page;
        private string _language;
        private int _fontsize;
        /// <summary>
        /// Built in InitConfig from the minimum to the maximum font size in steps of 2; null until
        /// then.
        /// </summary>
        private Dictionary<int, string> _fontsizelist;
        private AuthorizationType _authorizationtype;
        /// <summary>
        /// Role choices filtered by Config.Admin and Config.Overlay when InitConfig builds them;
        /// null until then.
        /// </summary>
        private Dictionary<AuthorizationType, string> _authorizationtypelist;
        private StartUpTypes _startuptype;
        private bool _updateinfoshow = true;
        private bool _externalstorage;
        /// <summary>
        /// The initial values from ConfigConstants apply only until InitConfig runs, because it
        /// overwrites every setting field from Config, including these defaults.
        /// </summary>
        private int _disconnectwaittime = ConfigConstants.CONFIG_DEF_DISCONNECTWAITTIME;
        private int _protocolmaxlength = ConfigConstants.CONFIG_DEF_PROTOCOL_MAXLENGTH;
        private int _protocolmaxcommands = ConfigConstants.CONFIG_DEF_PROTOCOL_MAXCOMMANDS;
        private bool _loadschemafromweb;
        private int _datapollinginterval = ConfigConstants.CONFIG_DEF_POLLINGINTERVAL;
        private BluetoothScanTypes _bluetoothscantype;
        private int _ipcallconnecttimeout = ConfigConstants.CONFIG_DEF_IPCALLCONNECTTIMEOUT;
        private bool _loggingoutgoing = ConfigConstants.CONFIG_DEF_LOGGINGOUTGOING;
        private bool _showstation = true;
        private bool _showconnection = true;
        private bool _showdata = true;
        private bool _showschema = true;
        private bool _showterminal = true;
        private bool _showradarspectrum = true;
        private bool _datagraphinvalidvalues = true;
        private UnitTypes _unitdistance;
        private UnitTypes _unitvelocity;
        private UnitTypes _unitdischarge;
        private UnitTypes _unitarea;
        private PrintPageSizes _reportpagesize = PrintPageSizes.A4;
        private bool _profiledistortion = true;
        private RoughnessTypes _profileroughnesstype;
        private double _profilelinespacingmaximum = ConfigConstants.CONFIG_DEF_LINESPACINGMAXIMUM;
        private bool _deviceunitactive = ConfigConstants.CONFIG_DEF_DEVICEUNITACTIVE;
        /// <summary>
        /// Keyed by count, with the count's own number as the label; null until InitConfig builds
        /// it.
        /// </summary>
        private Dictionary<int, string> _profilervelocitycountlist;
        private int _profilervelocitycount = ConfigConstants.CONFIG_DEF_PROFILER_VELOCITYCOUNT;
        private ProfilerCalculationTypes _profilercalculationtype = ConfigConstants.CONFIG_DEF_PROFILER_CALCULATIONTYPE;
        private double _profilercalculationpercent = ConfigConstants.CONFIG_DEF_PROFILER_CALCULATIONPERCENT;
        private ProfilerWaterLevelTypes _profilerwaterleveltype = ConfigConstants.CONFIG_DEF_PROFILER_WATERLEVELTYPE;
        private ProfilerPlotTypes _profilerplottype = ConfigConstants.CONFIG_DEF_PROFILER_PLOTTYPE;
        private byte _stationsorttype;
        /// <summary>
        /// Built once by InitLists with localized labels. The labels are not rebuilt when the
        /// language changes while this screen is open.
        /// </summary>
        private Dictionary<byte, string> _stationsorttypelist;
        /// <summary>
        /// Root data folder. MelvatoMainDataPath joins it with _sommerdatafolder.
        /// </summary>
        private string _sommerdatapath;
        private string _sommerdatafolder = ConfigConstants.CONFIG_DEF_SOMMERDATA_FOLDER;
        private StationFolderDefault _sommerdatadefault;
        private bool _databaseratingcurve = ConfigConstants.CONFIG_DEF_DATABASE_RATINGCURVE;
        private string _javapath;
        /// <summary>
        /// Set to true only by the Language, FontSize, AuthorizationType, StartUpType,
        /// UpdateInfoShow, ExternalStorage and ReportPageSize setters; the other editors leave it
        /// as it is. SubmitConfig and Save never read it, so it only drives whatever binds
        /// Modified.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Used only by the ProfileLineSpacingMaximum setter, which formats a value to a string and
        /// parses it back.
        /// </summary>
        readonly DistanceValueConverter distanceconverter = new DistanceValueConverter();

        #endregion

        #region Propeties

        /// <summary>
        /// Plain property with no change notification.
        /// </summary>
        public OptionsPages Page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
            }
        }

        // Language
        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
                Modified = true;
                // Both names are raised because SelectedLanguage is computed from _language on
                // every read, so its bindings would go stale otherwise.
                RaisePropertyChanged(() => Language);
                RaisePropertyChanged(() => SelectedLanguage);
            }
        }

        /// <summary>
        /// Exposes the language manager's dictionary itself. SelectedLanguage matches its keys
        /// against the stored language value.
        /// </summary>
        public Dictionary<string, string> LanguageList
        {
            get
            {
                return LngMng.Languages;
            }
        }

        /// <summary>
        /// Looks up the language pair for _language. If none matches, it falls back to the first
        /// available language; ElementAt(0) throws when LngMng.Languages is empty.
        /// </summary>
        public KeyValuePair<string, string> SelectedLanguage
        {
            get
            {
                // Linear scan that compares each key with _language using string equality, which
                // is ordinal, so a difference in case does not match.
                foreach (var info in LanguageList)
                {
                    if (info.Key == _language)
                    {
                        return info;
                    }
                }
                // This fallback only affects the displayed selection; _language keeps the
                // unmatched value.
                return new KeyValuePair<string, string>(LngMng.Languages.ElementAt(0).Key, LngMng.Languages.ElementAt(0).Value);
            }
            set
            {
                // Goes through Language so that Modified is set and both notifications fire.
                Language = value.Key;
            }
        }

        // Font size
        public int FontSize
        {
            get
            {
                return _fontsize;
            }
            set
            {
                // Values outside the minimum and maximum font size are clamped, not rejected.
                _fontsize = value;
                // Limits
                if (_fontsize < ConfigConstants.CONFIG_MIN_FONTSIZE)
                {
                    // With a minimum of 8, a value of 5 is stored as 8, and Modified is still set.
                    _fontsize = ConfigConstants.CONFIG_MIN_FONTSIZE;
                }
                else if (_fontsize > ConfigConstants.CONFIG_MAX_FONTSIZE)
                {
                    _fontsize = ConfigConstants.CONFIG_MAX_FONTSIZE;
                }
                Modified = true;
                // Only SelectedFontSize is raised here. Bindings on FontSize itself are not told
                // about a clamped value.
                RaisePropertyChanged(() => SelectedFontSize);
            }
        }

        /// <summary>
        /// Null until InitConfig fills it, so any read of SelectedFontSize before then fails in its
        /// foreach.
        /// </summary>
        public Dictionary<int, string> FontSizeList
        {
            get
            {
                return _fontsizelist;
            }
        }

        public KeyValuePair<int, string> SelectedFontSize
        {
            get
            {
                foreach (var info in FontSizeList)
                {
                    // Matches the exact key only. With keys 8, 10 and 12, a stored 11 finds
                    // nothing and falls through to the fallback below.
                    if (info.Key == _fontsize)
                    {
                        return info;
                    }
                }
                // A size that is not in the list, such as an odd number, is shown as its own
                // number rather than jumping to a list entry.
                return new KeyValuePair<int, string>(_fontsize, _fontsize.ToString());
            }
            set
            {
                // Routed through FontSize so that a picked entry is clamped and marks the screen
                // Modified.
                FontSize = value.Key;
            }
        }

        // AuthorizationType
        public AuthorizationType AuthorizationType
        {
            get
            {
                return _authorizationtype;
            }
            set
            {
                // No range or list check: a role missing from AuthorizationTypeList is stored as
                // given and shown through the converter fallback.
                _authorizationtype = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedAuthorizationType);
            }
        }

        /// <summary>
        /// Filtered by Config.Admin and Config.Overlay when InitConfig builds it. It is not rebuilt
        /// if those flags change while the screen is open.
        /// </summary>
        public Dictionary<AuthorizationType, string> AuthorizationTypeList
        {
            get
            {
                return _authorizationtypelist;
            }
        }

        public KeyValuePair<AuthorizationType, string> SelectedAuthorizationType
        {
            get
            {
                foreach (var info in AuthorizationTypeList)
                {
                    if (info.Key == _authorizationtype)
                    {
                        return info;
                    }
                }
                // Used when the stored role is not offered in the filtered list, for example Admin
                // while Config.Admin is off.
                var converter = new AuthorizationTypeValueConverter();
                // The converter is called with null target type, parameter and culture, and its
                // result is cast to string, so a non-string result throws InvalidCastException.
                return new KeyValuePair<AuthorizationType, string>(
                    _authorizationtype,
                    (string)converter.Convert(_authorizationtype, null, null, null));
            }
            set
            {
                // Delegates to AuthorizationType so that a picked role sets Modified and refreshes
                // this pair.
                AuthorizationType = value.Key;
            }
        }

        // StartUpType
        public StartUpTypes StartUpType
        {
            get
            {
                return _startuptype;
            }
            set
            {
                _startuptype = value;
                Modified = true;
                RaisePropertyChanged(() => SelectedStartUpType);
            }
        }

        /// <summary>
        /// Returns the StartUpTypesList singleton, so every reader gets the same dictionary.
        /// </summary>
        public Dictionary<StartUpTypes, string> StartUpTypeList
        {
            get
            {
                return StartUpTypesList.Instance;
            }
        }

        public KeyValuePair<StartUpTypes, string> SelectedStartUpType
        {
            get
            {
                foreach (var info in StartUpTypeList)
                {
                    if (info.Key == _startuptype)
                    {
                        return info;
                    }
                }
                // Same pattern as SelectedAuthorizationType: an unlisted value keeps its key and
                // takes its text from the converter.
                var converter = new StartUpTypeValueConverter();
                return new KeyValuePair<StartUpTypes, string>(
                    _startuptype,
                    (string)converter.Convert(_startuptype, null, null, null));
            }
            set
            {
                // Goes through StartUpType so that Modified is set.
                StartUpType = value.Key;
            }
        }

        // UpdateInfoShow
        public bool UpdateInfoShow
        {
            get
            {
                return _updateinfoshow;
            }
            set
            {
                _updateinfoshow = value;
                Modified = true;
                // Raising both names refreshes bindings on the flag and on its paired list entry.
                RaisePropertyChanged(() => UpdateInfoShow);
                RaisePropertyChanged(() => SelectedUpdateInfoShow);
            }
        }

        /// <summary>
        /// The same ShowHideList.Instance that DatabaseRatingCurveList returns, keyed by bool.
        /// </summary>
        public Dictionary<bool, string> UpdateInfoShowList
        {
            get
            {
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<bool, string> SelectedUpdateInfoShow
        {
            get
            {
                foreach (var info in UpdateInfoShowList)
                {
                    if (info.Key == _updateinfoshow)
                    {
                        return info;
                    }
                }
                // Falls back to the first entry of the shared show/hide list; the stored flag is
                // unchanged.
                return UpdateInfoShowList.First();
            }
            set
            {
                // Goes through UpdateInfoShow so that Modified is set and both notifications fire.
                UpdateInfoShow = value.Key;
            }
        }

        // ExternalStorage
        public bool ExternalStorage
        {
            get
            {
                return _externalstorage;
            }
            set
            {
                // Sets Modified but raises only ExternalStorage itself, since no list is paired
                // with this flag.
                _externalstorage = value;
                Modified = true;
                RaisePropertyChanged(() => ExternalStorage);
            }
        }

        // DisconnectWaitTime
        public int DisconnectWaitTime
        {
            get
            {
                return _disconnectwaittime;
            }
            // Clamped to the configured range. This setter does not set Modified.
            set
            {
                // No equality guard: every assignment, even a repeated one, clamps and raises both
                // notifications.
                _disconnectwaittime = value;
                // Limits
                if (_disconnectwaittime < ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME)
                {
                    // For a range of 5 to 60, a 70 becomes 60 and a 2 becomes 5.
                    _disconnectwaittime = ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME;
                }
                else if (_disconnectwaittime > ConfigConstants.CONFIG_MAX_DISCONNECTWAITTIME)
                {
                    _disconnectwaittime = ConfigConstants.CONFIG_MAX_DISCONNECTWAITTIME;
                }
                RaisePropertyChanged(() => DisconnectWaitTime);
                // The Seek partner is raised too, so an offset binding moves when the value is set
                // directly or clamped.
                RaisePropertyChanged(() => DisconnectWaitTimeSeek);
            }
        }

        /// <summary>
        /// The slider works as an offset from the minimum. With a minimum of 5, a stored 12 shows
        /// as 7, and moving the slider to 7 stores 12.
        /// </summary>
        public int DisconnectWaitTimeSeek
        {
            get
            {
                // Reads the clamped property, so the offset is not negative for values set through
                // the setter. InitConfig writes the field directly, though, so a Config value
                // below the minimum shows a negative offset.
                var val = (decimal)(DisconnectWaitTime - ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME);
                return (int)val;
            }
            set
            {
                // Get value
                if (_disconnectwaittime != value + ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME)
                {
                    // The sum is formed in decimal, and the explicit cast back to int throws
                    // OverflowException instead of wrapping when the sum falls outside the int
                    // range.
                    var val = value + (decimal)ConfigConstants.CONFIG_MIN_DISCONNECTWAITTIME;
                    // Assigning through DisconnectWaitTime clamps the result, so a slider offset
                    // past the maximum still stores the maximum.
                    DisconnectWaitTime = (int)val;
                }
            }
        }

        // ProtocolMaxLength
        public int ProtocolMaxLength
        {
            get
            {
                return _protocolmaxlength;
            }
            // A repeated value is ignored. A value that changes but ends up clamped to the current
            // limit still raises notifications.
            set
            {
                if (_protocolmaxlength != value)
                {
                    // Neither this setter nor its Seek partner sets Modified. SubmitConfig still
                    // detects the change by comparing with Config.
                    _protocolmaxlength = value;
                    // Limits
                    if (_protocolmaxlength < ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH)
                    {
                        _protocolmaxlength = ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH;
                    }
                    else if (_protocolmaxlength > ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH)
                    {
                        _protocolmaxlength = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXLENGTH;
                    }
                    RaisePropertyChanged(() => ProtocolMaxLength);
                    RaisePropertyChanged(() => ProtocolMaxLengthSeek);
                }
            }
        }

        /// <summary>
        /// Offset from the minimum, as with DisconnectWaitTimeSeek: stored value minus the minimum.
        /// </summary>
        public int ProtocolMaxLengthSeek
        {
            get
            {
                // As with DisconnectWaitTimeSeek, a field loaded unclamped from Config can give a
                // negative offset here.
                var val = (decimal)(ProtocolMaxLength - ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH);
                return (int)val;
            }
            set
            {
                // Get value
                if (_protocolmaxlength != value + ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH)
                {
                    var val = value + (decimal)ConfigConstants.CONFIG_MIN_PROTOCOL_MAXLENGTH;
                    // ProtocolMaxLength has its own equality guard, so both this check and that
                    // one must see a new value before anything is stored.
                    ProtocolMaxLength = (int)val;
                }
            }
        }

        // ProtocolMaxCommands
        public int ProtocolMaxCommands
        {
            get
            {
                return _protocolmaxcommands;
            }
            set
            {
                // Same pattern as ProtocolMaxLength: a repeated value is ignored, a new one is
                // clamped to the command limits, and Modified is left alone.
                if (_protocolmaxcommands != value)
                {
                    _protocolmaxcommands = value;
                    // Limits
                    if (_protocolmaxcommands < ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS)
                    {
                        _protocolmaxcommands = ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS;
                    }
                    else if (_protocolmaxcommands > ConfigConstants.CONFIG_MAX_PROTOCOL_MAXCOMMANDS)
                    {
                        _protocolmaxcommands = ConfigConstants.CONFIG_MAX_PROTOCOL_MAXCOMMANDS;
                    }
                    RaisePropertyChanged(() => ProtocolMaxCommands);
                    RaisePropertyChanged(() => ProtocolMaxCommandsSeek);
                }
            }
        }

        /// <summary>
        /// Offset from the minimum. ProtocolMaxCommands adds the minimum back when set.
        /// </summary>
        public int ProtocolMaxCommandsSeek
        {
            get
            {
                // With a minimum of 1 and a stored value of 10, the offset is 9.
                var val = (decimal)(ProtocolMaxCommands - ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS);
                return (int)val;
            }
            set
            {
                // Get value
                if (_protocolmaxcommands != value + ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS)
                {
                    var val = value + (decimal)ConfigConstants.CONFIG_MIN_PROTOCOL_MAXCOMMANDS;
                    // Clamping and both notifications happen inside ProtocolMaxCommands.
                    ProtocolMaxCommands = (int)val;
                }
            }
        }

        // LoadSchemaFromWeb
        public bool LoadSchemaFromWeb
        {
            get
            {
                return _loadschemafromweb;
            }
            // Changes here do not set Modified. They are written to Config only in SubmitConfig.
            set
            {
                // No notification either, so a change made from code is not reflected in bound
                // controls.
                _loadschemafromweb = value;
            }
        }

        // DataPollingInterval
        public int DataPollingInterval
        {
            get
            {
                return _datapollinginterval;
            }
            set
            {
                // Like DisconnectWaitTime, this clamps and notifies on every assignment and does
                // not set Modified.
                _datapollinginterval = value;
                // Limits
                if (_datapollinginterval < ConfigConstants.CONFIG_MIN_POLLINGINTERVAL)
                {
                    _datapollinginterval = ConfigConstants.CONFIG_MIN_POLLINGINTERVAL;
                }
                else if (_datapollinginterval > ConfigConstants.CONFIG_MAX_POLLINGINTERVAL)
                {
                    _datapollinginterval = ConfigConstants.CONFIG_MAX_POLLINGINTERVAL;
                }
                RaisePropertyChanged(() => DataPollingInterval);
                RaisePropertyChanged(() => DataPollingIntervalSeek);
            }
        }

        /// <summary>
        /// Offset from the minimum polling interval. A slider position of 0 means the minimum.
        /// </summary>
        public int DataPollingIntervalSeek
        {
            get
            {
                var val = (decimal)(DataPollingInterval - ConfigConstants.CONFIG_MIN_POLLINGINTERVAL);
                return (int)val;
            }
            set
            {
                // Get value
                if (_datapollinginterval != value + ConfigConstants.CONFIG_MIN_POLLINGINTERVAL)
                {
                    var val = value + (decimal)ConfigConstants.CONFIG_MIN_POLLINGINTERVAL;
                    // Goes through DataPollingInterval, so the stored interval stays within its
                    // configured range.
                    DataPollingInterval = (int)val;
                }
            }
        }

        // BluetoothScanTypes
        public BluetoothScanTypes BluetoothScanType
        {
            get
            {
                return _bluetoothscantype;
            }
            // Unlike the other settings, this takes effect in the running session at once, before
            // saving. Unknown is kept locally but never pushed to ConfigSession.
            set
            {
                _bluetoothscantype = value;
                if (_bluetoothscantype != BluetoothScanTypes.Selection)
                {
                    // ConfigSession carries the value for the running session, while
                    // Config.BluetoothScanType changes only in SubmitConfig. When the value is
                    // Selection, ConfigSession keeps whatever it held before.
                    ConfigSession.BluetoothScanType = _bluetoothscantype;
                }
                // Only the Selected pair is raised; bindings on BluetoothScanType itself are not
                // notified.
                RaisePropertyChanged(() => SelectedBluetoothScanType);
            }
        }

        public Dictionary<BluetoothScanTypes, string> BluetoothScanTypesComboList
        {
            get
            {
                // Singleton dictionary from BluetoothScanTypesList, scanned by
                // SelectedBluetoothScanType.
                return BluetoothScanTypesList.Instance;
            }
        }

        public KeyValuePair<BluetoothScanTypes, string> SelectedBluetoothScanType
        {
            get
            {
                foreach (var info in BluetoothScanTypesComboList)
                {
                    if (info.Key == _bluetoothscantype)
                    {
                        return info;
                    }
                }
                // An unlisted scan type keeps its key, and the converter supplies its text.
                var converter = new BluetoothScanTypesValueConverter();
                return new KeyValuePair<BluetoothScanTypes, string>(
                    _bluetoothscantype,
                    (string)converter.Convert(_bluetoothscantype, null, null, null));
            }
            // Setting the combo item changes only the field. ConfigSession is not updated and no
            // notification is raised; that happens only through BluetoothScanType.
            set
            {
                _bluetoothscantype = value.Key;
            }
        }

        // IPCallConnectTimeOut
        public int IPCallConnectTimeOut
        {
            get
            {
                return _ipcallconnecttimeout;
            }
            set
            {
                // Clamped to the IP call connect timeout range on every assignment. Modified is
                // not set.
                _ipcallconnecttimeout = value;
                // Limits
                if (_ipcallconnecttimeout < ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT)
                {
                    _ipcallconnecttimeout = ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT;
                }
                else if (_ipcallconnecttimeout > ConfigConstants.CONFIG_MAX_IPCALLCONNECTTIMEOUT)
                {
                    _ipcallconnecttimeout = ConfigConstants.CONFIG_MAX_IPCALLCONNECTTIMEOUT;
                }
                RaisePropertyChanged(() => IPCallConnectTimeOut);
                RaisePropertyChanged(() => IPCallConnectTimeOutSeek);
            }
        }

        /// <summary>
        /// Offset from the minimum connect timeout.
        /// </summary>
        public int IPCallConnectTimeOutSeek
        {
            get
            {
                // As with the other Seek getters, a negative offset can appear if InitConfig
                // loaded a value below the minimum, because it bypasses this clamp.
                var val = (decimal)(IPCallConnectTimeOut - ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT);
                return (int)val;
            }
            set
            {
                // Get value
                if (_ipcallconnecttimeout != value + ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT)
                {
                    var val = value + (decimal)ConfigConstants.CONFIG_MIN_IPCALLCONNECTTIMEOUT;
                    // Goes through IPCallConnectTimeOut, which clamps and raises both names.
                    IPCallConnectTimeOut = (int)val;
                }
            }
        }

        // LoggingOutgoing
        public bool LoggingOutgoing
        {
            get
            {
                return _loggingoutgoing;
            }
            set
            {
                // Plain field write with no notification and no Modified. SubmitConfig copies the
                // field to Config.
                _loggingoutgoing = value;
            }
        }

        // ShowStation
        public bool ShowStation
        {
            get
            {
                return _showstation;
            }
            set
            {
                // ShowStation and the show flags after it follow the same plain pattern, so a
                // change made from code is not pushed to bound controls.
                _showstation = value;
            }
        }

        // ShowConnection
        public bool ShowConnection
        {
            get
            {
                return _showconnection;
            }
            set
            {
                _showconnection = value;
            }
        }

        // ShowData
        public bool ShowData
        {
            get
            {
                return _showdata;
            }
            set
            {
                _showdata = value;
            }
        }

        // ShowSchema
        public bool ShowSchema
        {
            get
            {
                return _showschema;
            }
            set
            {
                _showschema = value;
            }
        }

        // ShowTerminal
        public bool ShowTerminal
        {
            get
            {
                return _showterminal;
            }
            set
            {
                _showterminal = value;
            }
        }

        // ShowRadarSpectrum
        public bool ShowRadarSpectrum
        {
            get
            {
                return _showradarspectrum;
            }
            set
            {
                _showradarspectrum = value;
            }
        }

        // DataGraphInvalidValues
        public bool DataGraphInvalidValues
        {
            get
            {
                return _datagraphinvalidvalues;
            }
            set
            {
                // SubmitConfig writes this to Config.GraphInvalidValues, a name that differs from
                // this property's.
                _datagraphinvalidvalues = value;
            }
        }

        // UnitDistance
        public UnitDistanceList UnitDistanceList
        {
            get
            {
                // The property has the same name as its type. C# resolves
                // UnitDistanceList.Instance here to the type's static member, so this returns the
                // singleton and does not recurse.
                return UnitDistanceList.Instance;
            }
        }

        public UnitTypes UnitDistance
        {
            get
            {
                return _unitdistance;
            }
            set
            {
                // No Modified flag. Only SelectedUnitDistance is raised, so values formatted in
                // this unit, such as ProfileLineSpacingConverted, keep their old text until they
                // are raised again.
                _unitdistance = value;
                RaisePropertyChanged(() => SelectedUnitDistance);
            }
        }

        public Dictionary<UnitTypes, UnitObject> UnitDistanceComboList
        {
            get
            {
                // Keys are unit types and values are UnitObject entries; SelectedUnitDistance
                // scans this dictionary.
                return UnitDistanceList.Instance.UnitDictionary;
            }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDistance
        {
            get
            {
                foreach (var info in UnitDistanceComboList)
                {
                    if (info.Key == _unitdistance)
                    {
                        return info;
                    }
                }
                // When the stored unit has no entry, meters are shown as the fallback. The stored
                // unit stays as it was.
                return new KeyValuePair<UnitTypes, UnitObject>(
                    UnitTypes.Meter,
                    new UnitObject(LngMng.GetString("UnitDistance_m"), 1, 3));
            }
            // Assigns the field only, so SelectedUnitDistance is not re-raised, and neither is
            // ProfileLineSpacingConverted, which depends on it.
            set
            {
                _unitdistance = value.Key;
            }
        }

        // UnitVelocity
        public UnitTypes UnitVelocity
        {
            get
            {
                return _unitvelocity;
            }
            set
            {
                // Raises SelectedUnitVelocity only and leaves Modified unchanged.
                _unitvelocity = value;
                RaisePropertyChanged(() => SelectedUnitVelocity);
            }
        }

        public Dictionary<UnitTypes, UnitObject> UnitVelocityComboList
        {
            get
            {
                // Singleton dictionary from UnitVelocityList, scanned by SelectedUnitVelocity.
                return UnitVelocityList.Instance.UnitDictionary;
            }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitVelocity
        {
            get
            {
                foreach (var info in UnitVelocityComboList)
                {
                    if (info.Key == _unitvelocity)
                    {
                        return info;
                    }
                }
                // Fallback shown when the stored velocity unit is not in the list.
                return new KeyValuePair<UnitTypes, UnitObject>(
                    UnitTypes.UnitTypeVelocity_m_per_s,
                    new UnitObject(LngMng.GetString("UnitVelocity_m_per_s"), 1, 3));
            }
            set
            {
                // Assigns the field only, so no notification is raised when the combo changes the
                // velocity unit.
                _unitvelocity = value.Key;
            }
        }

        // UnitDischarge
        public UnitTypes UnitDischarge
        {
            get
            {
                return _unitdischarge;
            }
            set
            {
                // Raises SelectedUnitDischarge only and leaves Modified as it was.
                _unitdischarge = value;
                RaisePropertyChanged(() => SelectedUnitDischarge);
            }
        }

        public Dictionary<UnitTypes, UnitObject> UnitDischargeComboList
        {
            get
            {
                return UnitDischargeList.Instance.UnitDictionary;
            }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitDischarge
        {
            get
            {
                foreach (var info in UnitDischargeComboList)
                {
                    if (info.Key == _unitdischarge)
                    {
                        return info;
                    }
                }
                // Fallback shown when the stored discharge unit is not in the list.
                return new KeyValuePair<UnitTypes, UnitObject>(
                    UnitTypes.FlowM3Sec,
                    new UnitObject(LngMng.GetString("UnitDischarge_m3_per_s"), 1, 3));
            }
            set
            {
                // Field-only assignment, as with the other unit combos.
                _unitdischarge = value.Key;
            }
        }

        // UnitArea
        public UnitTypes UnitArea
        {
            get
            {
                return _unitarea;
            }
            set
            {
                // Raises SelectedUnitArea only.
                _unitarea = value;
                RaisePropertyChanged(() => SelectedUnitArea);
            }
        }

        public Dictionary<UnitTypes, UnitObject> UnitAreaComboList
        {
            get
            {
                return UnitAreaList.Instance.UnitDictionary;
            }
        }

        public KeyValuePair<UnitTypes, UnitObject> SelectedUnitArea
        {
            get
            {
                foreach (var info in UnitAreaComboList)
                {
                    if (info.Key == _unitarea)
                    {
                        return info;
                    }
                }
                // Fallback shown when the stored area unit is not in the list.
                return new KeyValuePair<UnitTypes, UnitObject>(
                    UnitTypes.AreaM2,
                    new UnitObject(LngMng.GetString("UnitArea_m2"), 1, 4));
            }
            set
            {
                _unitarea = value.Key;
            }
        }

        // Report
        public PrintPageSizes ReportPageSize
        {
            get
            {
                return _reportpagesize;
            }
            set
            {
                // Sets Modified, but only ReportPageSize is raised, not SelectedReportPageSize, so
                // a control bound to the pair is not refreshed by a change made from code.
                _reportpagesize = value;
                Modified = true;
                RaisePropertyChanged(() => ReportPageSize);
            }
        }

        public Dictionary<PrintPageSizes, string> ReportPageSizeList
        {
            get
            {
                // Singleton page size dictionary from PrintPageSizesList.
                return PrintPageSizesList.Instance;
            }
        }

        public KeyValuePair<PrintPageSizes, string> SelectedReportPageSize
        {
            get
            {
                foreach (var info in ReportPageSizeList)
                {
                    if (info.Key == _reportpagesize)
                    {
                        return info;
                    }
                }
                // A page size missing from the list keeps its key, with text from
                // PrintPageSizesValueConverter.
                var converter = new PrintPageSizesValueConverter();
                return new KeyValuePair<PrintPageSizes, string>(
                    _reportpagesize,
                    (string)converter.Convert(_reportpagesize, null, null, null));
            }
            set
            {
                // Goes through ReportPageSize so that the pick marks the screen Modified.
                ReportPageSize = value.Key;
            }
        }

        // ProfileDistortion
        public bool ProfileDistortion
        {
            get
            {
                return _profiledistortion;
            }
            set
            {
                // Plain field write. SubmitConfig writes it to Config only when it differs.
                _profiledistortion = value;
            }
        }

        // ProfileRoughnessType
        public RoughnessTypes ProfileRoughnessType
        {
            get
            {
                return _profileroughnesstype;
            }
            set
            {
                // No notification: even SelectedProfileRoughnessType is not raised when this
                // changes.
                _profileroughnesstype = value;
            }
        }

        public Dictionary<RoughnessTypes, string> ProfileRoughnessTypeList
        {
            get
            {
                // Singleton roughness type dictionary.
                return RoughnessTypesList.Instance;
            }
        }

        public KeyValuePair<RoughnessTypes, string> SelectedProfileRoughnessType
        {
            get
            {
                foreach (var info in ProfileRoughnessTypeList)
                {
                    if (info.Key == _profileroughnesstype)
                    {
                        return info;
                    }
                }
                var converter = new RoughnessTypeValueConverter();
                return new KeyValuePair<RoughnessTypes, string>(
                    _profileroughnesstype,
                    (string)converter.Convert(_profileroughnesstype, null, null, null));
            }
            set
            {
                // Goes through ProfileRoughnessType, which stores the key without notifying.
                ProfileRoughnessType = value.Key;
            }
        }

        // ProfileLineSpacingMaximum
        public double ProfileLineSpacingMaximum
        {
            get
            {
                return _profilelinespacingmaximum;
            }
            set
            {
                // Check
                if (double.IsNaN(value))
                {
                    // The field is left as it was. Raising the property makes the binding read it
                    // again and show the last valid value.
                    RaisePropertyChanged(() => ProfileLineSpacingMaximum);
                    return;
                }
                // Calculate
                var newstr = (string)distanceconverter.Convert(value, null, null, null);
                // Formatting to a string and parsing it back makes the stored value match the text
                // the distance converter produces. If that text is rounded, a change smaller than
                // the rounding step compares equal below and is dropped.
                value = (double)distanceconverter.ConvertBack(newstr, null, null, null);

                // Validate
                if (_profilelinespacingmaximum != value)
                {
                    // Clamping follows the equality check, so a value past the limit is stored as
                    // the limit. With limits of 0.5 and 10, a 12 becomes 10 and both names are
                    // still raised.
                    _profilelinespacingmaximum = value;
                    // Limits
                    if (_profilelinespacingmaximum < ConfigConstants.CONFIG_MIN_LINESPACINGMAXIMUM)
                    {
                        _profilelinespacingmaximum = ConfigConstants.CONFIG_MIN_LINESPACINGMAXIMUM;
                    }
                    else if (_profilelinespacingmaximum > ConfigConstants.CONFIG_MAX_LINESPACINGMAXIMUM)
                    {
                        _profilelinespacingmaximum = ConfigConstants.CONFIG_MAX_LINESPACINGMAXIMUM;
                    }
                    RaisePropertyChanged(() => ProfileLineSpacingMaximum);
                    // ProfileLineSpacingConverted is derived from this value, so it is raised as
                    // well.
                    RaisePropertyChanged(() => ProfileLineSpacingConverted);
                }
            }
        }

        /// <summary>
        /// Shows the stored base value in the distance unit currently selected on this screen, not
        /// the one saved in Config. The setter converts back to the base unit before clamping.
        /// </summary>
        public string ProfileLineSpacingConverted
        {
            get
            {
                // Converted from the base value, which stays in the field, on every read.
                return UnitDistanceList.Instance.ValueFromBaseAsString(
                    _profilelinespacingmaximum, SelectedUnitDistance.Key);
            }
            set
            {
                // ValueToBaseAsFloat turns the typed text into the base unit. The assignment then
                // runs the NaN check, string round trip and clamping of ProfileLineSpacingMaximum.
                ProfileLineSpacingMaximum = UnitDistanceList.Instance.ValueToBaseAsFloat(
                    value, SelectedUnitDistance.Key);
            }
        }

        // DeviceUnitActive
        public bool DeviceUnitActive
        {
            get
            {
                return _deviceunitactive;
            }
            set
            {
                // Guarded by equality, so repeating the value raises nothing. Modified is not set.
                if (_deviceunitactive != value)
                {
                    _deviceunitactive = value;
                    RaisePropertyChanged(() => DeviceUnitActive);
                }
            }
        }

        // ProfilerVelocityCount
        public int ProfilerVelocityCount
        {
            get
            {
                return _profilervelocitycount;
            }
            set
            {
                // No range check: a count outside the list is stored and shown through the
                // fallback in SelectedProfilerVelocityCount.
                _profilervelocitycount = value;
                RaisePropertyChanged(() => SelectedProfilerVelocityCount);
            }
        }

        public Dictionary<int, string> ProfilerVelocityCountList
        {
            get
            {
                return _profilervelocitycountlist;
            }
        }

        public KeyValuePair<int, string> SelectedProfilerVelocityCount
        {
            get
            {
                // A count outside the generated range is shown as its own number.
                foreach (var info in ProfilerVelocityCountList)
                {
                    if (info.Key == _profilervelocitycount)
                    {
                        return info;
                    }
                }
                return new KeyValuePair<int, string>(_profilervelocitycount, _profilervelocitycount.ToString());
            }
            // Assigns the field only; no change notification is raised.
            set
            {
                _profilervelocitycount = value.Key;
            }
        }

        // ProfilerCalculationType
        public ProfilerCalculationTypes ProfilerCalculationType
        {
            get
            {
                return _profilercalculationtype;
            }
            set
            {
                // Stores the value without a list check, then raises both the value and its pair.
                _profilercalculationtype = value;
                RaisePropertyChanged(() => ProfilerCalculationType);
                RaisePropertyChanged(() => SelectedProfilerCalculationType);
            }
        }

        public Dictionary<ProfilerCalculationTypes, string> ProfilerCalculationTypeList
        {
            get
            {
                // Singleton dictionary of calculation types.
                return ProfilerCalculationTypesList.Instance;
            }
        }

        public KeyValuePair<ProfilerCalculationTypes, string> SelectedProfilerCalculationType
        {
            get
            {
                foreach (var info in ProfilerCalculationTypeList)
                {
                    if (info.Key == _profilercalculationtype)
                    {
                        return info;
                    }
                }
                // Fully qualified converter from the Database profiler converters. An unlisted
                // type keeps its key and gets this text.
                var converter = new Commander.Core.Database.Converters.Profiler.ProfilerCalculationTypeValueConverter();
                return new KeyValuePair<ProfilerCalculationTypes, string>(
                    _profilercalculationtype,
                    (string)converter.Convert(_profilercalculationtype, null, null, null));
            }
            set
            {
                // Goes through ProfilerCalculationType so that both notifications fire.
                ProfilerCalculationType = value.Key;
            }
        }

        // ProfilerCalculationPercent
        public double ProfilerCalculationPercent
        {
            get
            {
                return _profilercalculationpercent;
            }
            set
            {
                // Check
                if (double.IsNaN(value))
                {
                    // As in ProfileLineSpacingMaximum, NaN leaves the field unchanged and raises
                    // the property again so the binding reverts.
                    RaisePropertyChanged(() => ProfilerCalculationPercent);
                    return;
                }
                // Validate
                if (_profilercalculationpercent != value)
                {
                    // Clamped to the calculation percent limits after the equality check. Unlike
                    // ProfileLineSpacingMaximum, there is no string round trip through a converter
                    // here.
                    _profilercalculationpercent = value;
                    // Limits
                    if (_profilercalculationpercent < ConfigConstants.CONFIG_MIN_PROFILER_CALCULATIONPERCENT)
                    {
                        _profilercalculationpercent = ConfigConstants.CONFIG_MIN_PROFILER_CALCULATIONPERCENT;
                    }
                    else if (_profilercalculationpercent > ConfigConstants.CONFIG_MAX_PROFILER_CALCULATIONPERCENT)
                    {
                        _profilercalculationpercent = ConfigConstants.CONFIG_MAX_PROFILER_CALCULATIONPERCENT;
                    }
                    RaisePropertyChanged(() => ProfilerCalculationPercent);
                    // Raising the converted text keeps its binding in step with a clamped value.
                    RaisePropertyChanged(() => ProfilerCalculationPercentConverted);
                }
            }
        }

        /// <summary>
        /// Formats the stored percent with the distance unit helper, using the distance unit
        /// currently selected on this screen.
        /// </summary>
        public string ProfilerCalculationPercentConverted
        {
            get
            {
                // Formatted from the stored value on each read, so its text follows the selected
                // distance unit whenever this property is raised.
                return UnitDistanceList.Instance.ValueFromBaseAsString(
                    _profilercalculationpercent, SelectedUnitDistance.Key);
            }
            set
            {
                // The converted float passes through ProfilerCalculationPercent, so a NaN result
                // is ignored and any other result is clamped.
                ProfilerCalculationPercent = UnitDistanceList.Instance.ValueToBaseAsFloat(
                    value, SelectedUnitDistance.Key);
            }
        }

        // ProfilerWaterLevelType
        public ProfilerWaterLevelTypes ProfilerWaterLevelType
        {
            get
            {
                return _profilerwaterleveltype;
            }
            set
            {
                _profilerwaterleveltype = value;
                RaisePropertyChanged(() => ProfilerWaterLevelType);
                // Both names are raised so the pair follows a value set from code.
                RaisePropertyChanged(() => SelectedProfilerWaterLevelType);
            }
        }

        public Dictionary<ProfilerWaterLevelTypes, string> ProfilerWaterLevelTypesComboList
        {
            get
            {
                return ProfilerWaterLevelTypesList.Instance;
            }
        }

        public KeyValuePair<ProfilerWaterLevelTypes, string> SelectedProfilerWaterLevelType
        {
            get
            {
                foreach (var info in ProfilerWaterLevelTypesComboList)
                {
                    // Reads through the ProfilerWaterLevelType property, which returns the same
                    // field.
                    if (info.Key == ProfilerWaterLevelType)
                    {
                        return info;
                    }
                }
                var converter = new Commander.Core.Database.Converters.Profiler.ProfilerWaterLevelTypeValueConverter();
                return new KeyValuePair<ProfilerWaterLevelTypes, string>(
                    ProfilerWaterLevelType,
                    (string)converter.Convert(ProfilerWaterLevelType, null, null, null));
            }
            set
            {
                // Goes through ProfilerWaterLevelType so that both notifications fire.
                ProfilerWaterLevelType = value.Key;
            }
        }

        // ProfilerPlotType
        public ProfilerPlotTypes ProfilerPlotType
        {
            get
            {
                return _profilerplottype;
            }
            set
            {
                // No list check: an unlisted plot type is shown through the converter fallback.
                _profilerplottype = value;
                RaisePropertyChanged(() => ProfilerPlotType);
                RaisePropertyChanged(() => SelectedProfilerPlotType);
            }
        }

        public Dictionary<ProfilerPlotTypes, string> ProfilerPlotTypeList
        {
            get
            {
                return ProfilerPlotTypesList.Instance;
            }
        }

        public KeyValuePair<ProfilerPlotTypes, string> SelectedProfilerPlotType
        {
            get
            {
                foreach (var info in ProfilerPlotTypeList)
                {
                    if (info.Key == _profilerplottype)
                    {
                        return info;
                    }
                }
                var converter = new Commander.Core.Database.Converters.Profiler.ProfilerPlotTypeValueConverter();
                return new KeyValuePair<ProfilerPlotTypes, string>(
                    _profilerplottype,
                    (string)converter.Convert(_profilerplottype, null, null, null));
            }
            set
            {
                ProfilerPlotType = value.Key;
            }
        }

        // StationSortType
        public byte StationSortType
        {
            get
            {
                return _stationsorttype;
            }
            set
            {
                // Any byte is accepted without a range check.
                _stationsorttype = value;
                RaisePropertyChanged(() => SelectedStationSortType);
            }
        }

        public Dictionary<byte, string> StationSortTypeList
        {
            get
            {
                return _stationsorttypelist;
            }
        }

        public KeyValuePair<byte, string> SelectedStationSortType
        {
            get
            {
                // Iterates the backing dictionary directly, which StationSortTypeList also
                // returns. InitLists must have built it before this getter runs.
                foreach (var info in _stationsorttypelist)
                {
                    if (info.Key == _stationsorttype)
                    {
                        return info;
                    }
                }
                // Falls back to sort key 0 for display only; _stationsorttype keeps the unmatched
                // byte.
                return new KeyValuePair<byte, string>((byte)0, LngMng.GetString("StationLabel"));
            }
            set
            {
                // Goes through StationSortType so that SelectedStationSortType is raised again.
                StationSortType = value.Key;
            }
        }

        // MelvatoDataPath
        public string MelvatoDataPath
        {
            get
            {
                return _sommerdatapath;
            }
            set
            {
                // String inequality is ordinal, so a path that differs only in case counts as a
                // change.
                if (_sommerdatapath != value)
                {
                    _sommerdatapath = value;
                    RaisePropertyChanged(() => MelvatoDataPath);
                    // The combined path is recomputed from both parts, so it is raised alongside.
                    RaisePropertyChanged(() => MelvatoMainDataPath);
                }
            }
        }

        // MelvatoDataFolder
        public string MelvatoDataFolder
        {
            get
            {
                return _sommerdatafolder;
            }
            set
            {
                // Same guard as MelvatoDataPath. MelvatoMainDataPath combines the folder name with
                // the path.
                if (_sommerdatafolder != value)
                {
                    _sommerdatafolder = value;
                    RaisePropertyChanged(() => MelvatoDataFolder);
                    RaisePropertyChanged(() => MelvatoMainDataPath);
                }
            }
        }

        // MelvatoMainDataPath
        public string MelvatoMainDataPath
        {
            // Recomputed on each read, so both MelvatoDataPath and MelvatoDataFolder raise it
            // when they change. Path.Combine throws if either part is null.
            get
            {
                return Path.Combine(MelvatoDataPath, MelvatoDataFolder);
            }
        }

        // MelvatoDataDefault
        public StationFolderDefault MelvatoDataDefault
        {
            get
            {
                return _sommerdatadefault;
            }
            set
            {
                // Raises only the pair and leaves Modified unchanged.
                _sommerdatadefault = value;
                RaisePropertyChanged(() => SelectedMelvatoDataDefault);
            }
        }

        public Dictionary<StationFolderDefault, string> MelvatoDataDefaultList
        {
            get
            {
                return StationFolderDefaultList.Instance;
            }
        }

        public KeyValuePair<StationFolderDefault, string> SelectedMelvatoDataDefault
        {
            get
            {
                foreach (var info in MelvatoDataDefaultList)
                {
                    if (info.Key == _sommerdatadefault)
                    {
                        return info;
                    }
                }
                // Fallback shown when the stored default folder has no list entry.
                return new KeyValuePair<StationFolderDefault, string>(StationFolderDefault.StationID, LngMng.GetString("StationLabel"));
            }
            set
            {
                // Goes through MelvatoDataDefault so that the pair is raised again.
                MelvatoDataDefault = value.Key;
            }
        }

        // DatabaseRatingCurve
        public bool DatabaseRatingCurve
        {
            get
            {
                return _databaseratingcurve;
            }
            set
            {
                // Equality guard, then both the flag and its show/hide pair are raised.
                if (_databaseratingcurve != value)
                {
                    _databaseratingcurve = value;
                    RaisePropertyChanged(() => DatabaseRatingCurve);
                    RaisePropertyChanged(() => SelectedDatabaseRatingCurve);
                }
            }
        }

        public Dictionary<bool, string> DatabaseRatingCurveList
        {
            get
            {
                // Same shared dictionary as UpdateInfoShowList.
                return ShowHideList.Instance;
            }
        }

        public KeyValuePair<bool, string> SelectedDatabaseRatingCurve
        {
            get
            {
                foreach (var info in DatabaseRatingCurveList)
                {
                    if (info.Key == _databaseratingcurve)
                    {
                        return info;
                    }
                }
                // A stored flag with no entry falls back to the first entry of the shared list.
                // The flag itself is not changed.
                return DatabaseRatingCurveList.First();
            }
            set
            {
                // Goes through DatabaseRatingCurve so that both names are raised.
                DatabaseRatingCurve = value.Key;
            }
        }

        // JavaPath
        public string JavaPath
        {
            get
            {
                return _javapath;
            }
            set
            {
                // Only existing folders are accepted. Any other value is silently ignored, and no
                // notification is raised for it.
                if (_javapath != value && FileHelper.FolderExists(value))
                {
                    // InitConfig copies Config.JavaPath straight into the field, so a loaded path
                    // is not checked for existence; only values set through this property are.
                    _javapath = value;
                    RaisePropertyChanged(() => JavaPath);
                }
            }
        }

        // Modified
        public bool Modified
        {
            get
            {
                return _modified;
            }
            // Notifies only on a real change, so repeated edits do not re-raise.
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes the navigation service to the base class. Save and BackCommand close the view
        /// through NavigationService.
        /// </summary>
        public OptionsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// Called by navigation before Initialize. It only records which options page to show; the
        /// config values are loaded later in Initialize.
        /// </summary>
        public void Prepare(ValueReference<OptionsPages> parameter)
        {
            // Reads Value directly, so a null parameter throws NullReferenceException here.
            Page = parameter.Value;
        }

        /// <summary>
        /// Order matters here. InitLists must run before InitConfig because SelectedStationSortType
        /// loops over _stationsorttypelist, and that list is only built in InitLists.
        /// </summary>
        public override async Task Initialize()
        {
            // The base initialization finishes before any list or config value is loaded.
            await base.Initialize();

            InitLists();

            // Both branches load the config. Only non-UWP platforms subscribe to the plot-update
            // mediator message, so on UWP the plots refresh only through SubmitConfig.
            if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.UWP)
            {
                // UWP loads the config without registering for plot updates.
                InitConfig();
            }
            else
            {
                InitConfig();
                // UpdatePlots is registered as the MEDIATOR_UPDATEPLOTS handler and receives the
                // message argument as its object parameter.
                Mediator.Register(MediatorConstants.MEDIATOR_UPDATEPLOTS, UpdatePlots);
            }

            // Not Modified
            Modified = false;
        }

        #endregion

        #region Command

        // Save
        public IMvxCommand SaveCommand
        {
            get
            {
                // Each read of the property creates a new MvxCommand that wraps Save.
                return new MvxCommand(() =>
                {
                    // The command discards the bool that Save returns.
                    Save();
                });
            }
        }

        /// <summary>
        /// Applies the edited values and persists them. On UWP it writes the file only when
        /// SubmitConfig reports a change, and returns that flag. Other platforms close the view
        /// first, then always submit, save and return true.
        /// </summary>
        public bool Save()
        {
            // Save
            if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.UWP)
            {
                // A false result means no value differed from Config, so Config.Save is skipped.
                var result = SubmitConfig();
                if (result)
                {
                    // Save
                    Config.Save();
                }
                // This branch does not close the view. The caller receives the changed flag.
                return result;
            }
            else
            {
                // Close
                NavigationService.Close(this);

                // The view is already closed, but the view model's fields still hold the edited
                // values, so submitting after Close still works.
                SubmitConfig();

                // Save
                Config.Save();

                // Refresh pages
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SHOWPAGES, null);

                // Returned even when SubmitConfig found no difference, and Config.Save runs
                // regardless. MEDIATOR_SHOWPAGES is sent with a null argument after saving.
                return true;
            }
        }

        // Back
        public MvxCommand BackCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Closes without calling SubmitConfig, so edits on this screen are dropped.
                    // Only BluetoothScanType, which its setter pushed to ConfigSession, has
                    // already taken effect for the session.
                    NavigationService.Close(this);
                });
            }
        }

        // Open Folder
        public IMvxCommand OpenMelvatoDataPathCommand
        {
            get
            {
                // A new command on each read, wrapping OpenMelvatoDataPath.
                return new MvxCommand(() =>
                {
                    OpenMelvatoDataPath();
                });
            }
        }

        /// <summary>
        /// Lets the user pick the data root folder, starting at the current path. A cancelled
        /// dialog or an empty result leaves MelvatoDataPath unchanged.
        /// </summary>
        public void OpenMelvatoDataPath()
        {
            // The dialog service is resolved from the MvvmCross IoC container on every call and is
            // not held in a field.
            var dialogs = Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IFileDialogs>();
            {
                // Clear
                dialogs.Clear();

                // Set
                dialogs.Description(LngMng.GetString("DlgTitleSelectFolder"));
                dialogs.NewFolderButton(true);

                // Open
                string folderpath = MelvatoDataPath;
                // The current path is passed in as the start folder, and the dialog's result
                // replaces it.
                folderpath = dialogs.OpenFolder(folderpath);

                if (!string.IsNullOrEmpty(folderpath))
                {
                    // Set through the property, so MelvatoDataPath and MelvatoMainDataPath are
                    // raised if the folder differs.
                    MelvatoDataPath = folderpath;
                }
            }
        }

        // Open Folder
        public IMvxCommand OpenJavaPathCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    OpenJavaPath();
                });
            }
        }

        /// <summary>
        /// Picks the Java folder. A cancelled or empty result is ignored, and the JavaPath setter
        /// also rejects folders that do not exist.
        /// </summary>
        public void OpenJavaPath()
        {
            // Same dialog sequence as OpenMelvatoDataPath, starting from JavaPath.
            var dialogs = Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IFileDialogs>();
            {
                // Clear
                dialogs.Clear();

                // Set
                dialogs.Description(LngMng.GetString("DlgTitleSelectFolder"));
                dialogs.NewFolderButton(true);

                // Open
                string folderpath = JavaPath;
                folderpath = dialogs.OpenFolder(folderpath);

                if (!string.IsNullOrEmpty(folderpath))
                {
                    // The JavaPath setter still checks that the folder exists, so a picked path
                    // that fails that check changes nothing.
                    JavaPath = folderpath;
                }
            }
        }

        #endregion

        #region Init

        /// <summary>
        /// Index 0 sorts by station label and index 1 by station ID. SelectedStationSortType falls
        /// back to key 0 when the stored byte is not in this list.
        /// </summary>
        private void InitLists()
        {
            // A new dictionary is created on every call, with labels taken from LngMng at that
            // moment.
            _stationsorttypelist = new Dictionary<byte, string>()
            {
                { 0, LngMng.GetString("StationLabel") },
                { 1, LngMng.GetString("StationID") }
            };
        }

        #endregion

        #region Config

        /// <summary>
        /// Copies Config into the view model. Some values go through their property setters, which
        /// set Modified and raise change notifications. Others are written straight to the backing
        /// field, which skips the setter clamping and notifications. Initialize resets Modified
        /// afterwards.
        /// </summary>
        private void InitConfig()
        {
            // Language
            Language = Config.Language;

            // FontSize
            _fontsizelist = new Dictionary<int, string>();
            _fontsizelist.Clear();
            // The list steps by 2 from the minimum. With a minimum of 8, the entries are 8, 10, 12
            // and so on. An odd stored size is still shown through the fallback in
            // SelectedFontSize.
            for (int i = ConfigConstants.CONFIG_MIN_FONTSIZE; i <= ConfigConstants.CONFIG_MAX_FONTSIZE; i += 2)
            {
                // The loop stops at the maximum, so when the range width is odd the maximum itself
                // is left out. With 8 to 21, the last entry is 20.
                _fontsizelist.Add(i, i.ToString());
            }
            // The list must exist before this assignment, because the setter raises
            // SelectedFontSize, which reads FontSizeList. The setter also clamps the stored value
            // into range.
            FontSize = Config.FontSize;

            // AuthorizationType
            _authorizationtypelist = new Dictionary<AuthorizationType, string>();
            _authorizationtypelist.Clear();
            // One converter instance produces the localized text for every role added below.
            var authorizationtypeconverter = new AuthorizationTypeValueConverter();
            // Admin and Overlay appear only when Config enables them; every other role is always
            // listed. If the stored role is filtered out, SelectedAuthorizationType shows the
            // converter text instead of a list entry.
            foreach (AuthorizationType authorizationtype in Enum.GetValues(typeof(AuthorizationType)))
            {
                // Enum.GetValues walks each declared AuthorizationType value, so a new enum member
                // goes to the default branch unless a case is added for it.
                switch (authorizationtype)
                {
                    case AuthorizationType.Administrator:
                        if (Config.Admin)
                        {
                            _authorizationtypelist.Add(authorizationtype, (string)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
                        }
                        break;
                    case AuthorizationType.Overlay:
                        if (Config.Overlay)
                        {
                            _authorizationtypelist.Add(authorizationtype, (string)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
                        }
                        break;
                    default:
                        _authorizationtypelist.Add(authorizationtype, (string)authorizationtypeconverter.Convert(authorizationtype, null, null, null));
                        break;
                }
            }
            // Assigned after the list is complete, because the setter raises
            // SelectedAuthorizationType, which scans the list.
            AuthorizationType = Config.AuthorizationType;

            // StartUpType
            StartUpType = Config.StartUpType;

            // UpdateInfoShow
            UpdateInfoShow = Config.UpdateInfoShow;

            // ExternalStorage
            _externalstorage = Config.ExternalStorage;

            // DisconnectWaitTime
            _disconnectwaittime = Config.DisconnectWaitTime;

            // ProtocolMaxLength
            _protocolmaxlength = Config.ProtocolMaxLength;

            // ProtocolMaxCommands
            _protocolmaxcommands = Config.ProtocolMaxCommands;

            // _loadschemafromweb
            _loadschemafromweb = Config.LoadSchemaFromWeb;

            // DataPollingInterval
            _datapollinginterval = Config.DataPollingInterval;

            // _bluetoothscantype
            _bluetoothscantype = Config.BluetoothScanType;

            // IPCallConnectTimeOut
            _ipcallconnecttimeout = Config.IPCallConnectTimeOut;

            // ShowStation
            _showstation = Config.ShowStation;

            // ShowConnection
            _showconnection = Config.ShowConnection;

            // ShowData
            _showdata = Config.ShowData;

            // ShowSchema
            _showschema = Config.ShowSchema;

            // ShowTerminal
            _showterminal = Config.ShowTerminal;

            // ShowRadarSpectrum
            _showradarspectrum = Config.ShowRadarSpectrum;

            // LoggingOutgoing
            _loggingoutgoing = Config.LoggingOutgoing;

            // DataGraphInvalidValues
            _datagraphinvalidvalues = Config.GraphInvalidValues;

            // UnitDistance
            UnitDistance = Config.UnitTypeDistance;

            // UnitVelocity
            UnitVelocity = Config.UnitTypeVelocity;

            // UnitDischarge
            UnitDischarge = Config.UnitTypeDischarge;

            // UnitArea
            UnitArea = Config.UnitTypeArea;

            // ReportPageSize
            ReportPageSize = Config.ReportPageSize;

            // ProfileDistortion
            _profiledistortion = Config.ProfileDistortion;

            // ProfileRoughnessType
            _profileroughnesstype = Config.ProfileRoughnessType;

            // ProfileLineSpacingMaximum
            _profilelinespacingmaximum = Config.ProfileLineSpacingMaximum;

            // DeviceUnitActive
            _deviceunitactive = Config.DeviceUnitActive;

            // ProfilerVelocityCount
            _profilervelocitycountlist = new Dictionary<int, string>();
            _profilervelocitycountlist.Clear();
            // Every integer from the minimum to the maximum velocity count is included, both ends
            // inclusive.
            for (int i = ConfigConstants.CONFIG_MIN_PROFILER_VELOCITYCOUNT; i <= ConfigConstants.CONFIG_MAX_PROFILER_VELOCITYCOUNT; i++)
            {
                _profilervelocitycountlist.Add(i, i.ToString());
            }
            // Written directly, so a Config count outside the list is neither clamped nor
            // reported. SelectedProfilerVelocityCount shows it as its own number.
            _profilervelocitycount = Config.ProfilerVelocityCount;

            // ProfilerCalculationType
            _profilercalculationtype = Config.ProfilerCalculationType;

            // ProfilerCalculationPercent
            _profilercalculationpercent = Config.ProfilerCalculationPercent;

            // ProfilerWaterLevelType
            _profilerwaterleveltype = Config.ProfilerWaterLevelType;

            // ProfilerPlotType
            _profilerplottype = Config.ProfilerPlotType;

            // StationSortType
            _stationsorttype = Config.StationSortType;

            // MelvatoDataPath
            _sommerdatapath = Config.MelvatoDataPath;

            // MelvatoDataFolder
            _sommerdatafolder = Config.MelvatoDataFolder;

            // MelvatoDataDefault
            _sommerdatadefault = Config.MelvatoDataDefault;

            // DatabaseRatingCurve
            _databaseratingcurve = Config.DatabaseRatingCurve;

            // JavaPath
            _javapath = Config.JavaPath;
        }

        /// <summary>
        /// Writes the edited values back into Config and returns true if any of them differed. Some
        /// values are assigned even when unchanged, while others only when changed. The refresh
        /// flags gathered here are acted on at the end, after every Config value is set, so the
        /// refreshes read the new settings.
        /// </summary>
        public bool SubmitConfig()
        {
            // Result
            var result = false;

            // Update
            bool updateunitsstrings = false;
            // Several changes below can set the same flag, but each refresh still runs at most
            // once per submit.
            bool updateplots = false;
            // Set by a language or roughness change; it triggers UpdateLists at the end.
            bool updatelists = false;

            // Language
            if (Config.Language != _language)
            {
                result = true;
                // Language-dependent plot text only needs a redraw in the Schema and Database
                // sessions. Lists are rebuilt in every session.
                if (Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler ||
                    Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
                {
                    updateplots = true;
                }
                Config.Language = _language;
                // Lists are rebuilt after every language change, in every session, once the new
                // language is stored in Config.
                updatelists = true;
            }

            // Font Size
            if (Config.FontSize != _fontsize)
            {
                result = true;
            }
            // Written even when unchanged. The check above only decides the result.
            Config.FontSize = _fontsize;

            // AuthorizationType
            if (Config.AuthorizationType != _authorizationtype)
            {
                result = true;
            }
            Config.AuthorizationType = _authorizationtype;

            // StartUpType
            if (Config.StartUpType != _startuptype)
            {
                result = true;
            }
            Config.StartUpType = _startuptype;

            // UpdateInfoShow
            if (Config.UpdateInfoShow != _updateinfoshow)
            {
                result = true;
                // UpdateInfoShow, like ReportPageSize and the profile settings further down, is
                // written only when it differs. Config ends in the same state either way.
                Config.UpdateInfoShow = _updateinfoshow;
            }

            // ExternalStorage
            if (Config.ExternalStorage != _externalstorage)
            {
                result = true;
            }
            Config.ExternalStorage = _externalstorage;

            // DisconnectWaitTime
            if (Config.DisconnectWaitTime != _disconnectwaittime)
            {
                result = true;
            }
            Config.DisconnectWaitTime = _disconnectwaittime;

            // ProtocolMaxLength
            if (Config.ProtocolMaxLength != _protocolmaxlength)
            {
                result = true;
            }
            Config.ProtocolMaxLength = _protocolmaxlength;

            // ProtocolMaxCommands
            if (Config.ProtocolMaxCommands != _protocolmaxcommands)
            {
                result = true;
            }
            Config.ProtocolMaxCommands = _protocolmaxcommands;

            if (Config.LoadSchemaFromWeb != _loadschemafromweb)
            {
                result = true;
            }
            // This comparison is the only path by which an edit of LoadSchemaFromWeb reaches
            // Config.
            Config.LoadSchemaFromWeb = _loadschemafromweb;

            // DataPollingInterval
            if (Config.DataPollingInterval != _datapollinginterval)
            {
                result = true;
            }
            Config.DataPollingInterval = _datapollinginterval;

            // BluetoothScanType
            if (Config.BluetoothScanType != _bluetoothscantype)
            {
                result = true;
            }
            // Config receives the scan type even when it is Selection, although the setter never
            // passed Selection on to ConfigSession.
            Config.BluetoothScanType = _bluetoothscantype;

            // IPCallConnectTimeOut
            if (Config.IPCallConnectTimeOut != _ipcallconnecttimeout)
            {
                result = true;
            }
            Config.IPCallConnectTimeOut = _ipcallconnecttimeout;

            // ShowStation
            if (Config.ShowStation != _showstation)
            {
                result = true;
            }
            Config.ShowStation = _showstation;

            // ShowConnection
            if (Config.ShowConnection != _showconnection)
            {
                result = true;
            }
            Config.ShowConnection = _showconnection;

            // ShowData
            if (Config.ShowData != _showdata)
            {
                result = true;
            }
            Config.ShowData = _showdata;

            // ShowSchema
            if (Config.ShowSchema != _showschema)
            {
                result = true;
            }
            Config.ShowSchema = _showschema;

            // ShowTerminal
            if (Config.ShowTerminal != _showterminal)
            {
                result = true;
            }
            Config.ShowTerminal = _showterminal;

            // ShowRadarSpectrum
            if (Config.ShowRadarSpectrum != _showradarspectrum)
            {
                result = true;
            }
            Config.ShowRadarSpectrum = _showradarspectrum;

            // LoggingOutgoing
            if (Config.LoggingOutgoing != _loggingoutgoing)
            {
                result = true;
            }
            Config.LoggingOutgoing = _loggingoutgoing;

            // DataGraphInvalidValues
            if (Config.GraphInvalidValues != _datagraphinvalidvalues)
            {
                result = true;
            }
            Config.GraphInvalidValues = _datagraphinvalidvalues;

            // UnitDistance
            if (Config.UnitTypeDistance != _unitdistance)
            {
                result = true;
                updateunitsstrings = true;
                // Any of the four unit types sets both flags, and four unit changes in one submit
                // still refresh only once.
                updateplots = true;
            }
            Config.UnitTypeDistance = _unitdistance;

            // UnitVelocity
            if (Config.UnitTypeVelocity != _unitvelocity)
            {
                result = true;
                updateunitsstrings = true;
                updateplots = true;
            }
            Config.UnitTypeVelocity = _unitvelocity;

            // UnitDischarge
            if (Config.UnitTypeDischarge != _unitdischarge)
            {
                result = true;
                updateunitsstrings = true;
                updateplots = true;
            }
            Config.UnitTypeDischarge = _unitdischarge;

            // UnitArea
            if (Config.UnitTypeArea != _unitarea)
            {
                result = true;
                updateunitsstrings = true;
                updateplots = true;
            }
            Config.UnitTypeArea = _unitarea;

            // ReportPageSize
            if (Config.ReportPageSize != _reportpagesize)
            {
                result = true;
                Config.ReportPageSize = _reportpagesize;
            }

            // ProfileDistortion
            if (Config.ProfileDistortion != _profiledistortion)
            {
                Config.ProfileDistortion = _profiledistortion;
                result = true;
            }

            // ProfileRoughnessType
            if (Config.ProfileRoughnessType != _profileroughnesstype)
            {
                Config.ProfileRoughnessType = _profileroughnesstype;
                result = true;
                updateplots = true;
                updatelists = true;
                // Roughness changes alter values shown by the profile model, so all of its
                // bindings are re-raised, not just the plots.
                ProfileModel.Instance.RaiseAllPropertiesChanged();
            }

            // ProfileLineSpacingMaximum
            if (Config.ProfileLineSpacingMaximum != _profilelinespacingmaximum)
            {
                Config.ProfileLineSpacingMaximum = _profilelinespacingmaximum;
                result = true;
                // A changed line spacing limit requests only a plot refresh, not a list or unit
                // refresh.
                updateplots = true;
            }

            // DeviceUnitActive
            if (Config.DeviceUnitActive != _deviceunitactive)
            {
                Config.DeviceUnitActive = _deviceunitactive;
                // The profile model reads this flag from Config, so it is only told that its
                // DeviceUnitActive changed.
                ProfileModel.Instance.RaisePropertyChanged(nameof(ProfileModel.DeviceUnitActive));
                result = true;
            }

            // ProfilerVelocityCount
            if (Config.ProfilerVelocityCount != _profilervelocitycount)
            {
                Config.ProfilerVelocityCount = _profilervelocitycount;
                // Changes to velocity count, calculation type and calculation percent mark the
                // result but request no refresh.
                result = true;
            }

            // ProfilerCalculationType
            if (Config.ProfilerCalculationType != _profilercalculationtype)
            {
                Config.ProfilerCalculationType = _profilercalculationtype;
                result = true;
            }

            // ProfilerCalculationPercent
            if (Config.ProfilerCalculationPercent != _profilercalculationpercent)
            {
                Config.ProfilerCalculationPercent = _profilercalculationpercent;
                result = true;
            }

            // ProfilerWaterLevelType
            if (Config.ProfilerWaterLevelType != _profilerwaterleveltype)
            {
                Config.ProfilerWaterLevelType = _profilerwaterleveltype;
                result = true;
                // Water level and plot type changes redraw the plots.
                updateplots = true;
            }

            // ProfilerPlotType
            if (Config.ProfilerPlotType != _profilerplottype)
            {
                Config.ProfilerPlotType = _profilerplottype;
                result = true;
                updateplots = true;
            }

            // StationSortType
            if (Config.StationSortType != _stationsorttype)
            {
                Config.StationSortType = _stationsorttype;
                result = true;
            }
            // Runs on every submit, whether or not the sort type changed.
            StationsListObject.Instance.SortConfig();

            // MelvatoDataPath
            if (Config.MelvatoDataPath != _sommerdatapath)
            {
                Config.MelvatoDataPath = _sommerdatapath;
                // Changes to path, folder and default only mark the result; nothing is refreshed
                // for them here.
                result = true;
            }

            // MelvatoDataFolder
            if (Config.MelvatoDataFolder != _sommerdatafolder)
            {
                Config.MelvatoDataFolder = _sommerdatafolder;
                result = true;
            }

            // MelvatoDataDefault
            if (Config.MelvatoDataDefault != _sommerdatadefault)
            {
                Config.MelvatoDataDefault = _sommerdatadefault;
                result = true;
            }

            // DatabaseRatingCurve
            if (Config.DatabaseRatingCurve != _databaseratingcurve)
            {
                Config.DatabaseRatingCurve = _databaseratingcurve;
                result = true;
                // Rating curve changes redraw the plots.
                updateplots = true;
            }

            // JavaPath
            if (Config.JavaPath != _javapath)
            {
                result = true;
            }
            // JavaPath is written unconditionally, like FontSize and the other unconditional
            // assignments above.
            Config.JavaPath = _javapath;

            // Notifies bindings that read through Config, since its values were changed in place.
            RaisePropertyChanged(() => Config);

            // Unit changes reformat the values that are shown. This runs before the plot refresh
            // so the plots pick up the new units.
            if (updateunitsstrings)
            {
                UpdateValues();
            }

            if (updateplots)
            {
                // Called with null, because UpdatePlots ignores its argument.
                UpdatePlots(null);
            }

            if (updatelists)
            {
                if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.UWP)
                {
                    UpdateLists();
                }
                else
                {
                    UpdateLists();
                }
            }

            // True when at least one compared value differed from Config. On UWP, Save uses it to
            // decide whether to write the file.
            return result;
        }

        /// <summary>
        /// Rebuilds the localized lists after a language or roughness change. The selected and
        /// copied connection or station may be absent, hence the null checks. Database lists exist
        /// only in the Database session.
        /// </summary>
        private void UpdateLists()
        {
#pragma warning disable CS0612
            Config.UpdateLists();
#pragma warning restore CS0612
            // The connection list comes first, then the selected and copied connections, either of
            // which may be null.
            ConnectionParamListObject.Instance.UpdateLists();
            ConnectionParamListObject.Instance.SelectedConnection?.UpdateLists();
            ConnectionParamListObject.Instance.CopiedConnection?.UpdateLists();
            // Stations follow the same order: the list, then the selected and copied stations if
            // present.
            StationsListObject.Instance.UpdateLists();
            StationsListObject.Instance.SelectedStation?.UpdateLists();
            StationsListObject.Instance.CopiedStation?.UpdateLists();
            // The null-conditional on Instance skips the profile model when Instance is null.
            ProfileModel.Instance?.UpdateLists();
            if (Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
            {
                // The database and synchronize lists are rebuilt only in the TQ session.
                DatabaseListModel.Instance.UpdateLists();
                SynchronizeObject.Instance.UpdateLists();
            }
            CommunicationMethods.UpdateLists(null);
        }

        /// <summary>
        /// Refreshes displayed values after a unit change. The database list is touched only in the
        /// Schema and Database sessions.
        /// </summary>
        private void UpdateValues()
        {
            // Schema values are refreshed in every session.
            SchemaListObject.Instance.UpdateValues();
            if (Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler ||
                Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
            {
                // Database list values are refreshed only in the Profiler and TQ sessions.
                DatabaseListModel.Instance.UpdateValues();
            }
        }

        /// <summary>
        /// Also serves as the mediator handler for MEDIATOR_UPDATEPLOTS; the args value is not
        /// used. The profiler views are told to update at the end, after all plot models have
        /// refreshed.
        /// </summary>
        private void UpdatePlots(object args)
        {
            // The schema, data and profile plot models refresh in every session;
            // ProfileModel.UpdatePlots receives true.
            SchemaListObject.Instance.UpdatePlots();
            DataPlotModel.Instance.UpdatePlots();
            ProfileModel.Instance.UpdatePlots(true);
            if (Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.Profiler ||
                Config.ProgramSession == Melvato.Core.Common.Helpers.Program.ProgramSession.TQ)
            {
                // Database plots are refreshed only in the Profiler and TQ sessions.
                DatabaseListModel.Instance.UpdateListsPlots();
            }

            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PROFILER_UPDATE_VIEWS, null);
        }

        #endregion
    }
}
