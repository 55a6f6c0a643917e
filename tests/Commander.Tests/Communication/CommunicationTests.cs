/*
 * Runs the communication jobs and commands against a RadarSensor over a socket on 127.0.0.1. Each
 * test gets a new sensor. The constructor registers the host factories, clears unsaved-edit flags,
 * selects a socket connection to the sensor's port and empties the device list. Dispose
 * disconnects if a test left the connection open and then disposes the sensor. Run attaches to a
 * job's close and waits for it. LaterDialog and LaterAnswer hold their answer until the test gives
 * it, which proves that a command returns before its dialog closes. The shared collection keeps
 * these tests from running alongside the other connection tests.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.Connect;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Communication.Helpers.Station;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Helper.Constants;
using Commander.Core.Stations.Models;
using Commander.Device;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Platform.Droid.Connection;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Commander.Tests.Connection;
using Commander.Tests.AppViewModels;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Communication
{
    /// <summary>
    /// The communication jobs over a socket connection to the radar sensor stand-in on 127.0.0.1.
    /// </summary>
    [Collection(ConnectionCollection.Name)]
    public class CommunicationTests : IDisposable
    {
        private readonly RadarSensor _device = new RadarSensor(0, TextWriter.Null);
        /// <summary>
        /// This is the shared config, not a fresh one, so a test that changes a setting on it puts
        /// the old value back itself.
        /// </summary>
        private readonly ConfigObject _config;

        public CommunicationTests()
        {
            _config = StationsTestEnvironment.Config;
            // the host's factories, registered as Setup does
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(new ConnectionFactory());
            Mvx.IoCProvider.RegisterSingleton<ILoggerFactory>(new LoggerFactory());
            _config.LoadSchemaFromWeb = false;

            // Jobs refuse to run over unsaved edits; drop any another test left behind.
            ConnectionParamListObject.Instance.CopiedConnection.Modified = false;
            StationsListObject.Instance.CopiedStation.Modified = false;

            // The selected connection: a socket connection pointed at the radar sensor (the
            // address is kept by the selection, not stored with the connection).
            ConnectionsHelpers.SelectConnection(ConnectionType.Socket, RadarSensor.Host, _device.Port);

            // Emptied so that the scan test's Assert.Single sees only the scanned device and
            // SelectDevice adds to an empty list.
            ConnectionDeviceList.Instance.Clear();
        }

        public void Dispose()
        {
            // Only a test that ended connected needs this; it runs before the sensor is disposed.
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
            // The handler is attached before Start, so even a job that closes at once completes
            // the task; TrySetResult ignores a second close.
            communication.OnClose += (sender, e) => closed.TrySetResult(true);
            communication.Start();
            // If the 60 s delay wins, Assert.Same fails instead of leaving the test hanging.
            Assert.Same(closed.Task, await Task.WhenAny(closed.Task, Task.Delay(TimeSpan.FromSeconds(60))));
            return communication;
        }

        [Fact]
        public async Task ConnectJob_OpensTheSocket_DisconnectJobClosesIt()
        {
            var connect = await Run(new CommunicationConnectObject(), CommunicationJobs.Connect);

            Assert.Equal(CommunicationErrors.None, connect.Errors);
            Assert.True(ConnectionObject.Instance.IsConnected);
            // The sensor accepted exactly one socket, so the connect job opened one connection.
            Assert.Equal(1, _device.Accepted);

            var disconnect = await Run(new CommunicationConnectObject(), CommunicationJobs.Disconnect);

            Assert.Equal(CommunicationErrors.None, disconnect.Errors);
            Assert.False(ConnectionObject.Instance.IsConnected);
        }

        [Fact]
        public void ConnectionCheck_ReadsThePassedConnection_NotTheSelectedOne()
        {
            ConnectionObject.Instance.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;
            // a socket connection without an address, beside the selected one that has an address
            var connection = new ConnectionParamObject { Type = ConnectionType.Socket };

            // The passed connection has no address, so the check fails with the address message
            // even though the selected connection has one.
            Assert.False(ConnectHelper.CheckConnection(connection, null, out string message));
            Assert.Equal(LanguageMng.Instance.GetString("MsgConnectionErrorSocketAddressNotValid"), message);
            // The selected connection passes the same check, so the failure above came from the
            // passed connection.
            Assert.True(ConnectHelper.CheckConnection(ConnectionParamListObject.Instance.SelectedConnection, null, out _));
        }

        [Fact]
        public async Task ScanJob_FindsTheDeviceThatAnswersIdentify()
        {
            var scan = await Run(new CommunicationScanObject(), CommunicationJobs.ScanDevices);

            Assert.Equal(CommunicationErrors.None, scan.Errors);
            // The list was empty before the scan, so exactly one entry means the sensor was found
            // once and the second ask added no duplicate.
            StationDevice device = Assert.Single(ConnectionDeviceList.Instance.Devices);
            Assert.Equal(0, device.ComplexeKey);
            Assert.Equal(1, device.DeviceNumber);
            Assert.Equal(36200, device.SystemID);
            Assert.Equal(32, device.DeviceTypeID);
            Assert.Equal(42u, device.MelvatoID);
            // found by the broadcast identify, hidden, asked again (no second answer), unhidden
            Assert.Contains("I*", _device.Requests);
            Assert.Contains("T_hi30", _device.Requests);
            Assert.Contains("R<E", _device.Requests);
        }

        /// <summary>Selects the radar sensor in the connection's device list, with a schema for it.</summary>
        private static SchemaObject SelectDevice()
        {
            // as a scan of the radar sensor leaves it
            var device = new StationDevice { ComplexeKey = 0, DeviceNumber = 1, DeviceTypeID = 32, ConfigID = 1 };
            // The device is added and selected before the schema list is rebuilt, so
            // UpdateSchemaList takes this device's schema.
            ConnectionDeviceList.Instance.AddDevice(device);
            ConnectionDeviceList.Instance.SelectedDevice = device;
            // the schema list follows the connection's devices in connection mode
            ConnectionObject.Instance.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;
            // Drops any schema another test left, so the rebuild starts empty and the selected ID
            // must be the device's.
            SchemaListObject.Instance.Close(true);
            SchemaListHelper.UpdateSchemaList(false);
            Assert.Equal(device.ID, SchemaListObject.Instance.SelectedID);
            return SchemaListObject.Instance.SelectedSchema;
        }

        [Fact]
        public async Task SchemaJobs_ReadTheParameters_SendTheModifiedOne()
        {
            SchemaObject schema = SelectDevice();

            var load = await Run(new CommunicationSchemaObject { Schema = schema }, CommunicationJobs.LoadParamDevice);

            Assert.Equal(CommunicationErrors.None, load.Errors);
            SchemaItem duration = SchemaHelper.ItemOfPath(schema.MainMenu, RadarSensor.MeasurementDurationPath);
            // A load reads the sensor's current duration, "20".
            Assert.Equal("20", duration.Value);

            duration.Value = "30";
            var send = await Run(new CommunicationSchemaObject { Schema = schema }, CommunicationJobs.SendParamDeviceModified);

            Assert.Equal(CommunicationErrors.None, send.Errors);
            // Only the duration was edited: it arrives as "30", while the viewing direction keeps
            // its value "2".
            Assert.Equal("30", _device.Values[RadarSensor.MeasurementDurationPath]);
            Assert.Equal("2", _device.Values[RadarSensor.ViewingDirectionPath]);
        }

        [Fact]
        public async Task DeviceWithoutAnswer_TimeoutMessage()
        {
            // The sensor no longer answers, so the load must end with the timeout flag.
            _device.Mute = true;
            SchemaObject schema = SelectDevice();

            var load = await Run(new CommunicationSchemaObject { Schema = schema }, CommunicationJobs.LoadParamDevice);

            Assert.True(load.Errors.HasFlag(CommunicationErrors.ErrorResponseTimedOut));
            var user = (StationsTestEnvironment.TestUserInteraction)Mvx.IoCProvider.Resolve<IUserInteraction>();
            // The message goes to the registered user interaction, whose LastAlert the test reads.
            CommunicationErrorHelper.ShowErrorMessage(load, null);
            Assert.Contains(string.Format(LanguageMng.Instance.GetString("MsgCommunicationErrorResponseTimedOut"), -42), user.LastAlert);
        }

        [Fact]
        public void SendModified_AChangedStationNumberIsSent()
        {
            SchemaObject schema = SelectDevice();
            // Builds a menu at the top of the schema holding a modified integer item with the
            // change-station-number attribute.
            var menu = new SchemaItemMenu(schema);
            schema.SchemaItems.Insert(0, menu);
            var number = new SchemaItemInteger(schema) { Attribute = AttributeConstants.CHANGE_STATIONNUMBER };
            menu.SchemaItems.Add(number);
            number.Modified = true;
            var navigation = new RecordingNavigation();

            // The command sends nothing itself; it navigates with a CommunicationParameter, which
            // RecordingNavigation captures.
            new CommunicationViewModel(navigation).SendParamDeviceModifiedCommand.Execute(null);

            var request = Assert.Single(navigation.Requests);
            Assert.Equal(CommunicationSpecialParam.StationNumber, ((CommunicationParameter)request.Parameter).SpecialParam);
        }

        [Fact]
        public async Task PollingResumedWithinASecondOfTheSuspend_PollsAtTheInterval()
        {
            await Run(new CommunicationConnectObject(), CommunicationJobs.Connect);
            int interval = _config.DataPollingInterval;
            // With a 4 s interval, a poll sent at once on resume would make a second poll inside
            // the 3 s wait, so the count stays 1 only if resuming waits for the interval.
            _config.DataPollingInterval = 4;
            // Locked because the sensor adds to Requests from its own thread.
            Func<int> polls = () => { lock (_device.Requests) return _device.Requests.FindAll(r => r.EndsWith("$pt")).Count; };
            try
            {
                PollingObject.Instance.StartPolling(0, 1, false, false);
                // the first poll goes at once; the loop then waits its second
                while (polls() == 0) await Task.Delay(50);
                PollingObject.Instance.SuspendPolling();
                PollingObject.Instance.ResumePolling(false);
                await Task.Delay(TimeSpan.FromSeconds(3));

                Assert.Equal(1, polls());
            }
            finally
            {
                // In finally, so a failed assert does not leave polling running into the next
                // test.
                PollingObject.Instance.StopPolling();
                _config.DataPollingInterval = interval;
            }
        }

        /// <summary>Gives a dialog's result only when the test answers it, as a dialog on the phone does.</summary>
        private class LaterDialog : RecordingNavigation, IMvxNavigationService
        {
            /// <summary>
            /// Set when a dialog is requested; it stays null if none was shown.
            /// </summary>
            public Action<object> Answer;

            /// <summary>
            /// new hides the inherited method, and re-listing IMvxNavigationService maps interface
            /// calls to this one, so the dialog's task stays pending.
            /// </summary>
            public new Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param = default, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel<TParameter, TResult>
            {
                Requests.Add((typeof(TViewModel), param));
                var result = new TaskCompletionSource<TResult>();
                // The test must pass a value of the dialog's result type, or the cast throws.
                Answer = value => result.SetResult((TResult)value);
                return result.Task;
            }
        }

        [Fact]
        public void StartPollingDialog_DoesNotBlockTheCallerUntilTheDialogCloses()
        {
            SelectDevice();
            var navigation = new LaterDialog();

            // Run on a pool thread so that a command waiting on the dialog blocks that thread, not
            // the test.
            Task execute = Task.Run(() => new CommunicationViewModel(navigation).StartValuesPollingDialogCommand.Execute(null));
            // False means the command was still waiting on the unanswered dialog after 5 s.
            bool returned = execute.Wait(TimeSpan.FromSeconds(5));
            // Answering afterwards lets the pending dialog task finish either way.
            navigation.Answer?.Invoke(new ValueReference<int>(-1));

            Assert.True(returned);
            Assert.Equal(typeof(DialogButtonListViewModel), Assert.Single(navigation.Requests).ViewModel);
        }

        [Fact]
        public void CheckBluetoothWithTheScanTypeToChoose_DoesNotBlockTheCallerUntilTheDialogCloses()
        {
            // an edited schema left by another test would refuse to close and end the check early
            SchemaListObject.Instance.Clear();
            ConnectionObject.Instance.ConnectionMode = Commander.Core.Connection.Helper.Constants.ConnectionMode.Connection;
            ConnectionParamObject connection = ConnectionParamListObject.Instance.SelectedConnection;
            BluetoothScanTypes scantype = _config.BluetoothScanType;
            connection.Type = ConnectionType.Bluetooth;
            // Bluetooth with the Selection scan type makes the check ask which scan to use through
            // a check-list dialog.
            _config.BluetoothScanType = BluetoothScanTypes.Selection;
            var navigation = new LaterDialog();
            try
            {
                Task execute = Task.Run(() => new CommunicationViewModel(navigation).CheckBluetoothCommand.Execute(false));
                bool returned = execute.Wait(TimeSpan.FromSeconds(5));
                navigation.Answer?.Invoke(new ValueReference<bool>(false));

                Assert.True(returned);
                Assert.Equal(typeof(DialogCheckListViewModel), Assert.Single(navigation.Requests).ViewModel);
            }
            finally
            {
                // The selected connection is shared with later tests, so its type and the scan
                // type go back in finally.
                connection.Type = ConnectionType.Socket;
                _config.BluetoothScanType = scantype;
            }
        }

        /// <summary>Answers a question only when the test says so, as a dialog on the phone does.</summary>
        private class LaterAnswer : StationsTestEnvironment.TestUserInteraction, IUserInteraction
        {
            public Action<bool> Answer;

            public new void Confirm(string message, Action<bool> answer, string title = null, string okText = null, string cancelText = null)
            {
                // Keeps the callback instead of answering, so the caller returns while the
                // question is still open.
                Answer = answer;
            }
        }

        [Fact]
        public void SaveStationUnscanned_OkToTheLaterAnsweredQuestionAsksForTheScan()
        {
            ConnectionDeviceList.Instance.AddDevice(new StationDevice { ComplexeKey = 0, DeviceNumber = 1 });
            // With a device present but the connection not scanned, saving a station asks whether
            // to scan first.
            ConnectionDeviceList.Instance.ConnectionIsScanned = false;
            // The previous user interaction is registered again in finally.
            var before = Mvx.IoCProvider.Resolve<IUserInteraction>();
            var user = new LaterAnswer();
            var scans = 0;
            Action<object> scan = args => scans++;
            Mvx.IoCProvider.RegisterSingleton<IUserInteraction>(user);
            Mediator.Register(MediatorConstants.MEDIATOR_SCANDEVICES, scan);
            try
            {
                // The save returns false while the question is open.
                Assert.False(StationHelper.SaveConnectionStation(new StationObject { Type = StationType.None }, out _));
                // Answering OK later sends the scan request exactly once through the mediator.
                user.Answer(true);
                Assert.Equal(1, scans);
            }
            finally
            {
                Mediator.Unregister(MediatorConstants.MEDIATOR_SCANDEVICES, scan);
                Mvx.IoCProvider.RegisterSingleton<IUserInteraction>(before);
            }
        }
    }
}
