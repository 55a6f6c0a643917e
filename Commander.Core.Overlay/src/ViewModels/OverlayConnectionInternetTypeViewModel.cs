/*
 * Lets the user choose between a static socket address and a dynamic IP call connection and enter
 * the values for each. Every property reads and writes straight through to OverlayObject, so the
 * values persist there beyond this screen. Each setter that changes a socket or IP call value
 * reruns CheckSocket or CheckIPCall, which decide whether the matching Next command is enabled.
 * Both Next commands look up a known station for the entered values and select either that
 * station's connection or a new one. They then record this screen as BackViewModel and open the
 * connect screen.
 */
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Overlay.Helpers.Stations;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Web;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using CommandNestedParameters = Commander.Core.Overlay.Helpers.Parameter.ConnectionNestedParameters;

namespace Commander.Core.Overlay.ViewModels
{
    public sealed class OverlayConnectionInternetTypeViewModel : OverlayBaseViewModel
    {
        #region Private methods

        #region Variables

        /// <summary>
        /// Maps the InternetType flag to its localized title: true is the dynamic option, false the
        /// static one.
        /// </summary>
        private Dictionary<bool, string> _typeslist;
        private bool _nextaddressstaticcommandisenabled;
        private bool _nextaddressdynamiccommandisenabled;

        #endregion

        #endregion

        #region Properties

        #region Properties Type

        /// <summary>
        /// True selects the dynamic IP call form. SelectedType is raised too, so the combobox
        /// follows a change made through this property.
        /// </summary>
        public bool Type
        {
            get { return this.OverlayObject.InternetType; }
            set
            {
                if (this.OverlayObject.InternetType != value)
                {
                    this.OverlayObject.InternetType = value;
                    RaisePropertyChanged(() => Type);
                    RaisePropertyChanged(() => SelectedType);
                }
            }
        }

        #endregion

        #region Properties Static

        public string SocketAddress
        {
            get { return this.OverlayObject.SocketAddress; }
            set
            {
                if (this.OverlayObject.SocketAddress != value)
                {
                    this.OverlayObject.SocketAddress = value;
                    this.CheckSocket();
                    RaisePropertyChanged(() => SocketAddress);
                }
            }
        }
        /// <summary>
        /// The text goes through ValueHelper.StringToInt with 4646 as second argument and is
        /// compared as an int. Text that converts to the stored port therefore raises no change and
        /// does not rerun CheckSocket.
        /// </summary>
        public string SocketPort
        {
            get { return this.OverlayObject.SocketPort.ToString(); }
            set
            {
                int val = ValueHelper.StringToInt(value, 4646);

                if (this.OverlayObject.SocketPort != val)
                {
                    this.OverlayObject.SocketPort = val;
                    this.CheckSocket();
                    RaisePropertyChanged(() => SocketPort);
                }
            }
        }

        #endregion

        #region Properties Dynamic

        public string IPCallServer
        {
            get { return this.OverlayObject.IPCallServer; }
            set
            {
                if (this.OverlayObject.IPCallServer != value)
                {
                    this.OverlayObject.IPCallServer = value;
                    this.CheckIPCall();
                    RaisePropertyChanged(() => IPCallServer);
                }
            }
        }
        /// <summary>
        /// Converted and compared like SocketPort; a real change reruns CheckIPCall.
        /// </summary>
        public string IPCallPort
        {
            get { return this.OverlayObject.IPCallPort.ToString(); }
            set
            {
                int val = ValueHelper.StringToInt(value, 4646);

                if (this.OverlayObject.IPCallPort != val)
                {
                    this.OverlayObject.IPCallPort = val;
                    this.CheckIPCall();
                    RaisePropertyChanged(() => IPCallPort);
                }
            }
        }
        /// <summary>
        /// Reruns CheckIPCall, but the IMSI is not among the values that check tests, so it never
        /// decides the button state itself.
        /// </summary>
        public string IPCallIMSI
        {
            get { return this.OverlayObject.IPCallIMSI; }
            set
            {
                if (this.OverlayObject.IPCallIMSI != value)
                {
                    this.OverlayObject.IPCallIMSI = value;
                    this.CheckIPCall();
                    RaisePropertyChanged(() => IPCallIMSI);
                }
            }
        }
        public string IPCallStationNumber
        {
            get { return this.OverlayObject.IPCallStationNumber; }
            set
            {
                if (this.OverlayObject.IPCallStationNumber != value)
                {
                    this.OverlayObject.IPCallStationNumber = value;
                    this.CheckIPCall();
                    RaisePropertyChanged(() => IPCallStationNumber);
                }
            }
        }
        public uint IPCallMelvatoID
        {
            get { return this.OverlayObject.IPCallMelvatoID; }
            set
            {
                if (this.OverlayObject.IPCallMelvatoID != value)
                {
                    this.OverlayObject.IPCallMelvatoID = value;
                    this.CheckIPCall();
                    RaisePropertyChanged(() => IPCallMelvatoID);
                }
            }
        }

