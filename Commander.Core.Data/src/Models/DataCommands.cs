/*
 * Lazily creates a single instance whose private constructor subscribes three handlers to mediator
 * messages, so those handlers only respond after Instance has been read once. The import handlers
 * show a file or folder dialog from the injected dialog service, pass the chosen path to
 * DataAppend and report its result through DataErrorHelper. The archive handler forwards station
 * objects to DataTimeHelper. AssistantDataUpload picks a data path from the connection mode and
 * selected station and broadcasts it to the upload assistant.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.DataTime;
using Commander.Core.Data.Helper.Error;
using Commander.Core.Lng;
using Commander.Core.Stations.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;

namespace Commander.Core.Data.Models
{
    public class DataCommands
    {
        #region Singleton section

        /// <summary>
        /// Null until Instance is first read; the constructor runs at that moment, so the mediator
        /// registrations happen then.
        /// </summary>
        private static DataCommands instance;
        public static DataCommands Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataCommands();
                }
                return instance;
            }
        }

        #endregion Singleton section

        #region Private variables

        private readonly LanguageMng LngMng = LanguageMng.Instance;

        #endregion Private variables

        #region Constructor

        /// <summary>
        /// Private, so Instance is the only way to build the object and the three mediator
        /// registrations happen once per instance.
        /// </summary>
        private DataCommands()
        {
            Mediator.Register(MediatorConstants.MEDIATOR_IMPORTDATAFILE, ImportDataFile);
            Mediator.Register(MediatorConstants.MEDIATOR_IMPORTDATAFOLDER, ImportDataFolder);
            Mediator.Register(MediatorConstants.MEDIATOR_DATETIMEFROMARCHIVE, DataDateTimeFromArchive);
        }

        #endregion Constructor

        #region Private methods

        // Action: ImportDataFile
        private void ImportDataFile(object args)
        {
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            // Resets the dialog before this action sets its own title, default extension and two
            // filters.
            fileDialogs.Clear();

            fileDialogs.Title(LngMng.GetString("DlgTitleOpenImportFile"));
            fileDialogs.DefaultExtension(".csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterMelvatoXF") + " (*.csv)", "*.csv");
            fileDialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");

            string fileName = ConfigObject.Instance.DataDirectory;
            // The dialog opens in the configured data directory and its result replaces the path;
            // null or empty means nothing was picked, so nothing is imported.
            fileName = fileDialogs.OpenFile(fileName);
            if (!string.IsNullOrEmpty(fileName))
            {
                // Whatever AppendManual returns goes straight to the error helper for display.
                DataErrorHelper.ShowErrorMessage(DataAppend.AppendManual(fileName));
            }
        }

        // Action: ImportDataFolder
        private void ImportDataFolder(object args)
        {
            IFileDialogs fileDialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            fileDialogs.Clear();

            fileDialogs.Description(LngMng.GetString("DlgDescriptionOpenImportFolder"));

            string initialPath = ConfigObject.Instance.DataImportDirectory;
            string folderName = fileDialogs.OpenFolder(initialPath);
            if (!string.IsNullOrEmpty(folderName))
            {
                // The folder is saved before the import runs, so the next folder dialog starts
                // there even if the import reports an error.
                ConfigObject.Instance.DataImportDirectory = folderName;
                DataErrorHelper.ShowErrorMessage(DataAppend.ImportFolder(folderName, out List<string> duplicateFiles, out List<string> duplicateFilesLocation));
            }
        }

        // Action: DataDateTimeFromArchive
        private void DataDateTimeFromArchive(object args)
        {
            // Any argument that is not a StationObject, including null, is ignored.
            if (args is StationObject)
            {
                DataTimeHelper.LastDateTimeOfArchive(args as StationObject);
            }
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Sends the upload assistant a starting path: with a selected station in Station mode, the
        /// station's archive data file, or the archive path if that file is missing; otherwise the
        /// current data file name.
        /// </summary>
        public void AssistantDataUpload()
        {
            string dataFileName;
            if (ConnectionObject.Instance.ConnectionMode == Commander.Core.Connection.Helper.Constants.ConnectionMode.Station)
            {
                if (StationsListObject.Instance.SelectedStation == null)
                {
                    dataFileName = DataFileObject.Instance.FileName;
                }
                else
                {
                    dataFileName = ArchiveHelper.ArchiveDataFileName(StationsListObject.Instance.SelectedStation);
                    if (!FileHelper.FileExists(dataFileName))
                    {
                        dataFileName = ArchiveHelper.ArchivePath(StationsListObject.Instance.SelectedStation);
                    }
                }
            }
            else
            {
                dataFileName = DataFileObject.Instance.FileName;
            }

            // A null or empty name, such as no data file yet outside Station mode, falls back to
            // the data directory after the external storage adjustment.
            if (string.IsNullOrEmpty(dataFileName))
            {
                dataFileName = ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(ConfigObject.Instance.DataDirectory);
            }

            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_ASSISTANT_DATAUPLOAD, dataFileName);
        }

        #endregion Public methods
    }
}
