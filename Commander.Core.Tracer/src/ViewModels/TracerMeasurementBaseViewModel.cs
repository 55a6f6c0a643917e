/*
 * Base view model for the steps of the measurement dialog. Every step reads and writes the same
 * shared state through the DatabaseListModel and TracerMeasurementDialogObject singletons. While a
 * step is visible it listens on the mediator for back, next, shortcut and sensor-restart messages.
 * Its commands move the dialog with StepBack and StepNext on a pool thread, and subclasses can
 * override these. A sensor restart requests values from a serial sensor while the popup and
 * job-running flags are raised. AddSensorCalibrations adds calibration entries for newly connected
 * sensors.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.ViewModels;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Models;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Services;
using Commander.Core.Communication.Helpers.Error;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Tracer.ViewModels
{
    public class TracerMeasurementBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Each of these properties reads the singleton on every access, so every step sees the
        /// same objects and nothing is cached here.
        /// </summary>
        public DatabaseListModel DataList
        {
            get { return DatabaseListModel.Instance; }
        }

        public TracerMeasurementDialogObject Dialog
        {
            get { return TracerMeasurementDialogObject.Instance; }
        }

        public TQMeasurementObject Measurement
        {
            get { return TracerMeasurementDialogObject.Instance.Measurement; }
        }

        public TQCalibrationSetupObject CalibrationSetup
        {
            get { return TracerMeasurementDialogObject.Instance.CalibrationSetup; }
            set
            {
                // Writes to the shared singleton, so the new setup is visible to every step.
                TracerMeasurementDialogObject.Instance.CalibrationSetup = value;
            }
        }

        public TracerMeasurementBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Back, next, shortcut and restart handlers are registered on appear and removed on
            // disappear, so only the visible step reacts.
            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_BACK, new Action<object>(Back));
            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_NEXT, new Action<object>(Next));
            Mediator.Register(MediatorConstants.MEDIATOR_DIALOG_SHORTCUT, new Action<object>(OnShortcut));
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_SENSOR_RESTART, new Action<object>(RestartSensor));
        }

        public override void ViewDisappeared()
        {
            // Unregistering on disappear mirrors the registration, so hidden steps stop reacting.
            // The base call comes last.
            Mediator.Unregister(MediatorConstants.MEDIATOR_DIALOG_BACK, new Action<object>(Back));
            Mediator.Unregister(MediatorConstants.MEDIATOR_DIALOG_NEXT, new Action<object>(Next));
            Mediator.Unregister(MediatorConstants.MEDIATOR_DIALOG_SHORTCUT, new Action<object>(OnShortcut));
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_SENSOR_RESTART, new Action<object>(RestartSensor));

            base.ViewDisappeared();
        }

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Back(); });
            }
        }

        /// <summary>
        /// This is the mediator handler. It calls StepBack directly on the sending thread and does
        /// not go through the overridable Back().
        /// </summary>
        private void Back(object args)
        {
            Dialog.StepBack();
        }

        /// <summary>
        /// Subclasses can override this to add checks. BackCommand and the back shortcut use it,
        /// and StepBack runs on a pool thread.
        /// </summary>
        internal virtual async Task Back()
        {
            await Task.Run(() => { Dialog.StepBack(); });
        }

        public IMvxAsyncCommand NextCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return Next(); });
            }
        }

        /// <summary>
        /// This is the mediator handler. It calls StepNext directly and bypasses any override of
        /// Next().
        /// </summary>
        internal void Next(object args)
        {
            Dialog.StepNext();
        }

        internal virtual async Task Next()
        {
            await Task.Run(() => { Dialog.StepNext(); });
        }

        public IMvxCommand HideInfoCommand
        {
            get
            {
                return new MvxCommand(() => { HideInfo(); });
            }
        }

        private void HideInfo()
        {
            // Clearing the flag is all it takes to hide the info panel.
            Dialog.FlagShowInfo = false;
        }

        private void RestartSensor(object args)
        {
            // Arguments that are not a sensor are ignored. The restart is started without being
            // awaited.
            if (args is MeasurementSensorObject sen)
            {
                RestartSensorTask(sen);
            }
        }

        private async Task RestartSensorTask(object args)
        {
            if (args is MeasurementSensorObject sen)
            {
                // FlagJobRunning is copied from PopupMode so the two stay in step. The finally
                // block resets both even if the request throws.
                ConfigSession.PopupMode = true;
                Dialog.FlagJobRunning = ConfigSession.PopupMode;

                try
                {
                    // Only serial-mode sensors with a live connection that are not recording get a
                    // value request. Any other sensor just toggles the flags.
                    if (sen.RequestMode == TQRequestModes.Serial)
                    {
                        var connection = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(sen.Identifier);
                        if (connection != null)
                        {
                            CancellationTokenSource tokensource = new CancellationTokenSource();
                            if (!sen.Recording)
                            {
                                await Helpers.Communication.TracerCommunicationCommands.RequestValues(sen, connection, tokensource);
                            }
                        }
                    }
                }
                finally
                {
                    ConfigSession.PopupMode = false;
                    Dialog.FlagJobRunning = ConfigSession.PopupMode;
                }
            }
        }

        internal virtual void OnShortcut(object args)
        {
            // Shortcuts go through the commands, so overrides of Next() and Back() apply. Other
            // strings are ignored.
            if (args is string shortcut)
            {
                if (shortcut == ShortcutConstants.SHORTCUT_NEXT)
                {
                    NextCommand.Execute();
                }
                else if (shortcut == ShortcutConstants.SHORTCUT_BACK)
                {
                    BackCommand.Execute();
                }
            }
        }

        #region Methods

        /// <summary>
        /// Brings the calibration setup in line with the current measurement. It copies the
        /// measurement mode, then adds one calibration entry, built from the measurement's mode and
        /// injection mode, for each connected sensor that is not already listed.
        /// </summary>
        internal void AddSensorCalibrations()
        {
            Measurement.MeasurementSetup.CalibrationSetup.TQMeasurementMode = Measurement.MeasurementSetup.TQMeasurementMode;
            foreach (var sensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                // Sensors already in the calibration setup keep their existing entries, so calling
                // this again only adds sensors connected since the last call.
                if (!Measurement.MeasurementSetup.CalibrationSetup.Sensors.Contains(sensor.Sensor))
                {
                    var senscalib = new TQSensorCalibrationObject()
                    {
                        TQMeasurementMode = Measurement.MeasurementSetup.TQMeasurementMode,
                        InjectionMode = Measurement.MeasurementSetup.InjectionMode,
                        Sensor = sensor.Sensor,
                        HasTemperature = sensor.HasTemperature,
                    };

                    if (sensor.HasTemperature)
                    {
                        // This flag is only ever raised here, never cleared. For example, with two
                        // new sensors where only one has temperature, it ends up true.
                        Measurement.MeasurementSetup.CalibrationSetup.CalibrationParam.HasTemperature = sensor.HasTemperature;
                    }

                    Measurement.MeasurementSetup.CalibrationSetup.AddSensorCalibration(senscalib);

                    // Modified is cleared after the entry is added, so a new entry starts out as
                    // unmodified.
                    senscalib.Modified = false;
                }
            }
        }

        #endregion
    }
}
