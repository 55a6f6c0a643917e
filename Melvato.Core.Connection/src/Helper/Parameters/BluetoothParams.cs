using System;
using Melvato.Core.Connection.Helper.Bluetooth;

namespace Melvato.Core.Connection.Helper.Parameters
{
    /// <summary>
    /// Bluetooth initialization parameters.
    /// </summary>
	public class BluetoothParams : IStreamInitParams
	{
        /// <summary>
        /// Bluetooth MAC address to connect to.
        /// </summary>
		public string connectTo;
        /// <summary>
        /// Channel for Bluetooth serial port. Only valid for Bluetooth SPP ports.
        /// </summary>
		public int channel;
        /// <summary>
        /// (Desired) bluetooth pairing state of the device: true = is paired (still a check), false = is not paired (try pairing, if possisble).
        /// </summary>
		public bool pairing;
		/// <summary>
		/// Bluetooth keep paired: After closing the connection the bluetooth device will be paired.
		/// </summary>
		public bool keepPaired;
		/// <summary>
		/// Requested Bluetooth link encryption; Init leaves it false, and neither constructor sets
		/// it.
		/// </summary>
		public bool encryption;
        public bool authentication;
        /// <summary>
        /// Bluetooth PINCode: Must be 4 numbers, if set. Required for pairing.
        /// </summary>
        public string pin;
        /// <summary>
        /// Service UUID of the host device; Guid.Empty when not known.
        /// </summary>
        public Guid serviceID;
        public string whichStick;
        public BluetoothType type;

		/// <summary>
		/// Resets every field to its default, so each constructor calls it before setting its own
		/// values. Channel starts at 1, the pin starts as an empty string.
		/// </summary>
		private void Init()
		{
			this.connectTo = "";
			this.channel = 1;
			this.pairing = false;
			this.keepPaired = false;
			this.encryption = false;
			this.authentication = false;
			this.pin = String.Empty;
			this.whichStick = "";
			this.serviceID = Guid.Empty;
			this.type = BluetoothType.undefined;
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="address">Valid Bluetooth MAC address to connect to.</param>
        /// <param name="validPin">Valid PIN for pairing. Can be null or empty_string, if already paired.</param>
		public BluetoothParams(string address, string validPin)
		{
			this.Init();
			this.connectTo = address;
			this.pin = validPin;
			// A null or empty PIN means no pairing is attempted; any other PIN turns pairing on.
			if (String.IsNullOrEmpty(validPin))
			{
				this.pairing = false;
			}
			else
			{
				this.pairing = true;
			}
		}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="address">Valid Bluetooth MAC address to connect to.</param>
        /// <param name="validPin">Valid PIN for pairing. Can be null or empty_string, if already paired.</param>
        /// <param name="service">The GUID of the spp-service of the host device. GUID=0 (or Guid.Empty) if not known. SPP port and GUID are excusive.</param>
		public BluetoothParams(string address, string validPin, Guid service)
		{
			// Unlike the two-argument constructor, this one leaves pairing false even when a PIN
			// is given.
			this.Init();
			this.connectTo = address;
			this.pin = validPin;
			this.serviceID = service;
		}
	}
}
