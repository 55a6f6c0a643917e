/*
 * Runs a dialog that starts a device location lookup as soon as it is initialized and hands back a
 * latitude/longitude pair or nothing. Initialize calls GetLocation, which sets Running and asks
 * the shared LocationObject singleton for the current position. ApplyCommand closes the dialog
 * with a LocationMessage built from the current Latitude and Longitude. BackCommand closes it with
 * a null message. ViewDestroy cancels a still-pending CloseCompletionSource and stops the
 * singleton.
 */
using System;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Helpers.Location;

namespace Commander.Core.Database.ViewModels {
    public class DatabaseDialogLocationViewModel : ViewModelBase, IMvxViewModel<string, LocationMessage> {
        /// <summary>
        /// NaN marks a coordinate that has not been set yet; Apply copies the value as it stands,
        /// so an unset coordinate reaches the caller as NaN.
        /// </summary>
        private double _latitude = double.NaN;
        public double Latitude {
            get { return _latitude; }
            set {
                if (this._latitude != value) {
                    this._latitude = value;
                    RaisePropertyChanged(() => Latitude);
                }
            }
        }

        private double _longitude = double.NaN;
        public double Longitude {
            get { return _longitude; }
            set {
                if (this._longitude != value) {
                    this._longitude = value;
                    RaisePropertyChanged(() => Longitude);
                }
            }
        }

        /// <summary>
        /// Set to true when the location lookup starts, so a bound view can show a busy state.
        /// </summary>
        private bool _running = false;
        public bool Running {
            get { return _running; }
            set {
                if (this._running != value) {
                    this._running = value;
                    RaisePropertyChanged(() => Running);
                }
            }
        }


        public DatabaseDialogLocationViewModel(IMvxNavigationService navigationservice) : base(navigationservice) {
        }

        public void Prepare(string parameter) {
        }

        public async override Task Initialize() {
            await base.Initialize();
            // Runs only after base initialization has completed.
            this.GetLocation();
        }

        public System.Threading.Tasks.TaskCompletionSource<object> CloseCompletionSource { get; set; }
        public override void ViewDestroy(bool viewFinishing = true) {
            // Cancels only while the task is still pending on a finishing view, so a result
            // already delivered by Close is kept; TrySetCanceled returns false instead of throwing
            // if the task has already settled.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted) {
                CloseCompletionSource.TrySetCanceled();
            }
            // Stops the shared lookup whether or not the view is finishing, so it does not outlive
            // this dialog.
            LocationObject.Instance.Stop();
            base.ViewDestroy(viewFinishing);
        }


        /// <summary>
        /// Each read of the property builds a new command object.
        /// </summary>
        public IMvxAsyncCommand ApplyCommand => new MvxAsyncCommand(async () => { await this.Apply(); });
        private async Task Apply() {
            await NavigationService.Close(this, new LocationMessage(this, this.Latitude, this.Longitude), default(System.Threading.CancellationToken));
        }

        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(async () => { await this.Back(); });
        private async Task Back() {
            // A null result tells the caller the dialog was left without choosing a location.
            await NavigationService.Close(this, (LocationMessage)null, default(System.Threading.CancellationToken));
        }


        private void GetLocation() {
            this.Running = true;
            LocationObject.Instance.GetCurrentLocation();
        }
    }
}
