/*
 * Edits a station's label in a dialog that is opened with a station and closes with a three-button
 * response wrapped in a ValueReference. Prepare must run before any command, because it stores the
 * caller's station and builds a separate copy through CopyFrom, and the bindings edit that copy
 * through Station. Back and ConfirmYes write the copy's label back to the original when the copy
 * reports Modified, then close with Cancel or Yes. ConfirmNo closes with No and leaves the
 * original untouched. All three close through Navigate.
 */
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using System;
using MvvmCross.Navigation;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.UserInteraction;
using Commander.Core.Stations.Models;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogStationViewModel : ViewModelBase, IMvxViewModel<StationObject,ValueReference<ConfirmThreeButtonsResponse>>
    {
        #region "private"

        /// <summary>
        /// Working copy that the view edits, created fresh on every Prepare call.
        /// </summary>
        StationObject _newstation;

        /// <summary>
        /// The caller's station. Only its Label is ever written, and only by Back or ConfirmYes.
        /// </summary>
        StationObject _station;

        #endregion "private"

        #region "public"

        /// <summary>
        /// Exposes the copy rather than the original, so edits stay uncommitted until a command
        /// copies the label back.
        /// </summary>
        public StationObject Station
        {
            get { return _newstation; }
        }

        public OverlayDialogStationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public void Prepare(StationObject station)
        {
            _station = station;

            _newstation = new StationObject();
            _newstation.CopyFrom(_station, false);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        /// <summary>
        /// If the view is finishing and the close task has not ended, that task is cancelled, so
        /// anything awaiting it sees a cancellation instead of staying pending.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        #region Back

        public IMvxAsyncCommand BackCommand => new MvxAsyncCommand(() => Back());

        private async Task Back()
        {
            // Back commits the label just as ConfirmYes does, but it reports Cancel to the caller.
            if (_newstation.Modified)
            {
                _station.Label = _newstation.Label;
            }

            await Navigate(ConfirmThreeButtonsResponse.Cancel);
        }

        #endregion Back

        #region ConfirmYes

        public IMvxAsyncCommand ConfirmYesCommand => new MvxAsyncCommand(() => ConfirmYes());

        private async Task ConfirmYes()
        {
            if (_newstation.Modified)
            {
                _station.Label = _newstation.Label;
            }

            await Navigate(ConfirmThreeButtonsResponse.Yes);
        }

        #endregion ConfirmYes

        #region ConfirmNo

        public IMvxAsyncCommand ConfirmNoCommand => new MvxAsyncCommand(() => ConfirmNo());

        /// <summary>
        /// No copies nothing back, so the original keeps its label even if the copy was edited.
        /// </summary>
        private async Task ConfirmNo()
        {
            await Navigate(ConfirmThreeButtonsResponse.No);
        }

        #endregion ConfirmNo

        #region Navigation
        private async Task Navigate(ConfirmThreeButtonsResponse result)
        {
            await NavigationService.Close<ValueReference<ConfirmThreeButtonsResponse>>(this, new ValueReference<ConfirmThreeButtonsResponse>(result));
        }

        #endregion Navigation

        #endregion "public"
    }
}
