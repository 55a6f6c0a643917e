/*
 * Drives ConnectionObject.Instance over an in-memory stream. Register puts one MemoryStreamFactory
 * in the Mvx registry as both the stream factory and the logger factory. Connect then gets its
 * stream from it, and the test can see which data source was requested, feed in received text and
 * read what was written. A new factory for each test keeps Requested free of earlier calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Commander.Core.Connection;
using Commander.Core.Connection.ViewModels;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Parameters;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Connection
{
    [Collection(ConnectionCollection.Name)]
    public class ConnectionObjectTests
    {
        private static MemoryStreamFactory Register()
        {
            var factory = new MemoryStreamFactory();
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(factory);
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(factory);
            return factory;
        }

        [Fact]
        public async Task Connect_SocketThroughFactory_ReceivesData()
        {
            var factory = Register();
            var received = new List<string>();
            TerminalTextInputHandler output = text => received.Add(text);
            // The handler is removed in finally because otherwise the singleton would keep adding
            // to this list in later tests.
            ConnectionObject.Instance.OnOutput += output;
            try
            {
                int result = await ConnectionObject.Instance.Connect(DataSource.socket, new SocketParams("127.0.0.1", 4646));

                Assert.Equal(0, result);
                Assert.Equal(new[] { DataSource.socket }, factory.Requested);
                Assert.True(ConnectionObject.Instance.IsConnected);

                factory.Stream.Receive("#A0001ok$mt|\u0011;");
                // The control character 0x11 in the received data does not reach the output text.
                Assert.Contains("#A0001ok$mt|;", received);

                // Terminal input is written to the stream unchanged.
                ConnectionObject.Instance.HandleTerminalInput("X");
                Assert.Equal(new[] { "X" }, factory.Stream.Written);

                Assert.True(await ConnectionObject.Instance.Disconnect());
                Assert.False(ConnectionObject.Instance.IsConnected);
            }
            finally
            {
                ConnectionObject.Instance.OnOutput -= output;
            }
        }

        [Fact]
        public async Task Connect_IpCallWithoutRegisterInformation_Refused()
        {
            var factory = Register();

            int result = await ConnectionObject.Instance.Connect(DataSource.ip_call, new SocketParams("127.0.0.1", 4646));

            // The IP call opens a socket stream, but needs the dial-switch credentials.
            Assert.Equal(-170, result);
            Assert.Equal(new[] { DataSource.socket }, factory.Requested);
            Assert.False(ConnectionObject.Instance.IsConnected);
        }
    }
}
