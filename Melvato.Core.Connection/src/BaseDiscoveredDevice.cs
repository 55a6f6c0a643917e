/*
 * Holds the description of one device found by a scan: name, address, service id, RSSI, connection
 * and range flags and radio type. A constructor sets every value, and the virtual read-only
 * members return them unless a derived class overrides them.
 */
namespace Melvato.Core.Connection
{
	using System;

	public abstract class BaseDiscoveredDevice : IDiscoveredDevice
	{
		protected string _name;
		protected Guid _serviceUuid;
		protected IBluetoothDevice _address;
		protected bool _inRange;
		protected int _rssi;
		protected bool _isConnected;
		protected BluetoothType _type;

		public virtual string Name
		{
			get { return _name; }
		}

		public virtual Guid ServiceUuid
		{
			get { return _serviceUuid; }
		}

		public virtual IBluetoothDevice Address
		{
			get { return _address; }
		}

		public virtual int RSSI
		{
			get { return _rssi; }
		}

		public virtual bool IsConnected
		{
			get { return _isConnected; }
		}

		public virtual BluetoothType Type
		{
			get { return _type; }
		}

		/// <summary>
		/// Reports only the range flag given at construction; nothing in this class updates it.
		/// </summary>
		public virtual bool InRange()
		{
			return _inRange;
		}

		public BaseDiscoveredDevice(string name, IBluetoothDevice address, Guid serviceUuid, bool connected, bool inRange, int rssi, BluetoothType type)
		{
			this._name = name;
			this._address = address;
			this._serviceUuid = serviceUuid;
			this._inRange = inRange;
			this._isConnected = connected;
			this._rssi = rssi;
			this._type = type;
		}

		/// <summary>
		/// Defaults give an empty name, Guid.Empty, a zero RSSI, an undefined type and a null
		/// Address, so readers of Address must handle null.
		/// </summary>
		public BaseDiscoveredDevice()
		{
			this._name = "";
			this._serviceUuid = Guid.Empty;
			this._address = null;
			this._inRange = false;
			this._rssi = 0;
			this._isConnected = false;
			this._type = BluetoothType.undefined;
		}
	}
}
