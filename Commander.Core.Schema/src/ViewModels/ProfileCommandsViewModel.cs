using System;
using System.Threading.Tasks;
using Commander.Core.Connections.Models;
using Commander.Core.Connection;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers;
using Commander.Core.Profile.ViewModels;

namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// 
    /// Klasse für ConnectionsView.
    /// 
    /// In der ConnectionsView sind Aktionen, die die Verbindung betreffen zusammengefasst.
    /// Zunächst findet sich stationsübergreifenden Steuerungsfunktionen die die Verbindung
    /// herstellen bzw. wieder abbauen. Dann gibt es im Flyout Menü alle Stationen gelistet an
    /// die verbunden werden können. Darunter die Stationsspezifischne Steuerungsmenüs.
    /// 
    /// </summary>
    public class ProfileCommandsViewModel : ProfileViewModelBase
    {
        /// <summary>
        /// Objekt der Schemaliste.
        /// </summary>
        public SchemaListObject SchemaList
        {
            get
            {
                // All these list properties return process-wide singletons, so every view model
                // sees the same schema, station and connection state.
                return SchemaListObject.Instance;
            }
        }

        /// <summary>
        /// Objekt des Stationslisteneintrags der ausgewählten Station.
        /// </summary>
        public StationsListObject StationsList
        {
            get
            {
                return StationsListObject.Instance;
            }
        }


        /// <summary>
        /// Ruft den Stationseintrag ab, der der ausgewählten Station in der Stationsliste entspricht.
        /// </summary>
        public StationObject Station
        {
            get
            {
                return StationsList.SelectedStation;
            }
        }


        public ConnectionDeviceList ConnectionDeviceList
        {
            get
            {
                return ConnectionDeviceList.Instance;
            }
        }


        public ConnectionParamListObject ConnectionsList
        {
            get
            {
                return ConnectionParamListObject.Instance;
            }
        }

        #region [Konstruktor]

        public ProfileCommandsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Commands are registered only after the base initialization has finished, since that
            // is the order this override enforces.
            RegisterCommands();
        }
        #endregion


        /// <summary>
        /// The command awaits the adoption, so the bound control stays in its running state until
        /// the task completes.
        /// </summary>
        public IMvxAsyncCommand AdoptDischargeTableCommand { get { return new MvxAsyncCommand(() => SchemaCommands.AdoptDischargeTable()); } }


        public IMvxCommand SendDischargeTableCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The view model only broadcasts the request with no payload; whichever
                    // colleague listens for this key does the sending.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDDISCHARGETABLE, null);
                });
            }
        }


        public IMvxCommand ConnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Connecting is also only a broadcast; nothing here checks whether a station
                    // or device is selected first.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_CONNECT, null);
                });
            }
        }


        public IMvxCommand DisconnectCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // Disconnecting is broadcast in the same way; if no colleague is registered
                    // for the key, nothing happens.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DISCONNECT, null);
                });
            }
        }


        public IMvxCommand ItemPageChangedCommand { get { return new MvxCommand<SchemaPageViewModel>(ShowItemPageChanged); } }
        /// <summary>
        /// The page parameter is used without a null check, so the binding must always pass the
        /// page.
        /// </summary>
        private void ShowItemPageChanged(SchemaPageViewModel page)
        {
            SchemaList.SelectedSchema = page.Schema;
        }

    }
}
