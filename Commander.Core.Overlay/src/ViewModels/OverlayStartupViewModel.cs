/*
 * Startup page built on the main overlay page that adds license and update actions. It exposes the
 * shared license and update objects. Opening the license only sends a mediator notification.
 * Starting an update first checks that one is possible, then warns administrators, then saves the
 * update state before launching.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Update;
using Commander.Core.Base.Helpers.ProgramMode;

namespace Commander.Core.Overlay.ViewModels
{
    public class OverlayStartupViewModel : OverlayMainViewModel
    {
        public LicenseObject ProgramLicense => LicenseObject.Instance;
        public UpdateObject Update => UpdateObject.Instance;

        public OverlayStartupViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public IMvxCommand LicenseCommand => new MvxCommand(() => { OpenLicense(); });

        private void OpenLicense()
        {
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OPENLICENSE);
        }

        public IMvxCommand StartUpdateCommand => new MvxCommand(() => { StartUpdate(); });

        private void StartUpdate()
        {
            // When no update is possible, the method returns without any message or config change.
            if (!Update.CheckUpdatePossible())
            {
                return;
            }
            if (Config.AuthorizationType == AuthorizationType.Administrator)
            {
                // The warning does not stop the update; it continues after the alert.
                MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().Alert(LngMng.GetString("MsgUpdateAsAuthorizationAdministrator"), null, LngMng.GetString("MsgTitleWarning"), LngMng.GetString("ButtonOk"));
            }
            // IsUpdate is saved to the config before the update starts.
            Config.IsUpdate = true;
            Config.Save();
            Update.StartUpdate();
        }
    }
}
