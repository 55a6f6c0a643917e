/*
 * Tests of the Android ConnectionFactory. The socket connection is opened against a local
 * TcpListener, and the test checks the connect and disconnect events, a write, and reading the
 * reply through OnNewData. Open returns 0 when it connects and 99 when it fails, whether no one is
 * listening or the host has no Bluetooth adapter. The tests also check which connection type each
 * DataSource maps to, and that a serial port fails at the adapter check with a log message naming
 * the port.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using Melvato.Platform.Droid.Connection;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// The Android stream factory: the socket path connects for real, Bluetooth fails
    /// cleanly on a host without an adapter.
    /// </summary>
    public class ConnectionFactoryTests
    {
        /// <summary>
        /// Each await on the network is bounded by this time, so a hung connection fails the test
        /// instead of blocking it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        [Fact]
        public async Task SocketConnectsWritesReceivesAndCloses()
        {
            // Port 0 lets the system choose a free port, and the real port is then read from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                IPEndPoint endpoint = (IPEndPoint)listener.LocalEndpoint;
                IStreamWrapper connection = new ConnectionFactory().Create(DataSource.socket, new SocketParams(endpoint.Address.ToString(), endpoint.Port));
                // The events can fire on other threads, so their results are passed through
                // TaskCompletionSource objects. TrySetResult ignores a second event instead of
                // throwing.
                TaskCompletionSource<byte[]> received = new TaskCompletionSource<byte[]>();
                TaskCompletionSource<bool> disconnected = new TaskCompletionSource<bool>();
                bool connectedEvent = false;
                connection.OnConnected += (o, a) => connectedEvent = true;
                connection.OnNewData += (o, a) => received.TrySetResult(a.data);
                connection.OnDisconnected += (o, a) => disconnected.TrySetResult(true);

                // The accept is pending before Open, so the server side pairs with the client as
                // soon as it connects.
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.Equal(0, await connection.Open());
                Assert.True(connection.isConnected);
                Assert.True(connectedEvent);
                // Event-based reading starts only here, and the "OK" reply below is expected to
                // arrive through OnNewData.
                connection.StartEventBasedRead();

                using (TcpClient server = await accept.WaitAsync(Wait))
                {
                    NetworkStream serverStream = server.GetStream();
                    Assert.True(connection.Write("$id\r"));
                    byte[] buffer = new byte[4];
                    int count = 0;
                    // A TCP read may return fewer bytes than asked for, so the loop keeps reading
                    // until all four bytes of "$id\r" have arrived.
                    while (count < 4)
                    {
                        count += await serverStream.ReadAsync(buffer, count, 4 - count).WaitAsync(Wait);
                    }
                    Assert.Equal("$id\r", Encoding.ASCII.GetString(buffer));

                    await serverStream.WriteAsync(Encoding.ASCII.GetBytes("OK"));
                    Assert.Equal("OK", Encoding.ASCII.GetString(await received.Task.WaitAsync(Wait)));
                }

                // Close is called after the server side has been disposed, and it must still
                // return true and raise OnDisconnected.
                Assert.True(await connection.Close());
                Assert.False(connection.isConnected);
                Assert.True(await disconnected.Task.WaitAsync(Wait));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task SocketToAPortNobodyListensOnFails()
        {
            // Starting and then stopping a listener gives a local port that nobody is listening
            // on.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            IPEndPoint endpoint = (IPEndPoint)listener.LocalEndpoint;
            listener.Stop();

            IStreamWrapper connection = new ConnectionFactory().Create(DataSource.socket, new SocketParams(endpoint.Address.ToString(), endpoint.Port));

            // The refused connection comes back as the failure code 99, not as an exception.
            Assert.Equal(99, await connection.Open());
            Assert.False(connection.isConnected);
        }

        [Theory]
        [InlineData(DataSource.serial, typeof(BluetoothHandlerConnection))]
        [InlineData(DataSource.bluetooth, typeof(BluetoothHandlerConnection))]
        [InlineData(DataSource.socket, typeof(SocketConnection))]
        public void DataSourcesMapToTheirConnection(DataSource source, Type expected)
        {
            // Create needs no parameters to pick the type, and both serial and Bluetooth go
            // through BluetoothHandlerConnection.
            Assert.IsType(expected, new ConnectionFactory().Create(source, null));
        }

        [Theory]
        [InlineData(DataSource.bluetoothle)]
        [InlineData(DataSource.modem)]
        public void OtherDataSourcesAreRefused(DataSource source)
        {
            // Any source with no mapping throws instead of returning null.
            Assert.Throws<NotImplementedException>(() => new ConnectionFactory().Create(source, null));
        }

        [Theory]
        [InlineData(DataSource.serial)]
        [InlineData(DataSource.bluetooth)]
        public async Task BluetoothWithoutAdapterFailsCleanly(DataSource source)
        {
            IStreamWrapper connection = new ConnectionFactory().Create(source, new BluetoothParams("00:11:22:33:44:55", "1234"));

            // Without an adapter, Open fails with 99, Write refuses to send, and Close still
            // reports success.
            Assert.Equal(99, await connection.Open());
            Assert.False(connection.isConnected);
            Assert.False(connection.Write("$id\r"));
            Assert.True(await connection.Close());
        }

        /// <summary>
        /// Collects the rendered log messages so the test can look for one. Emit and the read both
        /// lock the list, because logging may happen on another thread.
        /// </summary>
        private sealed class ListSink : ILogEventSink
        {
            public readonly List<string> Messages = new List<string>();

            public void Emit(LogEvent logEvent)
            {
                lock (Messages)
                    Messages.Add(logEvent.RenderMessage());
            }
        }

        [Fact]
        public async Task SerialPortReachesTheAdapterCheck()
        {
            // the serial parameters as ConnectHelper builds them for port 3
            IStreamWrapper connection = new ConnectionFactory().Create(DataSource.serial, new SerialParams(3, 9600) { handshake_hardware = false });
            ListSink sink = new ListSink();
            ILogger previous = Log.Logger;
            // Log.Logger is global, so it is swapped only for the Open call and restored in
            // finally, even if Open throws.
            Log.Logger = new LoggerConfiguration().WriteTo.Sink(sink).CreateLogger();
            try
            {
                Assert.Equal(99, await connection.Open());
            }
            finally
            {
                Log.Logger = previous;
            }
            Assert.False(connection.isConnected);
            lock (sink.Messages)
                Assert.Contains(sink.Messages, m => m.EndsWith("no Bluetooth adapter to connect port 3"));
        }
    }
}
