using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Helpers.Shortcuts;

using Commander.Core.Tracer.Models;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// Property ViewModel
    /// </summary>
    public class TracerValuesViewModel : ViewModelBase
    {
        #region Properties
        /// <summary>
        /// Measurement dialog
        /// </summary>
        public TracerMeasurementDialogObject Dialog => TracerMeasurementDialogObject.Instance;
        #endregion

        #region Constructor
        // Constructor
        public TracerValuesViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }
        #endregion
    }
}
