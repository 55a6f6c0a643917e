/*
 * Gives the SDI12 settings dialog its own view model type, which inherits every behavior of the
 * analog settings dialog view model unchanged.
 */
using Commander.Core.Base.ViewModels;
using MvvmCross.Navigation;
namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayDialogSDI12SettingsViewModel : OverlayDialogAnalogSettingsViewModel
    {
        #region "public"

        public OverlayDialogSDI12SettingsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion "public"
    }
}
