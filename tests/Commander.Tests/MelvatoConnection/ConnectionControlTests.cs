/*
 * Tests the registry that maps string identifiers to connections. It covers adding, routing new
 * data to handlers registered per identifier, removal with or without closing, sharing one
 * connection among several identifiers, and delayed closing of kept connections. Disposing the
 * registry closes connections it still keeps open.
 */
using System;
using System.Threading.Tasks;
using Melvato.Core.Connection;
using Xunit;

namespace Commander.Tests.MelvatoConnection
{
    public class ConnectionControlTests
    {
        private static async Task<PipeConnection> OpenAsync()
        {
            PipeConnection connection = new PipeConnection();
            await connection.Open();
            connection.StartEventBasedRead();
            return connection;
        }

        [Fact]
        public async Task RegisteredIdentifierReceivesTheDataOfItsConnection()
        {
            using ConnectionControl control = new ConnectionControl();
            PipeConnection connection = await OpenAsync();
            TaskCompletionSource<string> received = new TaskCompletionSource<string>();
            DataEvent handler = (o, a) => received.TrySetResult(System.Text.Encoding.ASCII.GetString(a.data));

            // A second add under the same identifier is refused.
            Assert.True(await control.AddConnection("s1", connection));
            Assert.False(await control.AddConnection("s1", connection));
            // The handler is tied to the identifier and receives the raw bytes fed into that
            // connection.
            control.RegisterIdentifierNewData("s1", handler);
            connection.Feed("t=12.5\r");

            Assert.Equal("t=12.5\r", await received.Task.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.Same(connection, control.GetConnection("s1"));
            // An unknown identifier gives null.
            Assert.Null(control.GetConnection("s2"));
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public async Task RemovalClosesTheConnectionUnlessKeptConnected(bool keepConnected, bool stillConnected)
        {
            // Each row pairs KeepConnected with the expected state after removal; a kept
            // connection stays open until the registry is disposed.
            ConnectionControl control = new ConnectionControl { KeepConnected = keepConnected };
            PipeConnection connection = await OpenAsync();
            await control.AddConnection("s1", connection);

            Assert.True(control.RemoveConnection("s1"));
            // The second removal finds nothing and returns false.
            Assert.False(control.RemoveConnection("s1"));

            Assert.Equal(stillConnected, connection.isConnected);
            control.Dispose();
            Assert.False(connection.isConnected);
        }

        [Fact]
        public async Task SharedStreamStaysOpenUntilItsLastIdentifierIsRemoved()
        {
            using ConnectionControl control = new ConnectionControl();
            PipeConnection port = await OpenAsync();
            await control.AddConnection("s1", port);
            // The same connection is added under a second identifier; removing one identifier
            // leaves it open, and removing the last one closes it.
            Assert.True(await control.AddMultipleConnection("s2", port));

            Assert.True(control.RemoveMultipleConnection("s1"));
            Assert.True(port.isConnected);
            Assert.Same(port, control.GetConnection("s2"));

            Assert.True(control.RemoveConnection("s2"));
            Assert.False(port.isConnected);
        }

        [Fact]
        public async Task KeptConnectionIsClosedAfterTheTimeout()
        {
            using ConnectionControl control = new ConnectionControl { KeepConnected = true };
            // The short timeout is set before the add; after removal the kept connection is closed
            // once it runs out, which the disconnect event confirms.
            control.KeepConnectedTimeout(20);
            PipeConnection connection = await OpenAsync();
            TaskCompletionSource<bool> closed = new TaskCompletionSource<bool>();
            connection.OnDisconnected += (o, a) => closed.TrySetResult(true);
            await control.AddConnection("s1", connection);

            control.RemoveConnection("s1");

            await closed.Task.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.False(connection.isConnected);
        }
    }
}
