/*
 * Static helpers that run a single job on a tracer sensor and turn the outcome into an int code,
 * where 0 means success. Each operation builds a TracerCommunicationTaskObject and sets its job.
 * It fills the task object from the sensor and runs PerformJob, either directly, through a dialog
 * view model, or through PerformCommunication, which raises the sensor's Transferring flag. Any
 * non-zero result is mapped by CommunicationTaskErrorsHelper.CommunicationErrors. One group of
 * methods works on a live MeasurementSensorObject with an open stream wrapper. The other group
 * works on stored TQSensorObject records and picks a connection through SelectConnection. State is
 * shared only through singletons such as ConfigSession, TracerMeasurementDialogObject,
 * DatabaseListModel and ConnectionParamListObject.
 */
using Commander.Core.Base.Helpers.Error;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Helpers.Tracer;
using Commander.Core.Communication.Models;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connections.Helper.Connection;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using Commander.Core.Tracer.Models;
using Commander.Core.Tracer.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Database.Helper.TQ.Sensor;
using Commander.Core.Radio.Models;

namespace Commander.Core.Tracer.Helpers.Communication
{
    /// <summary>
    /// Has no fields; every member is static. A call changes only the objects passed in and the
    /// shared singletons it touches.
    /// </summary>
    public class TracerCommunicationCommands
    {
        /// <summary>
        /// Runs the InitSensor job on an already open stream. On success it copies the device's
        /// reply into the sensor and into the session's measurement mode, and saves the sensor if
        /// that changed it. On failure it returns the mapped error code. A wrong-measurement-mode
        /// error from a fluorescence device also updates the sensor's fluorescence mode.
        /// </summary>
        public static async Task<int> PerformInitialization(MeasurementSensorObject measurementsensor, TQConnectionTypes connectiontype, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            // Only this method tests cancellation first. Its siblings test the stream's connection
            // instead. A cancelled source therefore returns OperationCanceled before the sensor or
            // stream is touched.
            if (cancellationtokensource.IsCancellationRequested) return CommunicationConstants.OperationCanceled;
            const CommunicationJobs job = CommunicationJobs.InitSensor;
            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                TQConnectionType = connectiontype,
                TQMeasurementMode = measurementsensor.TQMeasurementMode,
                TQFluorescenceMode = measurementsensor.FluorescenceMode,
            };

            // InitCommunication fills TQRequestMode and the ProtocolTQ fields from the sensor. The
            // parallel-mode address change below must follow it so the task object starts from the
            // sensor's values.
            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            // In parallel request mode the task object's Address is set to the automatic marker
            // instead of keeping the sensor's stored address.
            if (measurementsensor.RequestMode == TQRequestModes.Parallel) communicationobject.Address = CommunicationConstants.ADDRESS_AUTOMATIC;

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result == 0)
            {
                // UpdateFromProtocol runs before the session mode is set and before the Modified
                // check. The save decision depends on what this copy changed.
                measurementsensor.UpdateFromProtocol(communicationobject.ProtocolTQ);
                // The session-wide measurement mode follows the sensor type the device reported,
                // not the mode the sensor held before the call.
                ConfigSession.Instance.TQMeasurementMode = communicationobject.ProtocolTQ.SensorType;
                // The save happens only when a linked Sensor exists and is Modified. SaveSensor
                // also reloads the sensor into the database list.
                if (measurementsensor.Sensor != null && measurementsensor.Sensor.Modified)
                    SaveSensor(measurementsensor.Sensor);
            }
            else
            {
                // The raw PerformJob value is replaced by the mapped error code, and that mapped
                // code is what the caller gets.
                result = CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
                // The sensor's fluorescence mode is taken from the task object's
                // TQFluorescenceMode, and only when both conditions hold: a wrong-measurement-mode
                // error and a fluorescence sensor type reported in ProtocolTQ.
                if (result == ErrorConstants.ERR_TQ_WRONG_MEASUREMENTMODE &&
                    communicationobject.ProtocolTQ.SensorType == TQMeasurementModes.Fluorescence)
                    measurementsensor.Sensor.FluorescenceMode = communicationobject.TQFluorescenceMode;
            }

