/*
 * Runs a step-by-step radar assessment. It gathers radar spectra, either live from a connected
 * device or from a saved file, and computes velocity results that combine one to five spectra,
 * which feed three plot models. FinalizeStepAsync and PerformStepAsync start communication jobs
 * (connect, load or send parameters, start or stop spectrum mode), and HandleCloseJob moves to the
 * next step on success or to a recovery step on error or cancel. During the Perform step, spectra
 * arrive through a mediator message and go through AddSpectrum, which recalculates the results,
 * until SpectrumNumber spectra exist. Two velocity parameter sets are built from the schema: a
 * working set written for the measurement and an original set written back afterwards, while
 * CheckClose offers to save results that were never saved or were changed.
 */
using Commander.Core.Base.Helpers.Error;
using MvvmCross;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Helpers.RadarAssessment.Constants;
using Commander.Core.Communication.Helpers.RadarAssessment.Results;
using Commander.Core.Communication.Helpers.RadarAssessment.Xml;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Communication.Models.Plots;
using Commander.Core.Connection;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Parameter.RadarUnits;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Spectrum;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;

namespace Commander.Core.Communication.Models
{
    /// <summary>
    /// Holds the whole assessment state for one wizard session; the mediator handler registered in
    /// the constructor is removed only in Dispose.
    /// </summary>
    public class RadarAssessmentObject : AssistantBaseObject
    {
        #region Fields
        /// <summary>
        /// Spectra keyed by arrival order. This class adds them only under the current count and
        /// only ever clears the whole dictionary, so its keys run 0 to n-1 and the count is the
        /// next key.
        /// </summary>
        private readonly Dictionary<int, SpectrumObject> _spectrumitems;
        /// <summary>
        /// Results keyed by how many spectra they combine, 1 to 5; key 1 is the base result whose
        /// per-spectrum active flags drive the other results and the spectrum plot.
        /// </summary>
        private readonly Dictionary<int, RadarAssessmentResultObject> _resultitems;
        /// <summary>
        /// Offset added to measurement IDs, taken from
        /// SchemaHelper.RadarMeasurementIndexCorrection; with a correction of 1 the level
        /// measurement is looked for under ID 3 instead of 2, and the same offset is passed to each
        /// result calculation.
        /// </summary>
        private int _indexcorrection;
        private Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes _unittypevelocity;
        private Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes _unittypelevel;
        private bool _levelactive;
        private readonly RadarAssessmentResultPlot _resultplotmodel;
        private readonly RadarAssessmentCurvesPlot _curvesplotmodel;
        private readonly SpectrumPlotModel _spectrumplotmodel;
        private DateTime _measurementtime;
        /// <summary>
        /// Fixed at construction: true only when the schema's device is a radar and a connection is
        /// possible; the LoadParameter step steps back when it is false.
        /// </summary>
        private readonly bool _performactive;
        private string _filename;
        private DateTime _informationtime;
        private RadarAssessmentDialogModes _dialogmode;
        private SchemaObject _schema;
        /// <summary>
        /// Working velocity parameters, written into the schema before the measurement and before
        /// saving; null until UpdateRadarParameter runs, which the MeasurementDuration setter and
        /// CalculateResults depend on.
        /// </summary>
        private RadarVelocityObject _radarvelocity;
        /// <summary>
        /// Velocity parameters read from the same schema state and left unchanged, so they can be
        /// written back after the measurement and right after saving.
        /// </summary>
        private RadarVelocityObject _radarvelocityoriginal;
        private RadarUnitsObject _radarunits;
        private bool _isprogress;
        /// <summary>
        /// Set when a spectrum's active state changes; the next PlotMode change then recalculates
        /// everything, and CalculateResults clears it again.
        /// </summary>
        private bool _calculate;
        private bool _modified;
        /// <summary>
        /// Cancels the once-per-second MeasurementTime ticker started on the Perform step.
        /// </summary>
        private CancellationTokenSource _measurementtimecancellationtokensource;
        private string _unitvelocity = "";
        private int _decimalsvelocity = 2;
        private string _unitlevel = "";
        private int _decimalslevel = 1;
        private RadarAssessmentPlotModes _plotmode = RadarAssessmentPlotModes.RadarAssessment;
        /// <summary>
        /// Duration of one spectrum as the velocity object reports it; CompleteDuration treats it
        /// as seconds and adds 10 per spectrum.
        /// </summary>
        private int _measurementduration = 20;
        /// <summary>
        /// Number of spectra to collect; NewSpectrum moves past the Perform step once SpectrumCount
        /// reaches it.
        /// </summary>
        private int _spectrumnumber = 20;
        private string _progressinfo = "";
        #endregion

        #region Internal Properties
        /// <summary>
        /// Returns the live dictionary, not a copy, so code in the assembly that uses it sees and
        /// changes the same spectra.
        /// </summary>
        internal Dictionary<int, SpectrumObject> SpectrumItems => _spectrumitems;
        #endregion

        #region Properties
        public Dictionary<int, RadarAssessmentResultObject> ResultItems => _resultitems;

        public Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes UnitTypeVelocity
        {
            get => _unittypevelocity;
            set
            {
                // Writes the unit string's backing field directly rather than through
                // UnitVelocity, so the pair stays in step without re-entering the other setter,
                // then notifies both properties.
                if (_unittypevelocity != value)
                {
                    _unittypevelocity = value;
                    _unitvelocity = UnitVelocityList.Instance.UnitOfType(_unittypevelocity);
                    RaisePropertyChanged(() => UnitTypeVelocity);
                    RaisePropertyChanged(() => UnitVelocity);
                }
            }
        }

        public string UnitVelocity
        {
            get => _unitvelocity;
            set
            {
                // Mirror of UnitTypeVelocity: the type is looked up from the unit string and both
                // properties are announced.
                if (_unitvelocity != value)
                {
                    _unitvelocity = value;
                    _unittypevelocity = UnitVelocityList.Instance.TypeFromUnit(_unitvelocity);
                    RaisePropertyChanged(() => UnitVelocity);
                    RaisePropertyChanged(() => UnitTypeVelocity);
                }
            }
        }

        public int DecimalsVelocity
        {
            get => _decimalsvelocity;
            set
            {
                if (_decimalsvelocity != value)
                {
                    _decimalsvelocity = value;
                    RaisePropertyChanged(() => DecimalsVelocity);
                }
            }
        }

        public Melvato.Core.Common.Helpers.Unit.Constants.UnitTypes UnitTypeLevel
        {
            get => _unittypelevel;
            set
            {
                // Same pairing as the velocity units, but resolved through UnitDistanceList.
                if (_unittypelevel != value)
                {
                    _unittypelevel = value;
                    _unitlevel = UnitDistanceList.Instance.UnitOfType(_unittypelevel);
                    RaisePropertyChanged(() => UnitTypeLevel);
                    RaisePropertyChanged(() => UnitLevel);
                }
            }
        }

