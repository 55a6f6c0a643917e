/*
 * Tests the radio model over an in-memory stream factory, and how the stick configuration session
 * chooses the access type. The first test connects and reads the signal strength from a scripted
 * module answer. The second checks that the session's forced access type leaves the saved setting
 * unchanged.
 */
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Connection;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Models;
using Commander.Tests.Connection;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Connection;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Radio
{
    /// <summary>
    /// Shares the connection tests' collection, so these tests never run in parallel with others
    /// that use the global connection object.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class RadioModelTests
    {
        [Fact]
        public async Task UpdateRSSI_SendsRssiCommand_ParsesModuleAnswer()
        {
            // The same factory is registered for both interfaces, so the stream it opens and the
            // logger come from one object the test can inspect.
            var factory = new MemoryStreamFactory();
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(factory);
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(factory);
            // The module answers the RSSI command with the raw reading and its '>' prompt.
            factory.Stream.Device = request => request == "S" ? "\u0078>" : null;
            var radio = new RadioModel(null) { ConfigAccessType = RadioConfigAccessTypes.MicroButton, ConfigMode = true };
            try
            {
                Assert.True(await radio.Connect());
                // Exactly one stream was opened, and it was serial.
                Assert.Equal(new[] { DataSource.serial }, factory.Requested);

                Assert.True(await radio.UpdateRSSI());

                Assert.Equal(new[] { "S" }, factory.Stream.Written);
                // The raw reading is expected as 120 and the dBm value as -60.
                Assert.Equal(120, radio.RSSIDec);
                Assert.Equal(-60, radio.RSSIdBm);
            }
            finally
            {
                // Disconnects the shared connection even after a failure, so the next test starts
                // unconnected.
                await ConnectionObject.Instance.Disconnect();
            }
        }

        [Fact]
        public void StickSession_UsesMicroButton_KeepsTheSavedAccessType()
        {
            ConfigObject config = ConfigObject.Instance;
            ProgramSession session = config.ProgramSession;
            // The session and the saved access type are global and are restored in the finally
            // block.
            int saved = config.RadioConfigAccessType;
            try
            {
                config.ProgramSession = ProgramSession.StickConfig;
                config.RadioConfigAccessType = (int)RadioConfigAccessTypes.ConfigCable;

                var radio = new RadioModel(null);

                // In the stick session the model uses MicroButton, its access type cannot be
                // changed, and the saved ConfigCable value stays as it was.
                Assert.Equal(RadioConfigAccessTypes.MicroButton, radio.ConfigAccessType);
                Assert.False(radio.ConfigAccessTypeActive);
                Assert.Equal((int)RadioConfigAccessTypes.ConfigCable, config.RadioConfigAccessType);
            }
            finally
            {
                config.ProgramSession = session;
                config.RadioConfigAccessType = saved;
            }
        }
    }
}
