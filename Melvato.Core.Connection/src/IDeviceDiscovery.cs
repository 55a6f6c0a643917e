/*
 * Finds nearby devices of a chosen BluetoothScanTypes in one of two ways. It can be event-driven
 * through StartDiscovery and StopDiscovery with start, end and found events, or run as one awaited
 * DiscoveryAsync call that returns the devices found and takes a CancellationToken to stop early.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Connection.Helper.Bluetooth;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Device discovery interface.
    /// </summary>
    public interface IDeviceDiscovery : IDisposable {
        bool IsBluetoothAvailable();
        bool TryBluetoothAvailable();

        void StartDiscovery(BluetoothScanTypes scanType);

        void StopDiscovery();

        Task<IEnumerable<IDiscoveredDevice>> DiscoveryAsync(CancellationToken token, BluetoothScanTypes scanType);

        event DiscoveryEvent OnDiscoveryStart;
        event DiscoveryEvent OnDiscoveryEnd;

        event DiscoveredEvent OnDeviceDiscovered;
        event DiscoveredEvent OnDevicesDiscovered;
    }

}
