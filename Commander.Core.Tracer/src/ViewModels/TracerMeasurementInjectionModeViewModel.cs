/*
 * Lets the user pick the measurement's injection mode, which is kept in
 * ConfigSession.InjectionMode. When Next runs with the step enabled, the chosen mode is written
 * into the measurement setup. If an existing calibration setup has a different mode, its sensor
 * calibrations are cleared and added again when it already has points, and its mode is updated.
 * SwitchInjectionMode sets the mode, clears the first-time flag and advances at once.
 */
using Commander.Core.Base.Helpers.TQ;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// MeasurementInjectionMode ViewModel
    /// </summary>
    public class TracerMeasurementInjectionModeViewModel : TracerMeasurementBaseViewModel
    {
        #region Properties

        /// <summary>
        /// InjectionMode
        /// </summary>
        public TQInjectionModes InjectionMode
        {
            get => ConfigSession.InjectionMode;
            set
            {
                // Change notification is raised only when the stored session value actually
                // differs.
                if (ConfigSession.InjectionMode != value)
                {
                    ConfigSession.InjectionMode = value;
                    RaisePropertyChanged(() => InjectionMode);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Measurement
        /// </summary>
        public TracerMeasurementInjectionModeViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        #endregion

        #region Methods

        internal override async Task Next()
        {
            if (Dialog.StepNextEnabled)
            {
                Measurement.MeasurementSetup.InjectionMode = ConfigSession.InjectionMode;

                // A missing calibration setup, or one with the same mode, is left untouched;
                // clearing and calling AddSensorCalibrations happens only when the setup already
                // has points.
                if ((Measurement.MeasurementSetup.CalibrationSetup != null) && Measurement.MeasurementSetup.CalibrationSetup.InjectionMode != ConfigSession.InjectionMode)
                {
                    if (Measurement.MeasurementSetup.CalibrationSetup.HasPoints)
                    {
                        Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrationsList.Clear();
                        AddSensorCalibrations();
                    }
                    Measurement.MeasurementSetup.CalibrationSetup.InjectionMode = ConfigSession.InjectionMode;

                }
            }
            // The base Next runs even when the step is disabled, so only the updates above depend
            // on StepNextEnabled.
            await base.Next();
        }

        /// <summary>
        /// SwitchInjectionModeCommand
        /// </summary>
        public IMvxAsyncCommand<TQInjectionModes> SwitchInjectionModeCommand => new MvxAsyncCommand<TQInjectionModes>((param) => SwitchInjectionMode(param));

        /// <summary>
        /// SwitchInjectionMode
        /// </summary>
        /// <param name="injectionmode">injectionmode</param>
        private async Task SwitchInjectionMode(TQInjectionModes injectionmode)
        {
            InjectionMode = injectionmode;
            // The first-time flag is cleared before Next is awaited, so it is already false while
            // the step advances.
            Dialog.FlagFirstTimeInjectionMode = false;
            await Next();
        }
        #endregion
    }
}
