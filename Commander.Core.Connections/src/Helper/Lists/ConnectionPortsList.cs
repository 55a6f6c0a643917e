/*
 * Keeps one shared dictionary of the machine's ports, keyed by port number, with a display label
 * as the value. The instance is built on the first access of Instance, and its constructor fills
 * it through Update. Callers can call Update again to rescan, which clears and refills the same
 * instance.
 */
using System.Collections.Generic;

namespace Commander.Core.Connections.Helper.Lists
{
    public sealed class ConnectionPortsList : Dictionary<byte, string>
    {
        #region Variables

        /// <summary>
        /// False on the first access of Instance and set to true on each later access, so it shows
        /// whether the list already existed before this call.
        /// </summary>
        private bool _created;

        #endregion

        #region Properties

        public bool Created { get => _created; set => _created = value; }

        #endregion

        #region Singleton

        private static ConnectionPortsList instance = null;

        public static ConnectionPortsList Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ConnectionPortsList();
                }
                else
                {
                    instance.Created = true;
                }
                return instance;
            }
        }

        private ConnectionPortsList()
        {
            Update();
        }

        #endregion

        #region Methods

        public void Update()
        {
            Clear();

            using (Melvato.Core.Connection.ISystemInfo systemInfo = MvvmCross.Mvx.IoCProvider.Resolve<Melvato.Core.Connection.ISystemInfoFactory>().Create())
            {
                Melvato.Core.Connection.PortObject[] ports = systemInfo.GetPortNamesExt();

                Melvato.Core.Connection.Converters.PortTypeValueConverter converter = new Melvato.Core.Connection.Converters.PortTypeValueConverter();
                foreach (Melvato.Core.Connection.PortObject port in ports)
                {
                    // The port number is cast to a byte key. When two ports share a number, only
                    // the first one reported is added. The label pads the number to two digits, so
                    // port 3 is shown as "03" followed by its type in brackets.
                    byte portNumber = (byte)port.PortNumber;
                    if (!ContainsKey(portNumber))
                    {
                        string portType = (string)converter.Convert(port.PortType, null, null, null);
                        Add(portNumber, $"{portNumber.ToString("D2")} ({portType})");
                    }
                }
            }
        }

        #endregion
    }
}
