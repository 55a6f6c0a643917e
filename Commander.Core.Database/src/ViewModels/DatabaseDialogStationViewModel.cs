/*
 * A dialog view model that edits one station, either the one passed in or a new blank one. It
 * saves the station into the shared stations list and closes with true only when that save returns
 * RET_OK. Back closes with false. Destroying the view also stops location updates and cancels a
 * pending close task.
 */
using Commander.Core.Base.Helpers.Location;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.Database;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System.Threading.Tasks;
using static Commander.Core.Base.Defaults.Defaults;

namespace Commander.Core.Database.ViewModels
{
    public class DatabaseDialogStationViewModel : ViewModelBase, IMvxViewModel<DatabaseStationObject, ValueReference<bool>>
    {
        public DatabaseStationObject Station { get { return _station; } }
        private DatabaseStationObject _station = null;

        public DatabaseStationsListObject StationsList { get { return DatabaseListModel.Instance.StationsList; } }
        
        public DatabaseDialogStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// When no station is passed, a new blank one is created, so Save never works on a null
        /// station.
        /// </summary>
        public void Prepare(DatabaseStationObject station)
        {
            if (station != null)
                _station = station;
            else
                _station = new DatabaseStationObject();
        }
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
                
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // ViewModel is stopped --> Stop Location Updates!
            LocationObject.Instance.Stop();

            // The close task is cancelled only while it is still pending and the view is
            // finishing.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }
        
        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Save());
            }
        }
        private async Task Save()
        {
            // If the save fails, the dialog stays open and the list's selection is left unchanged.
            if (await StationsList.Save(_station) == RET_OK)
            {
                // The saved station becomes the list's selection before the dialog closes, so the
                // selection is already set when the close result is delivered.
                StationsList.SelectedStation = _station;
                await NavigationService.Close(this, new ValueReference<bool>(true));
            }
        }
        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Back());
            }
        }
        private async Task Back()
        {
            // Nothing is saved here; edits already made to the station object are not undone.
            await NavigationService.Close(this, new ValueReference<bool>(false));
        }
    }
}
