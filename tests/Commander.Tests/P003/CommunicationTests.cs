using System;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using Commander.Tests.P004;
using Commander.Tests.P015;
using Xunit;

namespace Commander.Tests.P003
{
    /// <summary>
    /// The communication jobs over a socket connection to a test device on 127.0.0.1.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class CommunicationTests : IDisposable
    {
        private readonly TestDevice _device = new TestDevice();
        private readonly ConfigObject _config;

        public CommunicationTests()
        {
            _config = StationsTestEnvironment.Config;
            TcpStreamFactory.Register();
            _config.LoadSchemaFromWeb = false;

            // The selected connection: a socket connection; its address (not stored with the
            // connection) points at the test device.
            ConnectionParamListObject list = ConnectionParamListObject.Instance;
            list.NewConnection();
            ConnectionParamObject connection = list.CopiedConnection;
            connection.Label = "P003 " + Guid.NewGuid().ToString("N");
            connection.Type = ConnectionType.Socket;
            Assert.True(list.SaveConnection(connection));
            list.SelectedConnection.SocketAddress = TestDevice.Host;
            list.SelectedConnection.SocketPort = _device.Port.ToString();

            ConnectionDeviceList.Instance.Clear();
        }

        public void Dispose()
        {
            if (ConnectionObject.Instance.IsConnected)
            {
                ConnectionObject.Instance.Disconnect().Wait();
            }
            _device.Dispose();
        }

        /// <summary>Starts the job and waits until it closes.</summary>
        private static async Task<T> Run<T>(T communication, CommunicationJobs job) where T : CommunicationBaseObject
        {
            var closed = new TaskCompletionSource<bool>();
            communication.Job = job;
            communication.OnClose += (sender, e) => closed.TrySetResult(true);
            communication.Start();
            Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(TimeSpan.FromSeconds(60))));
            return communication;
        }

        [Fact]
        public async Task ConnectJob_OpensTheSocket_DisconnectJobClosesIt()
        {
            var connect = await Run(new CommunicationConnectObject(), CommunicationJobs.Connect);

            Assert.Equal(CommunicationErrors.None, connect.Errors);
            Assert.True(ConnectionObject.Instance.IsConnected);
            Assert.Equal(1, _device.Accepted);

            var disconnect = await Run(new CommunicationConnectObject(), CommunicationJobs.Disconnect);

            Assert.Equal(CommunicationErrors.None, disconnect.Errors);
            Assert.False(ConnectionObject.Instance.IsConnected);
        }
    }
}
