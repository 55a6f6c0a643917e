using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using MvvmCross;

namespace Commander.Tests.P003
{
    /// <summary>
    /// Stands in for the platform's socket connection (the host's IStreamFactory): a TCP client
    /// to the address and port of the SocketParams.
    /// </summary>
    public sealed class TcpConnection : BaseImplementerConnection
    {
        private readonly SocketParams _parameters;
        private TcpClient _client;

        public TcpConnection(DataSource type, IStreamInitParams parameters) : base(type, parameters)
        {
            _parameters = (SocketParams)parameters;
        }

        protected override bool IsSupported(DataSource type)
        {
            return type == DataSource.socket;
        }

        public override async Task<int> Open()
        {
            _client = new TcpClient();
            try
            {
                await _client.ConnectAsync(_parameters.serverAddress, _parameters.connectionPort);
            }
            catch (SocketException)
            {
                _client.Dispose();
                return -1;
            }
            inputStream = outputStream = _client.GetStream();
            m_StreamsOpened = true;
            DoOnConnect();
            return 0;
        }
    }

    /// <summary>
    /// The host's factories for the tests: sockets become TcpConnections, no stream logging.
    /// </summary>
    public sealed class TcpStreamFactory : IStreamFactory, ILoggerFactory
    {
        public static void Register()
        {
            var factory = new TcpStreamFactory();
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(factory);
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(factory);
        }

        public IStreamWrapper Create(DataSource type, IStreamInitParams parameter)
        {
            return new TcpConnection(type, parameter);
        }

        public IStreamWrapper Create(IStreamWrapper stream)
        {
            return stream;
        }
    }
}
