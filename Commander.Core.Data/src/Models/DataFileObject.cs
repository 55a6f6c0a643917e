/*
 * Holds one data set that is read from or written to a CSV data file, along with the current file
 * name. The data set is made of channels keyed by a byte id and a list of data lines, and is
 * reached through a lazily created shared instance. The parameterless Open() and Save() show a
 * file dialog, then pass the chosen path to Open(string) or SaveFile. Those return integer status
 * codes, where 0 means success, and non-zero codes become localized alerts. Parsing and writing
 * are delegated to extension methods on the channel dictionary, which fill or read DataLines
 * together with the channels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using MvvmCross;
using MvvmCross.ViewModels;
using System.IO;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Data.Helper.DataChannels;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Lng;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Model.Config;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Base.Helpers.File;

namespace Commander.Core.Data.Models
{
    /// <summary>
    /// Deriving from MvxNotifyPropertyChanged is what lets the RaisePropertyChanged calls below
    /// notify bound views.
    /// </summary>
    public class DataFileObject : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// A SortedDictionary keeps the channels in ascending id order when enumerated; replacing
        /// it through this setter raises no change notification.
        /// </summary>
        public SortedDictionary<byte, DataChannel> DataChannelItems
        {
            get { return _datachannelitems; }
            set { _datachannelitems = value; }
        }
        /// <summary>
        /// Builds a fresh ObservableCollection snapshot of the dictionary values on every read, so
        /// a collection already handed out does not follow later changes; Open raises a change for
        /// this property so bindings read it again.
        /// </summary>
        public ObservableCollection<DataChannel> DataChannels { get { return new ObservableCollection<DataChannel>(_datachannelitems.Values); } }
        /// <summary>
        /// Filled by the open routine together with the channels and read by the save routine; the
        /// setter raises no notification.
        /// </summary>
        public List<DataLine> DataLines
        {
            get { return _datalines; }
            set { _datalines = value; }
        }
        /// <summary>
        /// Only assignments through this setter notify; Open(string) writes the backing field
        /// directly.
        /// </summary>
        public string FileName
        {
            get { return _filename; }
            set
            {
                _filename = value;
                RaisePropertyChanged(() => FileName);
            }
        }

        private static DataFileObject instance;
        /// <summary>
        /// Created on first read without any locking; the public constructor still allows separate
        /// instances that do not share this state.
        /// </summary>
        public static DataFileObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataFileObject();
                }
                return instance;
            }
        }

        private SortedDictionary<byte, DataChannel> _datachannelitems = new SortedDictionary<byte, DataChannel>();
        private List<DataLine> _datalines = new List<DataLine>();
        private string _filename = "";

        /// <summary>
        /// Both shared objects are captured once, when the instance is constructed.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        private readonly ConfigObject Config = ConfigObject.Instance;

        public DataFileObject()
        {

        }

        #region Public Methods
        /// <summary>
        /// Empties lines and channels and always returns 0; unlike ClearData it raises no change
        /// notification.
        /// </summary>
        public int Close()
        {
            Clear();
            return 0;
        }
        /// <summary>
        /// Returns true only when a path was chosen and Open(filename) returned 0; cancelling the
        /// dialog yields an empty path and returns false without an alert.
        /// </summary>
        public bool Open()
        {
            IFileDialogs dialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            dialogs.Clear();
            dialogs.Title(LngMng.GetString("DlgTitleOpenDataFile"));
            dialogs.DefaultExtension(".csv");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterMelvatoXF") + " (*.csv)", "*.csv");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            // The dialog starts at the current file if one is set, even if that file no longer
            // exists, otherwise at the configured data directory.
            string filename = Config.DataDirectory;
            if (!String.IsNullOrEmpty(FileName))
            {
                filename = FileName;
            }
            filename = dialogs.OpenFile(filename);
            if (!String.IsNullOrEmpty(filename))
            {
                int workStatus = Open(filename);
                IUserInteraction interaction = Mvx.IoCProvider.Resolve<IUserInteraction>();
                switch (workStatus)
                {
                    case 0:
                        return true;
                    case ErrorConstants.ERR_FILE_OPEN:
                        interaction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    // A save-error code while opening gets the same open-error message as the
                    // default case.
                    case ErrorConstants.ERR_FILE_SAVE:
                        interaction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                        interaction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    case ErrorConstants.ERR_FILE_NOT_FOUND:
                        interaction.Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                    default:
                        interaction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                }
            }
            return false;
        }
        /// <summary>
        /// Unlike Open(), the previous file name is offered only if that file still exists;
        /// SaveFile shows its own alerts and its status is discarded here.
        /// </summary>
        public void Save()
        {
            IFileDialogs dialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            dialogs.Clear();
            dialogs.Title(LngMng.GetString("DlgTitleSaveDataFile"));
            dialogs.DefaultExtension(".csv");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterMelvatoXF") + " (*.csv)", "*.csv");
            dialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            string filename = Config.DataDirectory;
            if ((!String.IsNullOrEmpty(FileName)) && (Melvato.Core.Common.Helpers.File.FileHelper.FileExists(FileName)))
            {
                filename = FileName;
            }
            filename = dialogs.SaveFile(filename);
            if (!String.IsNullOrEmpty(filename))
            {
                SaveFile(filename);
            }
        }
        /// <summary>
        /// Runs synchronously. The callback is invoked only when SaveFile returns 0, and then with
        /// true; an empty name or a failed save never calls it, though SaveFile will already have
        /// alerted on failure.
        /// </summary>
        public void SaveAsync(string filename, Action<bool> callback)
        {
            if (!String.IsNullOrEmpty(filename))
            {
                if (SaveFile(filename) == 0)
                {
                    callback(true);
                }
            }
        }

        /// <summary>
        /// Removes the channel definitions themselves, not just their points, and raises no
        /// notification.
        /// </summary>
        public void Clear()
        {
            DataLines.Clear();
            DataChannelItems.Clear();
        }
        /// <summary>
        /// Keeps the channel definitions but empties each channel's points and the line list, then
        /// notifies for every property so views refresh.
        /// </summary>
        public void ClearData()
        {
            DataLines.Clear();
            foreach (var item in DataChannelItems)
            {
                item.Value.Points.Clear();
            }
            RaiseAllPropertiesChanged();
        }
        public int Open(string filename)
        {
            // The name is stored before any check, so even a missing or unreadable file becomes
            // the current name, without a change notification.
            _filename = filename;
            // On these two early returns no property change is raised, while an unknown format
            // still falls through to the notifications below.
            if (!FileHelper.FileExists(filename))
            {
                return ErrorConstants.ERR_FILE_NOT_FOUND;
            }
            if (!FileHelper.CheckFileOpen(filename))
            {
                return ErrorConstants.ERR_FILE_OPEN;
            }
            // Only the MelvatoXF type can be read; any other type gives -13.
            FileTypes type = FileTypesHelper.FileType(filename);
            int workStatus = 0;
            if (type == FileTypes.MelvatoXF)
            {
                workStatus = OpenMelvatoXF(filename);
            }
            else
            {
                workStatus = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            }
            // The plot model is loaded only after a successful read and never on Android.
            if ((workStatus == 0) && (Config.ProgramPlatform != ProgramPlatform.Android))
            {
                DataPlotModel.Instance.LoadData();
            }
            RaisePropertyChanged(() => DataChannelItems);
            RaisePropertyChanged(() => DataChannels);
            return workStatus;
        }
        /// <summary>
        /// Reads all lines and validates them with CheckMelvatoXF, then parses them into the
        /// channels and DataLines.
        /// </summary>
        private int OpenMelvatoXF(string filename)
        {
            List<string> lines = FileHelper.ReadFileLines(filename);
            int workStatus = lines.CheckMelvatoXF();
            // The missing-setup case can still succeed. The setup file name is derived from the
            // station of the data file name, and if that file exists and can be opened, parsing
            // uses it and 0 is returned. Otherwise the missing-setup code is returned unchanged,
            // and Open() shows it through its default alert.
            if (workStatus == ErrorConstants.ERR_DATA_MISSINGSETUP)
            {
                string setupFile = SetupHelper.SetupFileName(StationsHelper.StationOfFileName(filename));
                if ((FileHelper.FileExists(setupFile)) && (FileHelper.CheckFileOpen(setupFile)))
                {
                    DataChannelItems.OpenMelvatoXF(DataLines, lines, setupFile);
                    return 0;
                }
                else
                {
                    return workStatus;
                }
            }
            else if (workStatus == 0)
            {
                DataChannelItems.OpenMelvatoXF(DataLines, lines);
                return 0;
            }
            else
            {
                return workStatus;
            }
        }

        /// <summary>
        /// Saves, sets FileName only on success, and alerts for each failure code before returning
        /// it to the caller.
        /// </summary>
        public int SaveFile(string filename)
        {
            IUserInteraction interaction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            int workStatus = 0;
            // The extension test is case-insensitive, yet both branches write the same format, so
            // any extension is saved as this CSV layout.
            if (Path.GetExtension(filename).ToUpper() == (".csv").ToUpper())
            {
                workStatus = SaveMelvatoXF(filename);
            }
            else
            {
                workStatus = SaveMelvatoXF(filename);
            }
            switch (workStatus)
            {
                case 0:
                    // Going through the property setter here raises a FileName change
                    // notification.
                    FileName = filename;
                    break;
                case ErrorConstants.ERR_FILE_CREATE:
                    interaction.Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_OPEN:
                    interaction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_SAVE:
                    interaction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    interaction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_NOT_FOUND:
                    interaction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_DELETE:
                    interaction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_INVALID_FILENAME:
                    // Only the invalid-name case puts the file name into the message, via
                    // string.Format.
                    interaction.Alert(string.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"),Path.GetFileName(filename)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                default:
                    interaction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }
            return workStatus;
        }
        /// <summary>
        /// The name is checked before writability, so an invalid name reports
        /// ERR_FILE_INVALID_FILENAME even if the path is also unwritable; the status of CreateLines
        /// is returned as is.
        /// </summary>
        private int SaveMelvatoXF(string filename)
        {
            if(!FileHelper.CheckFileName(filename))
            {
                return ErrorConstants.ERR_FILE_INVALID_FILENAME;
            }
            if (!FileHelper.CheckFileWrite(filename))
            {
                return ErrorConstants.ERR_FILE_SAVE;
            }
            List<string> lines = DataChannelItems.SaveMelvatoXF(DataLines);
            return FileHelper.CreateLines(filename, lines);
        }
        #endregion
        /// <summary>
        /// Maps a channel id to the Position stored on that channel; an id with no channel is
        /// returned as its own position, so id 5 with no channel 5 gives 5.
        /// </summary>
        public byte FilePosition(byte id)
        {
            if (DataChannelItems.ContainsKey(id))
            {
                return DataChannelItems[id].Position;
            }
            else
            {
                return id;
            }
        }
    }
}
