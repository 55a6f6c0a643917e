/*
 * Connects, initializes and disconnects tracer measurement sensors and scans for Bluetooth
 * devices, all through the SensorManager and MeasurementSensorList held by
 * TracerMeasurementDialogObject.Instance. Each task method reports an int status: 0 for success,
 * negative codes for errors, and 98 or 99 for a cancelled wait, a failed teardown or an undefined
 * type. BluetoothInitTask chains BluetoothConnectTask, CheckAndInitTask and DisconnectTask for
 * each qualifying sensor. For Bluetooth Classic, CheckAndInitTask sends nothing; it waits on the
 * sensor's TaskCompletionSource, which the private mode-event handler completes.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.TQAmp;
using Commander.Core.Tracer.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Connection.Helper.Tasks;
using Commander.Core.Base.Progress;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Connections.Models;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Bluetooth;
using Melvato.Core.Connection.Helper.Exceptions;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using System.Collections.ObjectModel;
using Commander.Core.Base.Helpers.TQ.Events;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Tracer.Models;
using Commander.Core.Base.Progress;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;

namespace Commander.Core.Tracer.Helpers.Communication
{

    public static class TracerConnectionHelpers
    {

        #region BluetoothScan

        /// <summary>
        /// Narrows the requested scan type to the profiles the adapter supports, runs discovery and
        /// appends each found device to the shared MeasurementSensorList. Returns 0 only when at
        /// least one device was found. Exceptions other than the two Bluetooth ones caught below
        /// reach the caller.
        /// </summary>
        public static async Task<int> BluetoothScanTask(BluetoothScanTypes bluetoothscantype, CancellationToken cancellationtoken)
        {
            PermissionsHelpers.CheckBluetoothScanPermissions();

            var bluetoothAdapter = Mvx.IoCProvider.Resolve<ICoreBluetoothAdapter>();

            if (bluetoothAdapter.Available() == false)
            {
                // no bluetooth adapter
                return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
            }

            // A combined scan falls back instead of failing. Without LE the type becomes Classic,
            // and if Classic is then also missing, -1040 is returned. With LE present but Classic
            // missing, it becomes BLE. Types not listed pass through unchanged.
            switch (bluetoothscantype)
            {
                case BluetoothScanTypes.BLE_Classic:

                    if (bluetoothAdapter.IsLeSupported() == false)         // check LE
                    {
                        bluetoothscantype = BluetoothScanTypes.Classic;
                    }

                    if (bluetoothAdapter.IsClassicSupported() == false)    // check Classic
                    {
                        if (bluetoothscantype == BluetoothScanTypes.Classic)
                        {
                            return -1040; // bluetooth profile Classic not available
                        }
                        else
                        {
                            bluetoothscantype = BluetoothScanTypes.BLE;
                        }
                    }
                    break;

                case BluetoothScanTypes.Classic:

                    if (bluetoothAdapter.IsClassicSupported() == false) // check Classic
                    {
                        return -1040; // bluetooth profile Classic not available
                    }
                    break;

                case BluetoothScanTypes.BLE:

                    if (bluetoothAdapter.IsLeSupported() == false)      // check LE
                    {
                        return -1040; // bluetooth profile LE not available
                    }
                    break;
                default:

                    break;
            }

            ObservableCollection<IDiscoveredDevice> bluetoothdevices = null;
            var bluetoothdiscoveryfactory = Mvx.IoCProvider.Resolve<IBluetoothDiscoveryFactory>();

            try
            {
                // The using block disposes the discovery object on every exit, including the early
                // return and the caught exceptions.
                using (IDeviceDiscovery discovery = bluetoothdiscoveryfactory.Create())
                {
                    if (discovery.IsBluetoothAvailable() == false)
                    {
                        return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
                    }

                    var discoverdDevices = await discovery.DiscoveryAsync(cancellationtoken, bluetoothscantype);

                    if (discoverdDevices != null)
                    {
                        bluetoothdevices = new ObservableCollection<IDiscoveredDevice>(discoverdDevices);
                    }
                }
            }
            catch (BluetoothNotFoundException)
            {
                return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
            }
            catch (BluetoothNotEnabledException)
            {
                return -1031; // bluetooth not available
            }

            // A null result from discovery and an empty list both give the no-device code.
            if (bluetoothdevices == null || bluetoothdevices.Count < 1)
            {
                return ErrorConstants.ERR_BLUETOOTH_NODEVICEFOUND;
            }

            foreach (var bluetoothdevice in bluetoothdevices)
            {
                TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddBluetoothDevice(bluetoothdevice);
            }

            return 0;
        }

        #endregion

        #region BluetoothInit

        /// <summary>
        /// Only TQAmpV2 sensors with DeviceID equal to uint.MaxValue and a Bluetooth LE connection
        /// get a connect, check-and-init, disconnect chain. Returns 0 once the chains have run,
        /// without looking at their results.
        /// </summary>
        public static async Task<int> BluetoothInitTask(ObservableCollection<MeasurementSensorObject> measurementsensors, CancellationTokenSource cancellationtokensource)
        {
            List<Task<int>> connecttasklist = new List<Task<int>>();

            foreach (var measurementsensor in measurementsensors)
            {
                if (measurementsensor.AmplifierType == TQAmplifierTypes.TQAmpV2)
                {
                    if (measurementsensor.DeviceID.Equals(uint.MaxValue) == true)
                    {
                        if (measurementsensor.ConnectionType == TQConnectionTypes.BluetoothLE)
                        {
                            // The steps are created as unstarted tasks and left to
                            // TaskHelper.RunSerialTasks to start. Each lambda blocks on the async
                            // method's Result. Since C# 5 the foreach variable is fresh on each
                            // pass, so every lambda captures its own sensor.
                            var tasklist = new List<Task<int>>()
    {
        new Task<int>(() => { return BluetoothConnectTask(measurementsensor, measurementsensor.ConnectionType, cancellationtokensource).Result; } ),
        new Task<int>(() => { return CheckAndInitTask(measurementsensor, measurementsensor.ConnectionType, cancellationtokensource).Result; } ),
        new Task<int>(() => { return DisconnectTask(measurementsensor).Result; } ),
    };

                            // Wrapping the chain in one task makes a sensor's whole chain a single
                            // item of the outer list.
                            connecttasklist.Add(new Task<int>(() => { return TaskHelper.RunSerialTasks(tasklist).Result; }));
                        }
                    }
                }
            }

            if (connecttasklist.Count > 0)
            {
                await TaskHelper.RunSerialTasks(connecttasklist);
            }

            return 0;
        }

        /// <summary>
        /// Checks the adapter and the profile, registers the sensor through SensorManager.AddSensor
        /// and races that call against a progress wait task. On success, the sensor's header, data
        /// and error events are routed to the measurement sensor. Returns 0 on success, 98 when the
        /// caller cancelled during the wait, -1035 when the wait ended first, and -1038 for types
        /// other than Bluetooth Classic or LE.
        /// </summary>
        public static async Task<int> BluetoothConnectTask(MeasurementSensorObject measurementsensor, TQConnectionTypes connectiontype, CancellationTokenSource cancellationtokensource)
        {
            PermissionsHelpers.CheckBluetoothConnectPermissions();

            var bluetoothAdapter = Mvx.IoCProvider.Resolve<ICoreBluetoothAdapter>();

            if (bluetoothAdapter.Available() == false)
            {
                // no bluetooth adapter
                return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
            }

            // There is no default here. Other types pass this check and are rejected by the second
            // switch with -1038.
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:

                    if (bluetoothAdapter.IsClassicSupported() == false)    // check Classic
                    {
                        return -1040; // bluetooth profile Classic not available
                    }
                    break;

                case TQConnectionTypes.BluetoothLE:

                    if (bluetoothAdapter.IsLeSupported() == false)         // check LE
                    {
                        return -1040; // bluetooth profile LE not available
                    }
                    break;
            }

            try
            {
                // Set first because AddSensor takes it as an argument.
                measurementsensor.RequestMode = TQSensorHelpers.RequestMode(connectiontype);

                Task<Sensor> connecttask = null;

                switch (connectiontype)
                {
                    case TQConnectionTypes.BluetoothClassic:

                        // The Classic and LE calls differ only in the pin read from ConfigObject:
                        // BluetoothPin here, BluetoothLEPin for LE.
                        connecttask = TracerMeasurementDialogObject.Instance.SensorManager.AddSensor(
                            connectiontype,
                            measurementsensor.RequestMode,
                            cancellationtokensource.Token,
                            measurementsensor.Identifier,
                            measurementsensor.DeviceAddress,
                            ConfigObject.Instance.BluetoothPin);

                        break;

                    case TQConnectionTypes.BluetoothLE:

                        connecttask = TracerMeasurementDialogObject.Instance.SensorManager.AddSensor(
                            connectiontype,
                            measurementsensor.RequestMode,
                            cancellationtokensource.Token,
                            measurementsensor.Identifier,
                            measurementsensor.DeviceAddress,
                            ConfigObject.Instance.BluetoothLEPin);
                        break;

                    default:
                        return -1038; // no connection type for Tracer
                }

                // cancellation token source for task
                var waitcancellationtokensource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtokensource.Token);

                // wait task for control progess bar
                var waittask = TaskProgress.WaitTask(50d, waitcancellationtokensource.Token);

                // wait for task result or wait task
                if (await Task.WhenAny(connecttask, waittask) == connecttask)
                {
                    // Reaching here means AddSensor finished before the wait task. Awaiting it
                    // again rethrows anything it threw, and only the two Bluetooth exceptions
                    // below become codes.
                    Sensor sensor = await connecttask;

                    // Stops the progress wait. The source is linked to the caller's token and not
                    // the other way round, so the caller's token stays uncancelled.
                    waitcancellationtokensource.Cancel();

                    // A null sensor counts as a failed connection. Its identifier is passed to
                    // RemoveSensor before the no-connection code is returned.
                    if (sensor == null)
                    {
                        TracerMeasurementDialogObject.Instance.SensorManager.RemoveSensor(measurementsensor.Identifier);

                        return ErrorConstants.ERR_BLUETOOTH_NOCONNECTION;
                    }

                    // add measurementsensor events
                    sensor.OnNewSensorHeader += measurementsensor.OnNewSensorHeader;
                    // Together with the header subscription above, these route the new Sensor's
                    // events to the measurement sensor's handlers.
                    sensor.OnNewSensorData += measurementsensor.OnNewSensorData;
                    sensor.OnSensorError += measurementsensor.OnSensorError;

                }
                else
                {
                    // The wait task finished first. A cancelled caller gets 98; otherwise the
                    // attempt counts as timed out with -1035.
                    if (cancellationtokensource.IsCancellationRequested)
                    {
                        return 98;
                    }

                    return -1035; // connection or initialization not correct (wait task)
                }
            }
            catch (BluetoothNotFoundException)
            {
                return ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND;
            }
            catch (BluetoothNotEnabledException)
            {
                return -1031; // bluetooth not available
            }

            return 0;
        }

        /// <summary>
        /// Connects a Radio or USB sensor through the AddSensor overload that takes connection
        /// parameters and a port. There is no wait task here, so this waits as long as AddSensor
        /// does. Returns 0, -1131 for a duplicate serial connection, -84 for other types, and -81
        /// for a null sensor or any exception.
        /// </summary>
        public static async Task<int> ConnectTask(MeasurementSensorObject measurementsensor, TQConnectionTypes connectiontype, ConnectionParamObject connection)
        {

            try
            {
                // set measurementsensor mode
                measurementsensor.RequestMode = TQSensorHelpers.RequestMode(connectiontype);

                // In Serial mode, a sensor matching a connected one on RequestMode, RadioChannel
                // and DeviceAddress is refused. For example, a second sensor on the same address
                // and channel returns -1131 before AddSensor runs.
                if (measurementsensor.RequestMode == TQRequestModes.Serial)
                {
                    foreach (var item in TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors)
                    {
                        if ((measurementsensor.RequestMode == item.RequestMode) && (measurementsensor.RadioChannel == item.RadioChannel) && (measurementsensor.DeviceAddress == item.DeviceAddress)) // Bluetooth address and channel only for bluetooth serial port connections
                        {
                            return -1131; // bluetooth device already connected
                        }
                    }
                }

                Sensor sensor = null;

                switch (connectiontype)
                {
                    // Radio and USB share one call. Any other type returns -84 before anything is
                    // added.
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:

                        sensor = await TracerMeasurementDialogObject.Instance.SensorManager.AddSensor(
                            connectiontype,
                            connection,
                            measurementsensor.RequestMode,
                            measurementsensor.Identifier,
                            measurementsensor.DeviceAddress,
                            measurementsensor.Port);
                        break;

                    default:
                        return -84; // connection type not defined
                }

                if (sensor == null)
                {
                    TracerMeasurementDialogObject.Instance.SensorManager.RemoveSensor(measurementsensor.Identifier);

                    return -81; // error while adding sensor connection to sensor manager
                }

                // add measurementsensor events
                sensor.OnNewSensorHeader += measurementsensor.OnNewSensorHeader;
                sensor.OnNewSensorData += measurementsensor.OnNewSensorData;
                sensor.OnSensorError += measurementsensor.OnSensorError;

            }
            catch
            {
                // The bare catch maps every exception, from the duplicate check to the event
                // subscription, to the same -81 as a null sensor.
                return -81; // error while adding sensor connection to sensor manager
            }

            return 0;
        }

        /// <summary>
        /// Runs PerformFinalization on TQAmpV2 sensors that still have a connection, then removes
        /// the sensor from the SensorManager. Returns 0 even when finalization reported an error,
        /// because that result is only consulted when removal throws. A failed removal and any
        /// other exception give 99.
        /// </summary>
        public static async Task<int> DisconnectTask(MeasurementSensorObject measurementsensor)
        {

            try
            {
                int result = 0;

                if (measurementsensor.AmplifierType == TQAmplifierTypes.TQAmpV2)
                {
                    var sensoriostream = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(measurementsensor.Identifier);

                    if (sensoriostream != null)
                    {
                        result = await TracerCommunicationCommands.PerformFinalization(measurementsensor, sensoriostream, null);
                    }
                }

                try
                {
                    TracerMeasurementDialogObject.Instance.SensorManager.RemoveSensor(measurementsensor.Identifier);
                }
                catch
                {
                    // If removal throws after finalization reported a lost connection, a USB
                    // sensor gets one more RemoveSensor attempt, and a second failure reaches the
                    // outer catch and returns 99. Every other failure returns 99 at once.
                    if(result == ErrorConstants.ERR_CONNECTION_CONNECTIONLOST)
                    {
                        if (measurementsensor.ConnectionType == TQConnectionTypes.USB)
                        {
                            TracerMeasurementDialogObject.Instance.SensorManager.RemoveSensor(measurementsensor.Identifier);
                        }
                        else
                        {
                            return 99;
                        }
                    }
                    else
                    { 
                        return 99;
                    }

                }

                // A NotInitialized sensor keeps its mode; Connected and NotConnected both end as
                // NotConnected.
                switch (measurementsensor.Mode)
                {
                    case MeasurementSensorMode.Connected:
                    case MeasurementSensorMode.NotConnected:

                        measurementsensor.Mode = MeasurementSensorMode.NotConnected;
                        break;
                }
            }
            catch
            {
                return 99;
            }
            return 0;
        }

        /// <summary>
        /// Queues one DisconnectTask per sensor in a TracerCommandsTaskList and runs it. Classic
        /// amplifiers and parallel-mode TQAmpV2 sensors are added as parallel tasks, and
        /// serial-mode TQAmpV2 sensors as serial tasks with their Port. Sensors with any other
        /// amplifier type or request mode are not disconnected, and the disconnect codes are not
        /// inspected here.
        /// </summary>
        public static async Task DisconnectAll(ObservableCollection<MeasurementSensorObject> connectedmeasurementsensors)
        {
            #region Vorbereitung

            var taskserial = new TracerCommandsTaskList();

            foreach (var connectedmeasurementsensor in connectedmeasurementsensors)
            {

                // Created unstarted, so nothing runs until the task list starts it.
                var task = new Task<int>(() => { return DisconnectTask(connectedmeasurementsensor).Result; });

                switch (connectedmeasurementsensor.AmplifierType)
                {
                    case TQAmplifierTypes.TQAmpClassic:
                        taskserial.AddParallelTask(task);
                        break;
                    case TQAmplifierTypes.TQAmpV2:
                        switch (connectedmeasurementsensor.RequestMode)
                        {
                            case TQRequestModes.Parallel:
                                taskserial.AddParallelTask(task);
                                break;
                            case TQRequestModes.Serial:
                                taskserial.AddSerialTask(connectedmeasurementsensor.Port, task);
                                break;
                        }
                        break;
                }
            }

            #endregion

            #region Abarbeitung

            if (taskserial.Count > 0)
            {
                await taskserial.Run();
            }

            #endregion 

        }

        #endregion

        #region EvStationCheckandInit

        /// <summary>
        /// For Bluetooth Classic, waits for the sensor to report its measurement mode. For LE,
        /// Radio and USB, runs PerformInitialization on the sensor's connection. A missing
        /// connection gives ERR_BLUETOOTH for LE and ERR_CONNECTION for Radio and USB; undefined
        /// types return 99.
        /// </summary>
        public static async Task<int> CheckAndInitTask(MeasurementSensorObject measurementsensor, TQConnectionTypes connectiontype, CancellationTokenSource cancellationtokensource)
        {
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:

                    // Stays the timeout code if the wait task ends before a mode event arrives.
                    int result = ErrorConstants.ERR_BLUETOOTH_CHECK_TIMEOUT;

                    try
                    {
                        // A new source is created per check, before the handler is attached, so
                        // the handler completes this check's source and not one left from an
                        // earlier call.
                        measurementsensor.TaskCompletionSource = new TaskCompletionSource<int>();

                        var responsetask = measurementsensor.TaskCompletionSource.Task;

                        // cancellation token source for task
                        var waitcancellationtokensource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtokensource.Token);

                        // wait task for control progess bar
                        var waittask = TaskProgress.WaitTask(10d, waitcancellationtokensource.Token);

                        // Attached after the wait task has started. The finally block detaches it
                        // on every exit, including exceptions.
                        measurementsensor.OnNewTQMeasurementModeEvent += OnNewTQMeasurementModeEvent;

                        if (await Task.WhenAny(responsetask, waittask) == responsetask)
                        {
                            // The task has already completed, so Result reads the code the handler
                            // set.
                            await responsetask;
                            result = responsetask.Result;
                            waitcancellationtokensource.Cancel();
                        }
                    }
                    finally
                    {
                        measurementsensor.OnNewTQMeasurementModeEvent -= OnNewTQMeasurementModeEvent;
                    }

                    return result;

                case TQConnectionTypes.BluetoothLE:

                    var sensoriostream = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(measurementsensor.Identifier);

                    if (sensoriostream != null)
                    {
                        return await TracerCommunicationCommands.PerformInitialization(measurementsensor, connectiontype, sensoriostream, cancellationtokensource);
                    }
                    else
                    {
                        return ErrorConstants.ERR_BLUETOOTH;
                    }

                case TQConnectionTypes.Radio:
                case TQConnectionTypes.USB:

                    var sensoriostream2 = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(measurementsensor.Identifier);

                    if (sensoriostream2 != null)
                    {
                        return await TracerCommunicationCommands.PerformInitialization(measurementsensor, connectiontype, sensoriostream2, cancellationtokensource);
                    }
                    else
                    {
                        return ErrorConstants.ERR_CONNECTION;
                    }

                default:

                    // connectiontype not defined
                    return 99;
            }
        }

        /// <summary>
        /// Completes the waiting check with 0 or -1111. A sensor without its own mode is compared
        /// with the session's mode when that is Conductivity or Fluorescence, and is accepted for
        /// any other session mode. A sensor with a mode must match the reported one. For example,
        /// sensor None, session Fluorescence and reported Conductivity give -1111.
        /// </summary>
        private static void OnNewTQMeasurementModeEvent(object sender, NewTQMeasurementModeEventArgs e)
        {
            // Senders that are not a MeasurementSensorObject are ignored.
            var measurementsensor = sender as MeasurementSensorObject;

            if (measurementsensor != null)
            {
                if (measurementsensor.TQMeasurementMode == TQMeasurementModes.None)
                {
                    switch (ConfigSession.Instance.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                        case TQMeasurementModes.Fluorescence:
                            if (ConfigSession.Instance.TQMeasurementMode == e.TQMeasurementMode)
                            {
                                // TrySetResult keeps only the first result, so later mode events
                                // in the same check change nothing.
                                measurementsensor.TaskCompletionSource.TrySetResult(0);
                            }
                            else
                            {
                                measurementsensor.TaskCompletionSource.TrySetResult(-1111);
                            }
                            break;

                        default:
                            measurementsensor.TaskCompletionSource.TrySetResult(0);
                            break;
                    }
                }
                else
                {
                    if (measurementsensor.TQMeasurementMode == e.TQMeasurementMode)
                    {
                        measurementsensor.TaskCompletionSource.TrySetResult(0);
                    }
                    else
                    {
                        measurementsensor.TaskCompletionSource.TrySetResult(-1111);
                    }
                }
            }
        }

        #endregion

    }

}
