/*
 * Routes mediator messages to handlers that refresh the schema list, re-raise change notifications
 * on the selected connection, station and schema, and recompute whether a connection can be
 * opened. A lazily created singleton registers five handlers in its constructor and evaluates
 * connection possibility once right away. The handlers read shared singletons for the connection,
 * connection list, station list and schema list. The only value they write is
 * ConnectionObject.Instance.IsPossible.
 */
using Commander.Core.Communication.Helpers.Lists;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using System;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection.Helper.Lists;

namespace Commander.Core.Communication.Models
{
    public class CommunicationMethods : MvxNotifyPropertyChanged
    {
        private static CommunicationMethods instance;

        /// <summary>
        /// Created on first access. The constructor is public, so other instances can also be made,
        /// and each registers its own set of handlers.
        /// </summary>
        public static CommunicationMethods Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CommunicationMethods();
                }
                return instance;
            }
        }

        public CommunicationMethods()
        {
            Mediator.Register(MediatorConstants.MEDIATOR_CLEARSCHEMALIST, ClearSchemaList);
            Mediator.Register(MediatorConstants.MEDIATOR_UPDATESCHEMALIST, UpdateSchemaList);
            Mediator.Register(MediatorConstants.MEDIATOR_CONNECTIONMODECHANGED, ConnectionModeChanged);
            Mediator.Register(MediatorConstants.MEDIATOR_CHECKCONNECTIONPOSSIBLE, CheckConnectionPossible);
            Mediator.Register(MediatorConstants.MEDIATOR_SWITCHLOGGINGSTATUS, SwitchLoggingStatus);

            // Sets IsPossible from the current mode and selections before any message arrives.
            CheckConnectionPossible(null);
        }

        private void ConnectionModeChanged(object args)
        {
            // After a mode change the schema list is rebuilt and every selected item raises all
            // its properties, so bound views re-read them. Possibility is then recomputed last.
            SchemaListHelper.UpdateSchemaList(true);
            if (ConnectionParamListObject.Instance.SelectedConnection != null)
            {
                ConnectionParamListObject.Instance.SelectedConnection.RaiseAllPropertiesChanged();
            }

            if (StationsListObject.Instance.SelectedStation != null)
            {
                StationsListObject.Instance.SelectedStation.RaiseAllPropertiesChanged();
            }
            
            if (SchemaListObject.Instance.SelectedSchema != null)
            {
                SchemaListObject.Instance.SelectedSchema.RaiseAllPropertiesChanged();
            }

            CheckConnectionPossible(null);
        }

        private void CheckConnectionPossible(object args)
        {
            // IsPossible becomes true in two cases. In Connection mode the selected connection
            // must be Serial or Socket. In Station mode both a station and that station's selected
            // connection must exist. Every other case reaches the false assignment below. For
            // example, Connection mode with no selection breaks out of the switch and yields
            // false.
            switch (ConnectionObject.Instance.ConnectionMode)
            {
                case Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection:
                    if (ConnectionParamListObject.Instance.SelectedConnection != null)
                    {
                        switch (ConnectionParamListObject.Instance.SelectedConnection.Type)
                        {
                            case Commander.Core.Connections.Helper.Constants.ConnectionType.Serial:
                            case Commander.Core.Connections.Helper.Constants.ConnectionType.Socket:
                                ConnectionObject.Instance.IsPossible = true;
                                return;
                        }
                    }
                    break;
                case Commander.Core.Connection.Helper.Constants.ConnectionMode.Station:
                    if (StationsListObject.Instance.SelectedStation != null
                        && StationsListObject.Instance.SelectedStation.ConnectionList.SelectedConnection != null)
                    {
                        ConnectionObject.Instance.IsPossible = true;
                        return;
                    }
                    break;
            }

            ConnectionObject.Instance.IsPossible = false;
        }

        /// <summary>
        /// Static and not registered with the mediator. It refreshes the mode list and the target
        /// device list.
        /// </summary>
        public static void UpdateLists(object args)
        {
            ConnectionModeList.Instance.Update();
            TargetDeviceList.Instance.Update();
        }

        private void ClearSchemaList(object args)
        {
            SchemaListHelper.ClearSchemaList();
            // Notifies only when a schema is selected, so listeners re-read the selection after
            // the list is cleared.
            if (SchemaListObject.Instance.SelectedSchema != null)
            {
                SchemaListObject.Instance.RaisePropertyChanged(() => SchemaListObject.Instance.SelectedSchema);
            }
        }

        private void UpdateSchemaList(object args)
        {
            SchemaListHelper.UpdateSchemaList(true);
            if (SchemaListObject.Instance.SelectedSchema != null)
            {
                // After the update, listeners are told the selected schema's DeviceTypeID may have
                // changed.
                SchemaListObject.Instance.SelectedSchema.RaisePropertyChanged(() => SchemaListObject.Instance.SelectedSchema.DeviceTypeID);
            }
        }

        private void SwitchLoggingStatus(object args)
        {
            ConnectionObject.Instance.SwitchLoggingStatus();
        }
    }
}
