/*
 * Holds the settings for one communication job: the job and its special subtype, a protocol
 * command string, the connection parameters, the Bluetooth scan type and a callback string. Each
 * property only stores and returns its backing field, without checks or side effects, so a value
 * is whatever the last setter wrote.
 */
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using Melvato.Core.Connection.Helper.Bluetooth;

namespace Commander.Core.Communication.Helpers.Constants
{
    public class CommunicationParameter
    {
        /// <summary>
        /// Enum-typed fields hold their enum's zero value until a setter runs, and the string and
        /// connection fields start as null.
        /// </summary>
        private CommunicationJobs _job;
        /// <summary>
        /// Auftrag für Kommunikation
        /// </summary>
        public CommunicationJobs Job
        {
            get
            {
                return _job;
            }
            set
            {
                _job = value;
            }
        }

        private CommunicationSpecialParam _specialparam;
        /// <summary>
        /// Spezial-Unterklassifizierung des Protokollbefehls
        /// </summary>
        public CommunicationSpecialParam SpecialParam
        {
            get
            {
                return _specialparam;
            }
            set
            {
                _specialparam = value;
            }
        }

        private string _command;
        /// <summary>
        /// Befehl (Protokoll)
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
            set
            {
                _command = value;
            }
        }

        private ConnectionParamObject _connection;
        /// <summary>
        /// Connection parameters for the job; null until assigned.
        /// </summary>
        public ConnectionParamObject Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }

        private BluetoothScanTypes _bluetoothscantype;
        /// <summary>
        /// Bluetooth-Scan-Art, die verwendet wird
        /// </summary>
        public BluetoothScanTypes BluetoothScanType
        {
            get
            {
                return _bluetoothscantype;
            }
            set
            {
                _bluetoothscantype = value;
            }
        }

        private string _callback;
        public string Callback
        {
            get
            {
                return _callback;
            }
            set
            {
                _callback = value;
            }
        }
    }
}
