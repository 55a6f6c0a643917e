/*
 * Holds the state of a step-by-step tracer measurement dialog as one shared instance: the
 * measurement being built, its sensor list and sensor manager, and flags that views follow through
 * property-change notifications. Init must run before each new measurement. It resets session
 * settings, disposes and replaces the previous sensor list and manager, fills a fresh setup from
 * the config and rebuilds the steps, starting at Sensor. FinalizeStep and PerformStep hold back
 * forward navigation until the injection-mode and measurement-parameter steps are confirmed, and
 * announce each entered step on the mediator. CloseMeasurement disconnects sensors and disposes
 * the manager, first asking for confirmation when unsaved work would be lost.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Model.Dialog;
using Commander.Core.Database.Models;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Lng;
using Commander.Core.TQAmp;
using Commander.Core.Tracer.Helpers.Communication;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Services;
using MvvmCross;
using Melvato.Core.Common.Helpers.Program;

namespace Commander.Core.Tracer.Models
{
    public class TracerMeasurementDialogObject : BaseDialogObject
    {
        #region Members

        /// <summary>
        /// Replaced with a new object by Init; the property setter raises no change notification.
        /// </summary>
        private TQMeasurementObject _measurement;
        private TQCalibrationSetupObject _calibrationsetup;
        private MeasurementSensorListObject _measurementsensorlist;
        private SensorManager _sensormanager;

        /// <summary>
        /// Starts true and is set back to true by every Init.
        /// </summary>
        private Boolean _flagfirsttimesensorview = true;
        private Boolean _flagmanagement;
        private Boolean _flagfirsttimemeasurementparam;
        private Boolean _flagfirsttimeinjectionmode;
        private Boolean _flagstationnew;
        private Boolean _flaghascalibration;
        private Boolean _flagrecording;
        private Boolean _flagfinished;
        private Boolean _flagjobrunning;
        private Boolean _flagshowinfo = true;
        private Boolean _flagshowresults = true;
        private Boolean _flagrestoreparam;

        /// <summary>
        /// Kept within the config minimum and maximum by the PlotTimeRange setter; Init loads it
        /// directly from the config without clamping.
        /// </summary>
        private Int32 _plottimerange;


        #endregion

        #region Properties

        public TQMeasurementObject Measurement
        {
            get => this._measurement;
            set => this._measurement = value;
        }

        public TQCalibrationSetupObject CalibrationSetup
        {
            get { return this._calibrationsetup; }
            set
            {
                this._calibrationsetup = value;
                this.RaisePropertyChanged(() => this.CalibrationSetup);
            }
        }

        public MeasurementSensorListObject MeasurementSensorList => this._measurementsensorlist;
        public SensorManager SensorManager => this._sensormanager;

        /// <summary>
        /// Plain flag with no change notification.
        /// </summary>
        public Boolean FlagFirstTimeSensorView
        {
            get => this._flagfirsttimesensorview;
            set => this._flagfirsttimesensorview = value;
        }

        public Boolean FlagManagement
        {
            get { return this._flagmanagement; }
            set
            {
                this._flagmanagement = value;
                this.RaisePropertyChanged(() => this.FlagManagement);
                // Also notifies MeasurementSensorList, so views bound to the list re-read it when
                // management mode is toggled.
                this.RaisePropertyChanged(() => this.MeasurementSensorList);
            }
        }

        public Boolean FlagFirstTimeMeasurementParam
        {
            get { return this._flagfirsttimemeasurementparam; }
            set
            {
                // Acts only on a real change. On Android the value is forced to false: if the flag
                // is false and true is assigned, the check passes, value becomes false, the flag
                // stays false and Next is enabled.
                if (this._flagfirsttimemeasurementparam != value)
                {
                    if (this.Config.ProgramPlatform == ProgramPlatform.Android)
                    {
                        value = false; //Advance automatically
                    }

                    this._flagfirsttimemeasurementparam = value;
                    // Next is enabled exactly when the first-time flag is clear; FinalizeStep also
                    // refuses forward moves while it is set.
                    this.StepNextEnabled = !this._flagfirsttimemeasurementparam;
                }
            }
        }

        public Boolean FlagFirstTimeInjectionMode
        {
            get { return this._flagfirsttimeinjectionmode; }
            set
            {
                if (this._flagfirsttimeinjectionmode != value)
                {
                    this._flagfirsttimeinjectionmode = value;
                    // Same rule as the measurement-parameter flag: clearing the flag enables Next.
                    this.StepNextEnabled = !this._flagfirsttimeinjectionmode;
                }
            }
        }

        public Boolean FlagStationNew
        {
            get { return this._flagstationnew; }
            set
            {
                this._flagstationnew = value;
                this.RaisePropertyChanged(() => this.FlagStationNew);
            }
        }

        public Boolean FlagHasCalibration
        {
            get { return this._flaghascalibration; }
            set
            {
                this._flaghascalibration = value;
                this.RaisePropertyChanged(() => this.FlagHasCalibration);
            }
        }

        public Boolean FlagRecording
        {
            get { return this._flagrecording; }
            set
            {
                this._flagrecording = value;
                if (this._flagrecording)
                {
                    // Starting a recording disables Back; clearing the flag does not enable it
                    // again.
                    this.StepBackEnabled = false;
                }
                this.RaisePropertyChanged(() => this.FlagRecording);
            }
        }

        public Boolean FlagFinished
        {
            get { return this._flagfinished; }
            set
            {
                this._flagfinished = value;
                this.RaisePropertyChanged(() => this.FlagFinished);
            }
        }

        public Boolean FlagJobRunning
        {
            get { return this._flagjobrunning; }
            set
            {
                this._flagjobrunning = value;
                this.RaisePropertyChanged(() => this.FlagJobRunning);
            }
        }

        public Boolean FlagShowInfo
        {
            get { return this._flagshowinfo; }
            set
            {
                this._flagshowinfo = value;
                this.RaisePropertyChanged(() => this.FlagShowInfo);
            }
        }

        public Boolean FlagShowResults
        {
            get { return this._flagshowresults; }
            set
            {
                this._flagshowresults = value;
                this.RaisePropertyChanged(() => this.FlagShowResults);
            }
        }

        public Boolean FlagRestoreParam
        {
            get { return this._flagrestoreparam; }
            set
            {
                this._flagrestoreparam = value;
                this.RaisePropertyChanged(() => this.FlagRestoreParam);
            }
        }

        public Int32 PlotTimeRange
        {
            get { return this._plottimerange; }
            set
            {
                this._plottimerange = value;
                // Out-of-range values are clamped, not rejected: a value below
                // CONFIG_MIN_PLOT_TIMERANGE becomes that minimum, and one above
                // CONFIG_MAX_PLOT_TIMERANGE becomes that maximum.
                if (this._plottimerange < ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE)
                {
                    this._plottimerange = ConfigConstants.CONFIG_MIN_PLOT_TIMERANGE;
                }
                else if (this._plottimerange > ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE)
                {
                    this._plottimerange = ConfigConstants.CONFIG_MAX_PLOT_TIMERANGE;
                }
                this.RaisePropertyChanged(() => this.PlotTimeRange);
            }
        }

        /// <summary>
        /// Auto-properties with no notification, visible only inside this assembly; Init does not
        /// reset them.
        /// </summary>
        internal Double TracerInputAmount { get; set; }
        internal Double TracerInjectionRate { get; set; }
        internal String InputSite { get; set; }
        internal Double DissolutionDistance { get; set; }
        internal Double WaterLevel { get; set; }
        internal String Observer { get; set; }
        internal String Comment { get; set; }

        #endregion

        #region Singleton

        private static TracerMeasurementDialogObject instance;

        /// <summary>
        /// Created on the first read; the private constructor makes this the only instance.
        /// </summary>
        public static TracerMeasurementDialogObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TracerMeasurementDialogObject();
                }
                return instance;
            }
        }

        #endregion

		/// <summary>
		/// Read once when the instance is created and used by Init and the Android checks.
		/// </summary>
		private readonly ConfigObject Config = ConfigObject.Instance;

        private TracerMeasurementDialogObject()
        {
        }

        #region Methods

        /// <summary>
        /// Starts a new measurement: session settings, fresh objects, setup values from the config,
        /// flags, then steps.
        /// </summary>
        public void Init()
        {
            ConfigSession.Instance.TQMeasurementMode = TQMeasurementModes.None;
            ConfigSession.Instance.TQCalibrationDisplayType = TQCalibrationDisplayTypes.Plot;
            ConfigSession.Instance.TQCalibrationEdit = true;

            this._measurement = new TQMeasurementObject();
            // The singleton outlives each measurement, so the previous list and manager are
            // disposed before being replaced.
            if (this._measurementsensorlist != null)
            {
                this._measurementsensorlist.Dispose();
                this._measurementsensorlist = null;
            }
            this._measurementsensorlist = new MeasurementSensorListObject();

            if (this._sensormanager != null)
            {
                this._sensormanager.Dispose();
                this._sensormanager = null;
            }
            this._sensormanager = new SensorManager();

            // A new ID and creation time give each measurement run its own identity.
            this._measurement.MeasurementSetup.ID = Guid.NewGuid();
            this._measurement.MeasurementSetup.CreationTime = DateTime.Now;
            this._measurement.MeasurementSetup.Observer = this.Config.MeasurementOperator;

            // The configured injection mode is copied to the session, the setup and its
            // calibration setup, so all three start the same.
            ConfigSession.Instance.InjectionMode = this.Config.MeasurementInjectionMode;
            this._measurement.MeasurementSetup.InjectionMode = this.Config.MeasurementInjectionMode;
            this._measurement.MeasurementSetup.CalibrationSetup.InjectionMode = this.Config.MeasurementInjectionMode;

            DatabaseListModel.Instance.StationsList.ResetFilter();
            DatabaseListModel.Instance.TQCalibrationSetupsList.ResetFilter();
            DatabaseListModel.Instance.TQSensorCalibrationsList.ResetFilter();

            // Fields are set directly, bypassing the setters, so no notifications fire and
            // StepNextEnabled is not changed here.
            this._flagfirsttimesensorview = true;
            this._flagmanagement = false;
            // Android skips waiting on the measurement-parameter step, as the property setter
            // does.
            if (this.Config.ProgramPlatform == ProgramPlatform.Android)
            {
                this._flagfirsttimemeasurementparam = false;
            }
            else
            {
                this._flagfirsttimemeasurementparam = true;
            }
            this._flagfirsttimeinjectionmode = true;
            this._flagstationnew = false;
            this._flaghascalibration = false;
            this._flagrecording = false;
            this._flagfinished = false;
            this._flagshowinfo = this.Config.MeasurementShowInformation;
            this._flagshowresults = true;
            this._plottimerange = this.Config.MeasurementPlotTimeRange;

            // Steps must be rebuilt before StepID is set, because the index refers to the new step
            // list.
            this.InitializeSteps();
            this.StepID = 0; //Always Sensors
        }

        /// <summary>
        /// Builds the fixed step order. InjectionMode is added only when the session enables
        /// constant rate, which shifts every later index by one: Calibration is index 3 with it and
        /// 2 without.
        /// </summary>
        public override void InitializeSteps()
        {
            base.InitializeSteps();

            this.AddStep(DialogSteps.Sensor);
            this.AddStep(DialogSteps.Station);
            if (ConfigSession.Instance.ModuleTracerConstantRate)
            {
                this.AddStep(DialogSteps.InjectionMode);
            }
            this.AddStep(DialogSteps.Calibration);
            this.AddStep(DialogSteps.MeasurementParam);
            this.AddStep(DialogSteps.Measurement);
            this.AddStep(DialogSteps.Result);

            this.RaisePropertyChanged(() => this.Steps);
        }

        /// <summary>
        /// Returning false keeps the dialog on the current step; otherwise the base class decides.
        /// </summary>
        public override Boolean FinalizeStep(Boolean isnext)
        {
            switch (this.Step)
            {
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Sensor:
                    if (Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations.Count < 0)
                    {
                        return false;
                    }
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.InjectionMode:
                    // Forward moves are blocked until the step has been confirmed once, but moving
                    // back is still allowed.
                    if (isnext && this._flagfirsttimeinjectionmode)
                    {
                        return false;
                    }
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.MeasurementParam:
                    if (isnext && this._flagfirsttimemeasurementparam)
                    {
                        return false;
                    }
                    break;
            }

            return base.FinalizeStep(isnext);
        }

        /// <summary>
        /// Each step announces itself on MEDIATOR_DIALOG_STEP before the base class performs the
        /// step.
        /// </summary>
        public override void PerformStep()
        {
            switch (this.Step)
            {
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Sensor:
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Station:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.InjectionMode:
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    // When this step is entered before its first confirmation, Next is disabled
                    // again, matching the FinalizeStep check.
                    if (this._flagfirsttimeinjectionmode)
                    {
                        this.StepNextEnabled = false;
                    }
                   
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Calibration:
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
					break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.MeasurementParam:
					Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    if (this._flagfirsttimemeasurementparam)
                    {
                        this.StepNextEnabled = false;
                    }
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Measurement:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    break;
                case Commander.Core.Base.Helpers.Dialog.DialogSteps.Result:
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DIALOG_STEP, this.Step);
                    // Next is always enabled on the Result step.
                    this.StepNextEnabled = true;
                    break;
            }
            base.PerformStep();
        }

		/// <summary>
		/// Returns false to cancel closing. The prompt and save check run only when sensors are
		/// connected, the measurement is not finished, and a station is chosen or is new. A
		/// declined prompt or a failed CheckModified returns false before anything is disconnected.
		/// </summary>
		public async Task<Boolean> CloseMeasurement() {
            if (this.MeasurementSensorList.ConnectedMeasurementSensors.Count > 0)
            {
                if (!this.FlagFinished)
                {
                    if (!String.IsNullOrEmpty(this.Measurement.MeasurementSetup.Station.StationID) || this.FlagStationNew)
                    {
                        if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LanguageMng.Instance.GetString("MsgCancelMeasurementWithoutSaving"), 
                            																LanguageMng.Instance.GetString("MsgTitleConfirmation"), 
															 								LanguageMng.Instance.GetString("ButtonOk"), 
															 								LanguageMng.Instance.GetString("ButtonCancel")))
                        {
                            return false;
                        }
						if (await DatabaseListModel.Instance.CheckModified (true) != DatabaseTaskErrorCodes.SUCCESS) {
							return false;
						}
                    }
                }
                // Reached once any prompt and save check have passed, including for a finished
                // measurement.
                await TracerConnectionHelpers.DisconnectAll(this.MeasurementSensorList.ConnectedMeasurementSensors);
            }
			// The manager is disposed even with no connected sensors; the next Init creates a new
			// one.
			this._sensormanager.Dispose ();
			return true;
        }

        #endregion
    }
}
