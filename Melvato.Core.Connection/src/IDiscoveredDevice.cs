using System;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Discovery event state.
    /// </summary>
    public enum DiscoveryEventState { none, running, stopped }

    /// <summary>
    /// Discovered device interface.
    /// </summary>
    public interface IDiscoveredDevice   {
        string Name { get; }
        Guid ServiceUuid { get; }
        IBluetoothDevice Address { get; }
        /// <summary>
        /// Reports whether the device is currently reachable.
        /// </summary>
        bool InRange();
        /// <summary>
        /// Signal strength of the device.
        /// </summary>
        int RSSI { get; }
        bool IsConnected { get; }
        BluetoothType Type {get;}
    }

}
