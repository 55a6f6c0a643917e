/*
 * Declares the discovery event signatures and their argument types: one argument type carries the
 * scan state, the other carries either a single device or a collection.
 */
namespace Melvato.Core.Connection
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Discovery event delegate.
    /// </summary>
    public delegate void DiscoveryEvent(object sender, DiscoveryEventArgs e);
    public class DiscoveryEventArgs : EventArgs
	{
		public DiscoveryEventState _type;
		public DiscoveryEventArgs(DiscoveryEventState type)
		{
			this._type = type;
		}
	}

	/// <summary>
	/// Discovered event delegate.
	/// </summary>
	public delegate void DiscoveredEvent(object sender, DiscoveredEventArgs e);
	public class DiscoveredEventArgs : EventArgs
	{
		public IEnumerable<IDiscoveredDevice> _discoveredDevices;
		public IDiscoveredDevice _discoveredDevice;

		/// <summary>
		/// Each constructor fills only one of the two fields and leaves the other null, so
		/// subscribers must check which one is set.
		/// </summary>
		public DiscoveredEventArgs(IEnumerable<IDiscoveredDevice> discoveredDevices)
		{
			this._discoveredDevices = discoveredDevices;
		}

		public DiscoveredEventArgs(IDiscoveredDevice discoveredDevice)
		{
			this._discoveredDevice = discoveredDevice;
		}
	}
}
