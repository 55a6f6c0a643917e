using System;

using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	public class ConnectionFactory : IStreamFactory
	{
		/// <summary>
		/// Serial and Bluetooth both map to BluetoothHandlerConnection, and a socket to
		/// SocketConnection; any other source throws.
		/// </summary>
		public IStreamWrapper Create(DataSource type, IStreamInitParams parameter)
		{
			BaseConnection IO = null;

			switch (type)
			{
				case DataSource.serial:
					IO = new BluetoothHandlerConnection(type, parameter);
					break;
				case DataSource.socket:
					IO = new SocketConnection(type, parameter);
					break;
				case DataSource.bluetooth:
					IO = new BluetoothHandlerConnection(type, parameter);
					break;
				default:
					throw new NotImplementedException();
			}
			return IO;
		}
	}
}
