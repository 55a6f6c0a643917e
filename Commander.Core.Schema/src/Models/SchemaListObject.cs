/*
 * Keeps the open schemas of the program in one shared dictionary keyed by Guid, tracks which one
 * is selected, and keeps one page view model per schema under the same key. Parameter files are
 * opened and saved for one device (.xmld) or for a device list or subdevice set (.xmla), with file
 * dialogs and user alerts along the way. When a file's device does not match, the device context
 * can be rebuilt from the file header, by refilling the connection device list or by adding an
 * empty station, before the file is loaded again. State shared across the methods is the schema
 * dictionary, SelectedID, the page dictionary and the list file name, together with singletons for
 * configuration, connection and stations. Results are integer codes from ErrorConstants, and the
 * caller receives them after any alerts have been shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Data;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Indexing;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

using MvvmCross;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Schema.Models
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to get the object. As an
    /// MvxNotifyPropertyChanged it lets bound views follow SelectedSchema and SchemaPages through
    /// the RaisePropertyChanged calls made throughout this class.
    /// </summary>
    public sealed class SchemaListObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by SchemaObject.ID. AddSchema inserts each schema under schema.ID, so for entries
        /// added there the key always matches the schema's own ID.
        /// </summary>
        private Dictionary<Guid, SchemaObject> _schemaobjects;

        /// <summary>
        /// The setter replaces the whole dictionary without touching _schemapages or SelectedID.
        /// </summary>
        public Dictionary<Guid, SchemaObject> SchemaObjects
        {
            get { return _schemaobjects; }
            set { _schemaobjects = value; }
        }

        /// <summary>
        /// Starts as Guid.Empty but is replaced during construction, because NewSchema selects the
        /// schema it adds.
        /// </summary>
        private Guid _selectedid = Guid.Empty;

        public Guid SelectedID {
            get { return _selectedid; }
            // Setting the current id again does nothing, and ids that are not keys in
            // SchemaObjects are ignored, so this setter only selects a schema that is present at
            // that moment. Clear does not reset it, so after Clear the old id stays until the next
            // AddSchema.
            set
            {
                if (_selectedid != value)
                {
                    if (SchemaObjects.ContainsKey(value))
                    {
                        _selectedid = value;
                        // The getter already returns the newly selected schema here, so its plots
                        // are refreshed before views are told to rebind.
                        SelectedSchema.UpdateOxyPlots(true);
                        RaisePropertyChanged(() => SelectedSchema);
                    }
                }
            }
        }

        public SchemaObject SelectedSchema {
            // Reading this property can change state. With an empty dictionary it first calls
            // NewSchema, which adds a schema and selects it, so after Clear the next read returns
            // a new empty schema rather than null.
            get
            {
                if (SchemaObjects.Count == 0)
                {
                    NewSchema();
                }

                if (SchemaObjects.ContainsKey(SelectedID))
                {
                    return SchemaObjects[SelectedID];
                }

                // Reached when the dictionary is not empty but SelectedID is not one of its keys,
                // for example after SchemaObjects was replaced through its setter.
                return null;
            }
            set
            {
                // Null values and schemas that are not in the dictionary are ignored. The work is
                // handed to SelectedID, so the plot refresh and the notification happen in one
                // place.
                if (value != null)
                {
                    if (SelectedID != value.ID)
                    {
                        if (SchemaObjects.ContainsKey(value.ID))
                        {
                            SelectedID = value.ID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds one page view model per schema, under the same Guid. AddSchema and Clear fill and
        /// empty it together with SchemaObjects.
        /// </summary>
        private readonly Dictionary<Guid, SchemaPageViewModel> _schemapages;

        public Dictionary<Guid, SchemaPageViewModel> BaseSchemaPages {
            get { return _schemapages; }
        }

        public ObservableCollection<SchemaPageViewModel> SchemaPages
        {
            // Each read builds a new collection from the dictionary values. Items added to the
            // returned collection never reach _schemapages, and views only see changes after
            // RaisePropertyChanged for SchemaPages, which AddSchema and Clear raise.
            get { return new ObservableCollection<SchemaPageViewModel>(_schemapages.Values); }
        }

        /// <summary>
        /// Path of the device-list file. It is set when a device-list or subdevice load succeeds
        /// and when a device-list save succeeds, it is emptied by Clear, and the list dialogs use
        /// it as their starting path.
        /// </summary>
        internal string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }

        private string _filename;

        /// <summary>
        /// Created on the first read of Instance. That read also runs the constructor, which
        /// registers the mediator handlers and creates the first schema.
        /// </summary>
        private static SchemaListObject instance;
        public static SchemaListObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SchemaListObject();
                }

                return instance;
            }
        }

        /// <summary>
        /// Cached singletons: one for localised strings, one for program settings such as
        /// ParameterDirectory and ProgramName.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        private SchemaListObject()
        {
            // Both dictionaries must exist before NewSchema runs, because AddSchema writes to both
            // and the SelectedID setter looks up SchemaObjects.
            _schemaobjects = new Dictionary<Guid, SchemaObject>();
            _schemapages = new Dictionary<Guid, SchemaPageViewModel>();

            // Both mediator handlers walk every schema in the dictionary, not only the selected
            // one, and they ignore their argument.
            Mediator.Register(MediatorConstants.MEDIATOR_UPDATESCHEMAITEMSENABLED, UpdateItemsEnabled);

            Mediator.Register(MediatorConstants.MEDIATOR_VELOCITYCHANGED_SPECTRUM, UpdateVelocitySpectrum);

            NewSchema();
        }

        /// <summary>
        /// Datei schließen
        /// </summary>
        public bool Close(bool doclose)
        {
            // Stops at the first schema whose Close returns non-zero and returns false; schemas
            // after it are not asked and nothing is cleared. With doclose false the list stays as
            // it is, and the list and subdevice open methods use this as a precondition before
            // they replace the content.
            foreach (KeyValuePair<Guid, SchemaObject> kvp in SchemaObjects)
            {
                if (kvp.Value.Close(doclose) != 0)
                {
                    return false;
                }
            }

            // The list is emptied only after every schema has accepted its close.
            if (doclose)
            {
                Clear();
            }

            return true;
        }

        /// <summary>
        /// Liste löschen
        /// </summary>
        public void Clear()
        {
            // SelectedID is left unchanged, so the next read of SelectedSchema finds an empty
            // dictionary and creates a new schema. Only SchemaPages is announced here, not
            // SelectedSchema.
            SchemaObjects.Clear();
            _schemapages.Clear();
            RaisePropertyChanged(() => SchemaPages);

            // With the list name emptied, the next list dialog starts at the parameter directory.
            _filename = "";
        }

        /// <summary>
        /// Schema hinzufügen
        /// </summary>
        public void AddSchema(SchemaObject schema)
        {
            // Dictionary.Add throws for an ID that is already present, and it does so before any
            // page is built. The schema must be in the dictionary first, because the SelectedID
            // setter ignores unknown ids.
            SchemaObjects.Add(schema.ID, schema);
            // Selection, with its plot refresh and SelectedSchema notification, happens before the
            // page view model exists. A listener that reacts to that notification does not yet
            // find the page in BaseSchemaPages.
            SelectedID = schema.ID;

            SchemaPageViewModel page = new SchemaPageViewModel(schema);
            // The page wraps the same schema object and is stored under that schema's ID.
            _schemapages.Add(schema.ID, page);

            RaisePropertyChanged(() => SchemaPages);
        }

        /// <summary>
        /// Schema erzeugen
        /// </summary>
        public void NewSchema()
        {
            // Adds a fresh schema, and AddSchema selects it.
            SchemaObject schema = new SchemaObject();
            AddSchema(schema);
        }

        /// <summary>
        /// Lets one dialog open either kind of file. The dialog starts at the selected schema's
        /// file if it exists on disk, otherwise at the list file if that exists, otherwise at the
        /// parameter directory, and FilterIndex preselects the matching filter. A cancelled dialog
        /// leaves result at ERR_UNKNOWN, and nothing is loaded.
        /// </summary>
        public async Task<int> OpenParamFile()
        {
            int result = ErrorConstants.ERR_UNKNOWN;

            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();

            filedialog.Title(LngMng.GetString("DlgTitleOpenParamFile"));
            filedialog.DefaultExtension(".xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParam") + " (*.xmld ,*.xmla)", "*.xmld;*.xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevice") + " (*.xmld)", "*.xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevices") + " (*.xmla)", "*.xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string filename = Config.ParameterDirectory;

            if (!string.IsNullOrEmpty(SelectedSchema.FileName))
            {
                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(SelectedSchema.FileName))
                {
                    filename = SelectedSchema.FileName;
                    filedialog.FilterIndex(".xmld");
                }
            }
            else if (!string.IsNullOrEmpty(FileName))
            {
                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(FileName))
                {
                    filename = FileName;
                    filedialog.FilterIndex(".xmla");
                }
            }

            filename = filedialog.OpenFile(filename);

            if (!string.IsNullOrEmpty(filename))
            {
                // A device-list file is opened for the selected schema's subdevices when its
                // overlay has subdevices, and otherwise as a whole device list. Every other type,
                // including .xml and *.*, goes to the single-device path.
                if (filename.FileType() == FileTypes.XmlParamDevices)
                {
                    if (SchemaHelper.OverlayHasSubdevices(SelectedSchema))
                    {
                        // Passing a name makes these overloads skip their own dialog. They still
                        // close all schemas with Close(false) before loading.
                        result = await OpenParamSubdevicesFile(filename, SelectedID);
                    }
                    else
                    {
                        result = await OpenParamDevicesFile(filename);
                    }
                }
                else
                {
                    result = await OpenParamSingleFile(filename);
                }
            }

            // The directory of the chosen file is remembered only when the load returned 0, so the
            // next dialog starts there.
            if (result == 0)
            {
                ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);
            }

            return result;
        }

        public async Task<int> OpenParamSingleFile()
        {
            // Passing null makes the private overload show its own .xmld dialog.
            return await OpenParamSingleFile(null);
        }

        private async Task<int> OpenParamSingleFile(string filename)
        {
            int result;

            // When no name is given, a dialog is shown. It starts at the selected schema's file if
            // that exists on disk, otherwise at the parameter directory.
            if (string.IsNullOrEmpty(filename))
            {
                IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
                filedialog.Clear();

                filedialog.Title(LngMng.GetString("DlgTitleOpenParamFile"));
                filedialog.DefaultExtension(".xmld");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParam") + " (*.xmld)", "*.xmld");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

                filename = Config.ParameterDirectory;

                if (!string.IsNullOrEmpty(SelectedSchema.FileName))
                {
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(SelectedSchema.FileName))
                    {
                        filename = SelectedSchema.FileName;
                    }
                }

                filename = filedialog.OpenFile(filename);
            }

            result = ErrorConstants.ERR_UNKNOWN;

            // Only the selected schema is asked to close, with doclose false. Any non-zero answer
            // stops the load and ERR_UNKNOWN is returned. A cancelled dialog still reaches
            // OpenParamFile, which returns ERR_UNKNOWN for the empty name.
            if (SelectedSchema.Close(false) == 0)
            {
                result = await OpenParamFile(filename);
            }

            return result;
        }

        /// <summary>
        /// Loads the file into the selected schema. Only ERR_SCHEMA_CHECK_DEVICE_INVALID gets extra
        /// handling: the file header is read to describe the file's device, and depending on the
        /// connection state the user may be offered to rebuild the device context from that header
        /// and load again. Any other result, success included, is returned as the schema reported
        /// it.
        /// </summary>
        public async Task<int> OpenParamFile(string filename)
        {
            int result = ErrorConstants.ERR_UNKNOWN;

            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    result = SelectedSchema.LoadParamFile(filename);
                    if (result == ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID)
                    {
                        byte devicetypeID = 255;
                        ushort setupID = 65535;
                        byte configID = 255;
                        string device = string.Empty;
                        byte overlayNumber = 255;

                        // May be null when no station device is selected; both the message text
                        // and the connected branch depend on that.
                        StationDevice stationdevice = StationDeviceHelper.SelectedStationDevice();

                        // The header values describe the file's device in the message and, if the
                        // reset is chosen, in the new StationDevice.
                        XmlParamLoad.LoadParamXmlDeviceInfo(filename, out devicetypeID, out setupID, out configID, out device, out overlayNumber);

                        string errortext = string.Empty;
                        // The two comparison lines are built only when a device is selected. The
                        // first shows the selected device with its setup, and the second shows the
                        // file's device with its setup word rendered as version text.
                        if (stationdevice != null)
                        {
                            // The file's device text is replaced by the display text that
                            // DeviceHelper builds from it, the device type and the config.
                            device = DeviceHelper.DeviceAsText(device, devicetypeID, configID);

                            errortext += Environment.NewLine;
                            errortext += Environment.NewLine;
                            errortext += string.Format("    {0} - {2} ({3})", stationdevice.Device, LngMng.GetString("InfoVersion"), stationdevice.Setup, LngMng.GetString("InfoDeviceName")) + Environment.NewLine;
                            errortext += string.Format("    {0} - {2} ({3})", device, LngMng.GetString("InfoVersion"), setupID.VersionWordToString(), LngMng.GetString("BaseFile")) + Environment.NewLine;
                        }

                        if (ConnectionObject.Instance.IsConnected)
                        {
                            // With a live connection and a selected device the file is never
                            // loaded again: the mismatch code is returned, and the alert appears
                            // only when type, setup or config actually differ. A live connection
                            // without a selected device falls through to the mode switch.
                            if (stationdevice != null)
                            {
                                if (stationdevice.DeviceTypeID != devicetypeID || stationdevice.SetupID != setupID || stationdevice.ConfigID != configID)
                                {
                                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + errortext, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonCancel"));
                                }
                                return result;
                            }
                        }

                        switch (ConnectionObject.Instance.ConnectionMode)
                        {
                            case ConnectionMode.Connection:
                                // In connection mode with no selected device, the device context
                                // is rebuilt without asking. With a device selected, the user must
                                // confirm first.
                                if (stationdevice == null)
                                {
                                    // The new device takes its type, setup, config, device text
                                    // and overlay number from the file header, and the ID of the
                                    // schema selected at this point.
                                    stationdevice = new StationDevice { ID = SelectedSchema.ID, DeviceTypeID = devicetypeID, SetupID = setupID, ConfigID = configID, Device = device, OverlayNumber = overlayNumber };
                                    result = OpenParamFileInvalidDeviceReset(filename, stationdevice);
                                    break;
                                }

                                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + errortext + Environment.NewLine + LngMng.GetString("MsgSchemaErrorOpenParamWithEmptyDevices"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                                {
                                    stationdevice = new StationDevice { ID = SelectedSchema.ID, DeviceTypeID = devicetypeID, SetupID = setupID, ConfigID = configID, Device = device, OverlayNumber = overlayNumber };
                                    result = OpenParamFileInvalidDeviceReset(filename, stationdevice);
                                }
                                break;

                            case ConnectionMode.Station:
                                // In station mode the user is always asked, and agreeing sets up
                                // an empty station for the device. Declining in either mode, or
                                // being in any other connection mode, returns the mismatch code
                                // unchanged.
                                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + errortext + Environment.NewLine + LngMng.GetString("MsgSchemaErrorOpenParamInEmptyStation"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                                {
                                    stationdevice = new StationDevice { ID = SelectedSchema.ID, DeviceTypeID = devicetypeID, SetupID = setupID, ConfigID = configID, Device = device, OverlayNumber = overlayNumber };
                                    result = OpenParamFileInvalidDeviceReset(filename, stationdevice);
                                }
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early return and exceptions, so views rebind
                // to whatever the selected schema now holds.
                await RaisePropertyChanged(() => SelectedSchema);
            }

            return result;
        }

        /// <summary>
        /// Replaces the device context with the one device built from the file header, then loads
        /// the file again. The result starts as the mismatch code and is overwritten by the second
        /// load. On success, identity fields read from the loaded schema are copied back onto the
        /// device.
        /// </summary>
        private int OpenParamFileInvalidDeviceReset(string filename, StationDevice stationdevice)
        {
            int result = ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID;

            try
            {
                // The current schema is emptied first. If every schema then accepts Close(true),
                // the list is cleared, and the next read of SelectedSchema creates a new schema.
                SelectedSchema.Clear();

                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    // In connection mode the connection device list ends up with exactly the one
                    // device from the file header.
                    case ConnectionMode.Connection:
                        Close(true);

                        ConnectionDeviceList.Instance.Clear();
                        ConnectionDeviceList.Instance.AddDevice(stationdevice);
                        break;

                    case ConnectionMode.Station:
                        // In station mode an empty station is added before the schemas are closed.
                        // The selected station's device list is then emptied and given the single
                        // device.
                        StationsListObject.Instance.AddStation(new StationObject(Guid.Empty));

                        Close(true);
                        StationsListObject.Instance.SelectedStation.DeviceList.Clear();
                        StationsListObject.Instance.SelectedStation.DeviceList.AddDevice(stationdevice);
                        break;
                }

                // The file is loaded again into the selected schema, now that the device context
                // has been replaced.
                result = SelectedSchema.LoadParamFile(filename);

                if (result == ErrorConstants.ERR_OK)
                {
                    // After a good load the device takes the versions, serial number, device text
                    // and class read from the file.
                    stationdevice.SoftwareVersion = SelectedSchema.SoftwareVersion;
                    stationdevice.HardwareVersion = SelectedSchema.HardwareVersion;
                    stationdevice.SerialNumber = SelectedSchema.SerialNumber;
                    stationdevice.Device = SelectedSchema.Device;
                    stationdevice.DeviceClass = SelectedSchema.DeviceClass;

                    // The values of main-menu attribute items 6 and 43 are converted to bytes for
                    // ComplexeKey and DeviceNumber. 255 is used when the item is absent, and it is
                    // also the argument passed to StrToByte.
                    SchemaItem item = SelectedSchema.MainMenu.ItemOfAttribute(6);
                    if (item != null)
                    {
                        stationdevice.ComplexeKey = item.Value.StrToByte(255);
                    }
                    else
                    {
                        stationdevice.ComplexeKey = 255;
                    }

                    item = SelectedSchema.MainMenu.ItemOfAttribute(43);
                    if (item != null)
                    {
                        stationdevice.DeviceNumber = item.Value.StrToByte(255);
                    }
                    else
                    {
                        stationdevice.DeviceNumber = 255;
                    }
                }
            }
            finally
            {
                // Not awaited, because this method is synchronous. The notification is raised even
                // when the reload throws.
                RaisePropertyChanged(() => SelectedSchema);
            }

            return result;
        }

        /// <summary>
        /// Parameter Geräte Datei (Einzelgerät) speichern <br></br>
        /// Dateiauswahl öffnen
        /// </summary>
        public int SaveParamFile()
        {
            // The dialog starts at the selected schema's file when it exists on disk, otherwise at
            // the parameter directory. The overload below handles a cancelled dialog.
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();

            filedialog.Title(LngMng.GetString("DlgTitleSaveParamFile"));
            filedialog.DefaultExtension(".xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParam") + " (*.xmld)", "*.xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string filename = Config.ParameterDirectory;

            if (!string.IsNullOrEmpty(SelectedSchema.FileName))
            {
                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(SelectedSchema.FileName))
                {
                    filename = SelectedSchema.FileName;
                }
            }

            filename = filedialog.SaveFile(filename);

            return SaveParamFile(filename);
        }

        /// <summary>
        /// Parameter Geräte Datei (Einzelgerät) speichern
        /// </summary>
        /// <param name="filename">Übergebener Dateiname</param>
        public int SaveParamFile(string filename)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // Only the selected schema is written. The list file name and the parameter
                // directory stay unchanged, and no alert is raised here.
                int result = SelectedSchema.SaveParamFile(filename);
                RaisePropertyChanged(() => SelectedSchema);
                return result;
            }
            else
            {
                // An empty name means the dialog was cancelled: ERR_CANCEL is returned, nothing
                // is written, and no notification is raised.
                return ErrorConstants.ERR_CANCEL;
            }
        }

        internal async Task<int> OpenParamDevicesFile()
        {
            // Passing null makes the overload show the list dialog.
            return await OpenParamDevicesFile(null);
        }

        /// <summary>
        /// Parameter Datei öffnen (Geräteliste)
        /// </summary>
        internal async Task<int> OpenParamDevicesFile(string filename)
        {
            int result;

            // With no name, a dialog is shown that starts at the list file if it exists, otherwise
            // at the parameter directory.
            if (string.IsNullOrEmpty(filename))
            {
                IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
                filedialog.Clear();

                filedialog.Title(LngMng.GetString("DlgTitleOpenParamDevicesFile"));
                filedialog.DefaultExtension(".xmla");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevices") + " (*.xmla)", "*.xmla");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

                filename = Config.ParameterDirectory;

                if (!string.IsNullOrEmpty(FileName))
                {
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(FileName))
                    {
                        filename = FileName;
                    }
                }

                filename = filedialog.OpenFile(filename);
            }

            result = ErrorConstants.ERR_UNKNOWN;

            // All schemas must accept Close(false) before the load; otherwise ERR_UNKNOWN is
            // returned.
            if (Close(false))
            {
                // Passing true asks the loader for its device check. The mismatch retry inside
                // LoadParamDevicesFile calls the same overload again with false.
                result = await OpenParamDevicesFile(filename, true);
            }

            return result;
        }

        /// <summary>
        /// Parameter Datei öffnen
        /// </summary>
        public async Task<int> OpenParamDevicesFile(string filename, bool checkinvalid)
        {
            // An empty name returns ERR_UNKNOWN before any load or notification. After a load,
            // three refreshes run whatever the result: the selected schema, the flattened device
            // list of the selected station when there is one, and the flattened connection device
            // list.
            int result = ErrorConstants.ERR_UNKNOWN;

            if (string.IsNullOrEmpty(filename)) { return result; }

            result = await LoadParamDevicesFile(filename, checkinvalid);
            if (result == ErrorConstants.ERR_OK)
            {
                // When the overlay has no subdevices, the selected schema takes the list file name
                // as its own FileName, so later single-file dialogs start there.
                if (!SchemaHelper.OverlayHasSubdevices(SelectedSchema))
                {
                    SelectedSchema.FileName = _filename;
                }
            }

            await RaisePropertyChanged(() => SelectedSchema);

            if (StationsListObject.Instance.SelectedStation != null)
            {
                await StationsListObject.Instance.SelectedStation.DeviceList.RaisePropertyChanged(() => StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices);
            }
            await ConnectionDeviceList.Instance.RaisePropertyChanged(() => ConnectionDeviceList.Instance.FlattenDevices);

            return result;
        }

        /// <summary>
        /// Parameter Datei (Geräteliste) speichern
        /// Dateiauswahl öffnen
        /// </summary>
        internal int SaveParamDevicesFile()
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();

            filedialog.Title(LngMng.GetString("DlgTitleSaveParamDevicesFile"));
            filedialog.DefaultExtension(".xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevices") + " (*.xmla)", "*.xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            // The dialog starts at the list file if it exists on disk. If a list name is set but
            // its file is missing, the dialog starts at the bare parameter directory and no
            // station name is proposed.
            string filename = Config.ParameterDirectory;

            if (!string.IsNullOrEmpty(FileName))
            {
                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(FileName))
                {
                    filename = FileName;
                }
            }
            else
            {
                if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
                {
                    // With no list name in station mode, the station label is proposed with the
                    // .xmla extension inside the parameter directory. For example, a label of Hall
                    // A gives Hall A.xmla, and Line.2 gives Line.xmla, because ChangeExtension
                    // replaces the text after the last dot.
                    filename = Path.Combine(filename, Path.ChangeExtension(StationsListObject.Instance.SelectedStation.Label, ".xmla"));
                }
            }

            filename = filedialog.SaveFile(filename);

            if (!string.IsNullOrEmpty(filename))
            {
                // The save overload shows its own alerts and records the list name on success.
                // SelectedSchema is announced afterwards whatever the save returned.
                int result = SaveParamDevicesFile(filename);
                RaisePropertyChanged(() => SelectedSchema);
                return result;
            }
            else
            {
                // A cancelled dialog returns ERR_CANCEL. Nothing is written and _filename is
                // unchanged.
                return ErrorConstants.ERR_CANCEL;
            }
        }

        /// <summary>
        /// Parameter Geräte Datei (Subsystem) öffnen
        /// Dateiauswahl öffnen
        /// </summary>
        public async Task<int> OpenParamSubdevicesFile(Guid deviceid)
        {
            // Passing null makes the next overload show its dialog.
            return await OpenParamSubdevicesFile(null, deviceid);
        }

        /// <summary>
        /// Parameter Geräte Datei (Subsystem) öffnen
        /// </summary>
        internal async Task<int> OpenParamSubdevicesFile(string filename, Guid deviceid)
        {
            int result;

            // The dialog starts at the selected schema's file rather than at the list file. As
            // with the list open, all schemas must accept Close(false) first, or ERR_UNKNOWN is
            // returned.
            if (string.IsNullOrEmpty(filename))
            {
                IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
                filedialog.Clear();

                filedialog.Title(LngMng.GetString("DlgTitleOpenParamFile"));
                filedialog.DefaultExtension(".xmla");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevices") + " (*.xmla)", "*.xmla");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

                filename = Config.ParameterDirectory;

                if (!string.IsNullOrEmpty(SelectedSchema.FileName))
                {
                    if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(SelectedSchema.FileName))
                    {
                        filename = SelectedSchema.FileName;
                    }
                }

                filename = filedialog.OpenFile(filename);
            }

            result = ErrorConstants.ERR_UNKNOWN;

            if (Close(false))
            {
                result = await OpenParamSubdevicesFile(filename, deviceid, true);
            }

            return result;
        }

        /// <summary>
        /// Parameter Geräte Datei (Subsystem) öffnen
        /// </summary>
        public async Task<int> OpenParamSubdevicesFile(string filename, Guid deviceid, bool checkinvalid)
        {
            // Follows the same flow as the device-list variant, except that the load targets
            // deviceid and the selected schema's FileName is not touched. The same three refreshes
            // follow whatever the result.
            int result = ErrorConstants.ERR_UNKNOWN;

            if (string.IsNullOrEmpty(filename)) { return result; }

            result = await LoadParamSubdevicesFile(filename, deviceid, checkinvalid);

            await RaisePropertyChanged(() => SelectedSchema);

            if (StationsListObject.Instance.SelectedStation != null)
            {
                await StationsListObject.Instance.SelectedStation.DeviceList.RaisePropertyChanged(() => StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices);
            }
            await ConnectionDeviceList.Instance.RaisePropertyChanged(() => ConnectionDeviceList.Instance.FlattenDevices);

            return result;
        }

        /// <summary>
        /// Parameter Datei (Geräteliste) speichern
        /// Dateiauswahl öffnen
        /// </summary>
        internal int SaveParamSubdevicesFile(Guid deviceid)
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();

            filedialog.Title(LngMng.GetString("DlgTitleSaveParamFile"));
            filedialog.DefaultExtension(".xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParamDevices") + " (*.xmla)", "*.xmla");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            // The dialog starts at the list file if it exists, otherwise at the parameter
            // directory.
            string filename = Config.ParameterDirectory;

            if (!string.IsNullOrEmpty(FileName))
            {
                if (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(FileName))
                {
                    filename = FileName;
                }
            }

            filename = filedialog.SaveFile(filename);

            // The name can be empty after a cancelled dialog; the overload returns ERR_CANCEL
            // for that case.
            return SaveParamSubdevicesFile(filename, deviceid);
        }

        /// <summary>
        /// Copies parameter values from a single-device file into the selected schema without
        /// replacing it. The file is read into a temporary schema built with the header's type,
        /// setup and config, and IndexHelpers then moves the values across. Every result ends in
        /// one final switch that either alerts or stays silent.
        /// </summary>
        public async Task UpgradeParameterFile()
        {
            IFileDialogs filedialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialog.Clear();

            filedialog.Title(LngMng.GetString("DlgTitleOpenParamFile"));
            filedialog.DefaultExtension(".xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXmlParam") + " (*.xmld)", "*.xmld");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialog.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string filename = filedialog.OpenFile(Config.ParameterDirectory);
            // Cancelling the dialog returns before any alert is shown.
            if (string.IsNullOrEmpty(filename)) { return; }

            int result = ErrorConstants.ERR_OK;

            string extension = Path.GetExtension(filename);
            // Calling ToUpper on both sides makes the comparison ignore letter case, so .XMLD and
            // .Xml pass. Any other extension is rejected before the file is read.
            if (extension.ToUpper() != ".xmld".ToUpper() && extension.ToUpper() != ".xml".ToUpper())
            {
                result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }

            string devicetext;
            string message;

            if (result == ErrorConstants.ERR_OK)
            {
                byte device;
                ushort setupID;
                byte configID;
                // The header read gives the file's type, setup word, config, device text and
                // overlay number. The overlay number is not used further here.
                result = XmlParamLoad.LoadParamXmlDeviceInfo(filename, out device, out setupID, out configID, out devicetext, out byte overlayNumber);

                if (result == ErrorConstants.ERR_OK)
                {
                    // The file's device type must match the selected schema's type, with one
                    // allowed exception: an MRL7 file may go into an MRL8 schema.
                    if (device != SelectedSchema.DeviceTypeID)
                    {
                        if (device != DeviceConstants.DEV_BYTE_MRL7 || SelectedSchema.DeviceTypeID != DeviceConstants.DEV_BYTE_MRL8)
                        {
                            result = ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID;
                        }
                    }

                    if (result == ErrorConstants.ERR_OK)
                    {
                        // A differing config, or the accepted type pair, still needs confirmation.
                        // Refusing gives ERR_CANCEL, which ends without any alert.
                        if (configID != SelectedSchema.ConfigID || device != SelectedSchema.DeviceTypeID)
                        {
                            devicetext = DeviceHelper.DeviceAsText(devicetext, device, configID);

                            message = LngMng.GetString("MsgSchemaErrorDeviceInvalid");
                            message += Environment.NewLine;
                            message += Environment.NewLine;
                            // The message compares the selected schema's device and setup with the
                            // file's device text and its setup word rendered as version text.
                            message += string.Format("    {0} - {1} ({2})", SelectedSchema.Device, SelectedSchema.Setup, LngMng.GetString("InfoDeviceName")) + Environment.NewLine;
                            message += string.Format("    {0} - {1} ({2})", devicetext, setupID.VersionWordToString(), LngMng.GetString("BaseFile")) + Environment.NewLine;
                            message += Environment.NewLine;
                            message += LngMng.GetString("MsgBaseContinue");

                            if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(message, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                            {
                                result = ErrorConstants.ERR_CANCEL;
                            }
                        }
                    }
                }

                // The temporary schema is disposed when the block ends. It is created even when an
                // earlier step failed, but the file is loaded into it only while result is still
                // ERR_OK.
                using (SchemaObject schema = new SchemaObject())
                {
                    schema.DeviceTypeID = device;
                    schema.SetupID = setupID;
                    schema.ConfigID = configID;

                    // This device only carries the header IDs into the loader; it is not added to
                    // any device list.
                    StationDevice stationdevice = new StationDevice();
                    stationdevice.DeviceTypeID = device;
                    stationdevice.SetupID = setupID;
                    stationdevice.ConfigID = configID;

                    if (result == ErrorConstants.ERR_OK)
                    {
                        try
                        {
                            // While the file is read, Loading is set on the selected schema, not
                            // on the temporary one. It is cleared in finally, so an exception
                            // cannot leave it set.
                            SelectedSchema.Loading = true;
                            result = XmlParamLoad.LoadParamXmlFile(filename, schema, stationdevice, false);
                        }
                        finally
                        {
                            SelectedSchema.Loading = false;
                        }
                    }

                    switch (result)
                    {
                        // A partial load (-35, items left out by the maintenance check) is still transferred, and the result is
                        // then reported as ERR_OK.
                        case ErrorConstants.ERR_SCHEMA_ISADMINFILE:
                        case ErrorConstants.ERR_OK:
                            // Both transfers copy from the temporary schema into the selected one.
                            // The first runs with Loading set on the target, and the second runs
                            // with it cleared.
                            SelectedSchema.Loading = true;
                            IndexHelpers.UpgradeParamValues(schema, SelectedSchema);
                            SelectedSchema.Loading = false;

                            IndexHelpers.UpgradeParamValues(schema, SelectedSchema);
                            result = ErrorConstants.ERR_OK;
                            break;
                    }
                }
            }

            // ERR_OK and ERR_CANCEL end silently, and DeviceInvalid gets its own alert. Every other
            // code, including FileNotValid from the extension check and failures from the header
            // read, shows the generic message with the numeric code.
            switch (result)
            {
                case ErrorConstants.ERR_OK:
                case ErrorConstants.ERR_CANCEL:
                    break;

                case ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaErrorDeviceInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgCommunicationErrorUnknownJob"), result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }
        }

        /// <summary>
        /// UpdateItemsEnabled
        /// </summary>
        private void UpdateItemsEnabled(object args)
        {
            foreach (KeyValuePair<Guid, SchemaObject> kvp in SchemaObjects)
            {
                if (kvp.Value.MainMenu != null)
                {
                    kvp.Value.MainMenu.UpdateAttributeEnabled(false);
                    kvp.Value.MainMenu.UpdateAttributeVisibile();
                    SchemaHelper.UpdateOverlayEnabled(kvp.Value);
                }
            }
        }

        /// <summary>
        /// UpdateVelocitySpectrum
        /// </summary>
        private void UpdateVelocitySpectrum(object args)
        {
            foreach (KeyValuePair<Guid, SchemaObject> kvp in SchemaObjects)
            {
                kvp.Value.SpectrumList.UpdateVelocitySpectrum();
            }
        }

        public void UpdateValues()
        {
            // Reading SelectedSchema can create a schema when the dictionary is empty. That also
            // adds its page, so the page lookup then succeeds, and the selected page view model
            // tells its views to reread every property.
            if (SelectedSchema != null)
            {
                if (BaseSchemaPages.ContainsKey(SelectedID))
                    BaseSchemaPages[SelectedID].RaiseAllPropertiesChanged();
            }
        }

        public void UpdatePlots()
        {
            // For each schema, the spectrum plot model is updated and then invalidated so that it
            // is redrawn, and the measurement plots are updated after it.
            foreach (KeyValuePair<Guid, SchemaObject> kvp in SchemaObjects)
            {
                kvp.Value.SpectrumList.PlotModel.UpdateModel();
                kvp.Value.SpectrumList.PlotModel.InvalidatePlot();

                kvp.Value.MeasurementList.DataPlot.UpdatePlots();
            }
        }

        /// <summary>
        /// Only .xmla and .xml names, in any letter case, reach the loader; anything else gets the
        /// unknown-format alert. Each result code has its own handling, and the result, which the
        /// mismatch branch may replace, is returned.
        /// </summary>
        private async Task<int> LoadParamDevicesFile(string filename, bool checkinvalid)
        {
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

            string extension = Path.GetExtension(filename);
            if (extension.ToUpper() == ".xmla".ToUpper() || extension.ToUpper() == ".xml".ToUpper())
            {
                result = XmlParamLoad.LoadParamDevicesXmlFile(filename, checkinvalid);
            }

            switch (result)
            {
                case ErrorConstants.ERR_OK:
                    // On success the list file name is recorded before the overlay check. A failed
                    // overlay check only shows an alert: the result stays ERR_OK and the data
                    // stays loaded.
                    _filename = filename;
                    if (!CheckOverlayNumberValid())
                    {
                        // The message format receives the program name and a constant name as its
                        // two arguments.
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgSchemaErrorOverlayNumberInvalid"), Config.ProgramName, "SQ-Commander"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    }
                    break;

                case ErrorConstants.ERR_FILE_OPEN:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_FILE_NOT_FOUND:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_SCHEMA_PROGRAMSESSION:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgSchemaErrorProgramSessionInvalid"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;


                case ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID:
                    
                    // With a live connection the mismatch is only reported, and the result stays
                    // the mismatch code.
                    if (ConnectionObject.Instance.IsConnected)
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonCancel"));
                        break;
                    }

                    switch (ConnectionObject.Instance.ConnectionMode)
                    {
                        case ConnectionMode.Connection:
                            // Agreeing closes and clears all schemas, empties the connection
                            // device list, and reopens through the public overload with
                            // checkinvalid false. That call's own load, alerts and refreshes
                            // finish before this method returns its result. Declining keeps the
                            // mismatch code.
                            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + " " + LngMng.GetString("MsgSchemaErrorOpenParamWithEmptyDevices"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                            {
                                Close(true);
                                ConnectionDeviceList.Instance.Clear();
                                result = await OpenParamDevicesFile(filename, false);
                            }
                            break;

                        case ConnectionMode.Station:
                            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + " " + LngMng.GetString("MsgSchemaErrorOpenParamInEmptyStation"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                            {
                                // Station mode adds an empty station first. It then clears the
                                // schemas and the selected station's device list before reopening
                                // with checkinvalid false.
                                StationsListObject.Instance.AddStation(new StationObject(Guid.Empty));

                                Close(true);
                                StationsListObject.Instance.SelectedStation.DeviceList.Clear();
                                result = await OpenParamDevicesFile(filename, false);

                                // After the nested open, ERR_OK records the list name and a
                                // program-session failure shows its alert. Other results are
                                // returned as they are.
                                switch (result)
                                {
                                    case ErrorConstants.ERR_SCHEMA_PROGRAMSESSION:
                                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgSchemaErrorProgramSessionInvalid"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                                        break;

                                    case ErrorConstants.ERR_OK:
                                        _filename = filename;
                                        break;
                                }
                            }
                            break;
                    }
                    break;

                default:
                    // Any code not listed above gets the generic open-error alert.
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Writes the device list when the name ends in .xmla or .xml in any letter case; any other
        /// extension gives ERR_FILE_UNKNOWN_FORMAT with its alert. On success only the list file
        /// name is recorded, and the parameter directory is not changed here.
        /// </summary>
        public int SaveParamDevicesFile(string filename)
        {
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

            string extension = Path.GetExtension(filename);
            if (extension.ToUpper() == ".xmla".ToUpper() || extension.ToUpper() == ".xml".ToUpper())
            {
                result = XmlParamSave.SaveParamDevicesXmlFile(filename);
            }

            switch (result)
            {
                case ErrorConstants.ERR_OK:
                    _filename = filename;
                    break;

                case ErrorConstants.ERR_FILE_CREATE:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Handles outcomes the same way as LoadParamDevicesFile, but for the subdevices of one
        /// device. On success it also records the list name and remembers the file's directory. The
        /// codes -1090, -1091 and -1092 share one assignment alert that receives the program name.
        /// </summary>
        private async Task<int> LoadParamSubdevicesFile(string filename, Guid deviceid, bool checkinvalid)
        {
            int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

            string extension = Path.GetExtension(filename);
            if (extension.ToUpper() == ".xmla".ToUpper() || extension.ToUpper() == ".xml".ToUpper())
            {
                result = XmlParamLoad.LoadParamSubdevicesXmlFile(filename, deviceid, checkinvalid);
            }

            switch (result)
            {
                case ErrorConstants.ERR_OK:
                    _filename = filename;
                    ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);
                    break;

                case ErrorConstants.ERR_FILE_OPEN:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_FILE_NOT_FOUND:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_SCHEMA_PROGRAMSESSION:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgSchemaErrorProgramSessionInvalid"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case -1092:
                case -1091:
                case -1090:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgDeviceListErrorAssignment"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case ErrorConstants.ERR_SCHEMA_CHECK_DEVICE_INVALID:

                    // With a live connection the mismatch is only reported, and the mismatch code
                    // is returned.
                    if (ConnectionObject.Instance.IsConnected)
                    {
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonCancel"));
                        break;
                    }

                    switch (ConnectionObject.Instance.ConnectionMode)
                    {
                        case ConnectionMode.Connection:
                            // The retry after confirmation goes through OpenParamDevicesFile with
                            // checkinvalid false, so the file is reloaded as a whole device list
                            // rather than for deviceid.
                            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + " " + LngMng.GetString("MsgSchemaErrorOpenParamWithEmptyDevices"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                            {
                                Close(true);
                                ConnectionDeviceList.Instance.Clear();
                                result = await OpenParamDevicesFile(filename, false);
                            }
                            break;

                        case ConnectionMode.Station:
                            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgSchemaErrorConnectedDeviceInvalid") + " " + LngMng.GetString("MsgSchemaErrorOpenParamInEmptyStation"), LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                            {
                                StationsListObject.Instance.AddStation(new StationObject(Guid.Empty));

                                Close(true);
                                StationsListObject.Instance.SelectedStation.DeviceList.Clear();
                                result = await OpenParamDevicesFile(filename, false);

                                switch (result)
                                {
                                    case ErrorConstants.ERR_SCHEMA_PROGRAMSESSION:
                                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgSchemaErrorProgramSessionInvalid"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                                        break;

                                    case ErrorConstants.ERR_OK:
                                        _filename = filename;
                                        break;
                                }
                            }
                            break;
                    }
                    break;

                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        public int SaveParamSubdevicesFile(string filename, Guid deviceid)
        {
            // An empty name means the dialog was cancelled: ERR_CANCEL is returned, nothing is
            // written, and no notification is raised.
            if (!string.IsNullOrEmpty(filename))
            {
                // The subdevices of deviceid are saved only when the extension is .xmla or .xml in
                // any letter case; any other extension keeps this result and shows its alert.
                int result = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;

                string extension = Path.GetExtension(filename);
                if (extension.ToUpper() == ".xmla".ToUpper() || extension.ToUpper() == ".xml".ToUpper())
                {
                    result = XmlParamSave.SaveParamSubdevicesXmlFile(filename, deviceid);
                }

                switch (result)
                {
                    case ErrorConstants.ERR_OK:
                        // Success remembers the file's directory. Unlike the device-list save,
                        // this does not change _filename.
                        ConfigObject.Instance.ParameterDirectory = Path.GetDirectoryName(filename);
                        break;

                    case ErrorConstants.ERR_FILE_CREATE:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;

                    case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;

                    case -1092:
                    case -1091:
                    case -1090:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgDeviceListErrorAssignment"), Config.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;

                    default:
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                }

                // Raised for every non-empty name, whether the save succeeded or failed.
                RaisePropertyChanged(() => SelectedSchema);
                return result;
            }
            else
            {
                return ErrorConstants.ERR_CANCEL;
            }
        }

        /// <summary>
        /// CheckOverlayNumberValid
        /// </summary>
        public bool CheckOverlayNumberValid()
        {
            // Returns false at the first schema whose overlay check fails and true when all of
            // them pass; an empty dictionary gives true. LoadParamDevicesFile calls this after a
            // successful load.
            foreach (KeyValuePair<Guid, SchemaObject> kvp in SchemaObjects)
            {
                if (!SchemaHelper.CheckOverlayEnabled(kvp.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
