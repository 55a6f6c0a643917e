using System;
using System.Net.Sockets;
using System.Threading.Tasks;

using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using Melvato.Core.Logging;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// TCP connection to the server and port of SocketParams; one network stream serves reading
	/// and writing.
	/// </summary>
	public class SocketConnection : BaseImplementerConnection
	{
		private readonly SocketParams socketParameters;
		private TcpClient m_client;

		/// <summary>
		/// Parameters other than SocketParams leave the connection without a target; Open then
		/// fails.
		/// </summary>
		public SocketConnection(DataSource type, IStreamInitParams parameters) : base(type, parameters)
		{
			socketParameters = parameters as SocketParams;
		}

		protected override bool IsSupported(DataSource type)
		{
			switch (type)
			{
				case DataSource.socket:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns 0 when connected, 99 when there is no target or the server cannot be reached,
		/// and -171 when the connection is already open.
		/// </summary>
		public override async Task<int> Open()
		{
			if (m_StreamsOpened)
			{
				return -171;
			}
			if (socketParameters == null)
			{
				return 99;
			}
			m_Opening = true;
			try
			{
				m_client?.Dispose();
				m_client = new TcpClient();
				await m_client.ConnectAsync(socketParameters.serverAddress, socketParameters.connectionPort);
				NetworkStream stream = m_client.GetStream();
				inputStream = stream;
				outputStream = stream;
				m_StreamsOpened = true;
			}
			catch (Exception exc)
			{
				Logger.ClassedError(this, "connect to " + socketParameters.serverAddress + ":" + socketParameters.connectionPort + ": " + exc.Message);
				m_client?.Dispose();
				m_client = null;
				return 99;
			}
			finally
			{
				m_Opening = false;
			}
			DoOnConnect();
			return 0;
		}

		public override async Task<bool> Close()
		{
			bool closed = await base.Close();
			m_client?.Dispose();
			m_client = null;
			return closed;
		}
	}
}
