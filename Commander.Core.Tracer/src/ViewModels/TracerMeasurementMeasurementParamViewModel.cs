/*
 * Backs the tracer measurement step where station, tracer and observation parameters are edited
 * and then written to the connected sensors. Next advances only when SendParameters validates the
 * setup and every queued write reports success. SendParameters builds one parameter list per
 * eligible sensor and queues a write task for it, in parallel or per serial port. It then hands
 * the queue and a shared cancellation source to the connect dialog in progress mode, and maps the
 * returned code to success or an error alert. The other commands copy values from Dialog back into
 * the measurement setup or manage its picture, and keyboard shortcuts trigger three of them.
 */
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Helpers.TQ;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Tracer.Helpers.Communication;
using Constants = Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    public class TracerMeasurementMeasurementParamViewModel : TracerMeasurementBaseViewModel
    {
        //---------------------------------------------------------------------
        #region Construction

        public TracerMeasurementMeasurementParamViewModel(
            IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion Construction

        //---------------------------------------------------------------------
        #region NavigationService

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        #region Next

        /// <summary>
        /// Both gates must pass before the base step runs: the dialog must allow the next step, and
        /// the parameter upload must succeed. A failed or refused upload leaves the user on this
        /// step.
        /// </summary>
        internal override async Task Next()
        {
            if (Dialog.StepNextEnabled)
            {
                if (await SendParameters())
                {
                    await base.Next();
                }
            }
        }

        #endregion Next

        #endregion NavigationService

        //---------------------------------------------------------------------
        #region Command

        #region RestoreParam

        public IMvxCommand RestoreParamCommand
        {
            // The getter builds a new MvxCommand on every read, so callers never share a command
            // instance. Each execution runs RestoreParam synchronously.
            get => new MvxCommand(() => { RestoreParam(); });
        }

        private void RestoreParam()
        {
            // The copy happens only when Dialog.FlagRestoreParam is set; otherwise the command
            // does nothing. The seven fields overwrite whatever the user has typed into the
            // current setup.
            if (Dialog.FlagRestoreParam)
            {
                Measurement.MeasurementSetup.TracerInputAmount = Dialog.TracerInputAmount;
                Measurement.MeasurementSetup.TracerInjectionRate = Dialog.TracerInjectionRate;
                Measurement.MeasurementSetup.InputSite = Dialog.InputSite;
                Measurement.MeasurementSetup.DissolutionDistance = Dialog.DissolutionDistance;
                Measurement.MeasurementSetup.WaterLevel = Dialog.WaterLevel;
                Measurement.MeasurementSetup.Observer = Dialog.Observer;
                Measurement.MeasurementSetup.Comment = Dialog.Comment;
            }
        }

        #endregion RestoreParam

        #region PictureTake

        public IMvxCommand PictureTakeCommand
        {
            get => new MvxCommand(() => { PictureTake(); });
        }

        private void PictureTake()
        {
            try
            {
                // PopupMode stays true only while the picture call runs. The finally block clears
                // it even when PictureTake throws, so the flag cannot remain set.
                ConfigSession.PopupMode = true;
                Measurement.MeasurementSetup.PictureTake();
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        #endregion PictureTake

        #region PictureChoose

        public IMvxCommand PictureChooseCommand
        {
            get => new MvxCommand(() => { PictureChoose(); });
        }

        private void PictureChoose()
        {
            try
            {
                // Uses the same PopupMode guard as PictureTake, so the flag is cleared again
                // whether or not PictureChoose completes normally.
                ConfigSession.PopupMode = true;
                Measurement.MeasurementSetup.PictureChoose();
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        #endregion PictureChoose

        #region PictureDelete

        public IMvxCommand PictureDeleteCommand
        {
            get => new MvxCommand(() => { PictureDelete(); });
        }

        private void PictureDelete()
        {
            // Clearing the picture just sets the setup's Picture path to an empty string. No file
            // is touched here.
            Measurement.MeasurementSetup.Picture = String.Empty;
        }

        #endregion PictureDelete

        #region PictureOpen

        public IMvxCommand PictureOpenCommand
        {
            get => new MvxCommand(() => { PictureOpen(); });
        }

        private void PictureOpen()
        {
            // Forwards to the setup's own command instead of handling the picture in this view
            // model.
            Measurement.MeasurementSetup.PictureOpenCommand.Execute();
        }

        #endregion PictureOpen

        #endregion Command

        //---------------------------------------------------------------------
        #region Logic

        private async Task<bool> SendParameters()
        {
            try
            {
                // Without a station ID nothing is sent and Next does not advance. No alert is
                // shown on this path.
                if (string.IsNullOrEmpty(Measurement.MeasurementSetup.Station.StationID))
                {
                    return false;
                }
                // Only the value the injection mode relies on is checked for NaN: the input amount
                // for slug injection, the injection rate for constant rate. Any other mode passes
                // without a numeric check.
                switch (Measurement.MeasurementSetup.InjectionMode)
                {
                    case TQInjectionModes.SlugInjection:
                        if (double.IsNaN(Measurement.MeasurementSetup.TracerInputAmount))
                        {
                            return false;
                        }
                        break;
                    case TQInjectionModes.ConstantRate:
                        if (double.IsNaN(Measurement.MeasurementSetup.TracerInjectionRate))
                        {
                            return false;
                        }
                        break;
                }

                var tasks = new TracerCommandsTaskList();
                // This one token source is shared by every queued write and also passed to the
                // connect dialog, so a single cancellation reaches all sensors.
                var cancellationTokenSource = new CancellationTokenSource();
                foreach (var measurementSensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                {
                    // Only TQ9005EP amplifiers receive parameters. Sensors that have no connection
                    // from the sensor manager are skipped too, so they add no task.
                    if (measurementSensor.AmplifierType != TQAmplifierTypes.TQ9005EP)
                    {
                        continue;
                    }
                    var connection = Dialog.SensorManager.GetConnection(measurementSensor.Identifier);
                    if (connection is null)
                    {
                        continue;
                    }

                    TQParametersList parameters = new TQParametersList();
                    // The station, observer, input site, dissolution distance and water level
                    // values go to every eligible sensor. The input amount is encoded together
                    // with the setup's measurement mode.
                    parameters.Add(TQCommandParameters.PARAMETER_ID_STATION_CODE, Measurement.MeasurementSetup.Station.StationID);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_STATION_LOCATION, Measurement.MeasurementSetup.Station.Location);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_STATION_WATER, Measurement.MeasurementSetup.Station.Water);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_OBSERVER, Measurement.MeasurementSetup.Observer);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_TRACER_INPUT_AMOUNT, Measurement.MeasurementSetup.TracerInputAmount, Measurement.MeasurementSetup.TQMeasurementMode);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_INPUT_SITE, Measurement.MeasurementSetup.InputSite);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_DISSOLUTION_DISTANCE, Measurement.MeasurementSetup.DissolutionDistance);
                    parameters.Add(TQCommandParameters.PARAMETER_ID_WATER_LEVEL, Measurement.MeasurementSetup.WaterLevel);
                    // Calibration parameters are added only when the setup has a calibration for
                    // this sensor's ID. The cast assumes the sensor is a TQSensorInfoObject; any
                    // other type throws and ends up in the catch below.
                    if (Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.ContainsKey(((TQSensorInfoObject)measurementSensor.Sensor).SensorID))
                    {
                        TQSensorCalibrationObject calibration = Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList[((TQSensorInfoObject)measurementSensor.Sensor).SensorID];
                        // A manually edited coefficient or a missing (NaN) coefficient means the
                        // stored calibration ID no longer describes the value, so the sentinel ID
                        // is sent in its place.
                        if (calibration.CoefficientIsEdit ||
                            double.IsNaN(calibration.Coefficient))
                        {
                            parameters.Add(TQCommandParameters.PARAMETER_ID_CALIBRATION_ID, UInt32.MaxValue); // аномальное значение показывающее что используем ручные коэффициенты
                        }
                        else
                        {
                            parameters.Add(TQCommandParameters.PARAMETER_ID_CALIBRATION_ID, calibration.CalibrationID);
                        }
                        // The coefficient is sent in both branches, encoded with the calibration's
                        // own measurement mode.
                        parameters.Add(TQCommandParameters.PARAMETER_ID_CALIBRATION_COEFFICIENT, calibration.Coefficient, calibration.TQMeasurementMode);
                    }

                    // The task is created without being started and blocks on WriteParameters
                    // through .Result, returning the write's int result code.
                    var task = new Task<int>(() => TracerCommunicationCommands.WriteParameters(measurementSensor, parameters, connection, cancellationTokenSource).Result);
                    // Parallel sensors go into one shared group, while serial sensors are grouped
                    // by port. A request mode that is neither of these queues no task, and that
                    // sensor is skipped without notice.
                    switch (measurementSensor.RequestMode)
                    {
                        case TQRequestModes.Parallel:
                            tasks.AddParallelTask(task);
                            break;
                        case TQRequestModes.Serial:
                            tasks.AddSerialTask(measurementSensor.Port, task);
                            break;
                    }
                }

                // If no task was queued, because no sensor was eligible, result stays true and
                // Next advances with nothing sent.
                bool result = true;
                if (tasks.Count > 0)
                {
                    // The connect dialog gets the task list and the shared cancellation source and
                    // returns a ValueReference whose Value is the overall result code.
                    int resultTask = (await NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(
                        new MeasurementSensorNestedParameter()
                        {
                            Tasks = tasks,
                            Mode = Constants.ConnectDialogModes.Progress,
                            Header = LngMng.GetString("ProgressSendCommandList"),
                            CancellationTokenSource = cancellationTokenSource,
                        },
                        null, default)).Value;
                    // Only TQ_RESPONSE_RESULT_OK counts as success. Any other code, cancellation
                    // included if it is reported as a different code, shows the error alert and
                    // blocks Next.
                    switch (resultTask)
                    {
                        case TQResponseCommands.TQ_RESPONSE_RESULT_OK:
                            result = true;
                            break;
                        default:
                            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgTracerErrorParameterNotSent") + Environment.NewLine
                                + LngMng.GetString("MsgTracerErrorRepeatProcess"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                            result = false;
                            break;
                    }
                }

                return result;
            }
            catch
            {
                // Any exception in validation, list building, the cast, navigation or the alert
                // itself ends here. It shows the same message as a failed result code and returns
                // false.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgTracerErrorParameterNotSent") + Environment.NewLine
                        + LngMng.GetString("MsgTracerErrorRepeatProcess"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                return false;
            }
        }

        #endregion Logic

        //---------------------------------------------------------------------
        #region Shortcut

        internal override void OnShortcut(Object args)
        {
            // Arguments that are not strings return at once and are not passed to the base
            // handler. String shortcuts this step does not handle fall through to base.OnShortcut.
            var shortcut = args as String;
            if (shortcut is null)
            {
                return;
            }
            switch (shortcut)
            {
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1:
                    // Each shortcut reads the command property, which builds a new command, and
                    // executes it immediately.
                    RestoreParamCommand.Execute();
                    break;
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2:
                    PictureChooseCommand.Execute();
                    break;
                case ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3:
                    PictureDeleteCommand.Execute();
                    break;
                default:
                    base.OnShortcut(args);
                    break;
            }
        }

        #endregion Shortcut
    }
}
