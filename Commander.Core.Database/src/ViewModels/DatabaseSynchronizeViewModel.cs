/*
 * Binds the synchronize screen to the shared SynchronizeObject singleton. Import and export
 * commands forward straight to it, and the selection of items to synchronize lives on it rather
 * than in this view model. The asynchronous commands cover station folder export, the import and
 * export buttons, and deletion. Deletion passes its result code to DoUpdate, which refreshes the
 * synchronize station list and the selection only when that code is 0.
 */
using System.Collections;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.Database.ViewModels
{
    public class DatabaseSynchronizeViewModel : DatabaseViewModel
    {
        #region Constructor
        public DatabaseSynchronizeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion

        #region Properties & Helpers
        /// <summary>
        /// Every read returns SynchronizeObject.Instance, so all synchronize views share one state.
        /// </summary>
        public SynchronizeObject SynchronizeObject
        {
            get { return SynchronizeObject.Instance; }
        }
        public DatabaseStationsListObject SynchronizeStationsList
        {
            get { return SynchronizeObject.StationsList; }
        }

        /// <summary>
        /// The setter replaces the shared selection rather than merging into it: it clears the
        /// selection, copies in each item, then raises the change on SynchronizeObject so views
        /// bound there refresh. A null value leaves the selection empty. Each element must be a
        /// DatabaseBaseObject, or the foreach cast throws InvalidCastException.
        /// </summary>
        public IList SelectedSynchronizeItems
        {
            get { return SynchronizeObject.SelectedItems; }
            set
            {
                SynchronizeObject.SelectedItems.Clear();
                if (value != null)
                {
                    foreach (DatabaseBaseObject item in value)
                    {
                        SynchronizeObject.SelectedItems.Add(item);
                    }
                }
                SynchronizeObject.RaisePropertyChanged(() => SynchronizeObject.SelectedItems);
            }
        }
        #endregion

        #region Synchronize
        /// <summary>
        /// Like the other command getters, this builds a new command object on each read.
        /// </summary>
        public IMvxCommand OpenImportZipCommand
        {
            get { return new MvxCommand(OpenImportZip); }
        }
        private void OpenImportZip()
        {
            SynchronizeObject.OpenImportZip();
        }
        public IMvxCommand OpenImportFolderCommand
        {
            get { return new MvxCommand(OpenImportFolder); }
        }
        private void OpenImportFolder()
        {
            SynchronizeObject.OpenImportFolder();
        }
        public IMvxCommand OpenImportFileCommand
        {
            get { return new MvxCommand(OpenImportFile); }
        }
        private void OpenImportFile()
        {
            SynchronizeObject.OpenImportFile();
        }
        public IMvxCommand ImportStationFolderCommand
        {
            get { return new MvxCommand(ImportStationFolder); }
        }
        private void ImportStationFolder()
        {
            SynchronizeObject.ImportStationFolder();
        }
        /// <summary>
        /// The integer from the binding's command parameter is passed unchanged to ImportDatabase.
        /// </summary>
        public IMvxCommand<int> OpenImportDatabaseCommand
        {
            get { return new MvxCommand<int>(OpenImportDatabase); }
        }
        private void OpenImportDatabase(int param)
        {
            SynchronizeObject.ImportDatabase(param);
        }

        public IMvxCommand ExportToZipCommand
        {
            get { return new MvxCommand(ExportToZip); }
        }
        private void ExportToZip()
        {
            SynchronizeObject.ExportToZip();
        }
        public IMvxCommand ExportToFolderCommand
        {
            get { return new MvxCommand(ExportToFolder); }
        }
        private void ExportToFolder()
        {
            SynchronizeObject.ExportToFolder();
        }
        public IMvxAsyncCommand ExportStationFolderCommand
        {
            get { return new MvxAsyncCommand(async () => await ExportStationFolder()); }
        }
        /// <summary>
        /// Without a selected station in the main stations list, nothing is exported and no
        /// notification is raised. After an export, SelectedDataItems is refreshed.
        /// </summary>
        private async Task ExportStationFolder()
        {
            if (StationsList.SelectedStation != null)
            {
                await SynchronizeObject.ExportStationFolder(StationsList.SelectedStation);
                await RaisePropertyChanged(() => SelectedDataItems);
            }
        }

        public IMvxAsyncCommand ImportButtonClickCommand
        {
            get { return new MvxAsyncCommand(async () => await ImportButtonClick()); }
        }
        private async Task ImportButtonClick()
        {
            await SynchronizeObject.Import(NavigationService);
        }
        public IMvxAsyncCommand ExportButtonClickCommand
        {
            get { return new MvxAsyncCommand(async () => await ExportButtonClick()); }
        }
        private async Task ExportButtonClick()
        {
            await SynchronizeObject.Export();
        }
        public IMvxAsyncCommand DeleteSynchronizeItemsCommand
        {
            get { return new MvxAsyncCommand(async () => await DeleteSynchronizeItems()); }
        }
        /// <summary>
        /// The data type comes from ConfigSession, and DoUpdate receives null data, so the station
        /// branch there refreshes the list without changing its selected ID.
        /// </summary>
        private async Task DeleteSynchronizeItems()
        {
            var result = await SynchronizeObject.DeleteItems(ConfigSession.DataType);
            DoUpdate(ConfigSession.DataType, null, result);
        }
        /// <summary>
        /// Does nothing unless result is 0; for example, a DeleteItems result of 1 leaves both the
        /// list and the selection untouched. For stations, it selects the given station's ID when
        /// data is a station, then refreshes the list properties. For every type, it raises
        /// SelectedSynchronizeItems. Because it is virtual, derived view models can extend the
        /// refresh.
        /// </summary>
        public virtual void DoUpdate(DataTypes type, DatabaseBaseObject data, int result)
        {
            if (result == 0)
            {
                switch (type)
                {
                    case DataTypes.Station:
                        var station = data as DatabaseStationObject;
                        if (station != null)
                        {
                            SynchronizeStationsList.SelectedID = station.StationID;
                        }
                        SynchronizeStationsList.UpdateProperties();
                        break;
                }
                RaisePropertyChanged(() => SelectedSynchronizeItems);
            }
        }
        #endregion
    }
}
