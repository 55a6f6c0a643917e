/*
 * Prepares a new calibration run. Initialize builds a fresh calibration setup for the current
 * measurement and fills it with default volumes and concentration from the configuration, chosen
 * by the measurement mode. Next sends the calibration parameters to each connected
 * tracer-amplifier sensor that has a connection, running each write in parallel or queued per port
 * according to the sensor's request mode. The writes are shown in a progress dialog, and only a
 * success result moves on to the calibration list view. Back returns to the calibration view and
 * drops the setup that was being prepared.
 */
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Communication;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// MeasurementCalibrationParam ViewModel
    /// </summary>
    public class TracerMeasurementCalibrationParamViewModel : TracerMeasurementBaseViewModel
    {

        #region Properties

        /// <summary>
        /// Calibration Parameter
        /// </summary>
        public TQCalibrationParamObject CalibrationParam => CalibrationSetup.CalibrationParam;

        #endregion

        #region Constructors

        /// <summary>
        /// Measurement
        /// </summary>
        public TracerMeasurementCalibrationParamViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region Methods

        public override async Task Initialize()
        {
            await base.Initialize();

            // CalibrationParam reads through CalibrationSetup, so the setup must be assigned here
            // before any parameter below is set; the mode and station are taken over from the
            // measurement.
            CalibrationSetup = new TQCalibrationSetupObject()
            {
                TQMeasurementMode = Measurement.MeasurementSetup.TQMeasurementMode,
                Station = Measurement.MeasurementSetup.Station

            };

            // Any mode other than Fluorescence falls through to the conductivity branch and gets
            // its initial volume, addition volume and addition concentration.
            switch (CalibrationParam.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                default:

                    CalibrationParam.InitialVolume = Config.CalibrationConductivityInitialVolume;
                    CalibrationParam.AdditionVolume = Config.CalibrationConductivityAdditionVolume;
                    CalibrationParam.AdditionConcentration = Config.CalibrationConductivityAdditionConcentration;

                    // The secondary initial volume and the injection solution volume are filled
                    // only when the constant-rate module flag is set; otherwise they keep whatever
                    // the new parameter object starts with.
                    if (ConfigSession.ModuleTracerConstantRate)
                    {
                        CalibrationParam.SecondaryInitialVolume = Config.CalibrationConductivitySecondaryInitialVolume;
                        CalibrationParam.InjectionSolutionVolume = Config.CalibrationConductivityInjectionSolutionVolume;
                    }
                    break;

                case TQMeasurementModes.Fluorescence:

                    CalibrationParam.InitialVolume = Config.CalibrationFluorescenceInitialVolume;
                    CalibrationParam.AdditionVolume = Config.CalibrationFluorescenceAdditionVolume;
                    CalibrationParam.AdditionConcentration = Config.CalibrationFluorescenceAdditionConcentration;

                    if (ConfigSession.ModuleTracerConstantRate)
                    {
                        CalibrationParam.SecondaryInitialVolume = Config.CalibrationFluorescenceSecondaryInitialVolume;
                        CalibrationParam.InjectionSolutionVolume = Config.CalibrationFluorescenceInjectionSolutionVolume;
                    }
                    break;
            }

            // The temperature flag and the injection mode come from the measurement's current
            // calibration setup, so that setup must already exist when this view is initialized.
            CalibrationParam.HasTemperature = Measurement.MeasurementSetup.CalibrationSetup.HasTemperature;
            CalibrationSetup.InjectionMode = Measurement.MeasurementSetup.CalibrationSetup.InjectionMode;
        }

        internal override async Task Back()
        {
            await NavigationService.Navigate<TracerMeasurementCalibrationViewModel>();
            // The setup is cleared only after navigation has been awaited, so a later Initialize
            // builds a new one.
            CalibrationSetup = null;
        }

        internal override async Task Next()
        {
            // Nothing happens while the dialog has the next step disabled; navigation to the list
            // view also waits for SendParameters to report success, so a failed or cancelled send
            // keeps the user on this page.
            if (Dialog.StepNextEnabled)
            {
                if (await SendParameters())
                {
                    await NavigationService.Navigate<TracerMeasurementCalibrationListViewModel>();

                }
            }
        }

        #endregion

        #region Communication

        private async Task<bool> SendParameters()
        {
            try
            {
                // Without a station ID no parameters are sent and false is returned, so Next does
                // not advance and no alert is shown.
                if (String.IsNullOrEmpty(Measurement.MeasurementSetup.Station.StationID))
                {
                    return false;
                }

                // Each value is stored under a fixed numeric key; the addition concentration is
                // passed together with the measurement mode, and the calculation type is turned
                // into its XML text before it is added.
                TQParametersList _parameters = new TQParametersList();

                _parameters.Add(2, Measurement.MeasurementSetup.Station.StationID);

                // Calibration Parameter
                _parameters.Add(16, CalibrationSetup.CalibrationParam.InitialVolume);
                _parameters.Add(17, CalibrationSetup.CalibrationParam.AdditionVolume);
                _parameters.Add(18, CalibrationSetup.CalibrationParam.AdditionConcentration, Measurement.MeasurementSetup.TQMeasurementMode);
                _parameters.Add(19, XmlHelper.EnumToXml<TQCalibrationCalculationTypes>(CalibrationSetup.CalibrationParam.CalculationType));

                TracerCommandsTaskList tasks = new TracerCommandsTaskList();
                // One cancellation source is shared by every write task and is also handed to the
                // progress dialog argument below.
                CancellationTokenSource cancellationtokensource = new CancellationTokenSource();

                // Sensors that are not tracer amplifiers, or whose connection lookup returns null,
                // are skipped without an error.
                foreach (MeasurementSensorObject _measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                {
                    if (_measurementsensor.AmplifierType != TQAmplifierTypes.Tracer)
                    {
                        continue;
                    }

                    IStreamWrapper _con = Dialog.SensorManager.GetConnection(_measurementsensor.Identifier); ;

                    if (_con == null)
                    {
                        continue;
                    }

                    // The task is only constructed here and handed to the task list below; its
                    // body waits on WriteParameters and returns that call's int result.
                    Task<int> _task = new Task<int>(() =>
                    {
                        return TracerCommunicationCommands.WriteParameters(_measurementsensor, _parameters, _con, cancellationtokensource).Result;
                    });

                    // Parallel sensors go into one shared group and serial ones are grouped under
                    // their port; a request mode other than these two leaves the task out of the
                    // list.
                    switch (_measurementsensor.RequestMode)
                    {
                        case TQRequestModes.Parallel:

                            tasks.AddParallelTask(_task);

                            break;

                        case TQRequestModes.Serial:

                            tasks.AddSerialTask(_measurementsensor.Port, _task);

                            break;
                    }
                }

                // If no task was queued, for example when no tracer sensor is connected, true is
                // returned without showing the dialog, and Next moves on although nothing was
                // sent.
                if (tasks.Count > 0)
                {
                    var argument = new MeasurementSensorNestedParameter()
                    {
                        Tasks = tasks,
                        Mode = Helpers.Communication.Constants.ConnectDialogModes.Progress,
                        Header = LngMng.GetString("ProgressSendCommandList"),
                        CancellationTokenSource = cancellationtokensource

                    };
                    // The progress dialog returns its outcome as an int: 0 counts as success, and
                    // any other value shows the not-sent alert and returns false.
                    int result = (await NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(argument)).Value;

                    switch (result)
                    {
                        case 0:

                            return true;

                        default:
                            {
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgTracerErrorParameterNotSent") + Environment.NewLine + LngMng.GetString("MsgTracerErrorRepeatProcess"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                                return false;
                            }
                    }
                }
                return true;
            }
            catch
            {
                // Any exception while building or sending gives the same alert as a non-zero
                // result and returns false, so Next stays on this page.
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgTracerErrorParameterNotSent") + Environment.NewLine + LngMng.GetString("MsgTracerErrorRepeatProcess"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                return false;
            }
        }
        #endregion

    }
}
