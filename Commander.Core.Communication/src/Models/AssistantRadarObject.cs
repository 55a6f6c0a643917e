/*
 * Runs a step-by-step assistant for a radar device. InitializeSteps builds the step list from Job
 * and the schema, PerformStep starts each step's communication job, and HandleCloseJob moves
 * forward, steps back or jumps to Disconnect when that job ends. On the parameter pages the wizard
 * edits item copies, and UpdateRadarParameter writes changed values back into the schema's main
 * menu, inserting a SendParameter step only when something changed. The measurement step
 * subscribes to new measurement values and starts a background countdown. New values or the
 * timeout then move on to the results step, where declining returns to the measurement step;
 * Dispose stops the countdown and unsubscribes.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Database;
using Commander.Core.Schema.Helper.Measurement;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Logging;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.Models
{
    public partial class AssistantRadarObject : AssistantBaseObject
    {
        #region fields

        /// <summary>
        /// Seconds the measurement countdown may run; 60 is only the starting value, because
        /// MeasurementWaitTask overwrites it from the measurement duration item before counting.
        /// </summary>
        private int _measurementwaittime = 60;

        /// <summary>
        /// Schema the assistant works on; for the ProfilerRadarMeasurement job it must be set
        /// before InitializeSteps, since that branch reads its Source directly.
        /// </summary>
        private SchemaObject _schema;

        /// <summary>
        /// Editable items shown on the parameter pages; UpdateRadarParameter copies each non-null
        /// one back into the main menu item with the matching attribute, and a null field is simply
        /// skipped.
        /// </summary>
        private SchemaItemCombo _languageitem;
        private SchemaItemCombo _decimalseparatoritem;
        private SchemaItemCombo _viewdirectionitem;
        private SchemaItemCombo _possibleflowdirectionsitem;
        private SchemaItemInteger _measurementdurationitem;

        private SchemaItemCombo _velocityunititem;
        private SchemaItemInteger _velocitydecimalplaceitem;

        private SchemaItemText _auxunititem;
        private SchemaItemInteger _auxdecimalplaceitem;

        private SchemaItemCombo _levelunititem;
        private SchemaItemInteger _leveldecimalplaceitem;

        private SchemaItemCombo _dischargeunititem;
        private SchemaItemInteger _dischargedecimalplaceitem;

        private SchemaItemCombo _areaunititem;
        private SchemaItemInteger _areadecimalplaceitem;

        /// <summary>
        /// Created anew each time the measurement step is left forward; cancelled by
        /// DoNewMeasurementValues or Dispose to end the countdown loop.
        /// </summary>
        private CancellationTokenSource _measurementwaitcancellationtokensource;
        /// <summary>
        /// Seconds counted so far by MeasurementWaitTask, reset to 0 at each start.
        /// </summary>
        private int _measurementwaitcounter;
        /// <summary>
        /// Volatile because it is set by Dispose and read by the countdown task on another thread.
        /// </summary>
        private volatile bool _disposed;
        
        #endregion

        #region constructors and destructor

        public AssistantRadarObject(IMvxNavigationService navigationservice) : base(navigationservice)
        {}
        
        #endregion

        #region public members

        #region properties

        public SchemaObject Schema
        {
          get => _schema;
          set => _schema = value;
        }

        public SchemaItemCombo LanguageItem => _languageitem;

        public SchemaItemCombo DecimalSeparatorItem => _decimalseparatoritem;

        public SchemaItemCombo ViewDirectionItem => _viewdirectionitem;

        public SchemaItemCombo PossibleFlowDirectionsItem => _possibleflowdirectionsitem;

        public SchemaItemInteger MeasurementDurationItem => _measurementdurationitem;

        public SchemaItemCombo VelocityUnitItem => _velocityunititem;

        public SchemaItemInteger VelocityDecimalPlaceItem => _velocitydecimalplaceitem;

        public SchemaItemText AUXUnitItem => _auxunititem;

        public SchemaItemInteger AUXDecimalPlaceItem => _auxdecimalplaceitem;

        public SchemaItemCombo LevelUnitItem => _levelunititem;

        public SchemaItemInteger LevelDecimalPlaceItem => _leveldecimalplaceitem;
        
        public SchemaItemCombo DischargeUnitItem => _dischargeunititem;
        
        public SchemaItemInteger DischargeDecimalPlaceItem => _dischargedecimalplaceitem;
        
        public SchemaItemCombo AreaUnitItem => _areaunititem;

        public SchemaItemInteger AreaDecimalPlaceItem => _areadecimalplaceitem;

        /// <summary>
        /// Read from the measurement list on every access, so it is null without a schema and picks
        /// up new values once DoNewMeasurementValues raises its change notification.
        /// </summary>
        public MeasurementItem ItemVelocity => _schema?.MeasurementList.ItemByIDCorrected(3);

        public MeasurementItem ItemQuality => _schema?.MeasurementList.ItemByIDCorrected(4);

        public MeasurementItem ItemOppositeDirection => _schema?.MeasurementList.ItemByIDCorrected(9);

        public MeasurementItem ItemSupplyVoltage => _schema?.MeasurementList.ItemByIDCorrected(10);

        /// <summary>
        /// Set from the countdown task; the change notification lets a bound view show the total
        /// wait.
        /// </summary>
        public int MeasurementWaitTime
        {
            get => _measurementwaittime;
            set
            {
                _measurementwaittime = value;
                RaisePropertyChanged(() => MeasurementWaitTime);
            }
        }

        /// <summary>
        /// Incremented once per second by MeasurementWaitTask; the notification drives the visible
        /// progress.
        /// </summary>
        public int MeasurementWaitCounter
        {
            get => _measurementwaitcounter;
            set
            {
                _measurementwaitcounter = value;
                RaisePropertyChanged(() => MeasurementWaitCounter);
            }
        }
        
        #endregion

        #region methods

        public override void Start()
        {
            base.Start();
        }

        public override void Dispose()
        {
            // Set before cancelling so that a countdown task woken by the cancellation sees it and
            // returns without calling StepNext.
            _disposed = true;
            _measurementwaitcancellationtokensource?.Cancel();

            if (_schema != null)
            {
                // Removes the handler added in FinalizeStep so the schema's measurement list no
                // longer calls into a disposed assistant.
                _schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
            }

            base.Dispose();
        }

        public override void InitializeSteps()
        {
            base.InitializeSteps();

            // Radar job: the three parameter pages are followed by a finish step if the schema
            // passes SchemaValid; otherwise a no-radar message and only the finish step are shown.
            switch (Job)
            {
                case AssistantJobs.Radar:
                    if (SchemaValid())
                    {
                        AddStep(AssistantSteps.RadarParameterCommon);
                        AddStep(AssistantSteps.RadarParameterUnits);
                        AddStep(AssistantSteps.RadarParameterVelocity);
                        AddStep(AssistantSteps.FinishCompleted);
                    }
                    else
                    {
                        TextCaption = LngMng.GetString("AssistantTitleSchemaNoRadar");
                        TextInfo = LngMng.GetString("AssistantInfoSchemaNoRadar");
                        AddStep(AssistantSteps.FinishCompleted);
                    }

                    break;

                // For a local schema there is nothing to load from a device, so only the
                // measurement steps are added, and a non-radar device ends with the finish step.
                // The return skips the Steps notification at the end. Any other source first
                // connects, loads parameters and shows the profiler parameter page.
                case AssistantJobs.ProfilerRadarMeasurement:
                    if (_schema.Source == SchemaSource.Local)
                    {
                        if (!DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID))
                        {
                            TextCaption = LngMng.GetString("AssistantTitleSchemaNoRadar");
                            TextInfo = LngMng.GetString("AssistantInfoSchemaNoRadar");
                            AddStep(AssistantSteps.FinishCompleted);
                            return;
                        }
                    }
                    else
                    {
                        AddStep(AssistantSteps.Connect);
                        AddStep(AssistantSteps.MessageLoadParameter);
                        AddStep(AssistantSteps.LoadParameter);
                        AddStep(AssistantSteps.RadarParameterProfiler);
                        AddStep(AssistantSteps.MessageRadarParameter);
                    }

                    AddStep(AssistantSteps.MakeMeasurement);
                    AddStep(AssistantSteps.RadarMeasurementWait);
                    AddStep(AssistantSteps.RadarMeasurementResults);
                    AddStep(AssistantSteps.Disconnect);
                    break;
            }

            // Notifies bound views after the whole list is built rather than after each AddStep.
            RaisePropertyChanged(() => Steps);
        }

        public override bool FinalizeStep(bool isnext)
        {
            switch (Step)
            {
                case AssistantSteps.RadarParameterVelocity:
                case AssistantSteps.RadarParameterProfiler:
                    if (isnext)
                    {
                        // UpdateRadarParameter is evaluated first, so edits are always written
                        // back; SendParameter is inserted only when a value changed and the schema
                        // reports itself modified, otherwise the not-modified text is shown.
                        if (UpdateRadarParameter() && _schema.Modified)
                        {
                            InsertStep(AssistantSteps.SendParameter);
                        }
                        else
                        {
                            TextCaption = LngMng.GetString("AssistantTitleSchemaNotModified");
                            TextInfo = LngMng.GetString("AssistantInfoSchemaNotModified");
                        }
                    }

                    break;

                case AssistantSteps.SendParameter:
                    if (isnext)
                    {
                        TextCaption = LngMng.GetString("AssistantTitleSchemaChanged");
                        TextInfo = LngMng.GetString("AssistantInfoSchemaChanged");
                    }

                    break;

                case AssistantSteps.MakeMeasurement:
                    if (isnext)
                    {
                        // Removing before adding keeps a single subscription when the measurement
                        // step is repeated after a declined result, because removing an absent
                        // handler does nothing.
                        _schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
                        _schema.MeasurementList.OnNewMeasurementValues += DoNewMeasurementValues;

                        _measurementwaitcancellationtokensource = new CancellationTokenSource();
                        // The countdown runs off the calling thread so the step can end at once;
                        // the token passed to StartNew only prevents a start that is already
                        // cancelled.
                        Task.Factory.StartNew(() => MeasurementWaitTask(_measurementwaitcancellationtokensource.Token), 
                                              _measurementwaitcancellationtokensource.Token);
                    }
                    break;
            }

            return base.FinalizeStep(isnext);
        }

        public override bool ConfirmStep(bool confirm)
        {
            // On the results step, declining sets Step back to MakeMeasurement and returns false
            // so the measurement is repeated; confirming returns true without consulting the base.
            if (Step == AssistantSteps.RadarMeasurementResults)
            {
                if (!confirm)
                {
                    Step = AssistantSteps.MakeMeasurement;
                    return false;
                }
                
                return true;
            }

            return base.ConfirmStep(confirm);
        }

        public override void PerformStep()
        {
            switch (Step)
            {
                case AssistantSteps.MessageLoadParameter:
                    TextCaption = LngMng.GetString("AssistantTitleMessageLoadParameter");
                    TextInfo = LngMng.GetString("AssistantInfoMessageLoadParameter");
                    // Going back from this message is disabled because the following step starts
                    // reading parameters from the device.
                    StepBackEnabled = false;
                    break;

                case AssistantSteps.LoadParameter:
                    TextCaption = LngMng.GetString("AssistantTitleJobLoadParameter");
                    TextInfo = LngMng.GetString("AssistantInfoJobLoadParameter");
                    RunJobLoadParameter(_schema);
                    break;

                case AssistantSteps.RadarParameterCommon:
                case AssistantSteps.RadarParameterProfiler:
                    // Both parameter pages call InitRadarParameter, which builds the editable
                    // items from the current schema.
                    InitRadarParameter();
                    break;

                case AssistantSteps.Connect:
                    TextCaption = LngMng.GetString("AssistantTitleJobConnect");
                    TextInfo = LngMng.GetString("AssistantInfoJobConnect");
                    RunJobConnect();
                    break;

                case AssistantSteps.Disconnect:
                    TextCaption = LngMng.GetString("AssistantTitleJobDisconnect");
                    TextInfo = LngMng.GetString("AssistantInfoJobDisconnect");
                    RunJobDisconnect();
                    break;

                case AssistantSteps.SendParameter:
                    TextCaption = LngMng.GetString("AssistantTitleJobSendParameter");
                    TextInfo = LngMng.GetString("AssistantInfoJobSendParameter");
                    RunJobSendParameter(_schema);
                    break;
                
                case AssistantSteps.MakeMeasurement:
                    TextCaption = LngMng.GetString("AssistantTitleJobMakeMeasurement");
                    TextInfo = LngMng.GetString("AssistantInfoJobMakeMeasurement");
                    RunJobMakeMeasurement(_schema);
                    break;

                case AssistantSteps.RadarMeasurementResults:
                    // Next is enabled here because the results step is reached only after the
                    // countdown has ended.
                    StepNextEnabled = true;
                    break;
            }

            base.PerformStep();
        }

        public override void StepBack()
        {
            // Back is ignored entirely while StepBackEnabled is false; every step that is allowed
            // goes to the base behaviour.
            if (StepBackEnabled)
            {
                switch (Step)
                {
                    default:
                        base.StepBack();
                        break;
                }
            }
        }
        #endregion
        #endregion

        #region internal members

        #region properties

        #endregion

        #region methods

        /// <summary>
        /// Runs when a communication job ends. The error helper is shown first, then a manual
        /// cancel or an error disposes the object and goes to Disconnect if that step exists, else
        /// steps back; the disconnect job runs in both cases so the link is closed.
        /// </summary>
        internal override void HandleCloseJob(object sender, EventArgs e)
        {
            CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

            if (CommunicationObject.Infos.HasFlag(CommunicationInfos.ManualCancel))
            {
                CommunicationObject.Dispose();
                CommunicationObjectRunning = false;
                if (Steps.ContainsValue(AssistantSteps.Disconnect))
                {
                    Step = AssistantSteps.Disconnect;
                    return;
                }
                else
                {
                    StepBack();
                    return;
                }
            }

            if (CommunicationObject.HasError())
            {
                CommunicationObject.Dispose();
                CommunicationObjectRunning = false;
                if (Steps.ContainsValue(AssistantSteps.Disconnect))
                {
                    Step = AssistantSteps.Disconnect;
                    return;
                }
                else
                {
                    StepBack();
                    return;
                }
            }

            CommunicationObject.Dispose();
            CommunicationObjectRunning = false;

            // After a successful job: a LoadParameter result is checked with SchemaValid, the
            // Disconnect step closes the assistant, and every other step advances with StepNext.
            switch (Step)
            {
                case AssistantSteps.LoadParameter:
                    // An invalid schema stops the flow; for the profiler job the remaining steps
                    // are replaced by FinishCompleted and Disconnect and the assistant jumps to
                    // FinishCompleted, while for other jobs it stays on the step.
                    if (!SchemaValid())
                    {
                        if (Job == AssistantJobs.ProfilerRadarMeasurement)
                        {
                            TextCaption = LngMng.GetString("AssistantTitleSchemaNoRadar");
                            TextInfo = LngMng.GetString("AssistantInfoSchemaNoRadar");
                            RemoveStepsNext();
                            InsertSteps(new[]
                            {
                                AssistantSteps.FinishCompleted,
                                AssistantSteps.Disconnect
                            });
                            RaisePropertyChanged(() => Steps);
                            Step = AssistantSteps.FinishCompleted;
                        }

                        return;
                    }
                    break;

                case AssistantSteps.Disconnect:
                    Close();
                    return;
            }

            StepNext();
        }

        /// <summary>
        /// Each RunJob method follows the same order: it assigns a new communication object, calls
        /// StartJob, sets Job and, where needed, Schema, and calls Start last; HandleCloseJob then
        /// receives the end of the job.
        /// </summary>
        private void RunJobLoadParameter(SchemaObject schema)
        {
            CommunicationObject = new CommunicationSchemaObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.LoadParamDevice;
            (CommunicationObject as CommunicationSchemaObject).Schema = schema;
            CommunicationObject.Start();
        }

        private void RunJobConnect()
        {
            CommunicationObject = new CommunicationConnectObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.Connect;
            CommunicationObject.Start();
        }

        private void RunJobDisconnect()
        {
            CommunicationObject = new CommunicationConnectObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.Disconnect;
            CommunicationObject.Start();
        }

        private void RunJobSendParameter(SchemaObject schema)
        {
            CommunicationObject = new CommunicationSchemaObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.SendParamDeviceModified;
            (CommunicationObject as CommunicationSchemaObject).Schema = schema;
            CommunicationObject.Start();
        }

        private void RunJobMakeMeasurement(SchemaObject schema)
        {
            CommunicationObject = new CommunicationSchemaObject();
            StartJob();
            CommunicationObject.Job = CommunicationJobs.PerformCommand;
            (CommunicationObject as CommunicationSchemaObject).Schema = schema;
            // The command string is passed unchanged to the device through the PerformCommand job.
            CommunicationObject.Command = "$mt";
            CommunicationObject.Start();
        }

        /// <summary>
        /// Valid means a schema with a main menu whose device type DeviceHelper reports as radar; a
        /// null schema or menu gives false.
        /// </summary>
        private bool SchemaValid()
        {
            if (_schema == null)
            {
                return false;
            }
            
            if (_schema.MainMenu == null)
            {
                return false;
            }

            return DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID);
        }

        /// <summary>
        /// Builds a working copy of a combo item bound to this schema, with the same attribute,
        /// language data, entries and value. Modified is false so the copy starts unchanged. If the
        /// language item already exists, the copy subscribes to its OnValueChanging, so only copies
        /// made after it get that link.
        /// </summary>
        private SchemaItemCombo CreateItemCombo(SchemaItemCombo baseitem)
        {
            var result = new SchemaItemCombo(_schema)
            {
                Attribute = baseitem.Attribute,
                LanguageID = baseitem.LanguageID,
                LanguageList = baseitem.LanguageList,
                ComboItems = baseitem.ComboItems,
                Value = baseitem.Value,
                Modified = false
            };

            if (_languageitem != null)
            {
                _languageitem.OnValueChanging += result.DoValueChanging;
            }

            return result;
        }

        /// <summary>
        /// Each update is a separate if, so every item is written back even after an earlier one
        /// reports a change; the result is true when at least one value changed.
        /// </summary>
        private bool UpdateRadarParameter()
        {
            var result = false;
            
            #region common parameter
            
            if (UpdateItemCombo(_languageitem, AttributeConstants.CHANGE_LANGUAGE))
            {
                result = true;
            }

            if (UpdateItemCombo(_decimalseparatoritem, AttributeConstants.CHANGE_DECIMALPLACE))
            {
                result = true;
            }

            if (UpdateItemCombo(_viewdirectionitem, AttributeConstants.RADAR_VIEWINGDIRECTION))
            {
                result = true;
            }

            if (UpdateItemCombo(_possibleflowdirectionsitem, AttributeConstants.RADAR_POSSIBLEFLOWDIRECTIONS))
            {
                result = true;
            }

            if (UpdateItemInteger(_measurementdurationitem, AttributeConstants.RADAR_MEASUREMENTDURATION))
            {
                result = true;
            }
            
            #endregion
            
            #region unit parameter
            
            if (UpdateItemCombo(_velocityunititem, AttributeConstants.RADAR_VALUE_UNIT_VELOCITY))
            {
                result = true;
            }

            if (UpdateItemInteger(_velocitydecimalplaceitem, AttributeConstants.RADAR_VALUE_DECIMALPLACE_VELOCITY))
            {
                result = true;
            }
            
            if (UpdateItemText(_auxunititem, AttributeConstants.RADAR_VALUE_UNIT_AUX))
            {
                result = true;
            }

            if (UpdateItemInteger(_auxdecimalplaceitem, AttributeConstants.RADAR_VALUE_DECIMALPLACE_AUX))
            {
                result = true;
            }
            
            if (UpdateItemCombo(_levelunititem, AttributeConstants.RADAR_VALUE_UNIT_WATERLEVEL))
            {
                result = true;
            }

            if (UpdateItemInteger(_leveldecimalplaceitem, AttributeConstants.RADAR_VALUE_DECIMALPLACE_WATERLEVEL))
            {
                result = true;
            }
            
            if (UpdateItemCombo(_dischargeunititem, AttributeConstants.RADAR_VALUE_UNIT_DISCHARGE))
            {
                result = true;
            }

            if (UpdateItemInteger(_dischargedecimalplaceitem, AttributeConstants.RADAR_VALUE_DECIMALPLACE_DISCHARGE))
            {
                result = true;
            }
            
            if (UpdateItemCombo(_areaunititem, AttributeConstants.RADAR_VALUE_UNIT_AREA))
            {
                result = true;
            }

            if (UpdateItemInteger(_areadecimalplaceitem, AttributeConstants.RADAR_VALUE_DECIMALPLACE_AREA))
            {
                result = true;
            }
            
            #endregion
            
            return result;
        }

        /// <summary>
        /// Copies the item's value into the main menu item with the given attribute. It returns
        /// false for a null item, a wrong item type, no matching menu item, a menu item of another
        /// type or an equal value, and true only after an actual copy.
        /// </summary>
        private bool UpdateItemCombo(SchemaItem item, byte attribute)
        {
            if (item != null)
            {
                if (item is SchemaItemCombo)
                {
                    var menuitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute);
                    if (menuitem != null)
                    {
                        if (menuitem is SchemaItemCombo && menuitem.Value != item.Value)
                        {
                            menuitem.Value = item.Value;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same rules as UpdateItemCombo, applied to integer items.
        /// </summary>
        private bool UpdateItemInteger(SchemaItem item, byte attribute)
        {
            if (item != null)
            {
                if (item is SchemaItemInteger)
                {
                    var menuitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute);
                    if (menuitem != null)
                    {
                        if (menuitem is SchemaItemInteger && menuitem.Value != item.Value)
                        {
                            menuitem.Value = item.Value;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same rules as UpdateItemCombo, applied to text items.
        /// </summary>
        private bool UpdateItemText(SchemaItem item, byte attribute)
        {
            if (item != null)
            {
                if (item is SchemaItemText)
                {
                    var menuitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, attribute);
                    if (menuitem != null)
                    {
                        if (menuitem is SchemaItemText && menuitem.Value != item.Value)
                        {
                            menuitem.Value = item.Value;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private async Task MeasurementWaitTask(CancellationToken cancellationtoken)
        {
            CommunicationIsWaiting = true;
            MeasurementWaitCounter = 0;

            // The duration item may not exist yet if the parameter page was skipped, as in the
            // local-schema flow, so InitRadarParameter is called and the item is checked again.
            if (_measurementdurationitem == null)
            {
                InitRadarParameter();
            }

            if (_measurementdurationitem != null)
            {
                // Wait time is the duration item's value plus 10 seconds, with 60 passed as the
                // conversion default; for example a duration of 30 gives 40, and the loop ends
                // after the counter reaches 41, about 41 seconds.
                MeasurementWaitTime = ValueHelper.StringToInt(_measurementdurationitem.Value, 60) + 10;
                
                // Cancellation is checked only between one-second delays, so new values end the
                // wait up to a second after they arrive.
                while (!cancellationtoken.IsCancellationRequested)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));

                    if (++MeasurementWaitCounter > _measurementwaittime)
                    {
                        break;
                    }
                }
            }

            // StepNext runs on either exit path, timeout or cancellation, unless the assistant has
            // been disposed, so the results step is reached even when no values arrived.
            CommunicationIsWaiting = false;
            if (_disposed)
            {
                return;
            }

            StepNext();
        }

        /// <summary>
        /// Handler for new measurement values: cancelling the token ends the countdown, which then
        /// calls StepNext, and the four notifications make views re-read the measurement items.
        /// </summary>
        private void DoNewMeasurementValues(object sender, EventArgs e)
        {
            _measurementwaitcancellationtokensource.Cancel();
            
            RaisePropertyChanged(() => ItemVelocity);
            RaisePropertyChanged(() => ItemQuality);
            RaisePropertyChanged(() => ItemOppositeDirection);
            RaisePropertyChanged(() => ItemSupplyVoltage);
        }
        #endregion

        #endregion
    }
}
