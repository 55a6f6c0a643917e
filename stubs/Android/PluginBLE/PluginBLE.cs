// Stand-in for Plugin.BLE (not served here): the Bluetooth LE members that 024 calls. The host has
// no Bluetooth radio: CrossBluetoothLE.Current reports BLE as unavailable and off, with no adapter.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly IBluetoothLE _current = new NoBluetoothLE();

        public static IBluetoothLE Current
        {
            get { return _current; }
        }

        private sealed class NoBluetoothLE : IBluetoothLE
        {
            public bool IsAvailable => false;
            public bool IsOn => false;
            /// <summary>
            /// A null adapter, where Plugin.BLE on a device with Bluetooth LE gives its working
            /// adapter. Code that goes through Adapter without a null check throws
            /// NullReferenceException here, before any scan, connect or disconnect starts.
            /// </summary>
            public IAdapter Adapter => null;
        }
    }
}

namespace Plugin.BLE.Abstractions
{
    public struct ConnectParameters
    {
        public ConnectParameters(bool autoConnect = false, bool forceBleTransport = false)
        {
            AutoConnect = autoConnect;
            ForceBleTransport = forceBleTransport;
        }

        public bool AutoConnect { get; }
        public bool ForceBleTransport { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceErrorEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IBluetoothLE
    {
        bool IsAvailable { get; }
        bool IsOn { get; }
        /// <summary>The adapter of the system, null when it has none.</summary>
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        event EventHandler<DeviceErrorEventArgs> DeviceConnectionLost;
        IReadOnlyList<IDevice> ConnectedDevices { get; }
        /// <summary>The devices the last scan saw.</summary>
        IReadOnlyList<IDevice> DiscoveredDevices { get; }
        /// <summary>Scans until the scan timeout or the token ends it.</summary>
        Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);
        Task<IDevice> ConnectToKnownDeviceAsync(Guid deviceGuid, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);
        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        Task<bool> UpdateRssiAsync();
        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);
    }

    public interface IService
    {
        Guid Id { get; }
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        /// <summary>Raised with each notification or indication after StartUpdatesAsync.</summary>
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        byte[] Value { get; }
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default);
        Task StartUpdatesAsync(CancellationToken cancellationToken = default);
        Task StopUpdatesAsync(CancellationToken cancellationToken = default);
    }
}
