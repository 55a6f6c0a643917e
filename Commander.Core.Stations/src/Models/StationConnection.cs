/*
 * Wraps one ConnectionParamObject for display in a station's connection list and adds Active,
 * Default and Managed flags; the wrapped object is fixed at construction and Label reads through
 * to it. Its activation command hands this entry to the copied station's StationConnectionList,
 * which reads the flags to add or remove the connection and to pick the default.
 */
using Commander.Core.Connections.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Commander.Core.Stations.Models
{
    public class StationConnection : MvxNotifyPropertyChanged
    {
        #region Variables + Properties
        private bool _active;
        public bool Active
        {
            get => _active;
            set
            {
                // Active and Default notify only on a real change, while Managed notifies on every
                // set.
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged(() => Active);
                }
            }
        }

        private bool _default;
        public bool Default
        {
            get => _default;
            set
            {
                if (_default != value)
                {
                    _default = value;
                    RaisePropertyChanged(() => Default);
                }
            }
        }

        private readonly ConnectionParamObject _connection;
        public string Label
        {
            get => _connection.Label;
        }

        /// <summary>
        /// Managed starts true; StationConnectionList sets it false for connections the station
        /// holds that are absent from the global connection list.
        /// </summary>
        private bool _managed = true;
        public bool Managed
        {
            get => _managed;
            set
            {
                _managed = value;
                RaisePropertyChanged(() => Managed);
            }
        }

        public ConnectionParamObject Connection
        {
            get => _connection;
        }
        #endregion

        #region Constructors
        public StationConnection(ConnectionParamObject connection)
        {
            _connection = connection;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Active must already hold the new state when this runs, since ConnectionsActivation
        /// decides by it; both modified flags are then set and CopiedStation is raised so views
        /// bound to the edited copy refresh.
        /// </summary>
        private void ConnectionActivation()
        {
            StationsListObject.Instance.CopiedStation.ConnectionList.ConnectionsActivation(this);
            StationsListObject.Instance.CopiedStation.Modified = true;
            StationsListObject.Instance.CopiedStation.ConnectionListModified = true;
            StationsListObject.Instance.RaisePropertyChanged(() => StationsListObject.Instance.CopiedStation);
        }
        #endregion

        #region Commands
        #region ConnectionActivation
        /// <summary>
        /// A new command object is built on every read.
        /// </summary>
        public MvxCommand ConnectionActivationCommand
        {
            get
            {
                return new MvxCommand(() => ConnectionActivation());
            }
        }
        #endregion
        #endregion
    }
}