        #endregion

        #region Properties Conbobox

        public Dictionary<bool, string> TypesList
        {
            get { return _typeslist; }
        }
        /// <summary>
        /// Returns the list entry whose key equals Type. With both bool keys present, the First
        /// fallback is not reached after Initialize; before Initialize the list is still null.
        /// </summary>
        public KeyValuePair<bool, string> SelectedType
        {
            get
            {
                foreach (KeyValuePair<bool, string> item in this.TypesList)
                {
                    if (item.Key == this.Type)
                    {
                        return item;
                    }
                }

                return _typeslist.First();
            }
            // Only the key is used, forwarded to Type, which raises both notifications.
            set
            {
                this.Type = value.Key;
            }
        }

        #endregion

        #endregion

        public OverlayConnectionInternetTypeViewModel(IMvxNavigationService navigationservice) : base(navigationservice) { }

        public async override Task Initialize()
        {
            await base.Initialize();

            // SelectedType is raised after the list is built so the bound combobox shows the
            // InternetType already stored in OverlayObject.
            _typeslist = new Dictionary<bool, string>()
            {
                { true, base.LngMng.GetString("OverlayTitleInternetIPAddressDynamic") },
                { false, base.LngMng.GetString("OverlayTitleInternetIPAddressStatic") }
            };
            await RaisePropertyChanged(() => SelectedType);

            // No setter has fired yet, so both checks run once to match the buttons to values
            // already held in OverlayObject.
            this.CheckSocket();
            this.CheckIPCall();
        }

        internal override void Back(object args)
        {
            // The navigation task is neither awaited nor waited on.
            base.NavigationService.Navigate<OverlayConnectionConnectionTypeViewModel>();
        }

        #region Navigation commands

        public bool NextAddressStaticCommandIsEnabled
        {
            get { return _nextaddressstaticcommandisenabled; }
            set
            {
                _nextaddressstaticcommandisenabled = value;
                RaisePropertyChanged(() => NextAddressStaticCommandIsEnabled);
            }
        }

        public IMvxAsyncCommand NextAddressStaticCommand
        {
            get { return new MvxAsyncCommand(() => this.NextAddressStatic()); }
        }
        /// <summary>
        /// A station already known for this address and port has its socket connection selected.
        /// Otherwise a new socket connection is selected from the entered values. The station, null
        /// in that second case, is passed on to the connect screen.
        /// </summary>
        private async Task NextAddressStatic()
        {
            StationObject station = OverlayStationsHelpers.GetStation(this.OverlayObject.SocketAddress, this.OverlayObject.SocketPort);

            if (station != null)
            {
                OverlayStationsHelpers.SelectStationConnectionSocket(station, ConnectionType.Socket);
            }
            else
            {
                ConnectionsHelpers.SelectConnection(ConnectionType.Socket, this.OverlayObject.SocketAddress, this.OverlayObject.SocketPort);
            }

            // Later screens read BackViewModel to decide where their Back leads.
            this.OverlayObject.BackViewModel = this;

            CommandNestedParameters parameters = new CommandNestedParameters()
            {
                ConnectionType = ConnectionType.Socket,
                Station = station
            };
            await base.NavigationService.Navigate<OverlayConnectionConnectViewModel, CommandNestedParameters>(parameters);
        }

