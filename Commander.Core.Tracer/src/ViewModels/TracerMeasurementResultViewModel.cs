/*
 * Drives the result step of a tracer measurement dialog. Initialize clears the selected sensor and
 * computes the mean discharge, plus the uncertainty when both ConfigSession.ModuleUncertainty and
 * Config.UncertaintyShow are set. It then builds and draws a plot model and enables the next step.
 * While the view is visible, mediator messages for sensor selection, sensor activation and plot
 * refresh reach the private handlers. Back starts a fresh measurement that keeps only the setup,
 * and Next disconnects the sensors and switches to Tracer mode.
 */
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;

using Commander.Core.Database.Helper.TQ.Events;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Database.Models.Plots.TQ;

using Commander.Core.Tracer.Helpers.Communication;

using Melvato.Core.Common.Helpers.Mediators;

using System;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    public class TracerMeasurementResultViewModel : TracerMeasurementBaseViewModel
    {
        /// <summary>
        /// Reads through to the plot model that Initialize stores on Measurement.
        /// </summary>
        public TQMeasurementPlotModel MeasurementPlotModel => Measurement.MeasurementPlotModel;
        public TracerMeasurementResultViewModel(MvvmCross.Navigation.IMvxNavigationService navigationservice) : base(navigationservice) { }
        public async override Task Initialize()
        {
            await base.Initialize();
            Measurement.SelectedSensor = null;
            Measurement.CalculateDischargeMean();
            if (ConfigSession.ModuleUncertainty && Config.UncertaintyShow)
            {
                Measurement.CalculateUncertainty();
            }
            Measurement.MeasurementPlotModel = new TQMeasurementPlotModel(Measurement)
            {
                ShowRange = false
            };
            Measurement.MeasurementPlotModel.UpdatePlot();
            // Marks the dialog as finished so the Next step becomes available.
            Dialog.FlagFinished = true;
            Dialog.StepNextEnabled = true;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION, SensorActivation);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            // Draws once right away, because update messages sent while the view was hidden were
            // not received.
            UpdatePlot(null);
        }
        public override void ViewDisappeared()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SENSOR_ACTIVATION, SensorActivation);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            base.ViewDisappeared();
        }

        internal async override Task Back()
        {
            await Task.Delay(1);
            Dialog.FlagFinished = false;
            var measurement = new TQMeasurementObject();
            // The current measurement is copied before Dialog.Measurement is replaced, so its
            // setup can be carried over.
            measurement.CopyFrom(Dialog.Measurement);

            Dialog.Measurement = new TQMeasurementObject();
            // The new measurement keeps only the copied setup, with a fresh creation time; the
            // results are dropped.
            Dialog.Measurement.MeasurementSetup.CopyFrom(measurement.MeasurementSetup);
            Dialog.Measurement.MeasurementSetup.CreationTime = DateTime.Now;
            Dialog.FlagFirstTimeMeasurementParam = false;
	        Dialog.Step = DialogSteps.MeasurementParam;
        }
       
        internal async override Task Next()
        {
            // Connected sensors are disconnected before control returns to Tracer mode.
            await TracerConnectionHelpers.DisconnectAll(Dialog.MeasurementSensorList.ConnectedMeasurementSensors);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SWITCHMODE, ProgramMode.Tracer);
        }

        private void SelectSensor(object args)
        {
            // Payloads that are not strings are ignored.
            if (args is string sensorID)
            {
                Measurement.MeasurementPlotModel.SelectSensor(sensorID);
            }
        }
        private void SensorActivation(object args)
        {
            if (Measurement != null)
            {
                if (args is TQSensorActivationArgs sensorActivationArgs)
                {
                    Measurement.SensorActivation(sensorActivationArgs);
                    // Clears the selection only when the deactivated sensor is the selected one:
                    // deactivating "A" while "A" is selected leaves no selection, while
                    // deactivating "B" keeps "A".
                    if (!sensorActivationArgs.Active && Measurement.SelectedSensor != null && Measurement.SelectedSensor.SensorID == sensorActivationArgs.SensorId)
                    {
                        Measurement.SelectedSensor = null;
                    }
                    // The mean is recomputed because the set of active sensors has changed.
                    Measurement.CalculateDischargeMean();
                }
            }
            // Bindings to ActiveMeasurementResults are notified even when the payload was not
            // activation args.
            Measurement?.RaisePropertyChanged(() => Measurement.ActiveMeasurementResults);
        }
        private void UpdatePlot(object args)
        {
            MeasurementPlotModel?.UpdatePlot();
        }
    }
}
