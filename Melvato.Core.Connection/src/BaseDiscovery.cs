/*
 * Base for device scanners that holds the scan state and raises start, end and found events to
 * subscribers. StartDiscovery sets the state to running and raises OnDiscoveryStart, and
 * StopDiscovery sets it to stopped and raises OnDiscoveryEnd. The two found events fire only when
 * a derived class calls DoOnDeviceDiscovered or DoOnDevicesDiscovered. Without overrides,
 * Bluetooth reports unavailable and DiscoveryAsync yields an empty list.
 */
namespace Melvato.Core.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Melvato.Core.Connection.Helper.Bluetooth;

    public abstract class BaseDiscovery : IDeviceDiscovery, IDisposable
	{
		protected DiscoveryEventState _state;

		public event DiscoveryEvent OnDiscoveryStart;
		public event DiscoveryEvent OnDiscoveryEnd;
		public event DiscoveredEvent OnDeviceDiscovered;
		public event DiscoveredEvent OnDevicesDiscovered;

		/// <summary>
		/// Each raiser checks for subscribers first, so raising an event with no handlers attached
		/// is a no-op rather than a NullReferenceException.
		/// </summary>
		protected void DoOnDiscoveryStart(DiscoveryEventArgs a)
		{
			if (OnDiscoveryStart != null)
			{
				OnDiscoveryStart.Invoke(this, a);
			}
		}

		protected void DoOnDiscoveryEnd(DiscoveryEventArgs a)
		{
			if (OnDiscoveryEnd != null)
			{
				OnDiscoveryEnd.Invoke(this, a);
			}
		}

		protected void DoOnDeviceDiscovered(DiscoveredEventArgs a)
		{
			if (OnDeviceDiscovered != null)
			{
				OnDeviceDiscovered.Invoke(this, a);
			}
		}

		protected void DoOnDevicesDiscovered(DiscoveredEventArgs a)
		{
			if (OnDevicesDiscovered != null)
			{
				OnDevicesDiscovered.Invoke(this, a);
			}
		}

		/// <summary>
		/// The events already start as null; the state starts at none and stays there until
		/// StartDiscovery or StopDiscovery runs.
		/// </summary>
		public BaseDiscovery()
		{
			this.OnDiscoveryStart = null;
			this.OnDiscoveryEnd = null;
			this.OnDeviceDiscovered = null;
			this._state = DiscoveryEventState.none;
		}

		public virtual Boolean IsBluetoothAvailable()
		{
			return false;
		}

		/// <summary>
		/// By default the same check as IsBluetoothAvailable, so it returns false unless
		/// overridden.
		/// </summary>
		public virtual Boolean TryBluetoothAvailable()
		{
			return IsBluetoothAvailable();
		}


		public virtual void StartDiscovery(BluetoothScanTypes scanType)
		{
			_state = DiscoveryEventState.running;
			DoOnDiscoveryStart(new DiscoveryEventArgs(_state));
		}

		public virtual void StopDiscovery()
		{
			_state = DiscoveryEventState.stopped;
			DoOnDiscoveryEnd(new DiscoveryEventArgs(_state));
		}

        /// <summary>
        /// Has no await, so it completes synchronously; the token and scan type are ignored here.
        /// </summary>
        public virtual async Task<IEnumerable<IDiscoveredDevice>> DiscoveryAsync( CancellationToken token, BluetoothScanTypes scanType )
		{   return new List<IDiscoveredDevice>();
		}



        public virtual void Dispose()
        {

        }

    }
}
