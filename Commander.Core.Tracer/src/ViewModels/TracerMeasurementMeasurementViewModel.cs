/*
 * Runs the recording step of a tracer measurement: it shows a live plot of sensor values, starts
 * and stops recording on every connected sensor, and saves the result. Initialize resets the
 * shared Measurement and subscribes each sensor's events to the plot model and to the error and
 * calculation handlers. For constant-rate injection it also prepares per-sensor queues for an
 * offset regression. Next toggles between StartRecording and StopRecording. StartRecording fixes
 * base values and the calculation start time, copies the measurement into a backup object and
 * attaches the time series. StopRecording detaches them, saves, and on success deletes the backup
 * and exports. A single cancellation token source drives both the plot loop and the backup loop.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.File;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Shortcuts;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Helper.TQ.Measurement;
using Commander.Core.Database.Helper.TQ.Measurement.Fendeza;
using Commander.Core.Database.Helper.TQ.Measurement.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using Commander.Core.Tracer.Models.Plots;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
 
namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// View model for the measurement page. It reads and writes the shared Measurement, Dialog,
    /// Config and ConfigSession objects that it inherits, and it subscribes and unsubscribes sensor
    /// event handlers as recording starts, stops or aborts.
    /// </summary>
    public class TracerMeasurementMeasurementViewModel : TracerMeasurementBaseViewModel
    {
        /// <summary>
        /// Created in Initialize. Each connected sensor feeds it values through
        /// OnNewSensorValuesEvent. Its Plot object is also the lock that PlotTimerTask takes while
        /// redrawing.
        /// </summary>
        private MeasurementPerformPlotModel _measurementplotmodel;
        /// <summary>
        /// Starts false. PlotTimerTask sets it to true after its first one-second wait and never
        /// clears it.
        /// </summary>
        private bool _plotisvisible;

        /// <summary>
        /// Backup copy of Measurement, created by StartRecording with its own ID. It receives the
        /// same sensor values as Measurement, LogTimerTask saves it periodically, and
        /// StopLogTimer(true) deletes its file.
        /// </summary>
        private TQMeasurementObject _logmeasurement;
        /// <summary>
        /// Set only by StopLogTimer. Once it is true, both timer loops skip their work even if they
        /// are still running.
        /// </summary>
        private bool _measurementdone;

        /// <summary>
        /// Shared by the plot loop and the backup loop. Cancelling it from Back or StopLogTimer
        /// ends both loops.
        /// </summary>
        private CancellationTokenSource _cancellationtokensource;

        /// <summary>
        /// Map the two states of AutoScale and FixedRange to localized labels for the pickers. They
        /// are built in Initialize.
        /// </summary>
        private Dictionary<bool, string> _autoscalelist;
        private Dictionary<bool, string> _fixedrangelist;
        
        /// <summary>
        /// Seconds between plot redraws in PlotTimerTask.
        /// </summary>
        private readonly double _plotinterval = 1;
        /// <summary>
        /// Per-sensor flag that the constant-rate offset check updates by reference, keyed by
        /// SensorID. Like the other per-sensor collections below, it is filled only for
        /// constant-rate injection.
        /// </summary>
        private readonly Dictionary<string, bool> _increase = new Dictionary<string, bool>();
        /// <summary>
        /// Per-sensor flag that the constant-rate offset check updates by reference, keyed by
        /// SensorID.
        /// </summary>
        private readonly Dictionary<string, bool> _mean = new Dictionary<string, bool>();
        /// <summary>
        /// Sliding windows of x values (seconds since CalculationStartTimestamp) and y values
        /// (sensor readings) for the regression. Both are kept at the same length, capped by
        /// MeasurementConstantRateOffsetCalculationQueueSize.
        /// </summary>
        private readonly Dictionary<string, Queue<double>> _queuesx = new Dictionary<string, Queue<double>>();
        private readonly Dictionary<string, Queue<double>> _queuesy = new Dictionary<string, Queue<double>>();
        /// <summary>
        /// Per-sensor list passed to the offset check along with the queues.
        /// </summary>
        private readonly Dictionary<string, List<double>> _meanlists = new Dictionary<string, List<double>>();
        /// <summary>
        /// Regression limit for the offset check. Initialize selects it according to the
        /// measurement mode.
        /// </summary>
        private double _regressionlimit;

        public TracerMeasurementMeasurementViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
        }

        /// <summary>
        /// The base class is initialized first, because everything after it reads Measurement,
        /// Dialog and Config.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            _autoscalelist = new Dictionary<bool, string>
            {
                { true, LngMng.GetString("BaseAutomatic") },
                { false, LngMng.GetString("BaseRange") },
            };

            _fixedrangelist = new Dictionary<bool, string>
            {
                { true, LngMng.GetString("BaseTimeRange") },
                { false, LngMng.GetString("ConnectionDataTransferModeAll") },
            };

            // The plot model is built for the configured measurement and injection modes. The plot
            // timer starts right away, so the live plot redraws before recording begins.
            _measurementplotmodel = new MeasurementPerformPlotModel(Measurement.MeasurementSetup.TQMeasurementMode, Measurement.MeasurementSetup.InjectionMode);
            _measurementplotmodel.UpdatePlot();
            StartPlotTimer();
            
            // A fresh ID and empty series, results, base values and constant rates mean every
            // visit to this page starts a new measurement.
            Measurement.ID = Guid.NewGuid();
            Measurement.TimeSeries.Clear();
            Measurement.MeasurementResultList.Clear();
            Measurement.MeasurementSetup.BaseValueList.Clear();
            Measurement.MeasurementSetup.ConstantRateList.Clear();
            // Each connected sensor has its buffered values cleared, is added to the measurement,
            // and feeds the plot, the error handler and the offset calculation from then on.
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                measurementsensor.ClearValues();
                Measurement.AddSensor(measurementsensor.Sensor);
                measurementsensor.OnNewSensorValuesEvent += _measurementplotmodel.OnNewSensorValues;
                measurementsensor.OnSensorErrorEvent += OnSensorErrorEvent;
                measurementsensor.OnNewSensorValuesEvent += OnPerformCalculationEvent;
            }

            // FlagHasCalibration becomes true as soon as one sensor calibration has a coefficient
            // that is not NaN. The loop stops at that first match.
            Dialog.FlagHasCalibration = false;
            foreach (TQSensorCalibrationObject calibration in Measurement.MeasurementSetup.CalibrationSetup.SensorCalibrations)
            {
                if (!double.IsNaN(calibration.Coefficient))
                {
                    Dialog.FlagHasCalibration = true;
                    break;
                }
            }
            
            // Per-sensor state is reset first. It is then filled only for constant-rate injection,
            // which is the only mode in which OnPerformCalculationEvent reads it.
            _increase.Clear();
            _queuesx.Clear();
            _queuesy.Clear();
            _meanlists.Clear();
            if (Measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate)
            {
                foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                {
                    _increase.Add(measurementsensor.Sensor.SensorID, false);
                    _mean.Add(measurementsensor.Sensor.SensorID, false);
                    _queuesx.Add(measurementsensor.Sensor.SensorID, new Queue<double>());
                    _queuesy.Add(measurementsensor.Sensor.SensorID, new Queue<double>());
                    _meanlists.Add(measurementsensor.Sensor.SensorID, new List<double>());
                }

                // Fluorescence uses its own regression limit. Conductivity and any other mode fall
                // back to the conductivity limit.
                switch (Measurement.MeasurementSetup.TQMeasurementMode)
                {
                    case TQMeasurementModes.Fluorescence:
                        _regressionlimit = Config.MeasurementConstantRateOffsetCalculationRegressionLimitFluorescence;
                        break;
                    case TQMeasurementModes.Conductivity:
                    default:
                        _regressionlimit = Config.MeasurementConstantRateOffsetCalculationRegressionLimitConductivity;
                        break;
                }
            }
        }
        
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            
            // Plot updates and sensor selection arrive through the mediator only while the view is
            // shown. The immediate UpdatePlot brings the plot up to date on appearing.
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);
            
            UpdatePlot(null);
        }
        
        public override void ViewDisappeared()
        {
            // Unregisters the same handlers that ViewAppeared registered, so a hidden view no
            // longer reacts to mediator messages.
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, UpdatePlot);
            Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_SELECT_SENSOR, SelectSensor);

            base.ViewDisappeared();
        }

        #region Properties
        public MeasurementPerformPlotModel MeasurementPlotModel => _measurementplotmodel;

        public bool PlotIsVisible
        {
            get => _plotisvisible;
            set
            {
                _plotisvisible = value;
                // Raises the change notification on every set, even when the value is unchanged.
                RaisePropertyChanged(() => PlotIsVisible);
            }
        }

        /// <summary>
        /// Stored in ConfigSession rather than in this view model. Setting it also notifies
        /// SelectedAutoScale, so the picker stays in sync, and redraws the plot.
        /// </summary>
        public bool AutoScale
        {
            get => ConfigSession.AutoScale;
            set
            {
                ConfigSession.AutoScale = value;
                RaisePropertyChanged(() => AutoScale);
                RaisePropertyChanged(() => SelectedAutoScale);
                MeasurementPlotModel.UpdatePlot();
            }
        }

        public Dictionary<bool, string> AutoScaleList => _autoscalelist;

        /// <summary>
        /// Returns the picker entry whose key equals AutoScale. For example, AutoScale false gives
        /// the entry labelled with BaseRange. If no key matches, it falls back to the first entry.
        /// </summary>
        public KeyValuePair<bool, string> SelectedAutoScale
        {
            get
            {
                foreach (var item in _autoscalelist)
                    if (item.Key == AutoScale)
                    {
                        return item;
                    }

                return _autoscalelist.First();
            }

            // Choosing a picker entry goes through the AutoScale setter, which redraws the plot.
            set => AutoScale = value.Key;
        }
        
        /// <summary>
        /// Stored in ConfigSession. Setting it notifies SelectedFixedRange as well and redraws the
        /// plot.
        /// </summary>
        public bool FixedRange
        {
            get => ConfigSession.FixedRange;
            set
            {
                ConfigSession.FixedRange = value;
                RaisePropertyChanged(() => FixedRange);
                RaisePropertyChanged(() => SelectedFixedRange);
                MeasurementPlotModel.UpdatePlot();
            }
        }

        public Dictionary<bool, string> FixedRangeList => _fixedrangelist;

        /// <summary>
        /// Returns the entry whose key equals FixedRange. For example, true gives the BaseTimeRange
        /// label. If no key matches, it falls back to the first entry.
        /// </summary>
        public KeyValuePair<bool, string> SelectedFixedRange
        {
            get
            {
                foreach (var item in _fixedrangelist)
                    if (item.Key == FixedRange)
                    {
                        return item;
                    }

                return _fixedrangelist.First();
            }

            set => FixedRange = value.Key;
        }
        
        /// <summary>
        /// Lower and upper plot value limits, stored in ConfigSession. Each change redraws the
        /// plot.
        /// </summary>
        public int PlotValueMinimum
        {
            get => ConfigSession.PlotValueMinimum;
            set
            {
                ConfigSession.PlotValueMinimum = value;
                RaisePropertyChanged(() => PlotValueMinimum);
                MeasurementPlotModel.UpdatePlot();
            }
        }

        public int PlotValueMaximum
        {
            get => ConfigSession.PlotValueMaximum;
            set
            {
                ConfigSession.PlotValueMaximum = value;
                RaisePropertyChanged(() => PlotValueMaximum);
                MeasurementPlotModel.UpdatePlot();
            }
        }

        /// <summary>
        /// Stored on Dialog rather than ConfigSession. Each change redraws the plot.
        /// </summary>
        public int PlotTimeRange
        {
            get => Dialog.PlotTimeRange;
            set
            {
                Dialog.PlotTimeRange = value;
                RaisePropertyChanged(() => PlotTimeRange);
                MeasurementPlotModel.UpdatePlot();
            }
        }

        /// <summary>
        /// Stored on Dialog. Unlike the plot settings, changing it does not call UpdatePlot.
        /// </summary>
        public bool ShowResults
        {
            get => Dialog.FlagShowResults;
            set
            {
                Dialog.FlagShowResults = value;
                RaisePropertyChanged(() => ShowResults);
                RaisePropertyChanged(() => SelectedShowResults);
            }
        }

        /// <summary>
        /// Uses the shared ShowHideList instance instead of a dictionary built in Initialize.
        /// </summary>
        public Dictionary<bool, string> ShowResultsList => ShowHideList.Instance;

        /// <summary>
        /// Returns the ShowHideList entry matching ShowResults, or the first entry if none matches.
        /// </summary>
        public KeyValuePair<bool, string> SelectedShowResults
        {
            get
            {
                foreach (var item in ShowResultsList)
                    if (item.Key == ShowResults)
                    {
                        return item;
                    }

                return ShowResultsList.First();
            }

            set => ShowResults = value.Key;
        }

        /// <summary>
        /// Write-only. It sets Dialog.FlagRecording and notifies InfoGeneral, whose text depends on
        /// that flag.
        /// </summary>
        public bool FlagRecording
        {
            set
            {
                Dialog.FlagRecording = value;
                RaisePropertyChanged(() => InfoGeneral);
            }
        }

        /// <summary>
        /// Formats a localized hint with the label of the button that applies next: Stop while
        /// recording, Start otherwise.
        /// </summary>
        public string InfoGeneral
        {
            get
            {
                if (Dialog.FlagRecording)
                {
                    return string.Format(LngMng.GetString("InfoMeasurementStopGeneral"), LngMng.GetString("ButtonStop"));
                }

                return string.Format(LngMng.GetString("InfoMeasurementStartGeneral"), LngMng.GetString("ButtonStart"));
            }
        }
        #endregion Properties

        #region Commands
        /// <summary>
        /// Back does nothing while recording. Otherwise it cancels the shared token source, which
        /// stops both timer loops, and detaches every handler before leaving. Removing a handler
        /// that was never attached does nothing for a C# event.
        /// </summary>
        internal override async Task Back()
        {
            if (!Dialog.FlagRecording)
            {
                _cancellationtokensource?.Cancel();

                //Stop Measurement
                foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                {
                    measurementsensor.OnNewSensorHeaderEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                    measurementsensor.OnNewSensorValuesEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                    measurementsensor.OnNewSensorValuesEvent -= _measurementplotmodel.OnNewSensorValues;
                    measurementsensor.OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                    measurementsensor.OnSensorErrorEvent -= OnSensorErrorEvent;
                }

                await base.Back();
            }
        }

        /// <summary>
        /// The same command starts recording when idle. While recording it stops, and it moves to
        /// the next step only when StopRecording reports a successful save.
        /// </summary>
        internal override async Task Next()
        {
            if (Dialog.FlagRecording == true)
            {
                if (await StopRecording())
                {
                    await base.Next();
                }
            }
            else
            {
                await StartRecording();
            }
        }
        #endregion Commands

        #region Stop
        private async Task<bool> StopRecording()
        {
            // If the user declines the confirmation, recording continues and false keeps the step
            // where it is.
            if (!await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("QstMeasurementFinish"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonFinish"), LngMng.GetString("ButtonCancel")))
            {
                return false;
            }

            TracerCommandsTaskList tracercommandstasklist = new TracerCommandsTaskList();
            // Conductivity sensors are detached at once. CTD sensors with a live connection get a
            // stop command queued, either as a parallel task or as a serial task on their port,
            // according to their request mode.
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                switch (measurementsensor.AmplifierType)
                {
                    case TQAmplifierTypes.TQCond:
                        measurementsensor.OnNewSensorValuesEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        measurementsensor.OnNewSensorValuesEvent -= _measurementplotmodel.OnNewSensorValues;
                        measurementsensor.OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                        measurementsensor.OnSensorErrorEvent -= OnSensorErrorEvent;
                        break;
                    case TQAmplifierTypes.TQCTD:
                        IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                        if (streamwrapper != null)
                        {
                            var task = new Task<int>(() => TracerCommunicationCommands.StopMeasurement(measurementsensor, streamwrapper, null).Result);
                            switch (measurementsensor.RequestMode)
                            {
                                case TQRequestModes.Parallel:
                                    tracercommandstasklist.AddParallelTask(task);
                                    break;
                                case TQRequestModes.Serial:
                                    tracercommandstasklist.AddSerialTask(measurementsensor.Port, task);
                                    break;
                            }
                        }
                        break;
                }
            }

            // The stop commands run only if at least one was queued.
            if (tracercommandstasklist.Count > 0)
            {
                await tracercommandstasklist.Run();
            }

            // CTD sensors are detached only after their stop commands have run, so their time
            // series keep receiving values until then.
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                if (measurementsensor.AmplifierType == TQAmplifierTypes.TQCTD)
                {
                    measurementsensor.OnNewSensorHeaderEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                    measurementsensor.OnNewSensorValuesEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                    measurementsensor.OnNewSensorValuesEvent -= _measurementplotmodel.OnNewSensorValues;
                    measurementsensor.OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                    measurementsensor.OnSensorErrorEvent -= OnSensorErrorEvent;
                }
            }

            // The end timestamp is the latest last base-value timestamp across all series, and
            // never earlier than the start. Example: start 10:00:00, series A ends 10:05:00,
            // series B ends 10:04:30, giving 10:05:00. If every series is empty, end equals start.
            DateTime calculationendtimestamp = Measurement.CalculationStartTimestamp;
            foreach (var timeseries in Measurement.TimeSeries)
            {
                if ((timeseries.Value.BaseMeasurementValues.Count > 0) && (calculationendtimestamp < timeseries.Value.BaseMeasurementValues.Values.Last().TimeStamp))
                {
                    calculationendtimestamp = timeseries.Value.BaseMeasurementValues.Values.Last().TimeStamp;
                }
            }

            Measurement.CalculationEndTimestamp = calculationendtimestamp;
            // Recording is flagged off before the calculation and save, which also switches
            // InfoGeneral back to the start hint.
            FlagRecording = false;

            Mvx.IoCProvider.Resolve<ISystemFunctions>().SleepMode(true, true);
            Measurement.UpdateCalculation();
            // The backup file is deleted and the Fendeza export runs only when saving returns 0.
            // Otherwise the backup stays on disk and the step does not advance.
            if (await Commander.Core.Database.Helper.TQ.Measurement.TQMeasurementAsyncHelper.SaveMeasurement(Measurement) == 0)
            {
                // A successful save ends both timer loops, marks the measurement done and deletes
                // the backup file. The saved measurement is then selected so the export and later
                // steps use it.
                StopLogTimer(true);
                DataList.TQMeasurementsList.SelectedID = Measurement.ID;
                ConfigSession.DataType = DataTypes.TQMeasurement;
                OutputFendezaAutomatic();
                RestoreParam();
                return true;
            }

            // A failed save still cancels both timer loops, but _measurementdone stays false and
            // the backup file is kept.
            StopLogTimer(false);
            return false;
        }
        #endregion Stop

        #region Recording
        /// <summary>
        /// Each read of the property returns a new command instance.
        /// </summary>
        public IMvxAsyncCommand StartRecordingCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StartRecording());
            }
        }
        /// <summary>
        /// Step back is disabled first. AbortMeasurement is the only path in this code that enables
        /// it again.
        /// </summary>
        private async Task StartRecording()
        {
            Dialog.StepBackEnabled = false;

            TracerCommandsTaskList tracercommandstasklist = new TracerCommandsTaskList();
            CancellationTokenSource cancellationtokensource = new CancellationTokenSource();
            // First pass: serial CTD sensors with a connection get a value request queued on their
            // port. The run is awaited before the base values below are read from each sensor.
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                if (measurementsensor.AmplifierType == TQAmplifierTypes.TQCTD && measurementsensor.RequestMode == TQRequestModes.Serial)
                {
                    IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                    if (streamwrapper != null)
                    {
                        var task = new Task<int>(() => TracerCommunicationCommands.RequestValues(measurementsensor, streamwrapper, cancellationtokensource).Result);
                        tracercommandstasklist.AddSerialTask(measurementsensor.Port, task);
                    }
                }
            }

            if (tracercommandstasklist.Count > 0)
            {
                await tracercommandstasklist.Run();
            }

            Dialog.Measurement.MeasurementSetup.CreationTime = DateTime.Now;
            // The calculation start begins at the CALCULATIONSTARTTIMESTAMP constant and is raised
            // to the latest of the conductivity sensors' own timestamps and the CTD start time.
            // Example: conductivity at 10:00:03 and CTD start at 10:00:05 give 10:00:05.
            DateTime timestamp = TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP;
            // One start time is shared by every CTD start command below and by any restart in
            // RestartMissingMeasurements.
            DateTime sensormeasurementstarttime = ValueHelper.TruncateMilliseconds(DateTime.Now);
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                switch (measurementsensor.AmplifierType)
                {
                    case TQAmplifierTypes.TQCond:
                        if (timestamp < measurementsensor.TimeStamp)
                        {
                            timestamp = measurementsensor.TimeStamp;
                        }

                        // Each sensor's current ValueFloat becomes its base value, keyed by
                        // SensorID.
                        Measurement.MeasurementSetup.BaseValueList[measurementsensor.Sensor.SensorID].Value = measurementsensor.ValueFloat;
                        break;
                    case TQAmplifierTypes.TQCTD:
                        if (timestamp < sensormeasurementstarttime)
                        {
                            timestamp = sensormeasurementstarttime;
                        }

                        Measurement.MeasurementSetup.BaseValueList[measurementsensor.Sensor.SensorID].Value = measurementsensor.ValueFloat;
                        break;
                }
            }
            Measurement.CalculationStartTimestamp = timestamp;

            // The backup copy is taken after the base values and start timestamp are set, so it
            // includes them. It gets its own ID, different from the measurement being recorded.
            _logmeasurement = new TQMeasurementObject();
            _logmeasurement.CopyFrom(Measurement);
            _logmeasurement.ID = Guid.NewGuid();

            // Second pass with a new task list and a new token source, separate from the first
            // pass.
            tracercommandstasklist = new TracerCommandsTaskList();
            cancellationtokensource = new CancellationTokenSource();
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                switch (measurementsensor.AmplifierType)
                {
                    case TQAmplifierTypes.TQCond:
                        // Conductivity sensors get their base value written into the time series
                        // at the calculation start time. From then on, new values go to both the
                        // measurement and the backup.
                        Measurement.TimeSeries[measurementsensor.Sensor.SensorID].AddValue(new TQMeasurementValueObject(TQValuesTypes.Base, timestamp, Measurement.MeasurementSetup.BaseValueList[measurementsensor.Sensor.SensorID].Value, measurementsensor.TemperatureFloat));
                        measurementsensor.OnNewSensorValuesEvent += Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        if (_logmeasurement != null)
                        {
                            measurementsensor.OnNewSensorValuesEvent += _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        }
                        break;
                    case TQAmplifierTypes.TQCTD:
                        IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                        if (streamwrapper != null)
                        {
                            if (measurementsensor.RequestMode == TQRequestModes.Serial)
                            {
                                // Serial polling on the port is stopped before the CTD sensor is
                                // switched to measuring.
                                Dialog.MeasurementSensorList.StopRequests(measurementsensor.Port);
                            }

                            measurementsensor.OnNewSensorHeaderEvent += Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                            measurementsensor.OnNewSensorValuesEvent += Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                            // OnBaseValuesEvent catches the first base value the CTD sensor itself
                            // reports, which may replace the one read above.
                            measurementsensor.OnNewSensorValuesEvent += OnBaseValuesEvent;
                            if (_logmeasurement != null)
                            {
                                measurementsensor.OnNewSensorValuesEvent += _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                            }

                            // Start commands are queued like the stop commands, as parallel tasks
                            // or as serial tasks per port.
                            var task = new Task<int>(() => TracerCommunicationCommands.StartMeasurement(measurementsensor, sensormeasurementstarttime, streamwrapper, cancellationtokensource).Result);
                            switch (measurementsensor.RequestMode)
                            {
                                case TQRequestModes.Parallel:
                                    tracercommandstasklist.AddParallelTask(task);
                                    break;
                                case TQRequestModes.Serial:
                                    tracercommandstasklist.AddSerialTask(measurementsensor.Port, task);
                                    break;
                            }
                        }

                        break;
                }
            }
            // The plot's time origin and base lines are set to the values just fixed.
            _measurementplotmodel.UpdateStartTime(Measurement.CalculationStartTimestamp);
            foreach (var basevalue in Measurement.MeasurementSetup.BaseValueList)
            {
                _measurementplotmodel.SetBaseValue(basevalue.Key, basevalue.Value);
            }

            // The start tasks run inside the connect dialog in progress mode, which returns an
            // int. A nonzero result triggers a retry of CTD sensors that are not recording. If no
            // start command was queued, for example with only conductivity sensors, recording
            // begins directly.
            if (tracercommandstasklist.Count > 0 && (await NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(new MeasurementSensorNestedParameter { Tasks = tracercommandstasklist, Mode = ConnectDialogModes.Progress, Header = LngMng.GetString("ProgressStartMeasurement"), CancellationTokenSource = cancellationtokensource })).Value != 0)
            {
                // If any retry fails, the whole start is rolled back and recording is not flagged
                // on.
                if (!await RestartMissingMeasurements(sensormeasurementstarttime))
                {
                    await AbortMeasurement();
                    return;
                }
            }

            // Recording is flagged on only after all start commands succeed. Only then does the
            // periodic backup of the copy begin.
            FlagRecording = true;
            
            StartLogTimer();

            Mvx.IoCProvider.Resolve<ISystemFunctions>().SleepMode(false, true);
        }

        /// <summary>
        /// Retries CTD sensors whose Recording flag is false, one after another, each with a new
        /// token source and the shared start time. The first nonzero result returns false without
        /// trying the rest. Sensors without a connection are skipped and do not count as failures.
        /// </summary>
        private async Task<bool> RestartMissingMeasurements(DateTime sensormeasurementstarttime)
        {
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                if (measurementsensor.AmplifierType == TQAmplifierTypes.TQCTD && measurementsensor.Recording == false)
                {
                    IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                    if (streamwrapper != null)
                    {
                        CancellationTokenSource cancellationtokensource = new CancellationTokenSource();
                        if (await TracerCommunicationCommands.StartMeasurement(measurementsensor, sensormeasurementstarttime, streamwrapper, cancellationtokensource) != 0)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rolls back a failed start. It detaches the recording handlers and the calculation
        /// handler, but leaves the plot and error handlers attached, so the live plot keeps
        /// running.
        /// </summary>
        private async Task AbortMeasurement()
        {
            FlagRecording = false;

            TracerCommandsTaskList tracercommandstasklist = new TracerCommandsTaskList();
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                switch (measurementsensor.AmplifierType)
                {
                    case TQAmplifierTypes.TQCond:
                        measurementsensor.OnNewSensorValuesEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        measurementsensor.OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                        if (_logmeasurement != null)
                        {
                            measurementsensor.OnNewSensorValuesEvent -= _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        }
                        break;
                    case TQAmplifierTypes.TQCTD:
                        measurementsensor.OnNewSensorHeaderEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                        measurementsensor.OnNewSensorValuesEvent -= Measurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        measurementsensor.OnNewSensorValuesEvent -= OnBaseValuesEvent;
                        measurementsensor.OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                        if (_logmeasurement != null)
                        {
                            measurementsensor.OnNewSensorValuesEvent -= _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                        }

                        IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                        if (streamwrapper != null)
                        {
                            // Stop commands for CTD sensors are queued the same way as in
                            // StopRecording, and they run after the reset below.
                            var task = new Task<int>(() => TracerCommunicationCommands.StopMeasurement(measurementsensor, streamwrapper, null).Result);
                            switch (measurementsensor.RequestMode)
                            {
                                case TQRequestModes.Parallel:
                                    tracercommandstasklist.AddParallelTask(task);
                                    break;
                                case TQRequestModes.Serial:
                                    tracercommandstasklist.AddSerialTask(measurementsensor.Port, task);
                                    break;
                            }
                        }
                        break;
                }
            }

            // The start timestamp returns to its constant and recorded IDs and base values are
            // cleared, so a later start begins from a clean series.
            Measurement.CalculationStartTimestamp = TQMeasurementConstants.CALCULATIONSTARTTIMESTAMP;
            _measurementplotmodel.UpdateStartTime(Measurement.CalculationStartTimestamp);
            foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
            {
                Measurement.TimeSeries[measurementsensor.Sensor.SensorID].SensorMeasurementIDs.Clear();
                Measurement.TimeSeries[measurementsensor.Sensor.SensorID].BaseMeasurementValues.Clear();
            }

            Measurement.UpdateCalculation();

            if (tracercommandstasklist.Count > 0)
            {
                await tracercommandstasklist.Run();
            }

            // Step back is enabled again and the user is told to repeat the process.
            Dialog.StepBackEnabled = true;

            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgTracerErrorMeasurementNotStarted") + Environment.NewLine + LngMng.GetString("MsgTracerErrorRepeatProcess"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
        }

        public IMvxAsyncCommand TimeRangeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => TimeRange());
            }
        }
        /// <summary>
        /// PopupMode stays true while the range dialog is open and is reset in finally, even if
        /// navigation throws. The argument true selects the time-range dialog, and the plot is
        /// redrawn only if the dialog returns true.
        /// </summary>
        private async Task TimeRange()
        {
            try
            {
                ConfigSession.PopupMode = true;
                if ((await NavigationService.Navigate<TracerDialogRangeViewModel, ValueReference<bool>, ValueReference<bool>>(new ValueReference<bool>(true))).Value)
                {
                    MeasurementPlotModel.UpdatePlot();
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }

        public IMvxAsyncCommand ValueRangeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => ValueRange());
            }
        }
        /// <summary>
        /// Same as TimeRange, but the argument false opens the dialog for the value range.
        /// </summary>
        private async Task ValueRange()
        {
            try
            {
                ConfigSession.PopupMode = true;
                if ((await NavigationService.Navigate<TracerDialogRangeViewModel, ValueReference<bool>, ValueReference<bool>>(new ValueReference<bool>(false))).Value)
                {
                    MeasurementPlotModel.UpdatePlot();
                }
            }
            finally
            {
                ConfigSession.PopupMode = false;
            }
        }
        
        /// <summary>
        /// One-shot handler for CTD sensors. On the first Base value it unsubscribes itself from
        /// that sensor, looked up by sensor.ID. The base value, keyed by SensorID, is updated in
        /// the measurement, the plot and the backup copy only when it differs.
        /// </summary>
        private void OnBaseValuesEvent(object sender, Base.Helpers.TQ.Events.NewTQSensorValuesEventArgs e)
        {
            if (e.ValuesType == TQValuesTypes.Base)
            {
                TQSensorObject sensor = sender as TQSensorObject;
                if (sensor != null)
                {
                    if (Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensor.ID))
                    {
                        // Unsubscribing happens even when the reported value equals the stored
                        // one, so later Base values are ignored either way.
                        Dialog.MeasurementSensorList.MeasurementSensorObjects[sensor.ID].OnNewSensorValuesEvent -= OnBaseValuesEvent;
                    }

                    if (Measurement.MeasurementSetup.BaseValueList.ContainsKey(sensor.SensorID) && (Measurement.MeasurementSetup.BaseValueList[sensor.SensorID].Value != e.Value))
                    {
                        Measurement.MeasurementSetup.BaseValueList[sensor.SensorID].Value = e.Value;
                        _measurementplotmodel.SetBaseValue(sensor.SensorID, Measurement.MeasurementSetup.BaseValueList[sensor.SensorID]);
                        if (_logmeasurement != null && _logmeasurement.MeasurementSetup.BaseValueList.ContainsKey(sensor.SensorID))
                        {
                            _logmeasurement.MeasurementSetup.BaseValueList[sensor.SensorID].Value = e.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to NoSensor errors. It restarts measuring on that sensor with a fresh start
        /// time and pauses serial polling on its port around the start command.
        /// </summary>
        private void OnSensorErrorEvent(object sender, TQErrorCodes errorcode)
        {
            TQSensorObject sensor = sender as TQSensorObject;
            if (sensor != null && errorcode == TQErrorCodes.NoSensor)
            {
                if (Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensor.ID))
                {
                    var measurementsensor = Dialog.MeasurementSensorList.MeasurementSensorObjects[sensor.ID];

                    IStreamWrapper streamwrapper = Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
                    if (streamwrapper != null)
                    {
                        if (measurementsensor.RequestMode == TQRequestModes.Serial)
                        {
                            Dialog.MeasurementSensorList.StopRequests(measurementsensor.Port);
                        }

                        var cancellationtokensource = new CancellationTokenSource();
                        var sensormeasurementstarttime = ValueHelper.TruncateMilliseconds(DateTime.Now);
                        // The returned task is not awaited, so StartRequests follows as soon as
                        // the call returns.
                        TracerCommunicationCommands.StartMeasurement(measurementsensor, sensormeasurementstarttime, streamwrapper, cancellationtokensource);

                        if (measurementsensor.RequestMode == TQRequestModes.Serial)
                        {
                            Dialog.MeasurementSensorList.StartRequests(measurementsensor.Port);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Estimates the constant-rate offset for each sensor with a linear regression over a
        /// sliding window of recent values. When a new offset is accepted, it recalculates that
        /// sensor's discharge.
        /// </summary>
        private void OnPerformCalculationEvent(object sender, Base.Helpers.TQ.Events.NewTQSensorValuesEventArgs e)
        {
            TQSensorObject sensor = sender as TQSensorObject;
            if (sensor != null)
            {
                switch (e.ValuesType)
                {
                    case TQValuesTypes.Base:
                        // Base values count only under constant-rate injection, while recording,
                        // and for a sensor with a known base value.
                        if (Measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate && Dialog.FlagRecording && Measurement.MeasurementSetup.BaseValueList.ContainsKey(sensor.SensorID))
                        {
                            var basevalue = Measurement.MeasurementSetup.BaseValueList[sensor.SensorID].Value;
                            // The window is also skipped when the base value is NaN, when the
                            // sensor has no constant-rate entry, or when it has no queues.
                            if (!(double.IsNaN(basevalue) || !Measurement.MeasurementSetup.ConstantRateList.ContainsKey(sensor.SensorID) || !_queuesx.ContainsKey(sensor.SensorID)))
                            {
                                // x is seconds since the calculation start and y is the reading.
                                // With a window size of 30, the 31st value drops the oldest pair,
                                // so both queues keep the same length.
                                _queuesx[sensor.SensorID].Enqueue(e.TimeStamp.Subtract(Measurement.CalculationStartTimestamp).TotalSeconds);
                                _queuesy[sensor.SensorID].Enqueue(e.Value);
                                if (_queuesx[sensor.SensorID].Count > Config.MeasurementConstantRateOffsetCalculationQueueSize)
                                {
                                    _queuesx[sensor.SensorID].Dequeue();
                                    _queuesy[sensor.SensorID].Dequeue();
                                }

                                bool increase = _increase[sensor.SensorID];
                                bool mean = _mean[sensor.SensorID];
                                // The helper gets the window, the mean list, the base value and
                                // the limit, returns an offset, and may update the increase and
                                // mean flags.
                                if (TQMeasurementCalculationHelper.CheckConstantRateOffsetQueue(
                                        TQMeasurementCalculationTypes.LinearRegression,
                                        _queuesx[sensor.SensorID],
                                        _queuesy[sensor.SensorID],
                                        _meanlists[sensor.SensorID],
                                        out var offset,
                                        basevalue,
                                        _regressionlimit,
                                        ref increase,
                                        ref mean)
                                    && Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensor.ID))
                                {
                                    // When the check returns true, this handler stops listening to
                                    // that sensor. The flags updated by reference are not stored
                                    // back in that case.
                                    Dialog.MeasurementSensorList.MeasurementSensorObjects[sensor.ID].OnNewSensorValuesEvent -= OnPerformCalculationEvent;
                                    return;
                                }

                                _increase[sensor.SensorID] = increase;
                                _mean[sensor.SensorID] = mean;
                                // An offset is applied only while the increase flag is set and the
                                // offset is positive. The plot marker uses the current reading,
                                // not the offset.
                                if (_increase[sensor.SensorID] && offset > 0)
                                {
                                    Measurement.MeasurementSetup.ConstantRateList[sensor.SensorID].Offset = offset;
                                    _measurementplotmodel.SetConstantRateOffset(sensor.SensorID, e.Value);
                                    Measurement.CalculateDischarge(sensor.SensorID, true, false);
                                }
                            }
                        }

                        break;
                    // Before values only fill the window and run no check. The queues are indexed
                    // without a lookup, which relies on Initialize having added them for every
                    // connected sensor under constant-rate injection.
                    case TQValuesTypes.Before:
                        if (Measurement.MeasurementSetup.InjectionMode == TQInjectionModes.ConstantRate)
                        {
                            _queuesx[sensor.SensorID].Enqueue(e.TimeStamp.Subtract(Measurement.CalculationStartTimestamp).TotalSeconds);
                            _queuesy[sensor.SensorID].Enqueue(e.Value);
                            if (_queuesx[sensor.SensorID].Count > Config.MeasurementConstantRateOffsetCalculationQueueSize)
                            {
                                _queuesx[sensor.SensorID].Dequeue();
                                _queuesy[sensor.SensorID].Dequeue();
                            }
                        }
                        break;
                }
            }
        }
        #endregion Recording

        #region Timer
        /// <summary>
        /// Saves the backup copy every MeasurementBackupInterval seconds until cancelled. The empty
        /// continuation swallows the cancellation exception from Task.Delay, so the loop ends
        /// through its condition instead of throwing.
        /// </summary>
        private async Task LogTimerTask(CancellationToken cancellationtoken)
        {
            while (!cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(Config.MeasurementBackupInterval), cancellationtoken).ContinueWith(task => { });

                if (!cancellationtoken.IsCancellationRequested && !_measurementdone && _logmeasurement != null)
                {
                    foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                    {
                        // The backup's handlers are detached during Save and re-attached
                        // afterwards, so no values are added to it while it is being written.
                        measurementsensor.OnNewSensorHeaderEvent -= _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                        measurementsensor.OnNewSensorValuesEvent -= _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                    }

                    _logmeasurement.Save();

                    foreach (var measurementsensor in Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
                    {
                        measurementsensor.OnNewSensorHeaderEvent += _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewHeaderValues;
                        measurementsensor.OnNewSensorValuesEvent += _logmeasurement.TimeSeries[measurementsensor.Sensor.SensorID].OnNewSensorValues;
                    }
                }
            }
        }

        /// <summary>
        /// This reuses the token source created for the plot timer; if that was cancelled, a new
        /// one is made and the plot timer restarted. The task is not awaited and runs until
        /// cancelled.
        /// </summary>
        private void StartLogTimer()
        {
            if (_cancellationtokensource == null || _cancellationtokensource.IsCancellationRequested)
            {
                _cancellationtokensource = new CancellationTokenSource();
                PlotTimerTask(_cancellationtokensource.Token);
            }
            // Both loops observe the same token, so cancelling it from Back or StopLogTimer also
            // ends the plot redraws.
            LogTimerTask(_cancellationtokensource.Token);
        }

        /// <summary>
        /// Cancels both loops and records whether the save succeeded. The backup file is deleted
        /// only on success and only if it exists. If no token source exists, nothing changes.
        /// </summary>
        private void StopLogTimer(bool ok)
        {
            if (_cancellationtokensource != null)
            {
                _cancellationtokensource.Cancel();

                _measurementdone = ok;
                if (_measurementdone && _logmeasurement != null && !string.IsNullOrEmpty(_logmeasurement.FileName) && FileHelper.FileExists(_logmeasurement.FileName))
                {
                    FileHelper.DeleteFile(_logmeasurement.FileName);
                }
            }
        }

        /// <summary>
        /// Redraws the plot every _plotinterval seconds until cancelled. The redraw runs under a
        /// lock on the Plot object, so it does not overlap other code that locks the same object.
        /// </summary>
        private async Task PlotTimerTask(CancellationToken cancellationtoken)
        {
            while (!cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(_plotinterval), cancellationtoken).ContinueWith(task => { });

                lock (_measurementplotmodel.Plot)
                {
                    if (!cancellationtoken.IsCancellationRequested && !_measurementdone)
                    {
                        // Base lines are refreshed on each tick only when the base calculation
                        // type is LinearRegressionMean.
                        if (Config.MeasurementBaseCalculationType == TQMeasurementCalculationTypes.LinearRegressionMean)
                        {
                            foreach (var basevalue in Measurement.MeasurementSetup.BaseValueList)
                            {
                                _measurementplotmodel.UpdateBaseValue(basevalue.Key, basevalue.Value);
                            }
                        }

                        _measurementplotmodel.Plot.InvalidatePlot(true);
                    }
                }

                // The plot becomes visible after the first wait and stays visible, so the setter's
                // notification fires only once.
                if (!_plotisvisible)
                {
                    PlotIsVisible = true;
                }
            }
        }

        /// <summary>
        /// Reuses the current token source unless it is missing or cancelled. The loop task is not
        /// awaited.
        /// </summary>
        private void StartPlotTimer()
        {
            if (_cancellationtokensource == null || _cancellationtokensource.IsCancellationRequested)
            {
                _cancellationtokensource = new CancellationTokenSource();
            }
            PlotTimerTask(_cancellationtokensource.Token);
        }
        #endregion Timer
        
        #region Shortcut
        /// <summary>
        /// Column shortcuts 1 to 3 toggle auto scale, fixed range and the results display. Other
        /// strings go to the base class. Non-string arguments are ignored without calling the base.
        /// </summary>
        internal override void OnShortcut(object args)
        {
            if (args is string shortcut)
            {
                if (shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1)
                {
                    AutoScale = !AutoScale;
                    return;
                }
                if (shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2)
                {
                    FixedRange = !FixedRange;
                    return;
                }
                if (shortcut == ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3)
                {
                    ShowResults = !ShowResults;
                    return;
                }
                base.OnShortcut(args);
            }
        }
        #endregion Shortcut

        #region Mediator
        /// <summary>
        /// Mediator handler. Only a string argument, taken as a sensor ID, changes the selection.
        /// </summary>
        private void SelectSensor(object args)
        {
            if (args is string sensorid)
            {
                MeasurementPlotModel.SelectSensor(sensorid);
            }
        }

        /// <summary>
        /// Mediator handler. The argument is ignored, which lets ViewAppeared call it with null.
        /// </summary>
        private void UpdatePlot(object args)
        {
            _measurementplotmodel.UpdatePlot();
        }
        #endregion Mediator

        #region Helper
        /// <summary>
        /// The Fendeza export starts without being awaited, and any exception from the preparation is
        /// ignored, so a failed export never blocks saving.
        /// </summary>
        private void OutputFendezaAutomatic()
        {
            // Runs only when automatic export is enabled. The folder is ensured first, and the
            // file name comes from the selected measurement, which StopRecording has just set to
            // the saved one.
            if (Config.FendezaAutomatic)
            {
                try
                {
                    FileHelper.EnsureFolderExists(Config.FendezaAutomaticPath);

                    string filename = FendezaTQMeasurementHelper.FendezaFilename(DataList.TQMeasurementsList.SelectedMeasurement);
                    filename = Path.Combine(Config.FendezaAutomaticPath, filename);
                    TQMeasurementAsyncHelper.OutputMeasurementAsync(DataList.TQMeasurementsList.SelectedMeasurement, filename, FileTypes.Csv);
                }
                catch
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Copies the saved setup fields back into Dialog and then sets FlagRestoreParam.
        /// </summary>
        private void RestoreParam()
        {
            Dialog.TracerInputAmount = Measurement.MeasurementSetup.TracerInputAmount;
            Dialog.TracerInjectionRate = Measurement.MeasurementSetup.TracerInjectionRate;
            Dialog.InputSite = Measurement.MeasurementSetup.InputSite;
            Dialog.DissolutionDistance = Measurement.MeasurementSetup.DissolutionDistance;
            Dialog.WaterLevel = Measurement.MeasurementSetup.WaterLevel;
            Dialog.Observer = Measurement.MeasurementSetup.Observer;
            Dialog.Comment = Measurement.MeasurementSetup.Comment;
            Dialog.FlagRestoreParam = true;
        }
        #endregion Helper
    }
}