            return result;
        }

        /// <summary>
        /// Runs the FinishSensor job on the open stream. RequestValues also calls it when the
        /// device reports a measurement reset, and then returns this method's result.
        /// </summary>
        public static async Task<int> PerformFinalization(MeasurementSensorObject measurementsensor, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            // Only the connection is checked here. Cancellation is left to the linked token that
            // InitCommunication attaches to the task object.
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.FinishSensor;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result != 0)
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Runs the StartMeasurement job and hands the given time to the task object through its
        /// DateTime property.
        /// </summary>
        public static async Task<int> StartMeasurement(MeasurementSensorObject measurementsensor, System.DateTime datetime, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.StartMeasurement;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                DateTime = datetime
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result == 0)
            {
                // Recording is set only after the device accepted the start. While it is true,
                // RequestValues uses the measurement request job instead of the pushing job.
                measurementsensor.Recording = true;
            }
            else
            {
                // On failure Recording keeps its previous value and the mapped error code is
                // returned.
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Mirror of StartMeasurement for the StopMeasurement job.
        /// </summary>
        public static async Task<int> StopMeasurement(MeasurementSensorObject measurementsensor, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.StopMeasurement;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result == 0)
            {
                // Clearing Recording makes RequestValues go back to the pushing request job.
                measurementsensor.Recording = false;
            }
            else
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Sends the given parameter list with the SendParameters job, then copies the device's
        /// reply back into the sensor.
        /// </summary>
        public static async Task<int> WriteParameters(MeasurementSensorObject measurementsensor, TQParametersList parameters, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            // The empty-list check comes before the connection check. An empty list returns
            // NoParameterListAvailable even when the stream is down.
            if (parameters.Count < 1) return CommunicationConstants.NoParameterListAvailable;

            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.SendParameters;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                WriteParameters = parameters,
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result == 0)
            {
                // As in PerformInitialization, the sensor is refreshed from ProtocolTQ and saved
                // only if that left it Modified.
                measurementsensor.UpdateFromProtocol(communicationobject.ProtocolTQ);
                if (measurementsensor.Sensor != null && measurementsensor.Sensor.Modified)
                    SaveSensor(measurementsensor.Sensor);
            }
            else
            {
                // Unlike the other failure paths, the sensor is still refreshed from ProtocolTQ
                // here, but it is not saved before the error code is returned.
                measurementsensor.UpdateFromProtocol(communicationobject.ProtocolTQ);
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Asks the device for the values of the given parameters with the RequestParameters job.
        /// The caller's list is both the request and the place results are written to.
        /// </summary>
        public static async Task<int> ReadParameters(MeasurementSensorObject measurementsensor, TQParametersList parameters, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (parameters.Count < 1) return CommunicationConstants.NoParameterListAvailable;

            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.RequestParameters;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                ReadParameters = parameters
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            // PerformJob is called directly rather than through PerformCommunication, so the
            // sensor's Transferring flag is not raised for this job.
            var result = await communicationobject.PerformJob();

            if (result == 0)
            {
                // Values come back only for keys the caller's list already holds; any other key in
                // the reply is dropped. For example, if the caller holds keys 3 and 7 and the
                // reply carries 3, 7 and 9, then 3 and 7 are overwritten and 9 is ignored.
                foreach (var parameter in communicationobject.ReadParameters.Parameters)
                {
                    if (parameters.ContainsKey(parameter.Key))
                    {
                        parameters.Parameters[parameter.Key] = parameter.Value;
                    }
                }
            }
            else
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Polls the device for current values, using the measurement job while Recording is set
        /// and the pushing job otherwise.
        /// </summary>
        public static async Task<int> RequestValues(MeasurementSensorObject measurementsensor, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            var job = CommunicationJobs.RequestValuesPushing;
            if (measurementsensor.Recording)
                job = CommunicationJobs.RequestValuesMeasurement;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);
            // The sensor's request timer starts before the job runs, so the time spent on the
            // exchange is included in what it measures.
            measurementsensor.StartRequestTimer();
            // As in ReadParameters, PerformJob is called directly and Transferring is left
            // unchanged.
            var result = await communicationobject.PerformJob();
            if (result != 0)
            {
                // Both conditions must hold: the DeviceResetDetected flag and the matching TQ
                // error code. Only then does the sensor get finalized, and the finalization result
                // replaces the polling error.
                if (communicationobject.Errors.HasFlag(CommunicationTaskErrors.DeviceResetDetected) &&
                    communicationobject.ErrorCode == TQErrorCodes.TQmeasurementresetdetected)
                {
                    return await PerformFinalization(measurementsensor, streamwrapper, cancellationtokensource);
                }

                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }
           
            return result;
        }

        /// <summary>
        /// Reads the device's Bluetooth address with the BluetoothAddress job and stores it on the
        /// sensor.
        /// </summary>
        public static async Task<int> BluetoothAddress(MeasurementSensorObject measurementsensor, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.BluetoothAddress;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await communicationobject.PerformJob();

            if (result == 0)
            {
                // A successful job without a BluetoothAddress entry in ReadParameters still
                // returns 0 and leaves the sensor's address unchanged.
                if (communicationobject.ReadParameters != null
                    && communicationobject.ReadParameters.ContainsKey((byte)TQProtocolParameters.BluetoothAddress))
                {
                    measurementsensor.BluetoothAddress = communicationobject.ReadParameters[(byte)TQProtocolParameters.BluetoothAddress];
                }
            }
            else
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Sends the calibration object with the CalibrationStart job. Calibration results are not
        /// copied onto the sensor here; only the code is returned.
        /// </summary>
        public static async Task<int> StartCalibration(MeasurementSensorObject measurementsensor, TQSensorCalibrationObject sensorcalibration, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.CalibrationStart;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                SensorCalibration = sensorcalibration
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            // PerformCommunication raises Transferring for the duration of the calibration
            // exchange.
            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result != 0)
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Same flow as StartCalibration, but with the CalibrationAddition job.
        /// </summary>
        public static async Task<int> PerformCalibrationAddition(MeasurementSensorObject measurementsensor, TQSensorCalibrationObject sensorcalibration, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.CalibrationAddition;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                SensorCalibration = sensorcalibration
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result != 0)
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Same flow as StartCalibration, but with the CalibrationStop job; this ends the
        /// calibration sequence.
        /// </summary>
        public static async Task<int> StopCalibration(MeasurementSensorObject measurementsensor, TQSensorCalibrationObject sensorcalibration, IStreamWrapper streamwrapper, CancellationTokenSource cancellationtokensource)
        {
            if (!streamwrapper.isConnected) return CommunicationConstants.ErrorConnectionLost;

            const CommunicationJobs job = CommunicationJobs.CalibrationStop;

            var communicationobject = new TracerCommunicationTaskObject(streamwrapper)
            {
                Job = job,
                SensorCalibration = sensorcalibration
            };

            InitCommunication(communicationobject, measurementsensor, cancellationtokensource);

            var result = await PerformCommunication(communicationobject, measurementsensor);

            if (result != 0)
            {
                return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
            }

            return result;
        }

        /// <summary>
        /// Scans a connection type for devices, using a task object the caller supplies rather than
        /// a new one. Found Radio and USB devices are added to the shared measurement sensor list.
        /// </summary>
        public static async Task<int> ScanDevices(TracerCommunicationTaskObject communicationobject, TQConnectionTypes connectiontype, Dictionary<byte, System.Tuple<TQRequestModes, IStreamWrapper>> connectedports, List<string> connectedserialaddresses, CancellationTokenSource cancellationtokensource)
        {
            var connection = SelectConnection(connectiontype);
            // This return comes before the try block, so when no connection exists no port
            // requests are paused or resumed.
            if (connection is null) return CommunicationConstants.NoConnectionAvailable;

            const CommunicationJobs job = CommunicationJobs.ScanDevices;

            communicationobject.Connection = connection;
            communicationobject.Job = job;
            // The request mode is derived from the connection type, because no particular sensor
            // is involved in a scan.
            communicationobject.TQRequestMode = TQSensorHelpers.RequestMode(connectiontype);
            communicationobject.ConnectedPorts = connectedports;
            // Only serial mode receives the already connected serial addresses. An automatic
            // address is replaced with "1" there, so the scan starts from a concrete address.
            if (communicationobject.TQRequestMode == TQRequestModes.Serial)
            {
                communicationobject.ConnectedSerialAddresses = connectedserialaddresses;
                if (communicationobject.Address.Equals(CommunicationConstants.ADDRESS_AUTOMATIC))
                    communicationobject.Address = "1";
            }
            
            // A linked source is cancelled when the caller's source is cancelled. Cancelling the
            // linked source leaves the caller's source untouched.
            if (cancellationtokensource != null) communicationobject.CancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtokensource.Token);

            try
            {
                // Polling on every connected port is stopped before the scan so it does not
                // compete with the scan on those ports.
                foreach (var connectedport in connectedports)
                {
                    TracerMeasurementDialogObject.Instance.MeasurementSensorList.StopRequests(connectedport.Key);
                }
                var result = await communicationobject.PerformJob();

                if (result == 0)
                {
                    // Only Radio and USB results are added to the list; any other connection type
                    // adds nothing even when the scan succeeds.
                    switch (connectiontype)
                    {
                        case TQConnectionTypes.Radio:
                            foreach (var modinfo in communicationobject.SensorMeasurementsSelectionList.List)
                            {
                                TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddRadioDevice(modinfo.Sensor, modinfo.Port);
                            }
                            break;
                        case TQConnectionTypes.USB:
                            foreach (var modinfo in communicationobject.SensorMeasurementsSelectionList.List)
                            {
                                TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddUSBDevice(modinfo.Sensor, modinfo.Port);
                            }
                            break;
                    }
                }

                return result;
            }
            finally
            {
                // The finally block restarts polling on every connected port, whether the scan
                // returns normally or throws.
                foreach (var connectedport in connectedports)
                {
                    TracerMeasurementDialogObject.Instance.MeasurementSensorList.StartRequests(connectedport.Key);
                }
            }
        }

        /// <summary>
        /// Runs the GetSensorInitParam job for a stored sensor over a newly selected connection
        /// instead of an open stream. It writes the device's identity back into the sensor record.
        /// </summary>
        public static async Task<int> PerformInitialization(TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            var connection = SelectConnection(sensor, connectiontype);
            if (connection is null) return CommunicationConstants.NoConnectionAvailable;

            const CommunicationJobs job = CommunicationJobs.GetSensorInitParam;

            var communicationobject = new TracerCommunicationTaskObject(null)
            {
                Connection = connection,
                Job = job,
                TQRequestMode = TQSensorHelpers.RequestMode(connectiontype),
                Sensor = sensor
            };

            // On BluetoothClassic without the connect permission the job is skipped. The non-zero
            // permission code then goes to the default branch below.
            var result = CheckBluetoothConnectPermissions(connectiontype);
            if (result == 0)
            {
                result = await communicationobject.PerformJob();
            }

            switch (result)
            {
                case 0:
                    // Each field is copied only when it differs, and Save runs only if the sensor
                    // ends up Modified. Reading a device whose identity already matches writes
                    // nothing.
                    if (sensor.Label != communicationobject.ProtocolTQ.Label)
                        sensor.Label = communicationobject.ProtocolTQ.Label;
                    if (sensor.DeviceID != communicationobject.ProtocolTQ.DeviceID)
                        sensor.DeviceID = communicationobject.ProtocolTQ.DeviceID;
                    // An address equal to the automatic marker is never stored. A placeholder
                    // therefore never replaces the sensor's real address.
                    if (sensor.DeviceAddress != communicationobject.ProtocolTQ.Address
                        && !communicationobject.ProtocolTQ.Address.Equals(CommunicationConstants.ADDRESS_AUTOMATIC))
                        sensor.DeviceAddress = communicationobject.ProtocolTQ.Address;
                    if (sensor.RadioChannel != communicationobject.ProtocolTQ.RadioChannel)
                        sensor.RadioChannel = communicationobject.ProtocolTQ.RadioChannel;
                    if (sensor.Modified)
                        sensor.Save();
                    break;
                // On cancellation the sensor is left as it was and OperationCanceled is returned
                // unmapped.
                case CommunicationConstants.OperationCanceled:
                    break;
                default:
                    result = CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
                    // On a device type mismatch the identity is still copied and saved, but the
                    // radio channel is not.
                    if (result == CommunicationErrorConstants.WrongDeviceIdTypeMismatch)
                    {
                        if (sensor.Label != communicationobject.ProtocolTQ.Label)
                            sensor.Label = communicationobject.ProtocolTQ.Label;
                        if (sensor.DeviceID != communicationobject.ProtocolTQ.DeviceID)
                            sensor.DeviceID = communicationobject.ProtocolTQ.DeviceID;
                        if (sensor.DeviceAddress != communicationobject.ProtocolTQ.Address
                            && !communicationobject.ProtocolTQ.Address.Equals(CommunicationConstants.ADDRESS_AUTOMATIC))
                            sensor.DeviceAddress = communicationobject.ProtocolTQ.Address;
                        if (sensor.Modified)
                            sensor.Save();
                        // WrongTracerType and the fluorescence mode are set after the save.
                        // Modified is then cleared so later Modified checks do not see these two
                        // changes.
                        sensor.WrongTracerType = true;
                        sensor.FluorescenceMode = communicationobject.TQFluorescenceMode;
                        sensor.Modified = false;
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Sends connect parameters to a stored sensor over a newly selected connection. Unlike the
        /// live-stream WriteParameters, no request mode is set and nothing is copied back into the
        /// sensor.
        /// </summary>
        public static async Task<int> WriteParameters(TQSensorObject sensor, TQParametersList parameters, TQConnectionTypes connectiontype)
        {
            if (parameters.Count < 1) return CommunicationConstants.NoParameterListAvailable;

            var connection = SelectConnection(sensor, connectiontype);
            if (connection is null) return CommunicationConstants.NoConnectionAvailable;

            const CommunicationJobs job = CommunicationJobs.SendConnectParameters;

            var communicationobject = new TracerCommunicationTaskObject(null)
            {
                Connection = connection,
                Job = job,
                WriteParameters = parameters,
            };

            var result = CheckBluetoothConnectPermissions(connectiontype);
            if (result == 0)
            {
                result = await communicationobject.PerformJob();
            }

            // Success and cancellation are returned as they are; every other code, the permission
            // code included, goes through the error mapper.
            switch (result)
            {
                case 0:
                case CommunicationConstants.OperationCanceled:
                    return result;
            }

            return CommunicationTaskErrorsHelper.CommunicationErrors(communicationobject);
        }

        /// <summary>
        /// Fixes the job to DataLoadSensorMeasurementByID and hands over to LoadSensorMeasurement.
        /// </summary>
        public static async Task<int> LoadSensorMeasurementID(IMvxNavigationService navigationservice, TQMeasurementObject measurement, TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            const CommunicationJobs job = CommunicationJobs.DataLoadSensorMeasurementByID;
            return await LoadSensorMeasurement(navigationservice, job, measurement, sensor, connectiontype);
        }

        /// <summary>
        /// Loads stored data for one sensor of a measurement through the communication dialog. Any
        /// failure is reported to the user in an alert besides being returned.
        /// </summary>
        private static async Task<int> LoadSensorMeasurement(IMvxNavigationService navigationservice, CommunicationJobs job, TQMeasurementObject measurement, TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            // The sensor must have a time series in this measurement, and that series must hold at
            // least one sensor measurement ID. Otherwise no connection is opened.
            if (!measurement.TimeSeries.ContainsKey(sensor.SensorID)) return CommunicationConstants.SensorNotFound;

            var timeSeries = measurement.TimeSeries[sensor.SensorID];

            if (timeSeries.SensorMeasurementIDs.Count < 1)
            {
                const int noidresult = CommunicationErrorConstants.NoMeasurementIdFound;
                // The missing-ID case alerts the user here because it returns before the alert at
                // the end of the method.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(noidresult), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                return noidresult;
            }

            ConnectionParamObject connection;

            // Radio and USB use the generic connection for that type. Any other type uses the
            // sensor's own stored connection type rather than the connectiontype argument.
            switch (connectiontype)
            {
                case TQConnectionTypes.Radio:
                case TQConnectionTypes.USB:
                    connection = SelectConnection(connectiontype);
                    break;
                default:
                    connection = SelectConnection(sensor);
                    break;
            }

            if (connection is null) return CommunicationConstants.NoConnectionAvailable;


            var communicationobject = new TracerCommunicationTaskObject(null)
            {
                Connection = connection,
                Job = job,
                TQRequestMode = TQSensorHelpers.RequestMode(connectiontype),
                Measurement = measurement,
                TQMeasurementMode = measurement.MeasurementSetup.TQMeasurementMode,
                Sensor = sensor,
                SensorMeasurementIDs = timeSeries.SensorMeasurementIDs
            };

            // In parallel request mode the address is set to the automatic marker, as in the live
            // PerformInitialization.
            if (communicationobject.TQRequestMode == TQRequestModes.Parallel) communicationobject.Address = CommunicationConstants.ADDRESS_AUTOMATIC;

            var result = CheckBluetoothConnectPermissions(connectiontype);
            if (result == 0)
            {
                // The job runs inside TracerDialogCommunicationViewModel. The code comes back as
                // the Value of the ValueReference that the navigation returns.
                result = (await navigationservice.Navigate<TracerDialogCommunicationViewModel, TracerCommunicationTaskObject, ValueReference<int>>(communicationobject)).Value;
            }

            // Success and cancellation stay silent; any other code is shown to the user with the
            // error title.
            switch (result)
            {
                case 0:
                case CommunicationConstants.OperationCanceled:
                    break;
                default:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Adds a new sensor measurement through the communication dialog, using the generic
        /// connection for the given type.
        /// </summary>
        public static async Task<int> AddSensorMeasurement(IMvxNavigationService navigationservice, TQMeasurementObject measurement, TQConnectionTypes connectiontype)
        {
            var connection = SelectConnection(connectiontype);
            if (connection is null) return CommunicationConstants.NoConnectionAvailable;

            const CommunicationJobs job = CommunicationJobs.DataAddSensorMeasurement;

            var communicationobject = new TracerCommunicationTaskObject(null)
            {
                Connection = connection,
                Job = job,
                TQRequestMode = TQSensorHelpers.RequestMode(connectiontype),
                Measurement = measurement
            };

            // In serial mode an automatic address is replaced with "1", the same as in
            // ScanDevices.
            if (communicationobject.TQRequestMode == TQRequestModes.Serial
                && communicationobject.Address.Equals(CommunicationConstants.ADDRESS_AUTOMATIC))
                communicationobject.Address = 1.ToString();

            var result = CheckBluetoothConnectPermissions(connectiontype);
            if (result == 0)
            {
                result = (await navigationservice.Navigate<TracerDialogCommunicationViewModel, TracerCommunicationTaskObject, ValueReference<int>>(communicationobject)).Value;
            }

            switch (result)
            {
                case 0:
                case CommunicationConstants.OperationCanceled:
                    break;
                default:
                    var msgtitle = LanguageMng.Instance.GetString("MsgTitleError");
                    // NoDataAvailable is shown under the info title instead of the error title;
                    // the code returned is still the same.
                    if (result == CommunicationErrorConstants.NoDataAvailable)
                        msgtitle = LanguageMng.Instance.GetString("MsgTitleInfo");
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, msgtitle, LanguageMng.Instance.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Opens the connect dialog in EditInDataMode for a stored sensor. When the dialog reports
        /// success it refreshes the sensor and the sensor list.
        /// </summary>
        public static async Task<int> EditCommand(IMvxNavigationService navigationservice, TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            // The selected connection serves only as an availability check; it is not handed to
            // the dialog.
            var connection = SelectConnection(sensor, connectiontype);
            if (connection is null) return CommunicationConstants.NoConnectionAvailable;

            var measurementsensor = new MeasurementSensorObject(sensor) { ConnectionType = connectiontype };
            var result = 2;
            ValueReference<int> getres;
            // On Android the navigation is awaited directly. On other platforms it is started
            // inside Task.Run and its result is awaited from there.
            if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.Android)
                getres = await navigationservice.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(new MeasurementSensorNestedParameter()
                { MeasurementSensor = measurementsensor, CancellationTokenSource = null, Mode = ConnectDialogModes.EditInDataMode });
            else
                getres = await Task.Run(() =>
                {
                    return navigationservice.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(new MeasurementSensorNestedParameter() { MeasurementSensor = measurementsensor, CancellationTokenSource = null, Mode = ConnectDialogModes.EditInDataMode });
                });
            // result always takes the dialog's returned value.
            result = getres.Value;

            switch (result)
            {
                case CommunicationConstants.OperationCanceled:
                    break;
                // On success the sensor and the whole sensor list raise property changes, and the
                // edited sensor becomes the list's selection.
                case CommunicationConstants.RequestOkay:
                    await sensor.RaiseAllPropertiesChanged();
                    await DatabaseListModel.Instance.TQSensorsList.RaiseAllPropertiesChanged();
                    DatabaseListModel.Instance.TQSensorsList.SelectedID = sensor.SensorID;
                    break;
                // Only these device and Bluetooth errors produce an alert. Other codes go back to
                // the caller without one.
                case ErrorConstants.ERR_DEVICE_NOT_FOUND:
                case ErrorConstants.ERR_DEVICE_WRONG:
                case ErrorConstants.ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE:
                case ErrorConstants.ERR_BLUETOOTH_ADDRESS_INVALID:
                case ErrorConstants.ERR_BLUETOOTH_NOCONNECTION:
                case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND:
                    Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LanguageMng.Instance.GetString("MsgTitleError"), LanguageMng.Instance.GetString("ButtonOk"));
                    break;
            }

            return result;
        }

        /// <summary>
        /// Copies the sensor's request mode and identity (connection type, address, label, device
        /// ID, sensor type, fluorescence mode and radio channel) into the task object's ProtocolTQ.
        /// A linked token is attached when a source is given.
        /// </summary>
        private static void InitCommunication(TracerCommunicationTaskObject communicationobject, MeasurementSensorObject measurementsensor, CancellationTokenSource cancellationtokensource)
        {
            communicationobject.TQRequestMode = measurementsensor.RequestMode;

            communicationobject.ProtocolTQ.ConnectionType = measurementsensor.ConnectionType;
            communicationobject.ProtocolTQ.Address = measurementsensor.DeviceAddress;
            communicationobject.ProtocolTQ.Label = measurementsensor.Label;
            communicationobject.ProtocolTQ.DeviceID = measurementsensor.DeviceID;
            communicationobject.ProtocolTQ.SensorType = measurementsensor.TQMeasurementMode;
            communicationobject.ProtocolTQ.FluorescenceMode = measurementsensor.FluorescenceMode;
            communicationobject.ProtocolTQ.RadioChannel = measurementsensor.RadioChannel;

            // With a null source the task object keeps whatever CancellationTokenSource it already
            // had.
            if (cancellationtokensource != null) communicationobject.CancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationtokensource.Token);
        }

        /// <summary>
        /// Sets the sensor's Transferring flag for the length of one job and clears it when the job
        /// completes.
        /// </summary>
        private static async Task<int> PerformCommunication(TracerCommunicationTaskObject communicationobject, MeasurementSensorObject measurementsensor)
        {
            measurementsensor.Transferring = true;
            var result = await communicationobject.PerformJob();
            measurementsensor.Transferring = false;

            return result;
        }

        /// <summary>
        /// Selects a connection using the sensor's own stored connection type.
        /// </summary>
        public static ConnectionParamObject SelectConnection(TQSensorObject sensor)
        {
            return SelectConnection(sensor, sensor.ConnectionType);
        }

        /// <summary>
        /// A new, empty TQSensorObject is passed in. Its data is read only on the BluetoothClassic
        /// path, where its BluetoothAddress is used.
        /// </summary>
        public static ConnectionParamObject SelectConnection(TQConnectionTypes connectiontype)
        {
            return SelectConnection(new TQSensorObject(), connectiontype);
        }

        /// <summary>
        /// Tells ConnectionsHelpers which connection to select and then returns the shared
        /// SelectedConnection, so callers get that shared object rather than a copy made for them.
        /// Unhandled types return null, which callers turn into NoConnectionAvailable.
        /// </summary>
        public static ConnectionParamObject SelectConnection(TQSensorObject sensor, TQConnectionTypes connectiontype)
        {
            switch (connectiontype)
            {
                case TQConnectionTypes.BluetoothClassic:
                    // Bluetooth connections are chosen by the sensor's stored Bluetooth address.
                    ConnectionsHelpers.SelectConnection(ConnectionType.Bluetooth, BluetoothTypes.Bluetooth, "", sensor.BluetoothAddress);
                    return ConnectionParamListObject.Instance.SelectedConnection;
                case TQConnectionTypes.Radio:
                    // Radio and USB are both serial connections with no parity and one stop bit.
                    // They differ only in the configured baud rate and the default RTS/CTS
                    // constant.
                    ConnectionsHelpers.SelectConnection(ConnectionType.Serial, ConfigObject.Instance.TQRadioBaudRate, ConnectionParityStopBits.NoParityOneStopBit, ConfigConstants.TRACER_RADIO_RTSCTS_DEFAULT);
                    return ConnectionParamListObject.Instance.SelectedConnection;
                case TQConnectionTypes.USB:
                    ConnectionsHelpers.SelectConnection(ConnectionType.Serial, ConfigObject.Instance.TQUsbBaudRate, ConnectionParityStopBits.NoParityOneStopBit, ConfigConstants.TRACER_USB_RTSCTS_DEFAULT);
                    return ConnectionParamListObject.Instance.SelectedConnection;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Saves the sensor, then reloads it into the database list by its file name so the list
        /// holds the saved state.
        /// </summary>
        public static void SaveSensor(TQSensorObject sensor)
        {
            sensor.Save();
            DatabaseListModel.Instance.TQSensorsList.LoadSensor(sensor.FileName);
        }

        /// <summary>
        /// Only BluetoothClassic needs the connect permission; every other type returns 0 without
        /// any check.
        /// </summary>
        private static int CheckBluetoothConnectPermissions(TQConnectionTypes connectiontype)
        {
            var result = 0;
            if (connectiontype == TQConnectionTypes.BluetoothClassic && !PermissionsHelpers.CheckBluetoothConnectPermissions())
                result = CommunicationConstants.PermissionBluetoothConnectRequired;
            return result;
        }
    }
}
