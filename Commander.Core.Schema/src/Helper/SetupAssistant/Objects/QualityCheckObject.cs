/*
 * Exports a quality-check snapshot of the current device setup into a folder the user names and
 * picks. Update() first fills in default file names and decides which exports are possible from
 * the selected radar schema, its station device list and the active profile. SaveFolder(), run
 * through SaveFolderCommand, asks for a parent folder and confirms overwriting or creating the
 * target. It then writes each ticked and enabled file there. The state lives in one shared
 * singleton, so the folder and file names persist between openings until Clear() resets the file
 * entries.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper;
using Commander.Core.Lng;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;

namespace Commander.Core.Schema.Helper.SetupAssistant.Objects
{
    /// <summary>
    /// Singleton state behind the quality-check step of the setup assistant; the properties are
    /// bound to the UI and read directly by SaveFolder.
    /// </summary>
    public class QualityCheckObject : MvxNotifyPropertyChanged
    {
        #region Variables

        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        /// <summary>
        /// Main device found by the last Update() call; it is null when no station device list or
        /// overlay main device exists. SaveFolder reads it to pick the device ID when saving
        /// sub-device parameters.
        /// </summary>
        private StationDevice maindevice;
        /// <summary>
        /// Name of the subfolder created under the folder the user picks, not a full path.
        /// </summary>
        private string _folder;

        private string _spectrumfile;
        private bool _spectrumfileisenabled;
        private bool _spectrumfilechecked;

        private string _measurementfile;
        private bool _measurementfileisenabled;
        private bool _measurementfilechecked;

        private string _profilefile;
        private bool _profilefileisenabled;
        private bool _profilefilechecked;

        private string _paramfile;
        private bool _paramfilechecked;

        private string _paramdevicesfile;
        private bool _paramdevicesfileisenabled;
        private bool _paramdevicesfilechecked;

        #endregion


        #region Properties

        /* Reference */
        public SchemaListObject SchemaList
        {
            get { return SchemaListObject.Instance; }
        }

        /* Reference */
        public ProfileModel Profile
        {
            get { return ProfileModel.Instance; }
        }

        /* Folder */
        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        /* SpectrumFile */
        public string SpectrumFile
        {
            get { return _spectrumfile; }
            set { _spectrumfile = value; }
        }

        public bool SpectrumFileIsEnabled
        {
            get { return _spectrumfileisenabled; }
            set { _spectrumfileisenabled = value; }
        }

        public bool SpectrumFileChecked
        {
            // An export counts as checked only while it is also enabled, so a stale tick on an
            // unavailable file is never saved.
            get { return _spectrumfilechecked && _spectrumfileisenabled; }
            set { _spectrumfilechecked = value; }
        }

        /* MeasurementFile */
        public string MeasurementFile
        {
            get { return _measurementfile; }
            set { _measurementfile = value; }
        }

        public bool MeasurementFileIsEnabled
        {
            get { return _measurementfileisenabled; }
            set { _measurementfileisenabled = value; }
        }

        public bool MeasurementFileChecked
        {
            get { return _measurementfilechecked && _measurementfileisenabled; }
            set { _measurementfilechecked = value; }
        }

        /* ProfileFile */
        public string ProfileFile
        {
            get { return _profilefile; }
            set { _profilefile = value; }
        }

        public bool ProfileFileIsEnabled
        {
            get { return _profilefileisenabled; }
            set { _profilefileisenabled = value; }
        }

        public bool ProfileFileChecked
        {
            get { return _profilefilechecked && _profilefileisenabled; }
            set { _profilefilechecked = value; }
        }

        /* ParamFile */
        public string ParamFile
        {
            get { return _paramfile; }
            set { _paramfile = value; }
        }

        public bool ParamFileChecked
        {
            // Unlike the other files, the device parameter file has no enabled flag: once ticked
            // it is always written.
            get { return _paramfilechecked; }
            set { _paramfilechecked = value; }
        }

        /* ParamDevicesFile */
        public string ParamDevicesFile
        {
            get { return _paramdevicesfile; }
            set { _paramdevicesfile = value; }
        }

        public bool ParamDevicesFileIsEnabled
        {
            get { return _paramdevicesfileisenabled; }
            set { _paramdevicesfileisenabled = value; }
        }

        public bool ParamDevicesFileChecked
        {
            // Enabled only when more than one flattened device exists; see Update().
            get { return _paramdevicesfilechecked && _paramdevicesfileisenabled; }
            set { _paramdevicesfilechecked = value; }
        }

        #endregion


        #region Singleton

        private static QualityCheckObject instance;

        /// <summary>
        /// Created on first access; the constructor is private, so every caller shares this
        /// instance and its remembered folder and file names.
        /// </summary>
        public static QualityCheckObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new QualityCheckObject();
                }
                return instance;
            }
        }

        private QualityCheckObject()
        {
        }

        #endregion


        #region Command - Instance

        public IMvxAsyncCommand SaveFolderCommand
        {
            get
            {
                // A new command wrapping SaveFolder is returned on each read of the property.
                return new MvxAsyncCommand(() => SaveFolder());
            }
        }

        #endregion


        #region Command - Function

        /// <summary>
        /// Result codes: 0 means continue or success, and 98 means the user cancelled. Every step
        /// after folder selection runs only while result is still 0. Once any step sets 98, the
        /// remaining steps are skipped and no message is shown.
        /// </summary>
        private async Task SaveFolder()
        {
            /* Get radar schema */
            SchemaObject radarschema = OverlayNumberHelpers.RadarSchema(SchemaList.SelectedSchema);
            // Without a radar schema there is nothing to export, so the method returns quietly
            // with no alert.
            if (radarschema == null)
            {
                return;
            }

            /* Check data */
            if (string.IsNullOrEmpty(_folder))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileFolderRequired"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                return;
            }

            Int32 result = 0;
            String path = Config.QualityCheckDirectory;

            /* Choose folder */
            IFileDialogs fdialog = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fdialog.Clear();
            fdialog.Description(LngMng.GetString("DlgTitleSaveQualityCheck"));
            fdialog.NewFolderButton(true);
            // The dialog starts at the last used quality-check directory; an empty or null answer
            // is treated as a cancel.
            path = fdialog.OpenFolder(path);
            if (string.IsNullOrEmpty(path))
            {
                result = 98;
            }

            IUserInteraction uiinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();

            /* Check folder */
            if (result == 0)
            {
                // Example: picking C:\QC with Folder "Site_x" gives the target C:\QC\Site_x.
                path = Path.Combine(path, _folder);
                if (FileHelper.FolderExists(path))
                {
                    if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LngMng.GetString("MsgFileFolderExistsDeleteAndOverwrite"), _folder),
                                                                                       LngMng.GetString("MsgTitleConfirmation"),
                                                                                       LngMng.GetString("ButtonOk"),
                                                                                       LngMng.GetString("ButtonCancel")))
                    {
                        // The existing target is deleted only after the user confirms, so the
                        // export does not mix with older files. EnsureFolderExists below recreates
                        // it.
                        FileHelper.DeleteFolder(path, true);
                    }
                    else
                    {
                        result = 98;
                    }
                }
                else if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(String.Format(LngMng.GetString("MsgFileFolderCreate"), _folder),
                                                                                         LngMng.GetString("MsgTitleConfirmation"),
                                                                                         LngMng.GetString("ButtonOk"),
                                                                                         LngMng.GetString("ButtonCancel")))
                {
                    result = 98;
                }
            }

            /* Check data */
            if (result == 0)
            {
                FileHelper.EnsureFolderExists(path);

                /* Save spectrum */
                if (_spectrumfileisenabled
                    && _spectrumfilechecked)
                {
                    String spectrumfile = Path.Combine(path, _spectrumfile);
                    // The current file name and spectrum directory are stored and put back after
                    // the save. This leaves the working spectrum file and configured directory as
                    // they were, even if saving under the export path changed them.
                    String oldfile = radarschema.SpectrumList.FileName;
                    String oldfolder = Config.SpectrumDirectory;

                    radarschema.SpectrumList.SaveFile(spectrumfile);

                    radarschema.SpectrumList.FileName = oldfile;
                    Config.SpectrumDirectory = oldfolder;
                }

                /* Save measurement */
                if (_measurementfileisenabled
                    && _measurementfilechecked)
                {
                    String measurementfile = Path.Combine(path, _measurementfile);
                    // Same restore pattern as above: the measurement data file keeps its working
                    // file name after the copy is written.
                    String oldfile = radarschema.MeasurementList.DataFile.FileName;

                    radarschema.MeasurementList.DataFile.SaveFile(measurementfile);

                    radarschema.MeasurementList.DataFile.FileName = oldfile;
                }

                /* Save profile */
                if (_profilefileisenabled
                    && _profilefilechecked)
                {
                    String profilefile = Path.Combine(path, _profilefile);
                    String oldfile = Profile.FileName;
                    String oldfolder = Config.ProfileDirectory;

                    // The profile is written with a null second argument, then its file name and
                    // the configured profile directory are restored.
                    Profile.SaveFile(profilefile, null);

                    Profile.FileName = oldfile;
                    Config.ProfileDirectory = oldfolder;
                }

                /* Save device parameters */
                if (_paramfilechecked)
                {
                    String paramfile = Path.Combine(path, _paramfile);
                    String oldfile = radarschema.FileName;
                    String oldfolder = Config.ParameterDirectory;

                    // The file's extension decides the format. Names with the devices-parameter
                    // type are saved through the schema list as sub-device parameters; all other
                    // names get the radar schema's single-device parameter file.
                    if (FileTypesHelper.FileType(paramfile) == FileTypes.XmlParamDevices)
                    {
                        Guid schemaid = radarschema.ID;

                        if (this.maindevice != null)
                        {
                            // SaveParamSubdevicesFile is run with the main device selected when
                            // one is known.
                            SchemaListObject.Instance.SelectedID = this.maindevice.ID;
                        }

                        try
                        {
                            SchemaList.SaveParamSubdevicesFile(paramfile, schemaid);
                        }
                        finally
                        {
                            // The selection is set back to the radar schema's ID even if the save
                            // throws, so the rest of the app does not keep the main device
                            // selected.
                            SchemaListObject.Instance.SelectedID = schemaid;
                        }
                    }
                    else
                    {
                        radarschema.SaveParamFile(paramfile);
                    }

                    radarschema.FileName = oldfile;
                    Config.ParameterDirectory = oldfolder;
                }

                /* Save devices parameters */
                if (_paramdevicesfileisenabled
                    && _paramdevicesfilechecked)
                {
                    String paramdevicesfile = Path.Combine(path, _paramdevicesfile);
                    String oldfile = SchemaList.FileName;
                    String oldfolder = Config.ParameterDirectory;

                    // Writes the parameters of all devices through the schema list, then restores
                    // the list's file name and the parameter directory.
                    SchemaList.SaveParamDevicesFile(paramdevicesfile);

                    SchemaList.FileName = oldfile;
                    Config.ParameterDirectory = oldfolder;
                }
            }

            /* Alert results */
            switch (result)
            {
                default:
                    // Any code other than 0, 98 or -16 shows a generic save-error message.
                    uiinteraction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;

                case -16:
                    uiinteraction.Alert(String.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), _folder), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));

                    break;
                // 98 is set both when the folder dialog is dismissed and when a confirmation is
                // declined.
                case 98: /* file save canceled by user, 
                          * do not alert */
                    break;

                case 0:
                    // Stores the parent of the export folder, not the export folder itself. In the
                    // C:\QC\Site_x example, C:\QC is stored, so the next dialog opens there.
                    Config.QualityCheckDirectory = Path.GetDirectoryName(path);
                    break;
            }
        }

        #endregion


        #region Functions

        /// <summary>
        /// Blanks all file names and ticks every checkbox, while disabling the exports that have an
        /// enabled flag. Folder and the main device are left untouched. Because Update() fills in
        /// only empty names, calling Clear() and then Update() gives fresh default names.
        /// </summary>
        public void Clear()
        {
            _spectrumfile = "";
            _spectrumfileisenabled = false;
            _spectrumfilechecked = true;

            _measurementfile = "";
            _measurementfileisenabled = false;
            _measurementfilechecked = true;

            _profilefile = "";
            _profilefileisenabled = false;
            _profilefilechecked = true;

            _paramfile = "";
            _paramfilechecked = true;

            _paramdevicesfile = "";
            _paramdevicesfileisenabled = false;
            _paramdevicesfilechecked = true;
        }

        /// <summary>
        /// Recomputes availability and fills in any empty names; names that already have a value,
        /// including Folder, are kept. It must run before SaveFolder so the enabled flags and main
        /// device match the current selection.
        /// </summary>
        public void Update()
        {
            /* Reset */
            this.maindevice = null;

            /* Get radar schema */
            SchemaObject radarschema = OverlayNumberHelpers.RadarSchema(SchemaList.SelectedSchema);
            if (radarschema == null)
            {
                // Without a radar schema, the flags and names from an earlier run stay as they
                // were, but the main device has already been reset to null.
                return;
            }

            // Base name for the default files: the radar schema's device, replaced by the overlay
            // main device's name when one is found.
            String devicexx = radarschema.Device;
            StationDeviceList devicelist;
            if ((devicelist = StationDeviceHelper.StationDeviceList()) != null)
            {
                this.maindevice = StationDeviceHelper.OverlayMainDevice(devicelist.SelectedDevice, devicelist);
                if (this.maindevice != null)
                {
                    devicexx = this.maindevice.Device;
                }
            }

            /* Set status */
            SpectrumFileIsEnabled = radarschema.SpectrumList.Count > 0;
            MeasurementFileIsEnabled = radarschema.MeasurementList.DataFile.DataLines.Count > 0;
            ProfileFileIsEnabled = Profile.DischargeList.ActiveDischargeItems.Count > 0;
            // When the device list is null, the null-conditional count compares as null > 1, which
            // is false. Exporting all device parameters needs at least two devices.
            ParamDevicesFileIsEnabled = StationDeviceHelper.StationDeviceList()?.FlattenDevices.Count > 1;

            if (this.maindevice != null
                && DeviceHelper.DeviceOverlayMode(this.maindevice.DeviceTypeID, this.maindevice.ConfigID, this.maindevice.OverlayNumber) == 1)
            {
                // In overlay mode 1, the overlay device count is used in place of the plain
                // flattened count.
                ParamDevicesFileIsEnabled = StationDeviceHelper.StationDeviceList()?.FlattenDevicesOverlay.Count > 1;
            }

            /* Auto complete folder */
            if (String.IsNullOrEmpty(_folder))
            {
                // In station connection mode, the folder is named after the selected station's
                // label. Otherwise, or when the label is empty, the device name is used.
                if (ConnectionObject.Instance.ConnectionMode == Commander.Core.Connection.Helper.Constants.ConnectionMode.Station
                    && StationsListObject.Instance.SelectedStation != null)
                {
                    _folder = StationsListObject.Instance.SelectedStation.Label;
                }

                if (String.IsNullOrEmpty(_folder))
                {
                    _folder = devicexx;
                }
                
                // A timestamp from ValueHelper is always appended, so a default folder name
                // differs from one run to the next.
                _folder = _folder + "_" + ValueHelper.DateTimeToMelvatoDate(DateTime.Now);
            }

            /* Autocomplete spectrum file */
            if (String.IsNullOrEmpty(_spectrumfile))
            {
                // Example: a device name of "R1" gives "R1.xmls". ChangeExtension also replaces
                // any extension the name already has.
                _spectrumfile = Path.ChangeExtension(devicexx, ".xmls");
            }

            /* Autocomplete measurement file */
            if (String.IsNullOrEmpty(_measurementfile))
            {
                _measurementfile = Path.ChangeExtension(devicexx, ".csv");
            }

            /* Autocomplete profile file */
            if (String.IsNullOrEmpty(_profilefile))
            {
                if (!String.IsNullOrEmpty(Profile.FileName))
                {
                    // The profile keeps its current file name without the directory; otherwise a
                    // localized base name with .xmlp is used.
                    _profilefile = Path.GetFileName(Profile.FileName);
                }
                else
                {
                    /* Base profile name */
                    _profilefile = Path.ChangeExtension(LngMng.GetString("BaseProfile"), ".xmlp");
                }
            }

            /* Autocomplete device parameters file */
            if (String.IsNullOrEmpty(_paramfile))
            {
                _paramfile = Path.ChangeExtension(devicexx, ".xmld");
                if (this.maindevice != null
                    && DeviceHelper.DeviceOverlayMode(this.maindevice.DeviceTypeID, this.maindevice.ConfigID, this.maindevice.OverlayNumber) == 1)
                {
                    // In overlay mode 1, the .xmla extension replaces .xmld. This extension,
                    // through its file type, changes how SaveFolder writes the parameter file.
                    _paramfile = Path.ChangeExtension(devicexx, ".xmla");
                }
            }

            /* Autocomplete devices parameters file */
            if (_paramdevicesfileisenabled && String.IsNullOrEmpty(_paramdevicesfile))
            {
                if (!String.IsNullOrEmpty(SchemaList.FileName))
                {
                    // The schema list's current file name is reused without its directory;
                    // otherwise a localized base name with .xmla is used.
                    _paramdevicesfile = Path.GetFileName(SchemaList.FileName);
                }
                else
                {
                    /* Base devices parameters name */
                    _paramdevicesfile = Path.ChangeExtension(LngMng.GetString("BaseDevices"), ".xmla");
                }
            }
        }

        #endregion
    }
}
