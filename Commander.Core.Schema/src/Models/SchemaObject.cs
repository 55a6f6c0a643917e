/*
 * Holds one opened schema: its device header values (system, device type, setup, configuration,
 * versions, serial and overlay numbers), its file data, the tree of SchemaItem entries whose first
 * element is the main menu, and the parameter, measurement, spectrum and error lists built in the
 * constructor. Property setters raise change notifications and call SchemaHelper and
 * StationDeviceHelper, so enabled states and the selected station device's overlay flags follow
 * the schema. Loading and saving go through the XML load and save helpers, which receive this
 * object and return integer codes. The public methods turn those codes into user alerts and store
 * the last parameter directory on success. Set Loading while items are being filled so Modified
 * writes are held back, then clear it to apply the recomputed modified state; Close asks about
 * unsaved changes before Clear resets everything.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.DeviceClass;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Lng;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Discharge;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// Schema object (one of the opened schemas)
    /// </summary>
    public class SchemaObject : MvxNotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Unique ID of schema object
        /// </summary>
        public Guid ID = Guid.NewGuid();

        /// <summary>
        /// Schema header values
        /// </summary>
        private ushort _systemid;           // system id
        private byte _devicetypeid;         // device type
        private ushort _setupid;            // setup
        private byte _configid;             // config id
        private byte _configcount;          // config count
        private ushort _softwareversion;    // software version
        /// <summary>
        /// Hardware version and overlay number start at 0xFF, the value Clear also writes back; the
        /// other numeric header fields start at zero until Clear or a load sets them.
        /// </summary>
        private byte _hardwareversion = 0xFF;// hardware version
        private string _serialnumber;       // serial number
        private byte _overlaynumber = 0xFF; // overlay flag

        private byte _connectionport;       // connection port
         
        /// <summary>
        /// Explicit or overlay-specific device text; when empty, the Device getter computes the
        /// text from device type and configuration instead.
        /// </summary>
        private string _device;             // device text
        private DeviceClass _deviceclass;   // device class

        /// <summary>
        /// Kept as words and exposed only as hex strings through IDCrc and ErrorCode; Clear
        /// restores 0xFFFF here as well.
        /// </summary>
        private ushort _idcrc = 0xFFFF;     // id crc
        private ushort _errorcode = 0xFFFF; // error code

        private SchemaSource _source;       // schema source
        /// <summary>
        /// Singleton language manager that supplies every alert text, dialog title and button
        /// caption used below.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Public fields behind LanguageCount and LanguageID; both start at 1, and Clear writes 1
        /// back directly without notification.
        /// </summary>
        public byte _languageCount = 1;         /* language count */
        public byte _languageID = 1;            /* current language id */

        /// <summary>
        /// Schema file header values
        /// </summary>
        private string _filename;

        /// <summary>
        /// Schema file header values
        /// </summary>
        private string _description;

        /// <summary>
        /// Schema items (entries of menu)
        /// </summary>
        private ObservableCollection<SchemaItem> _schemaitems;

        /// <summary>
        /// Selected menu in schema items
        /// </summary>
        private SchemaItemMenu _selectedmenu;

        /// <summary>
        /// Selected table in schema items
        /// </summary>
        private SchemaItemTable _selectedtable;

        /// <summary>
        /// Modified flag
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Loading flag
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Has APN items flag
        /// </summary>
        private bool _hasAPNitems;

        /// <summary>
        /// Has continuous measurement mode flag
        /// </summary>
        private bool _hascontinuousmeasurementmode;

        /// <summary>
        /// Measuring flag
        /// </summary>
        private bool _isMeasuring;

        /// <summary>
        /// Parameter object
        /// </summary>
        private readonly ParameterObject _parameter;

        /// <summary>
        /// Measurement value list object
        /// </summary>
        private readonly SchemaMeasurementListObject _measurementlist;

        /// <summary>
        /// Spectrum list object
        /// </summary>
        private readonly SpectrumListObject _spectrumlist;

        /// <summary>
        /// error list
        /// </summary>
        private ErrorList _errorlist;

        /// <summary>
        /// Schema header values
        /// </summary>
        public ushort SystemID
        {
            get { return _systemid; }
            set
            {
                _systemid = value;
                RaisePropertyChanged(() => SystemID);
            }
        }

        /// <summary>
        /// String view of the same system word; its setter writes the field directly, so unlike
        /// SystemID it raises no notification.
        /// </summary>
        public string SystemVersion
        {
            get { return ValueHelper.VersionWordToString(_systemid); }
            set { _systemid = ValueHelper.VersionStringToWord(value); }
        }

        /// <summary>
        /// The getter formats the byte with VersionByteToString, while the setter parses the text
        /// as hex and goes through DeviceTypeID, so the Device notification still fires.
        /// </summary>
        public string DeviceType
        {
            get { return ValueHelper.VersionByteToString(_devicetypeid); }
            set
            {
                DeviceTypeID = ValueHelper.HexStrToByte(value);
            }
        }
        public byte DeviceTypeID
        {
            get { return _devicetypeid; }
            set
            {
                // Notifies Device rather than DeviceTypeID, because the Device text is computed
                // from the device type whenever no explicit text is stored.
                _devicetypeid = value;
                RaisePropertyChanged(() => Device);
            }
        }

        public string Setup
        {
            get { return ValueHelper.VersionWordToString(_setupid); }
            set
            {
                _setupid = ValueHelper.VersionStringToWord(value);
                RaisePropertyChanged(() => Setup);
            }
        }
        /// <summary>
        /// Raises Setup, the string form read from the same field, rather than SetupID.
        /// </summary>
        public ushort SetupID
        {
            get { return _setupid; }
            set
            {
                _setupid = value;
                RaisePropertyChanged(() => Setup);
            }
        }

        public byte ConfigID
        {
            get { return _configid; }
            set
            {
                // As with DeviceTypeID, the configuration id feeds the computed device text, so
                // Device is the property notified.
                _configid = value;
                RaisePropertyChanged(() => Device);
            }
        }
        public byte ConfigCount 
        {
            get { return _configcount; }
            set { _configcount = value; }
        }

        public string SoftwareVersion
        {
            get { return ValueHelper.VersionWordToString(_softwareversion); }
            // Routes through SoftwareVersionID so string input also gets the equality check and
            // the SoftwareVersion notification.
            set { SoftwareVersionID = ValueHelper.VersionStringToWord(value); }
        }
        public ushort SoftwareVersionID
        {
            get { return _softwareversion; }
            set
            {
                if (_softwareversion != value)
                {
                    _softwareversion = value;
                    RaisePropertyChanged(() => SoftwareVersion);
                }
            }
        }

        public string HardwareVersion
        {
            // ((byte)0xFF).ToString() is the decimal text "255", passed to ByteToString as its
            // second argument alongside the stored byte.
            get { return ValueHelper.ByteToString(_hardwareversion, ((byte)0xFF).ToString()); }
            set { HardwareVersionID = ValueHelper.StrToByte(value); }
        }
        public byte HardwareVersionID
        {
            get { return _hardwareversion; }
            set
            {
                if (_hardwareversion != value)
                {
                    _hardwareversion = value;
                    // Notifies HardwareVersionID; the HardwareVersion string view gets no separate
                    // notification.
                    RaisePropertyChanged(() => HardwareVersionID);
                }
            }
        }

        public string SerialNumber
        {
            get { return _serialnumber; }
            set
            {
                if (_serialnumber != value)
                {
                    _serialnumber = value;
                    RaisePropertyChanged(() => SerialNumber);
                }
            }
        }

        public byte OverlayNumber
        {
            get { return _overlaynumber; }
            // The incoming value may be replaced. When the selected station device belongs to an
            // overlay whose main device is a different StationDevice, the main device's overlay
            // number is used instead. Example: setting 3 while the main device holds 5 stores 5;
            // with no selected device, or when the selected device is itself the main one, 3 is
            // stored.
            set
            {
                // get selected station device data
                var stationdevice = StationDeviceHelper.SelectedStationDevice();

                // get main device of overlay device
                StationDevice overlaymain = null;
                if (stationdevice != null)
                    overlaymain = StationDeviceHelper.OverlayMainDevice(stationdevice, StationDeviceHelper.StationDeviceList());

                // update overlay number
                if (overlaymain != null && stationdevice != overlaymain)
                {
                    value = overlaymain.OverlayNumber;
                }
                // Side effects run only on a real change. Overlay enabled states are recomputed
                // from this object before listeners are told. The stored device text is then
                // replaced with the overlay variant when DeviceHelper reports that this type,
                // configuration and overlay number need it.
                if (_overlaynumber != value)
                {
                    _overlaynumber = value;

                    // update ...
                    SchemaHelper.UpdateOverlayEnabled(this);                // enabled

                    RaisePropertyChanged(() => OverlayNumber);

                    // get device text (overlay special)
                    if (DeviceHelper.DeviceOverlayChangeText(_devicetypeid, _configid, _overlaynumber))
                    {
                        _device = DeviceHelper.DeviceAsTextOverlay(_devicetypeid, _configid, _overlaynumber);
                        RaisePropertyChanged(() => Device);
                    }
                }
            }
        }

        // ConnectionChannel
        public byte ConnectionPort
        {
            get { return _connectionport; }
            set { _connectionport = value; }
        }

        public string Device
        {
            get
            {
                // A null or empty stored text falls back to the text derived from device type and
                // configuration, so assigning "" returns to the computed text unless a special
                // case below applies.
                if (string.IsNullOrEmpty(_device))
                    return DeviceHelper.DeviceAsText(_devicetypeid, _configid);
                return _device;
            }
            set
            {
                // The assigned value is used only in the last branch. Overlay-specific text and
                // the constant workaround text take precedence and are recomputed from the current
                // type, configuration and overlay number, so those must be set before Device.
                if (_device != value)
                {
                    if (DeviceHelper.DeviceOverlayChangeText(_devicetypeid, _configid, _overlaynumber))
                    {
                        _device = DeviceHelper.DeviceAsTextOverlay(_devicetypeid, _configid, _overlaynumber);
                    }
                    else if (DeviceHelper.DeviceTextWorkaroundAsConstant(_devicetypeid, _configid))
                    {
                        _device = DeviceHelper.DeviceAsText(_devicetypeid, _configid);
                    }
                    else
                    {
                        _device = value;
                    }
                    RaisePropertyChanged(() => Device);
                }
            }
        }

        public DeviceClass DeviceClass
        {
            get { return _deviceclass; }
            set
            {
                if (_deviceclass != value)
                {
                    _deviceclass = value;
                    RaisePropertyChanged(() => DeviceClass);
                }
            }
        }
        /// <summary>
        /// Write-only: maps an id string to a DeviceClass through DeviceClassHelper, then goes
        /// through DeviceClass for the change check and notification.
        /// </summary>
        public string DeviceClassID { set { DeviceClass = DeviceClassHelper.DeviceClassOfID(value); } }

        /// <summary>
        /// Hex string views over the word fields; the setters parse and store without raising any
        /// notification.
        /// </summary>
        public string IDCrc
        {
            get { return ValueHelper.WordToHexStr(_idcrc); }
            set { _idcrc = ValueHelper.HexStrToWord(value); }
        }

        public string ErrorCode
        {
            get { return ValueHelper.WordToHexStr(_errorcode); }
            set { _errorcode = ValueHelper.HexStrToWord(value); }
        }

        ///
        /// Schema file header values
        /// 
        public SchemaSource Source
        {
            get { return _source; }
            set
            {
                // On a change, the enabled states under the main menu are updated for the new
                // source before notification. MainMenu is null when there are no items, and that
                // null is passed on unchanged.
                if (_source != value)
                {
                    _source = value;

                    // update ...
                    SchemaHelper.UpdateSourceEnabled(MainMenu, _source);           // enabled

                    RaisePropertyChanged(() => Source);
                }
            }
        }

        /// <summary>
        /// Plain accessors over the public language fields; assignments raise no notification.
        /// </summary>
        public byte LanguageCount
        {
            get { return _languageCount; }
            set { _languageCount = value; }
        }

        public byte LanguageID
        {
            get { return _languageID; }
            set { _languageID = value; }
        }

        public string FileName
        {
            get { return _filename; }
            set
            {
                // FileName itself is not notified; FileLabel is, because it is the shortened
                // file-name part derived from this value.
                if (_filename != value)
                {
                    _filename = value;

                    RaisePropertyChanged(() => FileLabel);
                }
            }
        }
        public string FileLabel => FileHelper.ShrinkPath(Path.GetFileName(FileName));

        ///
        /// Schema file header values
        /// 
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Replacing the collection raises no notification; Clear empties the existing collection
        /// instead of replacing it.
        /// </summary>
        public ObservableCollection<SchemaItem> SchemaItems
        {
            get { return _schemaitems; }
            set { _schemaitems = value; }
        }

        public SchemaItemMenu MainMenu
        {
            // Null both when there are no items and when the first item is not a SchemaItemMenu;
            // members that walk the tree test this first.
            get { return SchemaItems.Count > 0 ? SchemaItems[0] as SchemaItemMenu : null; }
        }

        public SchemaItemMenu SelectedMenu
        {
            get { return _selectedmenu; }
            set
            {
                // Reference comparison: assigning a different menu object that compares equal
                // still counts as a change and notifies.
                if (!ReferenceEquals(_selectedmenu, value))
                {
                    _selectedmenu = value;
                    RaisePropertyChanged(() => SelectedMenu);
                }
            }
        }

        public SchemaItemTable SelectedTable
        {
            get { return _selectedtable; }
            set
            {
                if (!ReferenceEquals(_selectedtable, value))
                {
                    _selectedtable = value;
                    RaisePropertyChanged(() => SelectedTable);
                }
            }
        }

        public bool Modified
        {
            // Every read recomputes the flag from the item tree and overwrites _modified. The tree
            // is therefore the source of truth, and the result is false whenever there is no main
            // menu.
            get
            {
                // get modified from  whole schema items
                if (MainMenu == null) _modified = false;
                else _modified = GetModified(MainMenu);
                return _modified;
            }
            set
            {
                // A write is ignored while Loading is set, or when it equals the cached flag.
                // Because the getter refreshes that cache, reading Modified just before writing
                // the same value makes the write a no-op. An accepted write updates enabled
                // states, copies the flag into the selected station device's SchemaModified
                // overlay flag, then notifies.
                if (_modified != value && !_loading)
                {
                    _modified = value;

                    // update ...
                    SchemaHelper.UpdateModifiedEnabled(MainMenu, _modified);

                    // change station device overlay flag
                    var selstationdevice = StationDeviceHelper.SelectedStationDevice();
                    if (selstationdevice != null) selstationdevice.OverlayFlags.SchemaModified = _modified;

                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /// <summary>
        /// get => modified of schema item (recursive)
        /// </summary>
        private bool GetModified(SchemaItem item)
        {
            // Depth-first search that stops at the first modified item. Menus descend into
            // SchemaItems, tables into ColumnItems and column items into BaseSchemaItems; any
            // other item type counts only its own flag. Example: an unmodified main menu whose
            // second submenu holds a modified table returns true without visiting later siblings.
            if (item.Modified) return true;
            if (item is SchemaItemMenu)
            {
                foreach (var schemaitem in ((SchemaItemMenu)item).SchemaItems)
                {
                    if (GetModified(schemaitem)) return true;
                }
            }
            else if (item is SchemaItemTable)
            {
                foreach (var schemaitem in ((SchemaItemTable)item).ColumnItems)
                {
                    if (GetModified(schemaitem)) return true;
                }
            }
            else if (item is SchemaColumnItem)
            {
                foreach (var schemaitem in ((SchemaColumnItem)item).BaseSchemaItems)
                {
                    if (GetModified(schemaitem)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loading flag
        /// </summary>
        public bool Loading
        {
            get { return _loading; }
            set
            {
                // Only a change matters. Turning loading off passes the Modified getter's freshly
                // computed result to UpdateModifiedEnabled, so edits held back during loading
                // still reach the enabled states. No Modified notification is raised here.
                if (_loading != value)
                {
                    _loading = value;
                    if (!_loading)
                    {
                        // update ...
                        SchemaHelper.UpdateModifiedEnabled(MainMenu, Modified);        // enabled
                    }
                }

            }
        }

        /// <summary>
        /// Has APN items flag
        /// </summary>
        public bool HasAPNItems
        {
            get { return _hasAPNitems; }
            set
            {
                // These flag setters notify on every assignment, even when the value is unchanged.
                _hasAPNitems = value;

                RaisePropertyChanged(() => HasAPNItems);
            }
        }

        /// <summary>
        /// Has continuous measurement mode flag
        /// </summary>
        public bool HasContinuousMeasurementMode
        {
            get { return _hascontinuousmeasurementmode; }
            set { _hascontinuousmeasurementmode = value; RaisePropertyChanged(() => HasContinuousMeasurementMode); }
        }

        /// <summary>
        /// Is measuring flag
        /// </summary>
        public bool IsMeasuring
        {
            get { return _isMeasuring; }
            set
            {
                _isMeasuring = value;

                RaisePropertyChanged(() => IsMeasuring);
            }
        }

        /// <summary>
        /// Read-only objects created once in the constructor; Clear empties them but never replaces
        /// them.
        /// </summary>
        public ParameterObject Parameter => _parameter;

        public SchemaMeasurementListObject MeasurementList => _measurementlist;

        public SpectrumListObject SpectrumList => _spectrumlist;

        /// <summary>
        /// The error list can be swapped by assignment, without notification; Clear empties
        /// whichever list is current.
        /// </summary>
        public ErrorList ErrorList
        {
            get { return _errorlist; }
            set { _errorlist = value; }
        }

        /// <summary>
        /// Constructor of schema object
        /// </summary>
        public SchemaObject()
        {
            // The measurement and spectrum lists receive this object itself and are created last,
            // after the item collection, error list and parameter object exist.
            _schemaitems = new ObservableCollection<SchemaItem>();

            _errorlist = new ErrorList();

            _parameter = new ParameterObject();
            _measurementlist = new SchemaMeasurementListObject(this);
            _spectrumlist = new SpectrumListObject(this);
        }

        /// <summary>
        /// IDisposable: member
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Clear schema
        /// </summary>
        public void Clear()
        {
            // schema header values
            SystemID = 0xFFFF;
            // Header fields go through their properties so notifications and side effects run.
            // Order matters: device type, configuration and overlay number are reset before Device
            // = "", so the Device setter computes any overlay or constant text from the cleared
            // values.
            DeviceTypeID = 0xFF;
            SetupID = 0xFFFF;
            ConfigID = 0x01;
            ConfigCount = 0x01;
            SoftwareVersionID = 0xFFFF;
            HardwareVersionID = 0xFF;
            SerialNumber = "";
            // This can still store the overlay main device's number instead of 0xFF when the
            // selected station device has a different main device.
            OverlayNumber = 0xFF;
            ConnectionPort = 0;
            Device = "";
            DeviceClass = DeviceClass.UNDEFINED;
            // These fields and the language values are written directly, so nothing is notified
            // for them.
            _idcrc = 0xFFFF;
            _errorcode = 0xFFFF;
            Source = SchemaSource.None;
            _languageCount = 1;
            _languageID = 1;
            FileName = "";

            // clear schema file header values
            Description = "";

            // Ignored while Loading is set; otherwise it compares against the cached flag and, on
            // a change, resets enabled states and the station device's SchemaModified flag.
            Modified = false;

            // Backing fields are set directly, so listeners of HasAPNItems and
            // HasContinuousMeasurementMode are not told.
            _hasAPNitems = false;
            _hascontinuousmeasurementmode = false;

            // clear schema items
            try
            {
                // Any exception from these clears is swallowed, and the clears after the failing
                // one are skipped. The selection reset and notifications below still run.
                _schemaitems.Clear();
                _errorlist.Clear();

                // clear parameter object
                _parameter.Clear();

                _measurementlist.Clear();
                _spectrumlist.Clear();
            }
            catch 
            {
                // ignored
            }

            // clear selected menu
            _selectedmenu = null;
            // Selection fields are reset directly, then announced with SchemaItems and MainMenu
            // below; SelectedTable gets no notification.
            _selectedtable = null;

            // update ...
            RaisePropertyChanged(() => SchemaItems);
            RaisePropertyChanged(() => MainMenu);
            RaisePropertyChanged(() => SelectedMenu);
        }

        /// <summary>
        /// Close schema object
        /// </summary>
        public int Close(bool doclose)
        {
            // Returns 98 when the user cancels or a chosen save fails, and 0 otherwise. With
            // doclose false it only asks and saves, and the schema stays loaded.
            bool cancel = false;

            // The dialog callbacks set cancel, which is read right after ConfirmThreeButtons
            // returns, so the outcome depends on the callback having run by then.
            if (Modified)
            {
                // messagebox: yes no cancel
                IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                // With a known file name, Yes saves back to that file, and any nonzero save code
                // counts as a cancel.
                if (!string.IsNullOrEmpty(FileName))
                {
                    userInteraction.ConfirmThreeButtons(string.Format(LngMng.GetString("MsgFileSaveChangesFilename"), Path.GetFileName(FileName)),
                        result =>
                        {
                            switch (result)
                            {
                                case ConfirmThreeButtonsResponse.Yes:
                                    if (SaveParamFile() != 0)
                                    {
                                        cancel = true;
                                        return;
                                    }
                                    break;
                                case ConfirmThreeButtonsResponse.No:
                                    break;
                                // Any answer other than Yes or No, including Cancel, stops the
                                // close.
                                default:
                                    cancel = true;
                                    break;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                }
                else
                { 
                    userInteraction.ConfirmThreeButtons(LngMng.GetString("MsgFileSaveChanges"),
                        result =>
                        {
                            switch (result)
                            {
                                case ConfirmThreeButtonsResponse.Yes:
                                    // Without a file name, the selected schema saves through
                                    // SchemaListObject's own save, and any other schema through
                                    // SaveParamFileAuto into the documents parameter folder. A
                                    // nonzero code from either cancels.
                                    if (ReferenceEquals(this, SchemaListObject.Instance.SelectedSchema))
                                    {
                                        if (SchemaListObject.Instance.SaveParamFile() != 0)
                                        {
                                            cancel = true;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        if (SaveParamFileAuto() != 0)
                                        {
                                            cancel = true;
                                            return;
                                        }
                                    }
                                    break;
                                case ConfirmThreeButtonsResponse.No:
                                    break;
                                default:
                                    cancel = true;
                                    break;
                            }
                        },
                        LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel"));
                }
            }

            if (cancel)
            {
                // canceled
                return 98;
            }

            // Clear runs only when nothing was canceled and the caller asked for the close.
            if (doclose)
            {
                // clear schema ...
                Clear();
            }

            return 0;
        }

        /// <summary>
        /// Load parameter file (user)
        /// </summary>
        public int LoadParamFile(string filename)
        {
            // let user interaction
            IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

            // The result stays -13 when the extension is neither .xmld nor .xml. Both sides are
            // upper-cased, so ".XMLD" matches too.
            int result = -13;

            string fileExtension = Path.GetExtension(filename);
            if (fileExtension.ToUpper() == ".xmld".ToUpper() || fileExtension.ToUpper() == ".xml".ToUpper())
            {
                result = XmlParamLoad.LoadParamXmlFile(filename, this, false);
            }

            // Loader codes become alerts. -35 is reported as 0 after its overlay check and the
            // mode warning, and -33 and -36 are returned unchanged. Example: -35 while ProgramMode
            // is not Schema gives the overlay alert if the check fails, then the admin-file
            // warning, stores the directory and returns 0.
            switch (result)
            {
                case -11:
                    // error load file
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -13:
                    // error unknown format
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -14:
                    // error file not exists
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -30:
                    // error schema file not found
                    userInteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -31:
                    // error schema file format
                    userInteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -33:
                    // error schema file format
                        break;
                case -35:
                    // ok - admin file
                        if (!SchemaHelper.CheckOverlayEnabled(this))
                        {
                            userInteraction.Alert(string.Format(LngMng.GetString("MsgSchemaErrorOverlayNumberInvalid"), ConfigObject.Instance.ProgramName, "SQ-Commander"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        }
                        if (ConfigObject.Instance.ProgramMode != ProgramMode.Schema)
                        {
                            // warning incoming administration file
                            userInteraction.Alert(LngMng.GetString("MsgSchemaIsAdminFile"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
                        }
                        // The last parameter directory is stored only for 0 and -35, the two
                        // outcomes treated as success.
                        ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);  // save last directory
                        result = 0;
                        break;
                case -36:
                    // Formats the program name into the session message; the code -36 itself goes
                    // back to the caller.
                    userInteraction.Alert(string.Format(LngMng.GetString("MsgSchemaErrorProgramSessionInvalid"), ConfigObject.Instance.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    
                        break;
                case 0:
                    ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);  // save last directory
                    if (!SchemaHelper.CheckOverlayEnabled(this))
                    {
                        userInteraction.Alert(string.Format(LngMng.GetString("MsgSchemaErrorOverlayNumberInvalid"), ConfigObject.Instance.ProgramName, "SQ-Commander"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    }
                    break;
                default:
                    // error load file
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            // update menu, selected menu ...
            RaisePropertyChanged(() => MainMenu);

            // MainMenu and SelectedMenu are notified whatever the result, so bindings refresh even
            // after a failed load.
            RaisePropertyChanged(() => SelectedMenu);

            return result;
        }

        public int SaveParamFile()
        {
            // Saves to the current FileName. An empty name has no extension, so it yields -13 and
            // the unknown-format alert.
            return SaveParamFile(FileName);
        }

        /// <summary>
        /// Save parameter file (user)
        /// </summary>
        public int SaveParamFile(string filename)
        {
            // let user interaction
            IUserInteraction userInteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

            // Same extension rule as loading. -10 and -13 get their own alerts and any other
            // nonzero code the generic save alert. Only 0 stores the file's directory as the last
            // parameter directory.
            int result = -13;

            string fileExtension = Path.GetExtension(filename);
            if (fileExtension.ToUpper() == ".xmld".ToUpper() || fileExtension.ToUpper() == ".xml".ToUpper())
            {
                result = XmlParamSave.SaveParamXmlFile(filename, this);
            }

            switch (result)
            {
                case -10:
                    // error create file
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case -13:
                    // error unknown format
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case 0:
                    // ok
                    ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);  // save last directory
                    break;
                default:
                    // error save file
                    userInteraction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        public int SaveParamFileAuto()
        {
            // Returns -38 without a main menu and -17 when SchemaHelper produces no file name.
            // Otherwise the generated name is placed under the documents directory's parameter
            // folder.
            if (MainMenu == null)
                return -38;

            // backup current settings
            string _filename = FileName;
            // FileName and the last parameter directory are captured here and restored after the
            // save, so an auto save leaves both as they were, even though a successful
            // SaveParamFile overwrites the directory.
            string _directory = ConfigObject.Instance.ParameterDirectory;

            // let file information
            string filename = SchemaHelper.CreateParamFileName(true, false);
            if (string.IsNullOrEmpty(filename))
            {
                return -17;
            }

            // let auto directory
            filename = Path.Combine((Mvx.IoCProvider.Resolve<IUIEnvironment>()).DocumentsDirectory(), ((ICommonUIEnvironment)Mvx.IoCProvider.Resolve<IUIEnvironment>()).ParameterFolderName(), filename);

            // save parameter ...
            int result = SaveParamFile(filename);

            // restore settings
            FileName = _filename;
            ConfigObject.Instance.ParameterDirectory = _directory;

            return result;
        }

        /// <summary>
        /// Load schema file (user)
        /// </summary>
        public int LoadSchemaFile()
        {
            // Tries three names in order: the generated schema name, the variant generated with
            // false, and the first name with its extension changed to .xml. The first file that
            // exists is loaded. Returns -14 when none exists, before any notification; otherwise
            // it notifies and returns the loader's code.
            int result = -13;

            // get schema file name
            string filename = SchemaHelper.CreateSchemaFileName(this);
            if (FileHelper.FileExists(filename))
            {
                result = XmlSchemaLoad.LoadSchemaXmlFile(filename, this);
            }
            else
            {
                // try schema file name (without upper-lower case characters)
                filename = SchemaHelper.CreateSchemaFileName(this, false);
                if (FileHelper.FileExists(filename))
                {
                    result = XmlSchemaLoad.LoadSchemaXmlFile(filename, this);
                }
                else
                {
                    // try schema file name (for *.xmlc)
                    filename = SchemaHelper.CreateSchemaFileName(this);
                    filename = Path.ChangeExtension(filename, ".xml");
                    if (FileHelper.FileExists(filename))
                    {
                        result = XmlSchemaLoad.LoadSchemaXmlFile(filename, this);
                    }
                    else
                    {
                        return -14;
                    }
                }
            }

            // update menu, selected menu ...
            RaisePropertyChanged(() => MainMenu);

            RaisePropertyChanged(() => SelectedMenu);

            return result;
        }

        /// <summary>
        /// Load schema file (from embedded ressource directory)
        /// </summary>
        public int LoadSchemaFile(string filename)
        {
            // Accepts .xmlc or .xml in any letter case and returns the loader's code directly,
            // otherwise -13. Unlike the parameterless overload, it raises no MainMenu or
            // SelectedMenu notification.
            string fileExtension = Path.GetExtension(filename);
            if (fileExtension.ToUpper() == ".xmlc".ToUpper() || fileExtension.ToUpper() == ".xml".ToUpper())
            {
                return XmlSchemaLoad.LoadSchemaXmlFile(filename, this);
            }
            return -13;
        }

        /// <summary>
        /// Save schema file (user)
        /// </summary>
        public int SaveSchemaFile()
        {
            // call xml data
            return XmlSchemaSave.SaveSchemaXmlFile(this);
        }

        /// <summary>
        /// adopt discharge table
        /// </summary>
        public async System.Threading.Tasks.Task<int> AdoptDischargeTable()
        {
            // go for overlay mode
            switch (SchemaHelper.OverlayMode(this))
            {
                // Overlay modes 0x02 and 0x03 adopt into the conversion table synchronously; every
                // other mode awaits the asynchronous discharge table adoption. Both paths pass the
                // ProfileModel singleton.
                case 0x02:
                case 0x03:
                    return DischargeHelper.AdoptDischargeTableToConversionTable(this, ProfileModel.Instance);
                default:
                    return await DischargeHelper.AdoptDischargeTable(this, ProfileModel.Instance);
            }
        }

        /// <summary>
        /// update oxy plots
        /// </summary>
        public void UpdateOxyPlots(bool update)
        {
            // With true, the current measurement and spectrum plot models are sent on the two
            // mediator channels; with false, null is sent on both.
            if (update)
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTMEASUREMENT, MeasurementList.DataPlot.Plot);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTSPECTRUM, SpectrumList.PlotModel.Plot);
            }
            else
            {
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTMEASUREMENT, null);
                Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATEOXYPLOTSPECTRUM, null);
            }
        }
    }
}
