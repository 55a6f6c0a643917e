// Stand-in for Android.Bluetooth of Mono.Android (not served here). The host has no Bluetooth
// radio: BluetoothManager.Adapter is null. The device and socket classes are what an adapter would
// hand out; without an adapter no device can be reached, so a socket's connect fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    public enum MajorDeviceClass
    {
        Peripheral = 0x0500
    }

    public enum DeviceClass
    {
    }

    public enum Bond
    {
        None = 10,
        Bonding = 11,
        Bonded = 12
    }

    public class BluetoothManager : Java.Lang.Object
    {
        internal BluetoothManager(BluetoothAdapter adapter)
        {
            Adapter = adapter;
        }

        /// <summary>The adapter of the system, null when it has none.</summary>
        public BluetoothAdapter Adapter { get; }
    }

    public class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>Broadcast when the adapter's discovery has ended.</summary>
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

        internal BluetoothAdapter()
        {
        }

        public bool IsEnabled { get; internal set; }

        /// <summary>
        /// Starts the inquiry for devices in range, whose results come as broadcasts; false when
        /// the adapter is switched off. Without a radio it finds no device and ends at once.
        /// </summary>
        public bool StartDiscovery()
        {
            if (!IsEnabled)
            {
                return false;
            }
            Android.Content.BroadcastReceiver.Send(new Android.Content.Intent().SetAction(ActionDiscoveryFinished));
            return true;
        }

        /// <summary>
        /// Ends a running discovery (the host's ends at once); false when the adapter is switched
        /// off.
        /// </summary>
        public bool CancelDiscovery()
        {
            return IsEnabled;
        }

        /// <summary>The devices paired with the adapter.</summary>
        public ICollection<BluetoothDevice> BondedDevices { get; } = new List<BluetoothDevice>();

        /// <summary>
        /// The device of that address ("AA:BB:CC:DD:EE:FF", upper case); throws on any other form.
        /// </summary>
        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (address == null || !Regex.IsMatch(address, "^[0-9A-F]{2}(:[0-9A-F]{2}){5}$"))
            {
                throw new ArgumentException(address + " is not a valid Bluetooth address");
            }
            return new BluetoothDevice(address);
        }
    }

    public class BluetoothClass : Java.Lang.Object
    {
        internal BluetoothClass(int classOfDevice)
        {
            MajorDeviceClass = (MajorDeviceClass)(classOfDevice & 0x1F00);
            DeviceClass = (DeviceClass)(classOfDevice & 0x1FFC);
        }

        public MajorDeviceClass MajorDeviceClass { get; }
        public DeviceClass DeviceClass { get; }
    }

    /// <summary>
    /// A remote device as the adapter knows it: its name, services and class are known once the
    /// device was seen (null before).
    /// </summary>
    public class BluetoothDevice : Java.Lang.Object
    {
        /// <summary>Broadcast for each device that the discovery finds; ExtraDevice holds it.</summary>
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        private byte[] _pin;

        internal BluetoothDevice(string address)
        {
            Address = address;
        }

        public string Address { get; }
        public string Name { get; internal set; }
        public BluetoothClass BluetoothClass { get; internal set; }
        public Bond BondState { get; private set; } = Bond.None;

        internal Android.OS.ParcelUuid[] Uuids { get; set; }

        public Android.OS.ParcelUuid[] GetUuids()
        {
            return Uuids;
        }

        /// <summary>Keeps the pin for the next pairing; false for an empty one.</summary>
        public bool SetPin(byte[] pin)
        {
            if (pin == null || pin.Length == 0)
            {
                return false;
            }
            _pin = pin;
            return true;
        }

        /// <summary>Hidden platform method, reached through reflection: forgets the pairing.</summary>
        private bool removeBond()
        {
            BondState = Bond.None;
            _pin = null;
            return true;
        }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return new BluetoothSocket(this, uuid);
        }
    }

    /// <summary>
    /// RFCOMM socket to a service of a device; its streams are there once connected.
    /// </summary>
    public class BluetoothSocket : Java.Lang.Object, IDisposable
    {
        internal BluetoothSocket(BluetoothDevice device, Java.Util.UUID uuid)
        {
            RemoteDevice = device;
            Uuid = uuid;
        }

        public BluetoothDevice RemoteDevice { get; }
        internal Java.Util.UUID Uuid { get; }
        public bool IsConnected { get; private set; }
        public Stream InputStream { get; private set; }
        public Stream OutputStream { get; private set; }

        /// <summary>
        /// Without a radio the device cannot be reached: fails as Android does when the device
        /// does not answer.
        /// </summary>
        public Task ConnectAsync()
        {
            return Task.FromException(new IOException("read failed, socket might closed or timeout: " + RemoteDevice.Address + " not reachable"));
        }

        public void Close()
        {
            IsConnected = false;
            InputStream?.Dispose();
            OutputStream?.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
