/*
 * Provides the commands shared by the connection screens, working on the static
 * ConnectionParamListObject and ConnectionObject instances rather than on per-view state. Commands
 * either change that shared list and navigate to ConnectionsItemViewModel, or broadcast a mediator
 * message for connecting, disconnecting, scanning and selected-station updates. Saving can also be
 * triggered through the mediator, but only after RegisterCommands has run, which
 * ConnectionsCommandsViewModel does in Initialize.
 */
using System;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Lists;
using Commander.Core.Connections.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common;
using Melvato.Core.Common.Services;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;

using Melvato.Core.Logging;

namespace Commander.Core.Connections.ViewModels
{
    public class ConnectionsViewModelBase : ViewModelBase
    {

        /// <summary>
        /// Every subclass reads the same Instance, so a selection or edit made on one screen is
        /// seen on the others.
        /// </summary>
        public ConnectionParamListObject ConnectionsList
        {
            get
            {
                return ConnectionParamListObject.Instance;
            }
        }

        public ConnectionObject Connection
        {
            get
            {
                return ConnectionObject.Instance;
            }
        }

        public ConnectionsViewModelBase(IMvxNavigationService navigationservice) : base(navigationservice)
        {

        }


        // commands
        public MvxCommand BackCommand
        {
            // Each read of a command property builds a new MvxCommand; nothing is cached.
            get
            {
                return new MvxCommand(() => { NavigationService.Close(this); });
            }
        }

        public MvxCommand NewConnectionCommand
        {
            get
            {
                return new MvxCommand(() => { NewConnection(); });
            }
        }

        /// <summary>
        /// The shared list is changed before navigating, so the item screen reads the list after
        /// NewConnection has run.
        /// </summary>
        private void NewConnection()
        {
            ConnectionsList.NewConnection();
            NavigationService.Navigate<ConnectionsItemViewModel>();
        }

        public MvxCommand EditConnectionCommand
        {
            get
            {
                return new MvxCommand(() => { EditConnection(); });
            }
        }

        /// <summary>
        /// No parameter is passed; the item screen works on whatever the shared list currently
        /// holds as selected.
        /// </summary>
        private void EditConnection()
        {
            NavigationService.Navigate<ConnectionsItemViewModel>();
        }

        public MvxCommand DeleteConnectionCommand
        {
            get
            {
                return new MvxCommand(() => { DeleteConnection(); });
            }
        }

        /// <summary>
        /// Deletion runs inside the Confirm callback, so it waits for the user's answer whenever
        /// that answer arrives.
        /// </summary>
        private void DeleteConnection()
        {
            bool cancel = false;
            // Captured before the dialog opens, so the callback deletes this entry even if the
            // selection changes while the user decides.
            var selected = ConnectionsList.SelectedConnection;
            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(this["MsgConnectionDeleteConnection", selected.Label], (bool result) => {
                cancel = !result; 

                if (!cancel)
                {
                    ConnectionsList.DeleteConnection(selected);

                    // Sent with null arguments, and only after a confirmed deletion.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_UPDATESELECTEDSTATION, null);
                }
            }
            , this["MsgTitleConfirmation"], this["ButtonOk"], this["ButtonCancel"]);
        }

        public MvxCommand SaveConnectionCommand
        {
            get
            {
                return new MvxCommand(() => { SaveConnection(); });
            }
        }

        /// <summary>
        /// The optional object parameter lets this method serve as the Action&lt;object&gt; in
        /// RegisterCommands; args is ignored, and an unmodified copy is not saved.
        /// </summary>
        private void SaveConnection(object args = null)
        {
            if (ConnectionsList.CopiedConnection.Modified)
            {
                ConnectionsList.SaveConnection(ConnectionsList.CopiedConnection);
            }
        }

        public MvxCommand UpdatePortsListCommand
        {
            get
            {
                return new MvxCommand(() => { UpdatePortsList(); });
            }
        }

        private void UpdatePortsList()
        {
            // The port list is updated only if it has already been created.
            if (ConnectionPortsList.Instance.Created)
                ConnectionPortsList.Instance.Update();

            // Snapshot of the pending edits, taken before the selection reset below and copied
            // back into CopiedConnection last.
            ConnectionParamObject c = new ConnectionParamObject();
            c.CopyFrom(ConnectionParamListObject.Instance.CopiedConnection, true);

            // SelectedID is held in sid because SelectedConnection is cleared first; the same ID
            // is then set again.
            Guid sid = ConnectionParamListObject.Instance.SelectedID;
            ConnectionParamListObject.Instance.SelectedConnection = null;
            ConnectionParamListObject.Instance.SelectedID = sid;
            ConnectionParamListObject.Instance.CopiedConnection.CopyFrom(c, true);
        }


        public MvxCommand ConnectCommand
        {
            get
            {
                // Connect, disconnect and scan only broadcast a message with null arguments to the
                // colleagues registered for it.
                return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECT, null); });
            }
        }

        public MvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null); });
            }
        }

        public MvxCommand ScanDevicesCommand
        {
            get
            {
                return new MvxCommand(() => { Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SCANDEVICES, null); });
            }
        }

        internal void RegisterCommands()
        {
            // Called from ConnectionsCommandsViewModel.Initialize, so a MEDIATOR_SAVECONNECTION
            // message runs the same save as SaveConnectionCommand.
            Mediator.Register(MediatorConstants.MEDIATOR_SAVECONNECTION, new Action<object>(SaveConnection));
        }

    }
}