        public string UnitLevel
        {
            get => _unitlevel;
            set
            {
                // Mirror of UnitTypeLevel, keeping the distance unit string and type in step.
                if (_unitlevel != value)
                {
                    _unitlevel = value;
                    _unittypelevel = UnitDistanceList.Instance.TypeFromUnit(_unitlevel);
                    RaisePropertyChanged(() => UnitLevel);
                    RaisePropertyChanged(() => UnitTypeLevel);
                }
            }
        }

        public int DecimalsLevel
        {
            get => _decimalslevel;
            set
            {
                if (_decimalslevel != value)
                {
                    _decimalslevel = value;
                    RaisePropertyChanged(() => DecimalsLevel);
                }
            }
        }

        public bool LevelActive
        {
            get => _levelactive;
            set
            {
                if (_levelactive != value)
                {
                    _levelactive = value;
                    RaisePropertyChanged(() => LevelActive);
                }
            }
        }

        public RadarAssessmentPlotModes PlotMode
        {
            get => _plotmode;
            set
            {
                if (_plotmode != value)
                {
                    _plotmode = value;
                    // When spectrum activity changed since the last calculation, switching the
                    // view recalculates all results and rebuilds all three plots, since each plot
                    // would still show the old active set; otherwise only the plot for the new
                    // mode is redrawn.
                    if (_calculate)
                    {
                        // Needs the working velocity parameters, because CalculateResults reads
                        // their ViewingDirection.
                        CalculateResults();
                        // every plot
                        UpdateResultPlot();
                        UpdateCurvesPlot();
                        UpdateSpectrumPlot();
                        // A recalculation after a change of active spectra counts as an unsaved
                        // change.
                        Modified = true;
                    }
                    else
                    {
                        switch (_plotmode)
                        {
                            case RadarAssessmentPlotModes.RadarAssessment:
                                ResultPlotModel.InvalidatePlot();
                                break;
                            case RadarAssessmentPlotModes.Curves:
                                CurvesPlotModel.InvalidatePlot();
                                break;
                            case RadarAssessmentPlotModes.Spectrum:
                                SpectrumPlotModel.InvalidatePlot();
                                break;
                        }
                    }

                    RaisePropertyChanged(() => PlotMode);
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        public RadarAssessmentResultPlot ResultPlotModel => _resultplotmodel;

        public RadarAssessmentCurvesPlot CurvesPlotModel => _curvesplotmodel;

        public SpectrumPlotModel SpectrumPlotModel => _spectrumplotmodel;

        public int MeasurementDuration
        {
            get => _measurementduration;
            set
            {
                if (_measurementduration != value)
                {
                    // The value goes through the velocity object first, and the backing field
                    // takes whatever it reports back, so any adjustment made there is what the
                    // view shows; this requires UpdateRadarParameter to have run.
                    _radarvelocity.MeasurementDuration = value;
                    _measurementduration = _radarvelocity.MeasurementDuration;
                    RaisePropertyChanged(() => MeasurementDuration);
                    RaisePropertyChanged(() => CompleteDuration);
                }
            }
        }

        public int SpectrumNumber
        {
            get => _spectrumnumber;
            set
            {
                if (_spectrumnumber != value)
                {
                    // CompleteDuration depends on this count, so it is announced as well.
                    _spectrumnumber = value;
                    RaisePropertyChanged(() => SpectrumNumber);
                    RaisePropertyChanged(() => CompleteDuration);
                }
            }
        }

        public int SpectrumCount => _spectrumitems.Count;

        public int CompleteDuration
        {
            get
            {
                // Each spectrum counts as its duration plus 10 seconds: 20 spectra of 20 s give 20
                // × 30 = 600 s, which is 10 minutes, while 7 spectra give 210 s, which is 3.5
                // minutes and rounds up to 4.
                var timespan = new TimeSpan(0, 0, _spectrumnumber * (_measurementduration + 10));
                return (int)Math.Ceiling(timespan.TotalMinutes);
            }
        }

        public DateTime MeasurementTime
        {
            get => _measurementtime;
            set
            {
                // There is no equality check, so every tick of MeasurementTimeTask raises a change
                // notification.
                _measurementtime = value;
                RaisePropertyChanged(() => MeasurementTime);
            }
        }

        public bool PerformActive => _performactive;

        public string FileName
        {
            get => _filename;
            set
            {
                if (_filename != value)
                {
                    _filename = value;
                    RaisePropertyChanged(() => FileName);
                }
            }
        }

        public DateTime InformationTime
        {
            get => _informationtime;
            set
            {
                if (_informationtime != value)
                {
                    _informationtime = value;
                    RaisePropertyChanged(() => InformationTime);
                }
            }
        }

        public RadarAssessmentDialogModes DialogMode
        {
            get => _dialogmode;
            set
            {
                if (_dialogmode != value)
                {
                    _dialogmode = value;
                    RaisePropertyChanged(() => DialogMode);
                }
            }
        }

        public SchemaObject Schema
        {
            get => _schema;
            set => _schema = value;
        }

        public RadarVelocityObject RadarVelocity => _radarvelocity;
        /// <summary>
        /// Whether a connection already existed when this object was created; captured once in the
        /// constructor.
        /// </summary>
        public bool InitialConnection { get; }
        public ConnectionObject Connection => ConnectionObject.Instance;

        public bool IsProgress
        {
            get => _isprogress;
            set
            {
                _isprogress = value;
                // Ending progress replaces the progress text with the current connection state;
                // starting progress leaves the text to the caller.
                if (!_isprogress)
                {
                    if (Connection.IsConnected)
                    {
                        ProgressInfo = LngMng.GetString("BaseConnected");
                    }
                    else
                    {
                        ProgressInfo = LngMng.GetString("BaseNotConnected");
                    }
                }
                RaisePropertyChanged(() => IsProgress);
            }
        }

        public string ProgressInfo
        {
            get => _progressinfo;
            set
            {
                if (_progressinfo != value)
                {
                    _progressinfo = value;
                    RaisePropertyChanged(() => ProgressInfo);
                }
            }
        }

        public bool Modified
        {
            get => _modified;
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }
        #endregion

        #region Constructors
        public RadarAssessmentObject(IMvxNavigationService navigationservice) : base(navigationservice)
        {
            // Starts from the globally selected schema; PerformStepAsync reads it again on the
            // Startup step.
            _schema = SchemaListObject.Instance.SelectedSchema;
            // Device used for this schema
            if (_schema.DeviceTypeID == 255)
            {
                // For device type ID 255 the schema info is filled from the selected station
                // device, and left as it is when there is none.
                var stationdevice = StationDeviceHelper.SelectedStationDevice();
                if (stationdevice != null)
                {
                    SchemaListHelper.UpdateSchemaInfo(_schema, stationdevice);
                }
            }

            _spectrumitems = new Dictionary<int, SpectrumObject>();
            _resultitems = new Dictionary<int, RadarAssessmentResultObject>();
            // The unit setters run before the plot models exist, which is fine because they only
            // touch unit fields and raise notifications.
            UnitTypeVelocity = Config.UnitTypeVelocity;
            DecimalsVelocity = UnitVelocityList.Instance.DecimalPlaces;
            UnitTypeLevel = Config.UnitTypeDistance;
            DecimalsLevel = UnitDistanceList.Instance.DecimalPlaces;
            _resultplotmodel = new RadarAssessmentResultPlot();
            _curvesplotmodel = new RadarAssessmentCurvesPlot();
            _spectrumplotmodel = new SpectrumPlotModel(_schema) { SimpleSelect = true };
            // Evaluated once here; a later change of connection possibility does not update it.
            _performactive = DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID) && ConnectionObject.Instance.IsPossible;
            // Goes through the setter so that ProgressInfo gets the initial connection text.
            IsProgress = false;
            InitialConnection = ConnectionObject.Instance.IsConnected;
            // From here on, every NEWSPECTRUM mediator message reaches NewSpectrum until Dispose
            // unregisters it with the same key and delegate.
            Mediator.Register(MediatorConstants.MEDIATOR_ASSISTANT_RADARASSESSMENT_NEWSPECTRUM, NewSpectrum);
        }
        #endregion

        #region Initialise and Terminate
        public override void Dispose()
        {
            Mediator.Unregister(MediatorConstants.MEDIATOR_ASSISTANT_RADARASSESSMENT_NEWSPECTRUM, NewSpectrum);
            base.Dispose();
        }
        #endregion

        #region Steps
        public override void InitializeSteps()
        {
            base.InitializeSteps();
            AddStep(AssistantSteps.RadarAssessmentStartup);
            AddStep(AssistantSteps.RadarAssessmentLoadParameter);
            RaisePropertyChanged(() => Steps);
        }

        public override async Task<bool> FinalizeStepAsync(bool isnext)
        {
            switch (Step)
            {
                case AssistantSteps.RadarAssessmentStartup:
                    // Collects every step after the first into an array and removes them, keeping
                    // only Steps[0]; with Steps holding Startup and LoadParameter, only
                    // LoadParameter is removed.
                    var removesteps = new AssistantSteps[Steps.Count - 1];
                    for (var i = 1; i < Steps.Count; i++)
                    {
                        removesteps[i - 1] = Steps[i];
                    }
                    RemoveSteps(removesteps);
                    // Rebuilds the rest of the flow for the chosen mode; any other mode leaves
                    // only the first step.
                    switch (DialogMode)
                    {
                        case RadarAssessmentDialogModes.Perform:
                            AddStep(AssistantSteps.RadarAssessmentLoadParameter);
                            AddStep(AssistantSteps.RadarAssessmentParameter);
                            AddStep(AssistantSteps.RadarAssessmentSettings);
                            AddStep(AssistantSteps.RadarAssessmentSendParameterAssessment);
                            AddStep(AssistantSteps.RadarAssessmentStartSpectrumMode);
                            AddStep(AssistantSteps.RadarAssessmentPerform);
                            AddStep(AssistantSteps.RadarAssessmentStopSpectrumMode);
                            AddStep(AssistantSteps.RadarAssessmentSendParameterOriginal);
                            AddStep(AssistantSteps.RadarAssessmentResult);
                            // Without a connection the connect job is started and false keeps the
                            // wizard on Startup while it runs.
                            if (!ConnectionObject.Instance.IsConnected)
                            {
                                RunJobConnect();
                                return false;
                            }
                            break;
                        // Open mode only shows results; a cancelled dialog, a cancelled save
                        // prompt or a failed load returns false and keeps the wizard on Startup.
                        case RadarAssessmentDialogModes.Open:
                            AddStep(AssistantSteps.RadarAssessmentResult);
                            if (!await LoadFile()) return false;
                            break;
                    }
                    break;
                case AssistantSteps.RadarAssessmentSettings:
                    // Leaving Settings pushes the chosen duration into the working velocity
                    // parameters before the next step writes them into the schema.
                    _radarvelocity.MeasurementDuration = MeasurementDuration;
                    break;
                case AssistantSteps.RadarAssessmentPerform:
                    // Leaving Perform in either direction ends the progress display and stops the
                    // MeasurementTime ticker.
                    IsProgress = false;
                    _measurementtimecancellationtokensource?.Cancel();
                    break;
                case AssistantSteps.RadarAssessmentResult:
                    // Resets the backing field only, so PlotMode reads RadarAssessment afterwards
                    // without raising a change or recalculating.
                    _plotmode = RadarAssessmentPlotModes.RadarAssessment;
                    break;
            }
            return await base.FinalizeStepAsync(isnext);
        }

        public override async Task PerformStepAsync(bool isnext)
        {
            switch (Step)
            {
                case AssistantSteps.RadarAssessmentStartup:
                    // Startup reads the selected schema again before the dialog mode is chosen.
                    _schema = SchemaListObject.Instance.SelectedSchema;
                    break;
                case AssistantSteps.RadarAssessmentLoadParameter:
                    // Forward only. An unmodified schema that came from the device is already
                    // current, so the step is skipped; otherwise parameters are loaded from the
                    // device. Without radar measurement, or when arriving backwards, the step is
                    // passed over backwards.
                    if (isnext)
                    {
                        if (_performactive)
                        {
                            if (Schema.Source == Commander.Core.Schema.Helper.Schema.Constants.SchemaSource.Device && !Schema.Modified)
                            {
                                // Returns at once so that base.PerformStepAsync is not run for a
                                // step that has already been left.
                                await StepNextAsync();
                                return;
                            }

                            RunJobLoadParameter(Schema);
                        }
                        else
                        {
                            await StepBackAsync();
                            return;
                        }
                    }
                    else
                    {
                        await StepBackAsync();
                        return;
                    }
                    break;
                case AssistantSteps.RadarAssessmentParameter:
                    if (isnext)
                    {
                        // Entering Parameter forward starts a fresh assessment: all spectra,
                        // measurement data and results are dropped.
                        Schema.SpectrumList.Clear();
                        Schema.SpectrumList.PlotModel.Clear();
                        Schema.MeasurementList.ClearData();
                        _spectrumitems.Clear();
                        _resultitems.Clear();
                        // Order matters: UpdateUnits reads the _radarunits that
                        // UpdateRadarParameter builds, and because the spectra were just cleared
                        // it always ends with LevelActive false.
                        UpdateRadarParameter();
                        UpdateUnits();
                        UpdateSpectrumPlot();
                        UpdateCurvesPlot();

                        // The possible flow direction of the working set starts from its default
                        // in every new assessment; the original set keeps the value read from the
                        // schema.
                        _radarvelocity.PossibleFlowDirection = default(RadarVelocityParameterPossibleFlowDirection);
                    }
                    break;
                case AssistantSteps.RadarAssessmentSendParameterAssessment:
                    if (isnext)
                    {
                        // Writes the working parameters into the schema; the send job runs only
                        // when that left the schema modified, otherwise the step is skipped.
                        _radarvelocity.UpdateSchema(Schema);
                        if (Schema.Modified)
                        {
                            RunJobSendParameter(Schema);
                        }
                        else
                        {
                            await StepNextAsync();
                            return;
                        }
                    }
                    break;
                case AssistantSteps.RadarAssessmentSendParameterOriginal:
                    if (isnext)
                    {
                        // Writes the original parameters back and sends them the same way, which
                        // restores the device settings after the measurement; it is skipped when
                        // the schema is not modified.
                        _radarvelocityoriginal.UpdateSchema(Schema);
                        if (Schema.Modified)
                        {
                            RunJobSendParameter(Schema);
                        }
                        else
                        {
                            await StepNextAsync();
                            return;
                        }
                    }
                    break;
                case AssistantSteps.RadarAssessmentStartSpectrumMode:
                    // Runs in both directions, so stepping back onto this step starts spectrum
                    // mode again.
                    RunJobStartSpectrumMode(Schema);
                    break;
                case AssistantSteps.RadarAssessmentStopSpectrumMode:
                    // Also runs in both directions; RunJobStopSpectrumMode starts nothing unless
                    // spectrum mode is active.
                    RunJobStopSpectrumMode(Schema);
                    break;
                case AssistantSteps.RadarAssessmentPerform:
                    IsProgress = true;
                    ProgressInfo = LngMng.GetString("ProgressWaitingForSpectrum");
                    // Clearing FileName makes results from this run count as never saved in
                    // CheckClose.
                    FileName = null;
                    InformationTime = DateTime.Now;
                    // MeasurementTime starts at midnight of today and gains one second per tick,
                    // so its time part shows the elapsed time: after 90 ticks it reads 00:01:30.
                    MeasurementTime = InformationTime.Date;
                    _measurementtimecancellationtokensource = new CancellationTokenSource();
                    // The ticker runs as a separate task that is not awaited; its token is
                    // cancelled when Perform is finalized.
                    Task.Factory.StartNew(() => MeasurementTimeTask(_measurementtimecancellationtokensource.Token));
                    break;
                case AssistantSteps.RadarAssessmentResult:
                    // Result rebuilds both the result plot and the curves plot from the current
                    // results.
                    UpdateResultPlot();
                    UpdateCurvesPlot();
                    break;
            }

            await base.PerformStepAsync(isnext);
        }

        public async Task StepHome()
        {
            // Returns to Startup only when CheckClose allows leaving, which may first save or
            // discard the results.
            if (await CheckClose()) await SetStepAsync(AssistantSteps.RadarAssessmentStartup);
        }
        #endregion

        #region Jobs
        internal override void HandleCloseJob(object sender, EventArgs e)
        {
            // The helper decides from the communication object whether there is an error to show;
            // progress ends in either case.
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            IsProgress = false;
            if (CommunicationObject.Infos.HasFlag(CommunicationInfos.Error) || CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel))
            {
                CommunicationObject.Dispose();
                CommunicationObjectRunning = false;
                // A failed parameter send or spectrum start returns to Settings. A failed stop
                // still goes on to restoring the original parameters. A failed restore leads to
                // Result when spectra exist, or back to Startup when none were collected.
                switch (Step)
                {
                    case AssistantSteps.RadarAssessmentSendParameterAssessment:
                    case AssistantSteps.RadarAssessmentStartSpectrumMode:
                        SetStepAsync(AssistantSteps.RadarAssessmentSettings);
                        break;
                    case AssistantSteps.RadarAssessmentStopSpectrumMode:
                        SetStepAsync(AssistantSteps.RadarAssessmentSendParameterOriginal);
                        break;
                    case AssistantSteps.RadarAssessmentSendParameterOriginal:
                        if (_spectrumitems.Count < 1)
                        {
                            SetStepAsync(AssistantSteps.RadarAssessmentStartup);
                        }
                        else
                        {
                            SetStepAsync(AssistantSteps.RadarAssessmentResult);
                        }
                        break;
                    // On any other step the wizard goes back by one step.
                    default:
                        StepBackAsync();
                        break;
                }
            }
            else
            {
                CommunicationObject.Dispose();
                CommunicationObjectRunning = false;
                // Success moves on, except after restoring the original parameters with no spectra
                // collected: there is nothing to show, so the wizard restarts at Startup.
                if (Step == AssistantSteps.RadarAssessmentSendParameterOriginal && _spectrumitems.Count < 1)
                {
                    SetStepAsync(AssistantSteps.RadarAssessmentStartup);
                }
                else
                {
                    StepNextAsync();
                }
            }
        }

        private void RunJobConnect()
        {
            // Each RunJob method follows one order: show the progress text, create the
            // communication object, call StartJob, set the job and any command or schema, then
            // call Start.
            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobConnect");
            CommunicationObject = new CommunicationConnectObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.Connect;
            CommunicationObject.Start();
        }

        public async Task<bool> Disconnect()
        {
            // Returns true when there was no connection; otherwise it returns the result of
            // ConnectionObject's Disconnect, and the finally block clears progress even if that
            // call throws.
            if (ConnectionObject.Instance.IsConnected)
            {
                IsProgress = true;
                ProgressInfo = LngMng.GetString("CommunicationJobDisconnect");
                try
                {
                    return await ConnectionObject.Instance.Disconnect();
                }
                finally
                {
                    IsProgress = false;
                }
            }
            return true;
        }

        private void RunJobLoadParameter(SchemaObject schema)
        {
            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobLoadParamDevice");
            CommunicationObject = new CommunicationSchemaObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.LoadParamDevice;
            ((CommunicationSchemaObject)CommunicationObject).Schema = schema;
            CommunicationObject.Start();
        }

        private void RunJobSendParameter(SchemaObject schema)
        {
            IsProgress = true;
            ProgressInfo = LngMng.GetString("CommunicationJobSendParamDevice");
            CommunicationObject = new CommunicationSchemaObject();
            StartJob();
            // Uses the send-modified job, matching the Schema.Modified checks made before each
            // call.
            CommunicationObject.Job = CommunicationJobs.SendParamDeviceModified;
            ((CommunicationSchemaObject)CommunicationObject).Schema = schema;
            CommunicationObject.Start();
        }

        private void RunJobStartSpectrumMode(SchemaObject schema)
        {
            // Needs a main menu on the schema. The path of the menu item found for command 32 in
            // the selected schema's main menu becomes the job command, and without such an item no
            // job is started.
            if (schema?.MainMenu != null)
            {
                var menuitem = SchemaHelper.ItemOfCommand(SchemaListObject.Instance.SelectedSchema.MainMenu, 32);
                if (menuitem != null)
                {
                    IsProgress = true;
                    ProgressInfo = LngMng.GetString("CommunicationJobStartSpectrumMode");
                    CommunicationObject = new CommunicationSchemaObject();
                    StartJob();
                    CommunicationObject.Job = CommunicationJobs.StartSpectrumMode;
                    CommunicationObject.Command = menuitem.Path;
                    ((CommunicationSchemaObject)CommunicationObject).Schema = schema;
                    CommunicationObject.Start();
                }
            }
        }

        private void RunJobStopSpectrumMode(SchemaObject schema)
        {
            // Sends the stop command only when connected, with no job running and with spectrum
            // mode actually active; otherwise nothing is started.
            if (ConnectionObject.Instance.IsConnected && !ConnectionObject.Instance.IsJobRunning && ConnectionObject.Instance.ConnectionFlags.HasFlag(Commander.Core.Connection.Helper.Constants.ConnectionFlags.SpectrumMode))
            {
                IsProgress = true;
                ProgressInfo = LngMng.GetString("CommunicationJobStopSpectrumMode");
                CommunicationObject = new CommunicationSchemaObject();
                StartJob();
                CommunicationObject.Job = CommunicationJobs.StopSpectrumMode;
                CommunicationObject.Command = "_ts";
                ((CommunicationSchemaObject)CommunicationObject).Schema = schema;
                CommunicationObject.Start();
            }
        }

        public async Task CancelJob()
        {
            // During Perform, cancel means "finish collecting": stepping on finalizes Perform and
            // continues with stopping spectrum mode. On other steps the running job, if there is
            // one, gets a manual cancel.
            if (Step == AssistantSteps.RadarAssessmentPerform)
            {
                await StepNextAsync();
            }
            else
            {
                CommunicationObject?.ManualCancel();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Check if RadarAssesment should be saved due to modifications
        /// </summary>
        /// <returns>OK to Close</returns>
        public async Task<bool> CheckClose()
        {
            string message = null;
            // Results that were never saved prompt first, otherwise a modification prompts; after
            // a fresh measurement ResultItems has entries and FileName is null, so the new-save
            // message is used.
            if (ResultItems.Count > 0 && string.IsNullOrEmpty(_filename))
            {
                message = LngMng.GetString("MsgRadarAssessmentNewSave");
            }
            else if (_modified)
            {
                message = LngMng.GetString("MsgRadarAssessmentModifiedSave");
            }

            if (!string.IsNullOrEmpty(message))
            {
                switch (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmThreeButtonsAsync(message, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"), LngMng.GetString("ButtonCancel")))
                {
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.Yes:
                        if (!SaveFile())
                        {
                            return false;
                        }
                        break;
                    case Melvato.Core.Common.Helpers.UserInteraction.ConfirmThreeButtonsResponse.No:
                        Modified = false;
                        break;
                    default:
                        return false;
                }
            }

            // With nothing to save, closing is allowed.
            return true;
        }

        /// <summary>
        /// Calculate results of RadarAssessmentResultModel
        /// </summary>
        private void CalculateResults()
        {
            // Result 1 is created or refreshed on every call with the current units, duration and
            // viewing direction.
            if (!_resultitems.ContainsKey(1))
            {
                _resultitems.Add(1, new RadarAssessmentResultObject(_unittypevelocity)
                {
                    SpectraCount = 1,
                    MeasurementDuration = _measurementduration,
                    ViewingDirection = _radarvelocity.ViewingDirection
                });
                // The constructor call here takes only the velocity unit type, so the level unit
                // type is set afterwards.
                _resultitems[1].UnitTypeLevel = _unittypelevel;
            }
            else
            {
                _resultitems[1].UnitTypeVelocity = _unittypevelocity;
                _resultitems[1].UnitTypeLevel = _unittypelevel;
                _resultitems[1].SpectraCount = 1;
                _resultitems[1].MeasurementDuration = _measurementduration;
                _resultitems[1].ViewingDirection = _radarvelocity.ViewingDirection;
            }

            // Results 2 to 5 are created together, only when key 2 is missing, with durations as
            // multiples of the current one: 20 gives 40, 60, 80 and 100. Later calls leave their
            // settings as they are.
            if (!_resultitems.ContainsKey(2))
            {
                _resultitems.Add(2, new RadarAssessmentResultObject(_unittypevelocity)
                {
                    SpectraCount = 2,
                    MeasurementDuration = _measurementduration * 2,
                    ViewingDirection = _radarvelocity.ViewingDirection
                });
                _resultitems.Add(3, new RadarAssessmentResultObject(_unittypevelocity)
                {
                    SpectraCount = 3,
                    MeasurementDuration = _measurementduration * 3,
                    ViewingDirection = _radarvelocity.ViewingDirection
                });
                _resultitems.Add(4, new RadarAssessmentResultObject(_unittypevelocity)
                {
                    SpectraCount = 4,
                    MeasurementDuration = _measurementduration * 4,
                    ViewingDirection = _radarvelocity.ViewingDirection
                });
                _resultitems.Add(5, new RadarAssessmentResultObject(_unittypevelocity)
                {
                    SpectraCount = 5,
                    MeasurementDuration = _measurementduration * 5,
                    ViewingDirection = _radarvelocity.ViewingDirection
                });
            }

            // Sort spectra and get all spectrumpoints
            var fullpoints = FullSpectrumPoints();

            // Calculate velocities
            var baseisactive = ActiveSpectrumList(_resultitems[1]);
            // The active map starts from result 1's flags before calculation. Once result 1 is
            // calculated the map is rebuilt, so results processed after it use the active states
            // result 1 now has.
            foreach (var resultitem in ResultItems)
            {
                resultitem.Value.Calculate(this, fullpoints, baseisactive, _indexcorrection);
                resultitem.Value.RaiseAllPropertiesChanged();
                if (resultitem.Key == 1)
                {
                    baseisactive = ActiveSpectrumList(_resultitems[1]);
                }
            }

            // Clearing the flag keeps the next PlotMode change from recalculating again.
            _calculate = false;
        }

        /// <summary>
        /// Get list of all spectrampoints
        /// </summary>
        /// <returns></returns>
        private List<int> FullSpectrumPoints()
        {
            // Merges the X positions of all spectra into one sorted list meant to hold one X per
            // point. numberpoints is the point count of the longest spectrum, and itemcount
            // records how often each X occurs across all spectra.
            var numberpoints = 0;
            var sorteditems = new List<int>();
            var itemcount = new SortedDictionary<int, int>();
            // count points of all spectra
            foreach (var spectrumitem in _spectrumitems)
            {
                numberpoints = Math.Max(numberpoints, spectrumitem.Value.SpectrumPoints.Count);
                foreach (var spectrumpoint in spectrumitem.Value.SpectrumPoints)
                {
                    if (!itemcount.ContainsKey(spectrumpoint.X))
                    {
                        sorteditems.Add(spectrumpoint.X);
                        itemcount.Add(spectrumpoint.X, 1);
                    }
                    else
                    {
                        itemcount[spectrumpoint.X]++;
                    }
                }
            }

            // When all spectra share one X grid the distinct count already matches: three spectra
            // with X 10, 12 and 14 give 3 distinct values for 3 points. With no spectra both
            // counts are 0, so an empty list is returned here, before itemcount.Last() below could
            // meet an empty map.
            if (sorteditems.Count == numberpoints)
            {
                sorteditems.Sort();
                return sorteditems;
            }

            // try 1
            var deltapoints = _spectrumitems.Count;
            // Try 1 keeps the X values found in every spectrum or in more than half of them, using
            // integer division. With 4 spectra, an X seen 3 times is kept (3 > 2) and one seen
            // twice is dropped; with a single spectrum the threshold is 0 and every X passes.
            sorteditems = new List<int>();
            foreach (var key in itemcount)
            {
                if (key.Value == deltapoints || key.Value > deltapoints / 2)
                {
                    sorteditems.Add(key.Key);
                }
            }
            if (sorteditems.Count == numberpoints)
            {
                sorteditems.Sort();
                return sorteditems;
            }

            // try 2
            var differencelist = new List<int>();
            // Try 2 first removes stray X values far beyond the rest. It scans in ascending order,
            // and a gap that exceeds every earlier gap and is over 60, leading to an X seen only
            // once, marks that X. Gaps up to 60 raise the largest-gap mark, larger ones never do:
            // 100, 102, 104 and a single 300 give gaps 2, 2 and 196, so 300 is dropped.
            var lastkey = 0;
            var lastdifference = 0;
            foreach (var key in itemcount)
            {
                // A previous X of 0 counts as having no previous X, so gaps measured from 0 are
                // not checked.
                if (lastkey > 0)
                {
                    var difference = key.Key - lastkey;
                    if (difference > lastdifference)
                    {
                        if (difference > 60)
                        {
                            if (key.Value == 1)
                            {
                                differencelist.Add(key.Key);
                            }
                        }
                        else
                        {
                            lastdifference = difference;
                        }
                    }
                }
                // lastkey moves on even past a marked X, so the next gap is measured from it.
                lastkey = key.Key;
            }
            if (differencelist.Count > 0)
            {
                foreach (var key in differencelist)
                {
                    itemcount.Remove(key);
                }
            }

            sorteditems = new List<int>();
            var partlist = new SortedDictionary<int, int>();
            // Walks every integer from 0 to one past the last X and groups consecutive X values
            // into runs; each missing integer closes the current run and hands it to AddList.
            // Going one past the last X makes sure the final run is closed, and X values below 0
            // are never visited.
            for (var i = 0; i < itemcount.Last().Key + 2; i++)
            {
                if (itemcount.ContainsKey(i))
                {
                    partlist.Add(i, itemcount[i]);
                }
                else
                {
                    if (partlist.Count > 0)
                    {
                        var add = true;
                        var addlist = AddList(partlist);
                        if (sorteditems.Count == numberpoints)
                        {
                            // Once the list already holds numberpoints values, a final run made of
                            // a single X is dropped if the X two below it is already taken: with a
                            // full list containing 148, a last lone 150 is not added.
                            if (i == itemcount.Last().Key + 1 && partlist.Count == 1 && sorteditems.Contains(addlist.First() - 2))
                            {
                                add = false;
                            }
                        }

                        if (add)
                        {
                            sorteditems.AddRange(addlist);
                        }

                        partlist.Clear();
                    }
                }
            }

            // AddList may return its picks out of order, hence the final sort.
            sorteditems.Sort();
            return sorteditems;
        }

        private List<int> AddList(SortedDictionary<int, int> partlist)
        {
            // Picks representative X values from one run of consecutive X values: a single X is
            // kept; of two, the one seen more often wins, with ties going to the lower X; longer
            // runs are thinned around their peaks.
            var addlist = new List<int>();
            if (partlist.Count == 1)
            {
                addlist.Add(partlist.First().Key);
            }
            else if (partlist.Count == 2)
            {
                if (partlist.First().Value >= partlist.Last().Value)
                {
                    addlist.Add(partlist.First().Key);
                }
                else
                {
                    addlist.Add(partlist.Last().Key);
                }
            }
            else if (partlist.Count > 0)
            {
                // Works on a copy, because picked entries and their neighbours get zeroed.
                var list = new SortedDictionary<int, int>();
                foreach (var pl in partlist)
                {
                    list.Add(pl.Key, pl.Value);
                }

                var maxindex = 0;
                var max = 0;
                var maxvalue = 0;
                var maxkey = 0;
                // Each pass takes the entry with the highest count (the lowest X on ties) and
                // zeroes it and its direct neighbours, until no count above 1 remains; maxkey
                // keeps the X with the highest count of all. Example: 100:3, 101:1, 102:1, 103:4,
                // 104:1 picks 103, zeroing 102 to 104, then 100, zeroing 101, which yields 103 and
                // 100.
                do
                {
                    max = 0;
                    for (var i = 0; i < list.Values.Count; i++)
                    {
                        if (list.ElementAt(i).Value > max)
                        {
                            max = list.ElementAt(i).Value;
                            maxindex = i;
                            if (list.ElementAt(i).Value > maxvalue)
                            {
                                maxvalue = list.ElementAt(i).Value;
                                maxkey = list.ElementAt(i).Key;
                            }
                        }
                    }

                    if (max > 1)
                    {
                        addlist.Add(list.ElementAt(maxindex).Key);
                        list[list.ElementAt(maxindex).Key] = 0;
                        // Neighbours by position within a run of consecutive X values are the X
                        // one above and the X one below.
                        if (maxindex < list.Count - 1)
                        {
                            list[list.ElementAt(maxindex + 1).Key] = 0;
                        }

                        if (maxindex > 0)
                        {
                            list[list.ElementAt(maxindex - 1).Key] = 0;
                        }
                    }
                } while (list.Count > 0 && max > 1);
                // If the last pass stopped at a count of exactly 1, the leftover nonzero entries
                // are split at zeroed entries into sub-runs, and AddSingleList thins each one
                // relative to maxkey. Example: 100:2, 101:1, 102:1, 103:1, 104:1 picks 100, zeroes
                // 101, and passes 102 to 104 on, which yields 104 and 102.
                if (max > 0)
                {
                    var partlist2 = new SortedDictionary<int, int>();
                    foreach (var pl in list)
                    {
                        if (pl.Value == 0)
                        {
                            if (partlist2.Count > 0)
                            {
                                addlist.AddRange(AddSingleList(partlist2, maxkey));
                                partlist2.Clear();
                            }
                        }
                        else
                        {
                            partlist2.Add(pl.Key, pl.Value);
                        }
                    }

                    if (partlist2.Count > 0)
                    {
                        addlist.AddRange(AddSingleList(partlist2, maxkey));
                    }
                }
            }

            return addlist;
        }

        /// <summary>
        /// Thins a run of X values that were each seen once; max is the X of the highest count in
        /// the enclosing run, not a count.
        /// </summary>
        private List<int> AddSingleList(SortedDictionary<int, int> partlist, int max)
        {
            var addlist = new List<int>();
            if (partlist.Count == 1)
            {
                addlist.Add(partlist.First().Key);
            }
            else if (partlist.Count == 2)
            {
                // Of two, the one farther from max is kept: the lower one when the run lies below
                // max, otherwise the higher one.
                if (partlist.First().Key < max)
                {
                    addlist.Add(partlist.First().Key);
                }
                else
                {
                    addlist.Add(partlist.Last().Key);
                }
            }
            else
            {
                // For three or more, every second X is taken, starting from the end farther from
                // max. The step counter is set to -2 on a pick and raised by 1 on each entry, so a
                // pick lands on every second entry: 102, 103, 104 above max yields 104 and 102.
                var step = 0;
                if (partlist.First().Key < max)
                {
                    for (var i = 0; i < partlist.Count; i++)
                    {
                        if (step == 0)
                        {
                            addlist.Add(partlist.ElementAt(i).Key);
                            step = -2;
                        }

                        step++;
                    }
                }
                else
                {
                    for (var i = partlist.Count - 1; i >= 0; i--)
                    {
                        if (step == 0)
                        {
                            addlist.Add(partlist.ElementAt(i).Key);
                            step = -2;
                        }

                        step++;
                    }
                }
            }

            return addlist;
        }

        private Dictionary<int, bool> ActiveSpectrumList(RadarAssessmentResultObject baseresult)
        {
            // Copies each spectrum index's Active flag into a new map, so later changes to the
            // result do not alter the map handed to Calculate.
            var spectrumlistactive = new Dictionary<int, bool>();
            foreach (var spectrum in baseresult.SpectrumItems)
            {
                spectrumlistactive.Add(spectrum.Key, spectrum.Value.Active);
            }
            return spectrumlistactive;
        }

        /// <summary>
        /// Loads RadarAssessment from file
        /// </summary>
        public async Task<bool> LoadFile()
        {
            // Returns true only when closing is allowed, a file was chosen and the load returned
            // 0.
            var result = false;
            if (await CheckClose())
            {
                var filedialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
                filedialogs.Clear();
                filedialogs.Title(LngMng.GetString("DlgTitleOpenFile"));
                filedialogs.DefaultExtension(".xmlb");
                filedialogs.AddFilter(LngMng.GetString("DlgFileFilterXmlRadarAssessment") + " (*.xmlb)", "*.xmlb");
                filedialogs.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
                filedialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
                // The dialog starts at the current file when it still exists, otherwise at the
                // configured spectrum directory.
                var initialpath = Config.SpectrumDirectory;
                if (!string.IsNullOrEmpty(FileName) && FileHelper.FileExists(FileName))
                {
                    initialpath = FileName;
                }

                var filename = filedialogs.OpenFile(initialpath);
                if (!string.IsNullOrEmpty(filename) && LoadFile(filename) == 0)
                {
                    // Rebuilds the parameter objects from the schema the file was loaded into. The
                    // file's duration sits in _measurementduration only while units and results
                    // are computed, and the user's setting is then restored without a
                    // notification: with a setting of 30 and a file of 20, results use 20 to 100
                    // while MeasurementDuration still reads 30.
                    UpdateRadarParameter();
                    var mduration = _measurementduration;
                    _measurementduration = _radarvelocity.MeasurementDuration;
                    // UpdateUnits runs before CalculateResults because the results take the
                    // velocity and level unit types it sets.
                    UpdateUnits();
                    CalculateResults();
                    // Cleared after the calculation so that a freshly loaded file does not count
                    // as unsaved.
                    Modified = false;
                    // The spectrum plot is rebuilt after the results because it shows only the
                    // spectra active in result 1.
                    UpdateSpectrumPlot();
                    _measurementduration = mduration;
                    result = true;
                }
            }

            return result;
        }

        private int LoadFile(string filename)
        {
            var userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            // Any extension other than .xml or .xmlb, compared case-insensitively, keeps the
            // unknown-format code and shows that alert.
            var returncode = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            // File extension
            var fileextension = Path.GetExtension(filename);
            if (fileextension.ToUpper() == ".xmlb".ToUpper() ||
                fileextension.ToUpper() == ".xml".ToUpper())
            {
                // The first pass fills this object and the schema from the file; the spectra are
                // then read from the same file by the schema's spectrum list.
                returncode = XmlRadarAssessmentLoad.LoadRadarAssessmentXmlFile(filename, this);
                if (returncode == 0)
                {
                    Schema.MeasurementList.UpdateItems(Schema);
                    returncode = Schema.SpectrumList.LoadFile(filename);
                    // The spectrum list shows its own message when its load fails.
                    if (returncode != 0)
                    {
                        return returncode;
                    }
                }

                if (returncode == 0)
                {
                    // Spectra are copied in list order under keys 0 to n-1, and result 1 is
                    // rebuilt with one entry per spectrum index; results 2 to 5 come from the
                    // CalculateResults call that LoadFile() makes afterwards.
                    _spectrumitems.Clear();
                    foreach (var spectrumitem in Schema.SpectrumList.SpectrumItems)
                    {
                        _spectrumitems.Add(_spectrumitems.Count, spectrumitem);
                    }

                    _resultitems.Clear();
                    _resultitems.Add(1, new RadarAssessmentResultObject(_unittypevelocity)
                    {
                        SpectraCount = 1
                    });
                    foreach (var spectrumitem in _spectrumitems)
                    {
                        _resultitems[1].SpectrumItems.Add(spectrumitem.Key, new Helpers.RadarAssessment.Spectrum.RadarAssessmentSpectrumObject
                        {
                            Index = spectrumitem.Key
                        });
                    }

                    // The activity pass reads the same file again and runs only after result 1 has
                    // its spectrum entries.
                    XmlRadarAssessmentLoad.LoadRadarAssessmentXmlActivity(filename, this);
                }
            }

            switch (returncode)
            {
                case ErrorConstants.ERR_SCHEMA_SCHEMAFILE_NOT_FOUND:
                    userinteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_SCHEMA_SCHEMAFILE_UNKNOWN_FORMAT:
                    userinteraction.Alert(LngMng.GetString("MsgSchemaErrorSchemaFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                // On success the file becomes the current file and its folder the default spectrum
                // directory.
                case 0:
                    FileName = filename;
                    ConfigObject.Instance.SpectrumDirectory = Path.GetDirectoryName(filename);
                    break;
                case ErrorConstants.ERR_FILE_OPEN:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_NOT_FOUND:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                // Codes without a message of their own get the generic open error.
                default:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorOpen"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return returncode;
        }

        public async Task OpenFile()
        {
            // Refreshes the result and curves plots, which LoadFile() does not rebuild; they are
            // refreshed even when loading was cancelled.
            await LoadFile();
            UpdateResultPlot();
            UpdateCurvesPlot();
        }

        /// <summary>
        /// Saves RadarAssessment to file
        /// </summary>
        public bool SaveFile()
        {
            var filedialogs = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedialogs.Clear();
            filedialogs.Title(LngMng.GetString("DlgTitleSaveFile"));
            filedialogs.DefaultExtension(".xmlb");
            filedialogs.AddFilter(LngMng.GetString("DlgFileFilterXmlRadarAssessment") + " (*.xmlb)", "*.xmlb");
            filedialogs.AddFilter(LngMng.GetString("DlgFileFilterXml") + " (*.xml)", "*.xml");
            filedialogs.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            var initialpath = Config.SpectrumDirectory;
            if (!string.IsNullOrEmpty(FileName) && FileHelper.FileExists(FileName))
            {
                initialpath = FileName;
            }

            // Returns true only when a path was chosen and saving returned 0; a cancelled dialog
            // gives false.
            var filename = filedialogs.SaveFile(initialpath);
            if (!string.IsNullOrEmpty(filename) && SaveFile(filename) == 0)
            {
                return true;
            }

            return false;
        }

        private int SaveFile(string filename)
        {
            var userinteraction = Mvx.IoCProvider.Resolve<IUserInteraction>();
            var returncode = ErrorConstants.ERR_FILE_UNKNOWN_FORMAT;
            // File extension
            var fileextension = Path.GetExtension(filename);
            if (fileextension.ToUpper() == ".xmlb".ToUpper() ||
                fileextension.ToUpper() == ".xml".ToUpper())
            {
                // The working parameters are written into the schema just for the save so the file
                // holds the assessment settings, and the original parameters are written back
                // right after.
                _radarvelocity.UpdateSchema(Schema);
                returncode = XmlRadarAssessmentSave.SaveRadarAssessmentXmlFile(filename, this);
                _radarvelocityoriginal.UpdateSchema(Schema);
            }

            switch (returncode)
            {
                case ErrorConstants.ERR_FILE_INVALID_FILENAME:
                    userinteraction.Alert(string.Format(LngMng.GetString("MsgFileErrorInvalidFileNameWithName"), Path.GetFileName(filename)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_CREATE:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorCreate"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                case ErrorConstants.ERR_FILE_UNKNOWN_FORMAT:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorUnknownFormat"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
                // Success makes the path the current file, remembers its folder and clears
                // Modified.
                case 0:
                    FileName = filename;
                    ConfigObject.Instance.SpectrumDirectory = Path.GetDirectoryName(filename);
                    Modified = false;
                    break;
                default:
                    userinteraction.Alert(LngMng.GetString("MsgFileErrorSave"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                    break;
            }

            return returncode;
        }

        private async void NewSpectrum(object args)
        {
            // Mediator payloads that are not a SpectrumObject are ignored. Reaching SpectrumNumber
            // moves the wizard on: with 20 requested, the 20th spectrum triggers StepNextAsync.
            if (args is SpectrumObject spectrum)
            {
                AddSpectrum(spectrum);
                if (SpectrumCount >= SpectrumNumber)
                {
                    await StepNextAsync();
                }
            }
        }

        public void AddSpectrum(SpectrumObject spectrum)
        {
            // The current count becomes the new key, so keys stay 0 to n-1 without gaps.
            _spectrumitems.Add(_spectrumitems.Count, spectrum);
            RaisePropertyChanged(() => SpectrumCount);
            // Every new spectrum recalculates all results at once, so the curves plot follows the
            // measurement as it runs.
            CalculateResults();
            if (ResultItems.Count > 0)
            {
                CurvesPlotModel.UpdateValues(ResultItems[1]);
            }
            else
            {
                CurvesPlotModel.UpdateValues(null);
            }

            // The new spectrum goes into the spectrum plot under the same key and is selected
            // there.
            var index = _spectrumitems.Count - 1;
            _spectrumplotmodel.AddSpectrum(index, spectrum);
            _spectrumplotmodel.SelectedIndex = index;
            _spectrumplotmodel.InvalidatePlot();
            _spectrumplotmodel.InvalidatePlotSeries();

            Modified = true;
        }

        private void UpdateResultPlot()
        {
            // The result plot needs more than one result and is cleared to empty otherwise; result
            // 1 supplies the velocities.
            if (ResultItems.Count > 1)
            {
                ResultPlotModel.Clear(this);
                ResultPlotModel.UpdateValues(ResultItems);
                ResultPlotModel.UpdateVelocities(ResultItems[1]);
            }
            else
            {
                ResultPlotModel.Clear(this);
                ResultPlotModel.UpdateValues(null);
                ResultPlotModel.UpdateVelocities(null);
            }
        }

        private void UpdateCurvesPlot()
        {
            // The curves plot shows only result 1 but uses the same more-than-one condition.
            if (ResultItems.Count > 1)
            {
                CurvesPlotModel.Clear(this);
                CurvesPlotModel.UpdateValues(ResultItems[1]);
            }
            else
            {
                CurvesPlotModel.Clear(this);
                CurvesPlotModel.UpdateValues(null);
            }
        }

        private void UpdateSpectrumPlot()
        {
            // Rebuilt from scratch with only the spectra marked active in result 1; indices
            // missing from the spectrum dictionary are skipped.
            _spectrumplotmodel.Clear();
            if (_resultitems.Count > 0)
            {
                foreach (var item in ResultItems[1].SpectrumItems)
                {
                    if (item.Value.Active && _spectrumitems.ContainsKey(item.Value.Index))
                    {
                        _spectrumplotmodel.AddSpectrum(item.Value.Index, _spectrumitems[item.Value.Index]);
                    }
                }
            }
            _spectrumplotmodel.InvalidatePlot();
            _spectrumplotmodel.InvalidatePlotSeries();
        }

        private void UpdateRadarParameter()
        {
            // Both velocity objects are built from the same schema state. The working one is then
            // changed and written for the measurement, while the original one keeps the values to
            // write back.
            _radarvelocity = new RadarVelocityObject(Schema);
            _radarvelocity.CreateParameter(Schema);
            _radarvelocity.UpdateParameter(Schema);
            _radarvelocityoriginal = new RadarVelocityObject(Schema);
            _radarvelocityoriginal.CreateParameter(Schema);
            _radarvelocityoriginal.UpdateParameter(Schema);
            // Supplies the unit types and decimals that UpdateUnits applies.
            _radarunits = new RadarUnitsObject(Schema);
            _radarunits.CreateParameter(Schema);
            _radarunits.UpdateParameter(Schema);
        }

        private void UpdateUnits()
        {
            _indexcorrection = SchemaHelper.RadarMeasurementIndexCorrection(Schema);
            UnitTypeVelocity = _radarunits.VelocityUnitType;
            DecimalsVelocity = _radarunits.VelocityDecimals;
            // Level display turns on only when at least two spectra exist and the first one has a
            // measurement with ID 2 plus the correction and a non-empty unit (with correction 0
            // that is ID 2); level units are applied only in that case.
            LevelActive = false;
            if (_spectrumitems.Count > 1)
            {
                foreach (var measurement in _spectrumitems[0].MeasurementItems)
                {
                    if (measurement.ID == 2 + _indexcorrection && !string.IsNullOrEmpty(measurement.Unit))
                    {
                        LevelActive = true;
                    }
                }
            }

            if (_levelactive)
            {
                UnitTypeLevel = _radarunits.LevelUnitType;
                DecimalsLevel = _radarunits.LevelDecimals;
            }
        }

        public void SpectrumActiveChanged(object sender, EventArgs e)
        {
            // Only flags the change; the results are recalculated on the next PlotMode switch, not
            // here.
            Modified = true;
            _calculate = true;
        }

        private async Task MeasurementTimeTask(CancellationToken cancellationtoken)
        {
            // Adds one second after each one-second wait until cancelled; the token is checked
            // before each wait, not during it.
            while (!cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                MeasurementTime = _measurementtime.AddSeconds(1);
            }
        }

        #endregion
    }
}
