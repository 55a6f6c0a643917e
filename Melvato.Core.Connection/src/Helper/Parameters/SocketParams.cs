/*
 * Carries the server address and port used to open a TCP connection.
 */
using Melvato.Core.Connection;
using System.Net.Sockets;

namespace Melvato.Core.Connection.Helper.Parameters
{
    /// <summary>
    /// tcp connection parameters
    /// </summary>
	public class SocketParams : IStreamInitParams
	{
		public int connectionPort;
		public string serverAddress;
		public SocketParams(string server,int port)
		{
			serverAddress = server;
			connectionPort = port;
		}
	}
}
