/*
 * Shows a dialog for editing the calculation of a sensor input and returns the result to its
 * caller. Prepare wraps the passed input in a new SensorDatabaseCalculationObject, which the view
 * edits through Calculation. Confirm closes with that object, and Back closes with null, so
 * callers can treat null as left without a calculation.
 */
#region NameSpaces

using System;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Schema.Helper.SensorDatabase.Calculation;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;

#endregion

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogInputCalculationViewModel : ViewModelBase, IMvxViewModelResult<SensorDatabaseCalculationObject>, IMvxViewModel<SensorDatabaseBaseInputObject>, IMvxViewModel<SensorDatabaseBaseInputObject, SensorDatabaseCalculationObject>
    {
        #region Properties

        /// <summary>
        /// Created in Prepare from the input object; it stays null until Prepare runs.
        /// </summary>
        private SensorDatabaseCalculationObject _calculation;
        public SensorDatabaseCalculationObject Calculation
        {
            get { return _calculation; }
        }

        #endregion
        #region Creator

        public OverlayDialogInputCalculationViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public void Prepare(SensorDatabaseBaseInputObject parameter)
        {
            // neue Parameter
            _calculation = new SensorDatabaseCalculationObject(parameter);
        }

        #endregion     
        #region MVVMCross

        public TaskCompletionSource<object> CloseCompletionSource { set; get; }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // If the view finishes before a result was set, the pending result task is cancelled
            // so the caller awaiting the dialog is released.
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted &&
                !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        #endregion      
        #region Back

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Back());
            }
        }

        private async Task Back()
        {
            // Closing with null tells the caller the dialog was left without a calculation.
            await this.NavigationService.Close(this, null);
        }

        #endregion
        #region Confirm

        public IMvxAsyncCommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Confirm());
            }
        }

        private async Task Confirm()
        {
            // Returns the edited object itself, including any changes made through the Calculation
            // bindings.
            await this.NavigationService.Close(this, _calculation);
        }

        #endregion

    }

}
