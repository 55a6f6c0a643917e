/*
 * Holds the settings for opening a serial port. Each constructor first applies defaults of 8 data
 * bits, 1 stop bit, parity 0 and hardware handshake on, then overwrites the fields it receives.
 */
using Melvato.Core.Connection;

namespace Melvato.Core.Connection.Helper.Parameters
{
    /// <summary>
    /// serial port parameters
    /// </summary>
	public class SerialParams : IStreamInitParams
	{
		public int baudrate;
		public int port;
		public int databits;
		public int stopbits;
		public int parity;
		public bool handshake_hardware;
		public bool handshake_software;
		public bool rtsdisabled;

		private void Init()
		{
			databits = 8;
			stopbits = 1;
			parity = 0;
			handshake_hardware = true;
			handshake_software = false;
			rtsdisabled = false;

		}

		/// <summary>
		/// Sets every field except rtsdisabled, which keeps its default of false.
		/// </summary>
		public SerialParams(int port, int baud, int bits, int stop, int par, bool hardwareH,bool softwareH)
		{
			this.Init();
			this.baudrate = baud;
			this.port = port;
			this.databits = bits;
			this.stopbits = stop;
			this.parity = par;
			this.handshake_hardware = hardwareH;
			this.handshake_software = softwareH;
		}

		public SerialParams(int port, int baud, int bits, int stop, int par)
		{
			this.Init();
			this.baudrate = baud;
			this.port = port;
			this.databits = bits;
			this.stopbits = stop;
			this.parity = par;
		}

		/// <summary>
		/// Only the port and baud rate are given, and every other setting keeps its Init default.
		/// </summary>
		public SerialParams(int port, int baud)
		{
			this.Init();
			this.baudrate = baud;
			this.port = port;
		}
	}

}