        public bool NextAddressDynamicCommandIsEnabled
        {
            get { return _nextaddressdynamiccommandisenabled; }
            set
            {
                _nextaddressdynamiccommandisenabled = value;
                RaisePropertyChanged(() => NextAddressDynamicCommandIsEnabled);
            }
        }

        public IMvxAsyncCommand NextAddressDynamicCommand
        {
            get { return new MvxAsyncCommand(() => this.NextAddressDynamic()); }
        }
        /// <summary>
        /// The station is looked up by station number and ID, not by server. When found, its IP
        /// call connection takes the entered server and port, and the IMSI is copied onto it.
        /// Otherwise a new IP call connection is selected from all entered values.
        /// </summary>
        private async Task NextAddressDynamic()
        {
            StationObject station = OverlayStationsHelpers.GetStation(this.OverlayObject.IPCallStationNumber, this.OverlayObject.IPCallMelvatoID);

            if (station != null)
            {
                OverlayStationsHelpers.SelectStationConnectionIPCall(station, ConnectionType.IPCall, this.OverlayObject.IPCallServer, this.OverlayObject.IPCallPort);
                station.IPCallIMSI = this.OverlayObject.IPCallIMSI;
            }
            else
            {
                ConnectionsHelpers.SelectConnection(ConnectionType.IPCall, this.OverlayObject.IPCallServer, this.OverlayObject.IPCallPort, this.OverlayObject.IPCallIMSI, this.OverlayObject.IPCallStationNumber, this.OverlayObject.IPCallMelvatoID);
            }

            OverlayStationsHelpers.SelectStationConnectionIPCall(station, ConnectionType.IPCall, this.OverlayObject.IPCallServer, this.OverlayObject.IPCallPort);

            this.OverlayObject.BackViewModel = this;

            CommandNestedParameters parameters = new CommandNestedParameters()
            {
                ConnectionType = ConnectionType.IPCall,
                Station = station
            };
            await base.NavigationService.Navigate<OverlayConnectionConnectViewModel, CommandNestedParameters>(parameters);
        }

        #endregion

        /// <summary>
        /// The port must lie in 1 to 65535 before the address is checked. Port 0 disables Next
        /// whatever the address, while port 4646 with an address that passes
        /// WebHelpers.ValidateIPv4 enables it.
        /// </summary>
        private void CheckSocket()
        {
            if (this.OverlayObject.SocketPort < 1
                || this.OverlayObject.SocketPort > 65535)
            {
                this.NextAddressStaticCommandIsEnabled = false;
                return;
            }

            this.NextAddressStaticCommandIsEnabled = WebHelpers.ValidateIPv4(this.OverlayObject.SocketAddress);
        }

        /// <summary>
        /// Next is enabled only when every test passes: a non-empty server, a port in 0 to 65535, a
        /// non-empty station number and an ID of at most 99999999. The first failure disables Next
        /// and stops. For example, ID 100000000 disables Next even with all else filled in. The
        /// IMSI is not tested.
        /// </summary>
        private void CheckIPCall()
        {
            if (string.IsNullOrEmpty(this.OverlayObject.IPCallServer))
            {
                this.NextAddressDynamicCommandIsEnabled = false;
                return;
            }
            if (this.OverlayObject.IPCallPort < 0
                || this.OverlayObject.IPCallPort > 65535)
            {
                this.NextAddressDynamicCommandIsEnabled = false;
                return;
            }
            if (string.IsNullOrEmpty(this.OverlayObject.IPCallStationNumber))
            {
                this.NextAddressDynamicCommandIsEnabled = false;
                return;
            }
            if (this.OverlayObject.IPCallMelvatoID < 0
                || this.OverlayObject.IPCallMelvatoID > 99999999)
            {
                this.NextAddressDynamicCommandIsEnabled = false;
                return;
            }

            this.NextAddressDynamicCommandIsEnabled = true;
        }
    }
}
