/*
 * A view model for a radar gun start screen that passes its work to shared helpers. It picks a
 * parameter source from the selected schema, selects a fixed socket connection and opens the radar
 * gun screen. No state of its own is kept; every action reads shared singletons or the navigation
 * service from the base class.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Schema.Models;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Commander.Core.App.ViewModels
{
    public class RadarGunStartupViewModel : ViewModelBase
    {
        #region Construction

        public RadarGunStartupViewModel(IMvxNavigationService navigationservice): base(navigationservice)
        {
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
        }

        #endregion

        #region Commands

        /// <summary>
        /// When the selected schema's source is the device, the connect command is started without
        /// being awaited, so this task can finish before the connection does; any other source
        /// awaits the device parameter load instead.
        /// </summary>
        public async Task LoadParameters()
        {
            if (SchemaListObject.Instance.SelectedSchema.Source == Schema.Helper.Schema.Constants.SchemaSource.Device)
            {
                Communication.Helpers.Commands.CommunicationCommands.Connect(NavigationService);
            }
            else
            {
                await Communication.Helpers.Commands.CommunicationCommands.LoadParamDevice(NavigationService, false);
            }
        }

        public void Connect()
        {
            // Selects a socket connection to the radar gun address from the settings and the port
            // given here; nothing on this screen lets the user change them.
            ConnectionsHelpers.SelectConnection(ConnectionType.Socket, Config.RadarGunAddress, 8899);
        }

        /// <summary>
        /// The returned navigation task is not awaited, so the method returns before the radar gun
        /// screen opens.
        /// </summary>
        public void goToRadarGun()
        {
            NavigationService.Navigate<Schema.ViewModels.RadarGunViewModel>();
        }

        private void Disconnect()
        {
            Communication.Helpers.Commands.CommunicationCommands.Disconnect(NavigationService);
        }

        #endregion
    }
}
