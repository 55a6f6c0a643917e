/*
 * Runs one logger data job (archive load, maintenance load, dump, pointer delete or memory reset)
 * by subscribing private handlers to events and then firing those events in a fixed order.
 * InitializeTasks decides which handlers each job gets. RunControllerTasks opens and routes the
 * connection, reads and checks device, status and logger info, queries the data pointers and
 * downloads data into an in-memory stream. RunFinalizationTasks writes the final pointer back,
 * unroutes, closes, and then saves, appends and records the data and station pointers. The
 * handlers pass results to each other only through shared fields (pointers, data mode, stream,
 * file name, station, schema), so each step depends on the ones before it having run. A handler
 * that unsubscribes itself or another handler changes which later steps fire.
 */
using Commander.Core.Base.Helpers.Error;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using MvvmCross.Commands;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;

using Commander.Core.Base.Helpers.ExternalStorage;
using Commander.Core.Base.Progress;

using Commander.Core.Connections.Helper;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Connections.Models;

using Commander.Core.Connection;
using Commander.Core.Connection.Helper;
using Commander.Core.Connection.Helper.Constants;

using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Data.Helper.Archive;
using Commander.Core.Data.Helper.DataTime;
using Commander.Core.Data.Helper.File;
using Commander.Core.Data.Helper.Setup;
using Commander.Core.Data.Models;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Commander.Core.Protocol.Models.Constants;
using Commander.Core.Protocol.Models.Parameter;

namespace Commander.Core.Communication.Models
{
    public class CommunicationDataObject : CommunicationBaseObject
    {
        #region private members

        /// <summary>
        /// Chosen by InitDataMode. It selects the mode letter used in data requests and the start
        /// position, and AppendData only updates the setup when this is Data.
        /// </summary>
        private CommunicationDataModes _datamode;
        /// <summary>
        /// Single letter placed after the command letter (B, S or A) in every data request, for
        /// example "Bb=-100". It must be set by InitDataMode before GetFirstDateTimeTask or any
        /// transfer builds a request.
        /// </summary>
        private string _datamodeid;

        /// <summary>
        /// Buffers the whole download in memory until SaveData writes it to _datafilename. It stays
        /// null for jobs that never subscribe InitDataStream, and SaveData and Dispose check for
        /// that.
        /// </summary>
        private MemoryStream _datastream;
        private StreamWriter _datastreamwriter;
        /// <summary>
        /// Target file path set by CheckDataTransfer and then used by SaveData, AppendData and
        /// SetupHelper.UpdateSetup. It is empty when CheckDataTransfer has not produced a name.
        /// </summary>
        internal string _datafilename;
        /// <summary>
        /// Counts streaming callbacks so that OnDataStreamingResponse updates the display only on
        /// every fifth one.
        /// </summary>
        private int updatecount;

        /// <summary>
        /// _pointerrequest and _pointernumber are sent in the "P=" query and, in part, in the final
        /// "Q=" request. _pointerstart and _pointerend come from the device's reply. _pointervalue
        /// is the current read position, advanced by each transfer and later written back to the
        /// device and the station. Negative values act as request codes, not ring positions.
        /// </summary>
        private int _pointernumber, _pointerrequest, _pointerstart, _pointervalue, _pointerend;

        /// <summary>
        /// Display pointers are zero-based offsets from _pointerstart, not raw ring positions.
        /// SetDisplayPointers and the DisplayPointerProgress setter do the conversion.
        /// </summary>
        private int _displaypointerstart;
        /// <summary>
        /// Starts at 100 so that the progress ratio in CalcDisplayDateTimeProgress has a non-zero
        /// range before SetDisplayPointers runs.
        /// </summary>
        private int _displaypointerend = 100;
        private int _displaypointervalue;
        private int _displaypointerprogress;

        /// <summary>
        /// Start and end times of the data range. Progress time is interpolated between them from
        /// the pointer progress.
        /// </summary>
        private DateTime _displaydatetimestart;
        private DateTime _displaydatetimeend;
        private DateTime _displaydatetimeprogress;

        private int _displaycrcerrors;

        /// <summary>
        /// Supplied through the write-only Schema property and replaced by SwitchStationTask.
        /// OpenConnectionTask reads IDs from it, and the device and status text parsers fill it.
        /// </summary>
        private SchemaObject _schema;

        #endregion

        #region public members
        
        /// <summary>
        /// The writer is disposed before the stream it wraps. Both checks are needed because
        /// InitDataStream runs only for the three load jobs.
        /// </summary>
        public override void Dispose()
        {
            if (_datastreamwriter != null)
            { 
                _datastreamwriter.Dispose();
            }
            if (_datastream != null)
            { 
                _datastream.Dispose();
            }

            cancellationtokensource.Dispose();
            
            base.Dispose();
        }
        
        public int DisplayPointerStart
        {
            get { return this._displaypointerstart; }
            set
            {
                this._displaypointerstart = value;
                this.RaisePropertyChanged(() => this.DisplayPointerStart);
            }
        }
        public int DisplayPointerEnd
        {
            get { return this._displaypointerend; }
            set
            {
                this._displaypointerend = value;
                this.RaisePropertyChanged(() => this.DisplayPointerEnd);
            }
        }

        /// <summary>
        /// Takes a value that is already a zero-based display offset. It copies that value into the
        /// progress field directly, so the ring-buffer conversion in the DisplayPointerProgress
        /// setter is not applied. ConfirmMaintenancePointer later reads this value to compute the
        /// start pointer.
        /// </summary>
        public int DisplayPointerValue
        {
            get { return this._displaypointervalue; }
            set
            {
                this._displaypointervalue = value;
                // Writes the field rather than the DisplayPointerProgress property. That setter
                // would subtract _pointerstart again and shift the offset.
                this._displaypointerprogress = this._displaypointervalue;
                this.CalcDisplayDateTimeProgress();
                this.RaisePropertyChanged(() => this.DisplayPointerValue);
                this.RaisePropertyChanged(() => this.DisplayPointerProgress);
            }
        }

        /// <summary>
        /// The setter takes a raw device pointer and stores its offset from _pointerstart. Wrapped
        /// range (ring 1000, start 900, end 100): value 950 gives 50, and value 40 gives 40 + (1000
        /// - 900) = 140. Unwrapped range (start 100, end 500): value 300 gives 200.
        /// </summary>
        public int DisplayPointerProgress
        {
            get { return this._displaypointerprogress; }
            set
            {
                if (value >= 0)
                {
                    // _pointerstart greater than _pointerend means the unread data wraps past the
                    // end of the ring buffer. In that case positions below the start lie after the
                    // wrap point.
                    if (this._pointerstart > this._pointerend)
                    {
                        if (value > this._pointerstart)
                        {
                            this._displaypointerprogress = value - this._pointerstart;
                        }
                        else
                        {
                            // Adds the distance from the start to the end of the ring, so
                            // positions after the wrap continue counting upward from the pre-wrap
                            // part.
                            this._displaypointerprogress = value + (this.RingBufferSize - this._pointerstart);
                        }
                    }
                    else
                    {
                        this._displaypointerprogress = value - this._pointerstart;
                    }
                    this.CalcDisplayDateTimeProgress();
                }
                else
                {
                    // Negative pointers, such as the -100 used for setup requests, show as zero
                    // progress and leave the progress time unchanged.
                    this._displaypointerprogress = 0;
                }
                this.RaisePropertyChanged(() => this.DisplayPointerProgress);
            }
        }

        public DateTime DisplayDateTimeStart
        {
            get { return this._displaydatetimestart; }
            set
            {
                this._displaydatetimestart = value;
                // Resets the progress time to the new start, so the display never shows a time
                // from an earlier range.
                this.DisplayDateTimeProgress = value;
                this.RaisePropertyChanged(() => this.DisplayDateTimeStart);
            }
        }

        public DateTime DisplayDateTimeEnd
        {
            get { return this._displaydatetimeend; }
            set
            {
                this._displaydatetimeend = value;
                this.RaisePropertyChanged(() => this.DisplayDateTimeEnd);
            }
        }

        public DateTime DisplayDateTimeProgress
        {
            get { return this._displaydatetimeprogress; }
            set
            {
                this._displaydatetimeprogress = value;
                this.RaisePropertyChanged(() => this.DisplayDateTimeProgress);
            }
        }

        public int DisplayCRCErrors
        {
            get { return this._displaycrcerrors; }
            set 
            {
                this._displaycrcerrors = value;
                this.RaisePropertyChanged(() => this.DisplayCRCErrors);
            }
        }
        
        /// <summary>
        /// Write-only. Callers hand in the schema that the device and status replies are parsed
        /// into.
        /// </summary>
        public SchemaObject Schema
        {
            set { this._schema = value; }
        }

        public CommunicationDataObject()
        {
        }
        
        /// <summary>
        /// All three times start at the current time. This makes the interpolated span zero until
        /// CheckLoggerInfo sets the end and GetFirstDateTimeTask sets the start.
        /// </summary>
        public override void Start()
        {
            base.Start();

            this.DisplayDateTimeStart = DateTime.Now;
            this.DisplayDateTimeProgress = this.DisplayDateTimeStart;
            this.DisplayDateTimeEnd = this.DisplayDateTimeStart;
        }
        
        /// <summary>
        /// Only subscribes handlers and sizes the progress bar. Nothing is sent to the device here.
        /// The subscribed set determines which steps RunControllerTasks and RunFinalizationTasks
        /// perform.
        /// </summary>
        public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
        {
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressInitEvents") });

            this._keeprouted = true;

            Boolean _result = true;
            // Expected number of progress steps. It starts at 1 for this initialization step, is
            // raised by 15 for the common handlers, and is raised by a per-job count below. The
            // final report adds it to the progress maximum.
            Int32 _progressmax = 1;

            /* -INIT EVENTS------------------------------------------------------------------------------------- */
            this.InitCommunicationObjectsEvent += this.InitCommunicationObjects;

            // The common handlers are subscribed for every job, including DeleteAllDataPointers
            // and ResetDataMemory. For those two jobs the only device-changing step is the final
            // "Q=" request that SetFinalPointerTask builds from InitPointer's codes.
            this.CheckCommunicationDeviceIsLoggerEvent += this.CheckCommunicationDeviceIsLogger;

            this.OpenConnectionTaskEvent += this.OpenConnectionTask;

            this.InitPointerEvent += this.InitPointer;

            this.RouteDeviceTaskEvent += this.RouteDeviceTask;
            this.UnrouteDeviceTaskEvent += this.UnrouteDeviceTask;

            this.GetDeviceInfoTaskEvent += this.GetDeviceInfoTask;
            this.CheckDeviceInfoEvent += this.CheckDeviceInfo;
            this.CheckProtocolAddressEvent += this.CheckProtocolAddress;

            this.GetStatusInfoTaskEvent += this.GetStatusInfoTask;
            this.CheckStatusInfoEvent += this.CheckStatusInfo;

            this.GetLoggerInfoTaskEvent += this.GetLoggerInfoTask;
            this.CheckLoggerInfoEvent += this.CheckLoggerInfo;
            
            this.SetFinalPointerTaskEvent += this.SetFinalPointerTask;
            this.CheckFinalPointerEvent += this.CheckFinalPointer;
            this.CloseConnectionTaskEvent += this.CloseConnectionTask;

            _progressmax += 15;

            /* -PARTS------------------------------------------------------------------------------------------- */
            switch (base.Job)
            {
                // The archive job is the only one that subscribes SaveStation, so only it writes
                // the new pointers and setup hash back to the stored station.
                case CommunicationJobs.LoadDataArchive:

                    this.InitTransferModeEvent += this.InitTransferMode;
                    
                    this.InitDataModeEvent += this.InitDataMode;

                    this.SwitchOffMeasurementCheckEvent += this.SwitchOffMeasurementCheck;

                    this.CheckDataTransferEvent += this.CheckDataTransfer;

                    this.CheckPointerTaskEvent += this.CheckPointerTask;
                    this.CheckPointerEvent += this.CheckPointer;

                    this.GapMessageBeforeDataTaskEvent += this.GapMessageBeforeDataTask;

                    this.InitDataStreamEvent += this.InitDataStream;

                    this.GetFirstDateTimeTaskEvent += this.GetFirstDateTimeTask;
                    
                    this.SaveStationEvent += this.SaveStation;

                    this.SaveDataEvent += this.SaveData;
                    this.AppendDataEvent += this.AppendData;

                    this.SwitchOnMeasurementCheckEvent += this.SwitchOnMeasurementCheck;

                    _progressmax += 13;
                    break;
                // The maintenance job replaces SaveStation with a user-confirmed start pointer
                // (SetMaintenanceStartPointerTask) and a separate setup block transfer.
                case CommunicationJobs.LoadDataMaintenance:

                    this.InitTransferModeEvent += this.InitTransferMode;

                    this.InitDataModeEvent += this.InitDataMode;

                    this.SwitchOffMeasurementCheckEvent += this.SwitchOffMeasurementCheck;

                    this.CheckDataTransferEvent += this.CheckDataTransfer;

                    this.CheckPointerTaskEvent += this.CheckPointerTask;
                    this.CheckPointerEvent += this.CheckPointer;

                    this.GapMessageBeforeDataTaskEvent += this.GapMessageBeforeDataTask;

                    this.InitDataStreamEvent += this.InitDataStream;

                    this.GetFirstDateTimeTaskEvent += this.GetFirstDateTimeTask;
                    this.SetMaintenanceStartPointerTaskEvent += this.SetMaintenanceStartPointerTask;

                    this.TransferMaintenanceSetupTaskEvent += this.TransferMaintenanceSetupTask;

                    this.SaveDataEvent += this.SaveData;
                    this.AppendDataEvent += this.AppendData;

                    this.SwitchOnMeasurementCheckEvent += this.SwitchOnMeasurementCheck;

                    _progressmax += 14;
                    break;
                // The dump job has no gap message handling, first-date search, append or station
                // save. It only downloads into the "_Dump" file.
                case CommunicationJobs.LoadDataDump:

                    this.InitTransferModeEvent += this.InitTransferMode;

                    this.InitDataModeEvent += this.InitDataMode;

                    this.SwitchOffMeasurementCheckEvent += this.SwitchOffMeasurementCheck;

                    this.CheckDataTransferEvent += this.CheckDataTransfer;

                    this.CheckPointerTaskEvent += this.CheckPointerTask;
                    this.CheckPointerEvent += this.CheckPointer;

                    this.InitDataStreamEvent += this.InitDataStream;

                    this.SaveDataEvent += this.SaveData;

                    this.SwitchOnMeasurementCheckEvent += this.SwitchOnMeasurementCheck;

                    _progressmax += 9;
                    break;
                // Nothing extra is subscribed. InitPointer gives these jobs their own
                // _pointernumber codes, and SetFinalPointerTask sends them.
                case CommunicationJobs.DeleteAllDataPointers:
                    break;
                case CommunicationJobs.ResetDataMemory:
                    break;
                default:
                    // Cancelling the shared token source stops the later handlers that check
                    // Abort, and the false result reports the unknown job to the caller.
                    this.AddError(CommunicationErrors.ErrorUnknowJob);
                    this.cancellationtokensource.Cancel();
                    _result = false;
                    break;
            }
            
            // One report both raises the maximum by all expected steps and counts this step as
            // done.
            progress.Report(new ProtocolProgress {IncMaxValue = _progressmax, IncValue = 1 });

            return _result;
        }

        /// <summary>
        /// Fires each subscribed event in a fixed order and skips unsubscribed ones. The order
        /// matters: pointers are set before CheckPointerTask builds the "P=" query, CheckPointer's
        /// _pointerstart feeds InitDataMode, and InitDataStream creates the stream before any
        /// transfer writes to it. Most handler results are not checked here. Failures reach later
        /// steps through the error state and the token source, which the handlers test with Abort
        /// or HasError.
        /// </summary>
        public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            /* Init */
            if (this.InitCommunicationObjectsEvent != null)
            {
                // If this succeeds on a Bluetooth connection, it subscribes the permission check,
                // which is why that check is tested right after.
                this.InitCommunicationObjectsEvent(progress);
            }

            if (this.CheckPermissionBluetoothTaskEvent != null)
            {
                // http://www.mvvmcross.com/documentation/fundamentals/permissions
                var _result = this.CheckPermissionBluetoothTaskEvent(progress);

                // A refused permission removes the close step, so finalization does not try to
                // close a connection that was never opened.
                if (_result == false)
                {
                    this.CloseConnectionTaskEvent -= this.CloseConnectionTask;
                    this.cancellationtokensource.Cancel();
                }
            }

            if ((this.CheckCommunicationDeviceIsLoggerEvent != null))
            {
                // When the device is already a logger, both init handlers are removed, so their
                // second pass after logger info is skipped. Otherwise they run again once the
                // station may have changed.
                if (this.CheckCommunicationDeviceIsLoggerEvent(progress))
                {
                    this.InitCommunicationObjectsEvent -= this.InitCommunicationObjects;
                    this.CheckCommunicationDeviceIsLoggerEvent -= this.CheckCommunicationDeviceIsLogger;
                }
            }

            /* Connection */
            if (this.OpenConnectionTaskEvent != null)
            {
                // A failed open removes unroute and close so finalization does not act on a
                // connection that is not open. It also cancels, so the handlers that check Abort
                // stop early.
                if (!await this.OpenConnectionTaskEvent(cancellationToken, progress))
                {
                    this.UnrouteDeviceTaskEvent -= this.UnrouteDeviceTask;
                    this.CloseConnectionTaskEvent -= this.CloseConnectionTask;
                    this.cancellationtokensource.Cancel();
                }
            }

            if (this.SwitchOffMeasurementCheckEvent != null)
            {
                // Disables the new-data check for the whole transfer. SwitchOnMeasurementCheck
                // turns it back on in finalization.
                this.SwitchOffMeasurementCheckEvent(progress);
            }

            if (this.InitPointerEvent != null)
            {
                this.InitPointerEvent(progress);
            }

            if (this.InitTransferModeEvent != null)
            {
                this.InitTransferModeEvent(progress);
            }

            if (this.RouteDeviceTaskEvent != null)
            {
                await this.RouteDeviceTaskEvent(cancellationToken, progress);
            }

            if (this.GetDeviceInfoTaskEvent != null)
            {
                // Each Get call leaves its reply in _protocol.Response, so the matching Check
                // handler must run right after it, before another request overwrites the reply.
                await this.GetDeviceInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
            }

            if (this.CheckDeviceInfoEvent != null)
            {
                this.CheckDeviceInfoEvent(progress);
            }
            
            if (this.CheckProtocolAddressEvent != null)
            {
                this.CheckProtocolAddressEvent(progress);
            }

            if (this.GetStatusInfoTaskEvent != null)
            {
                await this.GetStatusInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
            }

            if (this.CheckStatusInfoEvent != null)
            {
                this.CheckStatusInfoEvent(progress);
            }

            if (this.GetLoggerInfoTaskEvent != null)
            {
                await this.GetLoggerInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
            }

            if (this.CheckLoggerInfoEvent != null)
            {
                this.CheckLoggerInfoEvent(progress);
            }

            // This event is only subscribed by CheckLoggerInfo, when the logger reports a station
            // different from the selected device.
            if (this.SwitchStationTaskEvent != null)
            {
                await this.SwitchStationTaskEvent(cancellationToken, progress);
            }

            // Second pass of the init handlers. It fires only if the logger check above did not
            // remove them.
            if (this.InitCommunicationObjectsEvent != null)
            {
                this.InitCommunicationObjectsEvent(progress);
            }

            if (this.CheckCommunicationDeviceIsLoggerEvent != null)
            {
                this.CheckCommunicationDeviceIsLoggerEvent(progress);
            }

            if (this.CheckDataTransferEvent != null)
            {
                this.CheckDataTransferEvent(progress);
            }

            if (this.CheckPointerTaskEvent != null)
            {
                // When the pointer query fails, the final pointer steps are removed, so no pointer
                // is written back from values that were never read.
                if (!await this.CheckPointerTaskEvent(cancellationToken, progress))
                {
                    if (this.SetFinalPointerTaskEvent != null)
                    {
                        this.SetFinalPointerTaskEvent -= this.SetFinalPointerTask;
                    }
                    if (this.CheckFinalPointerEvent != null)
                    {
                        this.CheckFinalPointerEvent -= this.CheckFinalPointer;
                    }
                }
            }

            if (this.CheckPointerEvent != null)
            {
                this.CheckPointerEvent(progress);
            }
            
            if (this.GapMessageBeforeDataTaskEvent != null)
            {
                // Runs before InitDataMode because a gap message can reset the device pointers and
                // query them again, which changes _pointerstart and _pointerend.
                await this.GapMessageBeforeDataTaskEvent(cancellationToken, progress);
            }

            if (this.InitDataModeEvent != null)
            {
                // Uses the _pointerstart set by CheckPointer (or refreshed by the gap handling) as
                // the read start in Data mode.
                this.InitDataModeEvent(progress);
            }

            if (this.InitDataStreamEvent != null)
            {
                this.InitDataStreamEvent(progress);
            }

            if (this.GetFirstDateTimeTaskEvent != null)
            {
                // Needs _datamodeid from InitDataMode. It may move _pointerstart forward past
                // entries that have no timestamp.
                await this.GetFirstDateTimeTaskEvent(cancellationToken, progress);
            }

            if (this.SetMaintenanceStartPointerTaskEvent != null)
            {
                // Maintenance only. It waits for the user to confirm a start pointer, which
                // ConfirmMaintenancePointer writes into _pointervalue.
                await this.SetMaintenanceStartPointerTaskEvent(cancellationToken, progress);
            }

            if (this.TransferMaintenanceSetupTaskEvent != null)
            {
                await this.TransferMaintenanceSetupTaskEvent(cancellationToken, progress);
            }

            if (this.TransferDataTaskEvent != null)
            {
                // Holds at most one of the three transfer handlers, because InitTransferMode
                // removes all three before adding the one for the connection's transfer mode.
                await this.TransferDataTaskEvent(cancellationToken, progress);
            }
        }
        
        public override async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            // Cancel is disabled first, because the steps below write to the device and to disk.
            // The whole block is skipped once cancellation has been requested.
            this.CancelButtonEnabled = false;

            /* Final */
            if (!cancellationToken.IsCancellationRequested)
            {
                // Switches back the encoding type that InitDataStream set to Plain for the
                // download.
                CustomEncoding.melvatoEncoding.SetEncodingType(MelvatoEncodingType.Melvato);
                
                /* Connection */
                if (this.SetFinalPointerTaskEvent != null)
                {
                    // Each handler that succeeds removes itself, so a later pass fires only the
                    // steps that have not yet succeeded. Device steps (pointer, unroute, close)
                    // all run before the file work.
                    if(await this.SetFinalPointerTaskEvent(cancellationToken, progress))
                    {
                        this.SetFinalPointerTaskEvent -= this.SetFinalPointerTask;
                    }
                }

                if (this.CheckFinalPointerEvent != null)
                {
                    if (this.CheckFinalPointerEvent(progress))
                    {
                        this.CheckFinalPointerEvent -= this.CheckFinalPointer;
                    }
                }
            
                if (this.UnrouteDeviceTaskEvent != null)
                {
                    if(await this.UnrouteDeviceTaskEvent(cancellationToken, progress))
                    {
                        this.UnrouteDeviceTaskEvent -= this.UnrouteDeviceTask;
                    }
                }
            
                if (this.CloseConnectionTaskEvent != null)
                {
                    if(await this.CloseConnectionTaskEvent(cancellationToken, progress))
                    {
                        this.CloseConnectionTaskEvent -= this.CloseConnectionTask;
                    }
                }
                
                if (this.SwitchOnMeasurementCheckEvent != null)
                {
                    this.SwitchOnMeasurementCheckEvent(progress);
                }

                if (this.SaveDataEvent != null)
                {
                    // SaveData runs before AppendData because AppendData works on the file
                    // SaveData just wrote. SaveStation runs last and checks HasError, so stored
                    // pointers are only advanced when the save and append recorded no error.
                    if (this.SaveDataEvent(progress))
                    {
                        this.SaveDataEvent -= this.SaveData;
                    }
                } 
                
                if (this.AppendDataEvent != null)
                { 
                    if (this.AppendDataEvent(progress))
                    {
                        this.AppendDataEvent -= this.AppendData;
                    }
                }
                
                if (this.SaveStationEvent != null)
                {
                    if (this.SaveStationEvent(progress))
                    {
                        this.SaveStationEvent -= this.SaveStation;
                    }
                }
            }
        }

        #endregion

        #region private events

        /// <summary>
        /// Synchronous steps. Each takes the progress reporter and returns success. Each event is
        /// fired only when at least one handler is subscribed.
        /// </summary>
        private event ControllerEvent InitCommunicationObjectsEvent = null;

        private event ControllerEvent CheckCommunicationDeviceIsLoggerEvent = null;

        private event ControllerEvent InitPointerEvent = null;
        
        private event ControllerEvent InitTransferModeEvent = null;

        private event ControllerEvent CheckDataTransferEvent = null;

        private event ControllerEvent InitDataModeEvent = null;

        private event ControllerEvent CheckDeviceInfoEvent = null;
        private event ControllerEvent CheckStatusInfoEvent = null;
        private event ControllerEvent CheckLoggerInfoEvent = null;
        private event ControllerEvent CheckProtocolAddressEvent = null;

        private event ControllerEvent CheckPointerEvent = null;
        private event ControllerEvent CheckFinalPointerEvent = null;

        private event ControllerEvent InitDataStreamEvent = null;

        private event ControllerEvent SaveDataEvent = null;
        private event ControllerEvent AppendDataEvent = null;
        private event ControllerEvent SaveStationEvent = null;

        private event ControllerEvent SwitchOffMeasurementCheckEvent = null;
        private event ControllerEvent SwitchOnMeasurementCheckEvent = null;

        #endregion

        #region private methods

        /// <summary>
        /// Extends the base initialization. After a successful base call on a Bluetooth connection,
        /// it subscribes the permission check and raises the progress maximum by one for that extra
        /// step.
        /// </summary>
        public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
        {
            var _result = base.InitCommunicationObjects(progress);
            
            if ((_result) && (this._connection != null) && (this._connection.Type == ConnectionType.Bluetooth))
            {
                this.CheckPermissionBluetoothTaskEvent += this.CheckPermissionBluetoothTask;
                
                progress.Report(new ProtocolProgress {IncMaxValue = 1 });
            }

            return _result;
        }

        /// <summary>
        /// Sets the pair that CheckPointerTask sends as "P=&lt;request&gt; &lt;number&gt;". Only
        /// the archive job continues from the station's stored pointer and number. The other jobs
        /// use fixed negative codes, which SetFinalPointerTask also reuses.
        /// </summary>
        private Boolean InitPointer(IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            switch (this.Job)
            {
                case CommunicationJobs.LoadDataArchive:
                    if (this._station != null)
                    {
                        this._pointerrequest = this._station.DataPointer;
                        this._pointernumber = this._station.DataPointerNumber;
                    }
                    else
                    {
                        // The archive job cannot continue without a stored station, and it reports
                        // this with the same error code as an unknown job.
                        this.AddError(CommunicationErrors.ErrorUnknowJob);
                        return false;
                    }
                    break;
                case CommunicationJobs.LoadDataMaintenance:
                    this._pointerrequest = -1;
                    this._pointernumber = -2;
                    break;
                case CommunicationJobs.LoadDataDump:
                    this._pointerrequest = -2;
                    this._pointernumber = -2;
                    break;
                case CommunicationJobs.DeleteAllDataPointers:
                    this._pointerrequest = -1;
                    this._pointernumber = -3;
                    break;
                case CommunicationJobs.ResetDataMemory:
                    this._pointerrequest = -1;
                    this._pointernumber = -4;
                    break;
                default:
                    this.AddError(CommunicationErrors.ErrorUnknowJob);
                    return false;
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Picks the download handler from the connection's transfer mode. It removes all three
        /// first (removing a handler that is not subscribed does nothing), so repeated calls from
        /// SwitchStationTask leave one handler, not several.
        /// </summary>
        private Boolean InitTransferMode(IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            this.TransferDataTaskEvent -= this.TransferDataBlockwiseTask;
            this.TransferDataTaskEvent -= this.TransferDataStreamingTask;
            this.TransferDataTaskEvent -= this.TransferDataAllTask;

            switch (this._connection.DataTransferMode)
            {
                case ConnectionDataTransferMode.Blockwise:
                    this.TransferDataTaskEvent += this.TransferDataBlockwiseTask;
                    break;
                case ConnectionDataTransferMode.Streaming:
                    this.TransferDataTaskEvent += this.TransferDataStreamingTask;
                    break;
                case ConnectionDataTransferMode.All:
                    this.TransferDataTaskEvent += this.TransferDataAllTask;
                    break;
                default:
                    this.AddError(CommunicationErrors.ErrorUnknowJob);
                    return false;
            }

            progress.Report(new ProtocolProgress { IncMaxValue = 1, IncValue = 1 });

            return true;
        }

        /// <summary>
        /// Decides and checks the file the download will be written to, before any data is
        /// requested. Archive also requires the station's setup file to pass
        /// DataSetup.CheckSetupFile.
        /// </summary>
        private Boolean CheckDataTransfer(IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            // Cleared first so a name from an earlier run is not reused, and so the empty check
            // below catches helpers that return nothing.
            this._datafilename = "";

            switch (this.Job)
            {
                case CommunicationJobs.LoadDataArchive:
                    this._datafilename = ArchiveHelper.ArchiveDataFileName(this._station);
                    if (!DataSetup.CheckSetupFile(this._station))
                    {
                        this.AddError(CommunicationErrors.SetupFileAccess);
                        return false;
                    }
                    break;
                case CommunicationJobs.LoadDataMaintenance:
                    if(this._station != null)
                    {
                        this._datafilename = ArchiveHelper.ArchiveDataFileName(this._station);
                    }
                    else
                    {
                        // Maintenance without a known station builds a name in the data directory
                        // from the logger's station number and ID, with a .csv extension.
                        this._datafilename = Path.Combine(ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(Config.DataDirectory), StationsHelper.FileName(this.StationNumber, this.MelvatoID));
                        this._datafilename = Path.ChangeExtension(this._datafilename, ".csv");
                    }
                    break;
                case CommunicationJobs.LoadDataDump:
                    this._datafilename = Path.Combine(ExternalStorageHelper.UpdateConfigDirectoryForExternalStorage(Config.DataDirectory), StationsHelper.FileName(this.StationNumber, this.MelvatoID));
                    // The dump file name gets a "_Dump" suffix before the extension is changed to
                    // .csv.
                    this._datafilename += "_Dump";
                    this._datafilename = Path.ChangeExtension(this._datafilename, ".csv");
                    break;
                default:
                    // Jobs other than the three load jobs never subscribe this handler. If one
                    // reaches here, it fails without adding an error.
                    return false;
            }

            if (String.IsNullOrEmpty(this._datafilename))
            {
                this.AddError(CommunicationErrors.ErrorFileSaving);
                return false;
            }

            // Checking write access here makes an unwritable file fail before the download rather
            // than after it.
            if (!FileHelper.CheckFileWrite(this._datafilename))
            {
                this.AddError(CommunicationErrors.DataFileAccess);
                return false;
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Archive downloads only data when the stored station has the same setup hash as the
        /// device and DataSetup.CheckSetupHash passes. Otherwise the archive job, like the
        /// maintenance and dump jobs, downloads setup and data.
        /// </summary>
        private Boolean InitDataMode(IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            switch (this.Job)
            {
                case CommunicationJobs.LoadDataArchive:

                    this._datamode = CommunicationDataModes.Both;
                    if ((this._station != null) && (this._station.DataSetupHash == this.SetupHash))
                    {
                        if (DataSetup.CheckSetupHash(this._station) == true)
                        {
                            this._datamode = CommunicationDataModes.Data;
                        }
                    }
                    break;
                case CommunicationJobs.LoadDataMaintenance:
                    this._datamode = CommunicationDataModes.Both;
                    break;
                case CommunicationJobs.LoadDataDump:
                    this._datamode = CommunicationDataModes.Both;
                    break;
                default:
                    this.AddError(CommunicationErrors.ErrorUnknowJob);
                    return false;
            }

            switch (this._datamode)
            {
                case CommunicationDataModes.Setup:
                    this._datamodeid = "s";
                    // Setup and Both modes start reading at the fixed position -100 rather than at
                    // the data start pointer. Data mode starts at _pointerstart.
                    this._pointervalue = -100;
                    break;
                case CommunicationDataModes.Data:
                    this._datamodeid = "d";
                    this._pointervalue = this._pointerstart;
                    break;
                case CommunicationDataModes.Both:
                    this._datamodeid = "b";
                    this._pointervalue = -100;
                    break;
                default:
                    this.AddError(CommunicationErrors.ErrorUnknowJob);
                    return false;
            }

            // Recomputes the zero-based display range from the pointers CheckPointer has just
            // read.
            this.SetDisplayPointers();

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// The base check runs first. If it failed without recording an error, a generic version
        /// error is added so the failure is visible. The empty-response and 99 limit checks below
        /// reject the reply without adding an error of their own.
        /// </summary>
        private Boolean CheckDeviceInfo(IProgress<ProtocolProgress> progress)
        {
            if (!CheckDeviceInfoBase(progress))
            {
                if (!HasError())
                {
                    this.AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            var _response = this._protocol.Response;

            if (String.IsNullOrEmpty(_response))
            {
                return false;
            }

            if (this._protocol.ComplexeKey >= 99)
            {
                return false;
            }

            if (this._protocol.DeviceNumber >= 99)
            {
                return false;
            }

            // Fills _schema from the device info text. A parse failure is reported as a version
            // error.
            if (!SchemaTextHelper.TxtBlockDeviceInfo(_response, this._schema))
            {
                this.AddError(CommunicationErrors.ErrorCheckVersions);
                return false;
            }

            return true;
        }

        private Boolean CheckStatusInfo(IProgress<ProtocolProgress> progress)
        {
            if (!CheckStatusInfoBase(progress))
            {
                if (!HasError())
                {
                    this.AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            // Parses the status text into _schema. A failure returns false without adding an
            // error.
            if (!SchemaTextHelper.TxtBlockStatusInfo(this._protocol.Response, this._schema))
            {
                return false;
            }

            // In direct Connection mode with an empty device list, a StationDevice is built from
            // the values read so far, so later steps have a device to address.
            if ((ConnectionObject.Instance.ConnectionMode == ConnectionMode.Connection) && 
                (this._devicelist.DeviceObjects.Count == 0))
            {
                var _device = new StationDevice
                {
                    ComplexeKey = this._protocol.ComplexeKey,
                    DeviceNumber = this._protocol.DeviceNumber,

                    ID = this._schema.ID,

                    SystemID = this.SystemID,
                    DeviceTypeID = this.DeviceTypeID,
                    SetupID = this.SetupID,
                    ConfigID = this.ConfigID,
                    ConfigCount = this.ConfigCount,
                    SoftwareVersionID = this.SoftwareVersion,
                    HardwareVersionID = this.HardwareVersion,

                    SerialNumber = this.SerialNumber,
                    OverlayNumber = this.OverlayNumber,
                    Device = this.Device,

                    DeviceClassID = this.DeviceClassID,

                    PortsBitPattern = this.BitPattern,
                    ConnectionPort = this.ConnectionPort,
                    RecoveryTime = this.RecoveryTime
                };

                this._devicelist.AddDevice(_device);
            }

            return true;
        }

        /// <summary>
        /// Rejects loggers that report erased values: MelvatoID at its maximum, an empty station
        /// number, setup hash 0xFFFF or a negative ring size.
        /// </summary>
        private Boolean CheckLoggerInfo(IProgress<ProtocolProgress> progress)
        {
            // Same base-check handling as CheckDeviceInfo: a generic version error is added only
            // when the base check left none.
            if (!this.CheckLoggerInfoBase(progress))
            {
                if (!HasError())
                {
                    this.AddError(CommunicationErrors.ErrorCheckVersions);
                }
                return false;
            }

            if (this.MelvatoID == UInt32.MaxValue)
            {
                this.AddError(CommunicationErrors.ErrorDeviceNoLogger);
                return false;
            }
            if (this.StationNumber == "")
            {
                this.AddError(CommunicationErrors.ErrorDeviceNoLogger);
                return false;
            }
            if (this.SetupHash == 0xFFFF)
            {
                this.AddError(CommunicationErrors.ErrorDeviceNoLogger);
                return false;
            }
            if (this.RingBufferSize < 0)
            {
                this.AddError(CommunicationErrors.ErrorDeviceNoLogger);
                return false;
            }

            // DateTime.MinValue means no clock value was read. Otherwise the device time becomes
            // the end of the progress time range and is stored on the selected device.
            if (this._datetime > DateTime.MinValue)
            {
                this.DisplayDateTimeEnd = this._datetime;
                this._devicelist.SelectedDevice.DateTime = this._datetime;
            }
            
            // On first contact the selected device has no station number yet. It takes the
            // logger's values, which must then match any station already chosen for the job.
            if (this._devicelist.SelectedDevice.StationNumber == "")
            {
                this._devicelist.SelectedDevice.StationNumber = this.StationNumber;
                this._devicelist.SelectedDevice.MelvatoID = this.MelvatoID;

                if (this._station != null)
                {
                    if (this._station.StationNumber != this.StationNumber)
                    {
                        this.AddError(CommunicationErrors.ErrorCheckStationID);
                        return false;
                    }
                    if (this._station.MelvatoID != this.MelvatoID)
                    {
                        this.AddError(CommunicationErrors.ErrorCheckStationID);
                        return false;
                    }
                }
            }

            // Station numbers are compared case-insensitively. If the logger reports another
            // station, SwitchStationTask is scheduled and the station lookup below is skipped,
            // because SwitchStationTask selects the station itself.
            if ((this.StationNumber.ToUpper() != this._devicelist.SelectedDevice.StationNumber.ToUpper()) || (this.MelvatoID != this._devicelist.SelectedDevice.MelvatoID))
            {
                this.SwitchStationTaskEvent += this.SwitchStationTask;

                return true;
            }

            // If no station was given, archive and maintenance look one up from the logger's IDs.
            // Dump leaves _station null, and a failed lookup does too.
            if (this._station == null)
            {
                switch (this.Job)
                {
                    case CommunicationJobs.LoadDataArchive:
                    case CommunicationJobs.LoadDataMaintenance:
                    {
                        var _station = StationsHelper.StationOfStationID(this.StationNumber, this.MelvatoID);
                        if (_station != null)
                        {
                            this._station = _station;
                        }
                        break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Parses the reply to CheckPointerTask. A reply containing "&amp;0x" is treated as a
        /// device error throughout this class and is recorded instead of parsed.
        /// </summary>
        private Boolean CheckPointer(IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            var _response = this._protocol.Response;
            if ((_response.Contains("&0x")))
            {
                this.AddDeviceError(_response);
                this.AddInfo(CommunicationInfos.Error);
                return false;
            }

            this._pointerstart = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response);
            this._pointernumber = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointerNumber, _response);
            this._pointerend = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointerEnd, _response);
            // The gap message value is read here and handled later by GapMessageBeforeDataTask.
            this.GapMessage = ProtocolParameter.ParameterWord(ProtocolParameters.DataGapMessage, _response);

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Parses the reply to the "Q=" request. Its first two characters become the new pointer
        /// number, with the current number passed to StringToInt as the second argument. Replies
        /// shorter than two characters make Substring throw, which is caught and returns false.
        /// </summary>
        private Boolean CheckFinalPointer(IProgress<ProtocolProgress> progress)
        {
            var _response = this._protocol.Response;

            if (String.IsNullOrEmpty(_response))
            {
                return false;
            }
            // A device error reply is recorded, but parsing still continues below.
            if (_response.Contains("&0x"))
            {
                this.AddDeviceError(_response);
                this.AddInfo(CommunicationInfos.Error);
            }

            try
            {
                this._pointernumber = ValueHelper.StringToInt(_response.Substring(0, 2), this._pointernumber);
            }
            catch
            {
                return false;
            }

            this.IncProgress(progress);
            
            return true;
        }

        /// <summary>
        /// Uses HasError rather than Abort. The stream and writer created here receive every
        /// transfer's data until SaveData flushes them. The encoding type is set to Plain for the
        /// download and restored at the start of finalization.
        /// </summary>
        private Boolean InitDataStream(IProgress<ProtocolProgress> progress)
        {
            if (this.HasError())
            {
                return false;
            }
            
            this._datastream = new MemoryStream();
            this._datastreamwriter = new StreamWriter(this._datastream, Config.UTF8Encoding);
            CustomEncoding.melvatoEncoding.SetEncodingType(MelvatoEncodingType.Plain);
            
            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Runs only when a stream exists. With no stream it still counts progress and succeeds.
        /// </summary>
        private Boolean SaveData(IProgress<ProtocolProgress> progress)
        {           
            if (this._datastream != null)
            {
                // Flushes the writer so characters still in its buffer reach the memory stream
                // before the stream is handed to the file helper.
                this._datastreamwriter.Flush();


                var _result = DataFileHelper.ReceivedDataStreamToFile(this._datastream, this._datafilename);
                switch (_result)
                {
                    // A result of 0 opens the saved file. On the Learning platform it opens in the
                    // selected schema's page, if one is registered. Result -17 is accepted without
                    // opening the file or adding an error. Any other result is a save error.
                    case 0:

                        if (Config.ProgramPlatform == ProgramPlatform.Learning)
                        {
                            if (SchemaListObject.Instance.BaseSchemaPages.ContainsKey(SchemaListObject.Instance.SelectedSchema.ID))
                            {
                                SchemaListObject.Instance.BaseSchemaPages[SchemaListObject.Instance.SelectedSchema.ID].Open(this._datafilename);
                            }
                        }
                        else
                        {
                            DataFileObject.Instance.Open(this._datafilename);
                        }
                        break;
                    case -17:
                        break;
                    default:
                        this.AddError(CommunicationErrors.ErrorFileSaving);
                        return false;
                }
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Decides whether the newly saved file is merged into the station's existing data. Archive
        /// appends whenever a station is known. Maintenance appends only on the Windows platform
        /// with a known station, and only when the user's answer sets _append. Other jobs return
        /// false without an error.
        /// </summary>
        private Boolean AppendData(IProgress<ProtocolProgress> progress)
        {
            if (this.HasError())
            {
                return false;
            }

            var _append = false;

            switch (this.Job) 
            {
                case CommunicationJobs.LoadDataArchive:
                    if (this._station != null)
                    {
                        _append = true;
                    }
                    break;
                case CommunicationJobs.LoadDataMaintenance:
                    if (Config.ProgramPlatform == ProgramPlatform.Windows)
                    {
                        if (this._station != null)
                        {
                            Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgAppendData"),
                                (Boolean result) =>
                                {
                                    _append = result;
                                }
                                , LngMng.GetString("MsgTitleConfirmation")
                                , LngMng.GetString("ButtonYes")
                                , LngMng.GetString("ButtonNo"));
                        }
                    }
                    break;
                default:
                    return false;
            }

            if (_append)
            {
                var _result = DataAppend.AppendData(this._datafilename, this._station, this.SetupHash);
                // A "no data found" result from DataAppend is not treated as an error. Any other
                // non-zero result is.
                if (_result != ErrorConstants.ERR_DATA_NODATAFOUND)
                {
                    if (_result != 0)
                    {
                        this.AddError(CommunicationErrors.DataAppending);
                        return false;
                    }
                }  
            }
            
            // Only in Data mode is the setup brought up to date through SetupHelper.UpdateSetup
            // for this file and station.
            if (this._datamode == CommunicationDataModes.Data)
            {
                SetupHelper.UpdateSetup(this._datafilename, this._station);
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Writes the read position, pointer number and setup hash back to the stored station. It
        /// saves only when one of them changed, and it does nothing after an error.
        /// </summary>
        private Boolean SaveStation(IProgress<ProtocolProgress> progress)
        {
            if(this.HasError())
            {
                return false;
            }
            
            if (this._station != null)
            {
                var _save = false;

                var _savemodified = this._station.Modified;
                
                // Negative pointer values are request codes, not positions, so they are never
                // stored.
                if ((this._pointervalue >= 0) && (this._station.DataPointer != this._pointervalue))
                {
                    this._station.DataPointer = this._pointervalue;
                    _save = true;
                }
                if ((this._pointernumber >= 0) && (this._station.DataPointerNumber != this._pointernumber))
                {
                    this._station.DataPointerNumber = this._pointernumber;
                    // A pointer number taken from the device replaces any local edit, so the edit
                    // flag is cleared.
                    this._station.DataPointerNumberModified = false;
                    _save = true;
                }  

                if (this._station.DataSetupHash != this.SetupHash)
                {
                    this._station.DataSetupHash = this.SetupHash;
                    _save = true;
                }

                if (_save)
                {
                    StationsListObject.Instance.SaveDataPart(this._station);
                    // Restores the Modified flag captured before the changes, so saving these
                    // pointer fields leaves it as it was.
                    this._station.Modified = _savemodified;
                }
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Paired with SwitchOnMeasurementCheck. New-data checking stays off from before the
        /// pointer setup until finalization.
        /// </summary>
        private Boolean SwitchOffMeasurementCheck(IProgress<ProtocolProgress> progress)
        {
            MeasurementObject.Instance.CheckNewData = false;

            this.IncProgress(progress);

            return true;
        }
        private Boolean SwitchOnMeasurementCheck(IProgress<ProtocolProgress> progress)
        {
            MeasurementObject.Instance.CheckNewData = true;

            this.IncProgress(progress);

            return true;
        }
        #endregion

        #region internal events

        /// <summary>
        /// Asynchronous steps returning Task of bool. The device variants also take the target
        /// device. CheckPermissionBluetoothTaskEvent uses the synchronous ControllerEvent type.
        /// </summary>
        private event ControllerTaskEvent OpenConnectionTaskEvent = null;
        private event ControllerTaskEvent CloseConnectionTaskEvent = null;
        
        private event ControllerEvent CheckPermissionBluetoothTaskEvent = null;
        
        private event ControllerTaskEvent RouteDeviceTaskEvent = null;
        private event ControllerTaskEvent UnrouteDeviceTaskEvent = null;

        private event ControllerDeviceTaskEvent GetDeviceInfoTaskEvent = null;
        private event ControllerDeviceTaskEvent GetStatusInfoTaskEvent = null;
        private event ControllerDeviceTaskEvent GetLoggerInfoTaskEvent = null;

        private event ControllerTaskEvent CheckPointerTaskEvent = null;
        private event ControllerTaskEvent GapMessageBeforeDataTaskEvent = null;

        private event ControllerTaskEvent TransferDataTaskEvent = null;

        private event ControllerTaskEvent SetFinalPointerTaskEvent = null;

        private event ControllerTaskEvent GetFirstDateTimeTaskEvent = null;
        private event ControllerTaskEvent SetMaintenanceStartPointerTaskEvent = null;
        private event ControllerTaskEvent TransferMaintenanceSetupTaskEvent = null;

        private event ControllerTaskEvent SwitchStationTaskEvent = null;

        #endregion

        #region internal methods

        /// <summary>
        /// When the connection is already open, the identity properties are copied from the schema
        /// before the base open runs, so they carry the schema's values.
        /// </summary>
        private async Task<Boolean> OpenConnectionTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (ConnectionObject.Instance.IsConnected)
            {
                this.SystemID = this._schema.SystemID;
                this.DeviceTypeID = this._schema.DeviceTypeID;
                this.SetupID = this._schema.SetupID;
                this.ConfigID = this._schema.ConfigID;
                this.SoftwareVersion = this._schema.SoftwareVersionID;
                this.HardwareVersion = this._schema.HardwareVersionID;

                this.Device = this._schema.Device;
            }

            return await this.OpenConnectionTaskBase(cancellationToken, progress);
        }

        /// <summary>
        /// Sends the pointer query. For example, an archive station with stored pointer 1234 and
        /// number 3 sends "&lt;P=1234 3" with ";" as the end string, while a dump sends "&lt;P=-2
        /// -2". CheckPointer parses the reply.
        /// </summary>
        private async Task<Boolean> CheckPointerTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressCheckPointer") });

            const String _requeststart = "<";
            var _requestparts = "P=" + this._pointerrequest.ToString() + " " +                                 // Pointer Request
                this._pointernumber.ToString();                                                                 // Pointer Number
            const String _requestend = ";";
            ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
            if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
            {
                return false;
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Writes the final read position back to the device. It is skipped only when the recorded
        /// error is exactly the connection-open error, since then no session exists.
        /// </summary>
        private async Task<Boolean> SetFinalPointerTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.HasError() && (this.Errors == CommunicationErrors.ErrorConnectionOpen))
            {
                return false;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSetFinalPointer") });

            String _requestparts;
            // A number below -1 (the maintenance, dump, delete and reset codes, or after gap
            // handling) always sends position -1. For example, reset sends "<Q=-1 -4".
            if (this._pointernumber < -1)
            {
                _requestparts = "Q=-1 " + this._pointernumber.ToString();
            }
            else if (this._pointernumber < 0)
            {
                // A number of -1 sends the read position only if that position is itself negative,
                // and otherwise sends -1.
                if (this._pointervalue < 0)
                {
                    _requestparts = "Q=" + this._pointervalue.ToString() + " " + this._pointernumber.ToString();
                }
                else
                {
                    _requestparts = "Q=-1 " + this._pointernumber.ToString();
                }
            }
            else
            {
                // A non-negative number (archive) stores the actual read position. For example,
                // after reading to 2048 with number 3 the request is "<Q=2048 3".
                _requestparts = "Q=" + this._pointervalue.ToString() + " " + this._pointernumber.ToString();
            }
            const String _requeststart = "<";
            const String _requestend = ";";
            ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
            if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
            {
                return false;
            }
            
            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Waits up to 60 seconds for ConfirmMaintenancePointer to complete the completion source.
        /// A linked token ends the wait when the outer token is cancelled. The result comes from
        /// the confirmation, and a timeout records an error and yields false.
        /// </summary>
        private async Task<Boolean> SetMaintenanceStartPointerTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressSetStartPointer") });

            var _result = false;
            
            // ConfirmationMode is cleared in the finally block, so it never stays set if the wait
            // throws.
            this.ConfirmationMode = true;
            try
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                { 
                    const Double _timeout = 60;
                    cts.CancelAfter(TimeSpan.FromSeconds(_timeout));
                
                    this.confirmationtaskcompletionsource = new TaskCompletionSource<Boolean>();
                    var responsetask = this.confirmationtaskcompletionsource.Task;

                    if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(_timeout, cts.Token, progress)) == responsetask)
                    {
                        await responsetask;
                        _result = responsetask.Result;
                    } 
                    else 
                    {
                        this.AddError(CommunicationErrors.ErrorConfirmationTimedOut);
                        _result = false;
                    }
                    
                    // Cancels the linked source so the timeout task stops once a response has
                    // arrived.
                    cts.Cancel();
                }
            }
            finally
            {
                this.ConfirmationMode = false;
            }

            // A wake-up is sent after the wait, which may have lasted up to a minute.
            await this.SendWakeUpTask(cancellationToken, progress);

            this.IncProgress(progress);

            return _result;
        }

        /// <summary>
        /// Moves _pointerstart forward until a block with a real first timestamp is found, and uses
        /// that timestamp as the start of the progress time range. A device error reply ends the
        /// loop without moving the start.
        /// </summary>
        private async Task<Boolean> GetFirstDateTimeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressDataDateTime") });

            var _repeat = true;
            while (_repeat)
            {
                _repeat = false;

                const String _requeststart = "<";
                var _requestparts = "B" + this._datamodeid + "=" + this._pointerstart.ToString();
                const String _requestend = ";";
                ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
                if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                    ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
                {
                    return false;
                }

                var _response = this._protocol.Response;
                if ((_response.Contains("&0x")))
                {
                    this.AddDeviceError(_response);
                    this.AddInfo(CommunicationInfos.Error);
                }
                else
                {
                    this.DisplayDateTimeStart = DataTimeHelper.FirstDateTimeOfData(this._protocol.Data);
                    // An entry with no timestamp leads to a retry at the pointer the device
                    // returned, unless that pointer is within six positions of the end. For
                    // example, with start 100 and end 500, a reply pointer 120 retries from 120,
                    // while 497 (above 494) stops with the start unchanged.
                    if (this.DisplayDateTimeStart.Equals(DateTime.MinValue))
                    {
                        _repeat = true;

                        var _pointer = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response);
                        if (this._pointerstart > this._pointerend)
                        {
                            // In the wrapped case, stopping also requires the returned pointer to
                            // be past the wrap point (below the old start).
                            if ((_pointer < this._pointerstart) && (_pointer > this._pointerend - 6))
                            {
                                _repeat = false;
                            }
                        }
                        else
                        {
                            if (_pointer > this._pointerend - 6)
                            {
                                _repeat = false;
                            }
                        }

                        if (_repeat)
                        {
                            this._pointerstart = _pointer;
                        }
                    }
                }
            }

            // Recomputes the display range from the refined start.
            SetDisplayPointers();

            IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Requests "B&lt;mode&gt;=&lt;position&gt;" repeatedly, appending each reply's data to the
        /// stream. Each step advances _pointervalue to the reply's DataPointer, falling back to the
        /// current value, and the loop ends when it equals _pointerend. For example, with start
        /// 100, end 300 and replies of 164, 228 and 300, three requests are sent. Any exception
        /// while writing is reported as a stream error.
        /// </summary>
        private async Task<Boolean> TransferDataBlockwiseTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });
            
            try
            {
                if (this.TransferMaintenanceSetupTaskEvent != null)
                {
                    if ((this._datamode == CommunicationDataModes.Setup) || (this._datamode == CommunicationDataModes.Both))
                    {
                        // When the maintenance setup transfer ran first and wrote setup data, the
                        // stream is positioned at its end so blocks follow that data.
                        this._datastream.Seek(0, SeekOrigin.End);
                    }
                }

                Boolean _dotransfer = true;

                // Remembers the last position whose block contained a "D;" or "A;" marker. If a
                // request fails, _pointervalue reverts to it, so the final pointer and station
                // save do not move past that position.
                var _pointerabort = this._pointervalue;
                while(_dotransfer)
                {
                    const String _requeststart = "<";
                    var _requestparts = "B" + this._datamodeid + "=" + this._pointervalue.ToString();
                    const String _requestend = ";";
                    ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
                    if(!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                        ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
                    {
                        this._pointervalue = _pointerabort;
                        _dotransfer = false;
                        return false;
                    }
                    
                    var _response = this._protocol.Response;
                    if ((_response.Contains("&0x")))
                    {
                        _dotransfer = false;
                        this.AddDeviceError(_response);
                        this.AddInfo(CommunicationInfos.Error);
                        return false;
                    }

                    if ((this._protocol.Data.Contains("D;")) || (this._protocol.Data.Contains("A;")))
                    {
                        _pointerabort = this._pointervalue;
                    }
                    this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);

                    if (this._pointervalue == this._pointerend)
                    {
                        _dotransfer = false;
                    }

                    if (!String.IsNullOrEmpty(this._protocol.Data))
                    {
                        this._datastreamwriter.Write(this._protocol.Data);
                    }

                    this.DisplayPointerProgress = this._pointervalue;
                }
            }
            catch
            {
                this.AddError(CommunicationErrors.StreamWriting);
                return false;
            }
                
            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Fetches a single block without the end check or a progress step. The streaming transfer
        /// uses it to recover after a CRC retrigger.
        /// </summary>
        private async Task<Boolean> RequestDataBlockwiseTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            const String _requeststart = "<";
            var _requestparts = "B" + this._datamodeid + "=" + this._pointervalue.ToString();
            const String _requestend = ";";
            ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
            if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
            {
                return false;
            }

            var _response = this._protocol.Response;
            if ((_response.Contains("&0x")))
            {
                this.AddDeviceError(_response);
                this.AddInfo(CommunicationInfos.Error);
                return false;
            }

            this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);

            if (!String.IsNullOrEmpty(this._protocol.Data))
            {
                this._datastreamwriter.Write(this._protocol.Data);
            }

            this.DisplayPointerProgress = this._pointervalue;

            return true;
        }

        /// <summary>
        /// Sends "S&lt;mode&gt;=&lt;position&gt;" and receives data through the streaming callback,
        /// which updates progress. A successful reply sets the final position and ends the loop. A
        /// failed send is handled by its protocol error, as described below.
        /// </summary>
        private async Task<Boolean> TransferDataStreamingTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }
                
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });
            
            try
            {
                Boolean _dotransfer = true;

                this._protocol.OnStreamingResponse += this.OnDataStreamingResponse;

                while (_dotransfer)
                {
                    const String _requeststart = "<";
                    var _requestparts = "S" + this._datamodeid + "=" + this._pointervalue.ToString();
                    const String _requestend = ";";
                    ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
                    if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                        ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal, 0, cancellationToken, progress))
                    {
                        var _response = this._protocol.Response;

                        // On a CRC retrigger, the CRC error is taken out of Errors. Only if no
                        // other error remains is the data kept and the position advanced. One
                        // block is then read blockwise with the callback detached, and streaming
                        // resumes from the new position.
                        if (_protocol.Error == ProtocolErrors.RetriggerCRC16Invalid)
                        {
                            this.Errors -= CommunicationErrors.ErrorResponseCRC16;
                            if (this.Errors == 0)
                            {
                                this.Infos &= ~(CommunicationInfos.Error);

                                if(!String.IsNullOrEmpty(this._protocol.Data))
                                {
                                    this._datastreamwriter.Write(this._protocol.Data);
                                }
                                this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);
                            
                                this._protocol.OnStreamingResponse -= this.OnDataStreamingResponse;

                                try
                                {
                                    if (!await this.RequestDataBlockwiseTask(cancellationToken, progress))
                                    {
                                        this.AddError(CommunicationErrors.ErrorResponseCRC16);
                                        return false;
                                    }
                                }
                                finally
                                {
                                    // Reattached in finally, so the loop's next streaming request
                                    // reports progress again even if the blockwise read fails.
                                    this._protocol.OnStreamingResponse += this.OnDataStreamingResponse;
                                }
                            }
                            else
                            {
                                _dotransfer = false;
                                return false;
                            }
                        }
                        else if (_protocol.Error == ProtocolErrors.ResponseFromStreaming)
                        {
                            // A ResponseFromStreaming error records how far the device got before
                            // returning false, so the final pointer reflects the data received.
                            this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);
                            _dotransfer = false;
                            return false;
                        }
                        else
                        {
                            // For other failures the position is only taken from the reply when
                            // the user cancelled.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);
                            }

                            _dotransfer = false;
                            return false;
                        }
                    }
                    else
                    {
                        var _response = this._protocol.Response;
                        if ((_response.Contains("&0x")))
                        {
                            _dotransfer = false;
                            this.AddDeviceError(_response);
                            this.AddInfo(CommunicationInfos.Error);
                            return false;
                        }
                        this._pointervalue = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response, this._pointervalue);
                        _dotransfer = false;
                        this.DisplayPointerProgress = this._pointervalue;
                    }   
                }
            }
            catch
            {
                this.AddError(CommunicationErrors.StreamWriting);
                return false;
            }
            finally
            {
                // Detaches the callback on every exit path, and writes any data left in
                // _protocol.Data into the stream.
                this._protocol.OnStreamingResponse -= this.OnDataStreamingResponse;
                if (!String.IsNullOrEmpty(this._protocol.Data))
                {
                    this._datastreamwriter.Write(this._protocol.Data);
                }
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Downloads everything with one "A&lt;mode&gt;=&lt;position&gt;" request. Data received is
        /// written even when the send reported failure. A device error is recorded but does not
        /// change the result on its own.
        /// </summary>
        private async Task<Boolean> TransferDataAllTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }
            
            progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });
            
            var _success = true; 
            const String _requeststart = "<";
            var _requestparts = "A" + this._datamodeid + "=" + this._pointervalue.ToString();
            const String _requestend = ";";
            ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
            if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal, 0, cancellationToken, progress))
            {
                _success = false;
            }
            
            var _response = this._protocol.Response;
            if (!String.IsNullOrEmpty(_response))
            {
                if (_response.Contains("&0x"))
                {
                    this.AddDeviceError(_response);
                    this.AddInfo(CommunicationInfos.Error);
                }
            }
            
            if (!String.IsNullOrEmpty(this._protocol.Data))
            {
                try
                {
                    this._datastreamwriter.Write(this._protocol.Data);
                }
                catch
                {
                    this.AddError(CommunicationErrors.StreamWriting);
                    _success = false;
                }
            }

            this.IncProgress(progress);

            return _success;
        }
        
        /// <summary>
        /// Only runs requests in Setup or Both mode. It reads setup blocks from the fixed start
        /// -100, following each reply's DataPointer until it becomes non-negative, and writes their
        /// data to the stream before the data transfer appends to it. A device error reply ends the
        /// loop. In Data mode it only counts progress and returns true.
        /// </summary>
        private async Task<Boolean> TransferMaintenanceSetupTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }
            
            var _pointersetup = -100;
            switch (this._datamode)
            {
                case CommunicationDataModes.Setup:
                case CommunicationDataModes.Both:
                    
                    progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressTransferData") });
                    
                    try
                    {
                        var _dotransfer = true;
                        while (_dotransfer)
                        {
                            const String _requeststart = "<";
                            var _requestparts = "B" + this._datamodeid + "=" + _pointersetup.ToString();
                            const String _requestend = ";";
                            ProtocolMessages _expectedmessages = ProtocolMessages.Read; 
                            if (!await this.SendStringTriggeredTask(this._devicelist.SelectedDevice, _requeststart + _requestparts, _requestend,
                                ProtocolTypes.MelvatoProtocol, _expectedmessages, this._waittimenormal,3, cancellationToken, progress))
                            {
                                _dotransfer = false;
                                return false;
                            }
                            
                            var _response = this._protocol.Response;
                            if ((_response.Contains("&0x")))
                            {
                                _dotransfer = false;
                                this.AddDeviceError(_response);
                                this.AddInfo(CommunicationInfos.Error);
                            }
                            else
                            {
                                _pointersetup = ProtocolParameter.ParameterInt(ProtocolParameters.DataPointer, _response);
                                if (_pointersetup >= 0)
                                {
                                    _dotransfer = false;
                                }

                                if (!String.IsNullOrEmpty(this._protocol.Data))
                                {
                                    this._datastreamwriter.Write(this._protocol.Data);
                                }
                            }
                        }
                    }
                    catch
                    {
                        this.AddError(CommunicationErrors.StreamWriting);
                        return false;
                    }

                    this.IncProgress(progress);

                    return false;
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Handles the gap message value read by CheckPointer before any data is requested. Values
        /// 1 and 11 set the reset codes and cancel the job. Values 5, 7, 15 and 17 reset the device
        /// pointer and read the pointers again. Any other value changes nothing.
        /// </summary>
        private async Task<Boolean> GapMessageBeforeDataTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            var _message = this.GapMessage;
            switch (_message)
            {
                case 1:
                case 11:

                    this._pointernumber = -2;
                    this._pointerrequest = -1;

                    this.ManualCancel();

                    break;
                case 5:
                case 7:
                case 15:
                case 17:

                    var _pgr = new ProtocolProgress();
                    // Raises the progress maximum by five for the extra wake-up, reset and
                    // re-query steps below.
                    _pgr.IncMaxValue += 5;            
                    progress.Report(_pgr);
            
                    var _ui = Mvx.IoCProvider.Resolve<IUserInteraction>();
                    // Values 7 and 17 only show an info alert. Values 5 and 15 ask for
                    // confirmation, and a cancel there sets the reset codes and cancels the job.
                    if (_message == 7 || _message == 17)
                    {
                        _ui.Alert(LngMng.GetString("MsgDataGapMessageNoActivePlaceInfo"),
                            null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
                    }
                    else
                    {
                        var _cancel = false;
                        {
                            _ui.Confirm(LngMng.GetString("MsgDataGapMessagePointerOverwritten2Info"),
                                (Boolean result) =>
                                {
                                    _cancel = !(result);
                                }
                                , LngMng.GetString("MsgTitleConfirmation")
                                , LngMng.GetString("ButtonOk")
                                , LngMng.GetString("ButtonCancel"));
                            
                            if (_cancel)
                            {
                                this._pointernumber = -2;
                                this._pointerrequest = -1;
                                this.ManualCancel();
                                return false;
                            }
                        }
                    }

                    await this.SendWakeUpTask(cancellationToken, progress);
                
                    // With number -2, SetFinalPointerTask sends "<Q=-1 -2", and CheckFinalPointer
                    // then parses its reply.
                    this._pointernumber = -2;
                    this._pointerrequest = -1;

                    if (this.SetFinalPointerTaskEvent != null)
                    {
                        await this.SetFinalPointerTaskEvent(cancellationToken, progress);
                    }
                    
                    if (this.CheckFinalPointerEvent != null)
                    {
                        this.CheckFinalPointerEvent(progress);
                    }
                                
                    // Both fields set to -1 make the repeated pointer query send "<P=-1 -1".
                    // CheckPointer then refreshes _pointerstart, _pointerend and the gap message
                    // from the device.
                    this._pointernumber = -1;
                    this._pointerrequest = -1;
 
                    if (this.CheckPointerTaskEvent != null)
                    {
                        await this.CheckPointerTaskEvent(cancellationToken, progress);
                    }
                
                    if (this.CheckPointerEvent != null)
                    {
                        this.CheckPointerEvent(progress);
                    }
            
                    break;
            }

            this.IncProgress(progress);

            return true;
        }

        /// <summary>
        /// Runs only when the logger reports a station other than the selected device. It switches
        /// only in Station connection mode over Serial or Socket. It unroutes, selects the stored
        /// station for the reported IDs, routes again and repeats the init and info steps directly.
        /// Every other case records a station ID error.
        /// </summary>
        private async Task<Boolean> SwitchStationTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
        {
            if (this.Abort())
            {
                return false;
            }

            if ((this.StationNumber.ToUpper() != this._devicelist.SelectedDevice.StationNumber.ToUpper()) ||
                (this.MelvatoID != this._devicelist.SelectedDevice.MelvatoID))
            {
                if (ConnectionObject.Instance.ConnectionMode == ConnectionMode.Station)
                {
                    switch (this._connection.Type)
                    {
                        case ConnectionType.Serial:
                        case ConnectionType.Socket:
                        {
                            // Raises the progress maximum by 12 for the repeated steps below.
                            progress.Report(new ProtocolProgress {IncMaxValue = 12});

                            await this.UnrouteDeviceTaskEvent(cancellationToken, progress);

                            this._station = StationsListObject.Instance.StationFromID(this.StationNumber, this.MelvatoID);
                            if (this._station == null)
                            {
                                this.AddError(CommunicationErrors.ErrorCheckStationID);
                                return false;
                            }
                            StationsListObject.Instance.SelectedStation = this._station;
                            // The schema is taken from the currently selected schema after the
                            // station is selected, so the repeated device and status parsing fills
                            // that schema.
                            this._schema = SchemaListObject.Instance.SelectedSchema;

                            await this.RouteDeviceTaskEvent(cancellationToken, progress);
                            
                            this.InitCommunicationObjects(progress);
                            this.InitPointer(progress);
                            this.InitTransferMode(progress);
                            
                            await this.GetDeviceInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
                            this.CheckDeviceInfoEvent(progress);
                            this.CheckProtocolAddressEvent(progress);

                            await this.GetStatusInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
                            this.CheckStatusInfoEvent(progress);

                            await this.GetLoggerInfoTaskEvent(this._devicelist.SelectedDevice, cancellationToken, progress);
                            this.CheckLoggerInfoEvent(progress);

                            // Returns without its own progress step, because the repeated handlers
                            // report their own.
                            return true;
                        }
                    }
                }

                this.AddError(CommunicationErrors.ErrorCheckStationID);
                return false;
            }

            this.IncProgress(progress);
            
            return true;
        }
        
        /// <summary>
        /// Sets the zero-based display range to the number of positions between start and end. For
        /// example, ring 1000 wrapped from 900 to 100 gives 100 + 1000 - 900 = 200, and unwrapped
        /// 100 to 500 gives 400. The current value is then reset to 0.
        /// </summary>
        private void SetDisplayPointers()
        {
            this.DisplayPointerStart = 0;

            if (this._pointerstart > this._pointerend)
            {
                this.DisplayPointerEnd = this._pointerend + this.RingBufferSize - this._pointerstart;
            }
            else
            {
                this.DisplayPointerEnd = this._pointerend - this._pointerstart;
            }

            this.DisplayPointerValue = this.DisplayPointerStart;
        }

        /// <summary>
        /// Estimates the time of the current position by linear interpolation. For example, with
        /// start 10:00, end 12:00, range 0 to 400 and progress 100, the ratio is 0.25 and the
        /// result is 10:30. The start time is used when progress is at the start or the range is
        /// empty, which avoids a division by zero.
        /// </summary>
        private void CalcDisplayDateTimeProgress()
        {
            if ((this._displaypointerprogress != this._displaypointerstart) && 
                (this._displaypointerend != this._displaypointerstart))
            {
                var _span = this._displaydatetimeend.Subtract(this._displaydatetimestart); 
                var _span_div = Convert.ToDouble(this._displaypointerprogress - this._displaypointerstart) / 
                    Convert.ToDouble(this._displaypointerend - this._displaypointerstart);
                
                var _span_calc = Convert.ToDouble(_span.Ticks * _span_div);

                try
                {
                    DisplayDateTimeProgress = this._displaydatetimestart.Add(TimeSpan.FromTicks(Convert.ToInt64(_span_calc)));
                }
                catch
                {
                    DisplayDateTimeProgress = this._displaydatetimestart;
                }
            }
            else
            {
                DisplayDateTimeProgress = this._displaydatetimestart;
            }
        }
        
        /// <summary>
        /// Converts the user-chosen display offset back to a ring position, stores it as the read
        /// start, and completes the wait in SetMaintenanceStartPointerTask. For example, ring 1000
        /// wrapped from start 900 with offset 150 gives 1050 - 1000 = 50, while an unwrapped start
        /// 100 gives 250. TrySetResult does not throw if the wait already finished.
        /// </summary>
        public void ConfirmMaintenancePointer()
        {
            Int32 _displaypointervalue;

            if (this._pointerstart > this._pointerend)
            {
                _displaypointervalue = this._pointerstart + this._displaypointervalue;
                if (_displaypointervalue > this.RingBufferSize)
                {
                    _displaypointervalue -= RingBufferSize;
                }
            }
            else
            {
                _displaypointervalue = this._pointerstart + this._displaypointervalue;
            }

            this._pointervalue = _displaypointervalue;

            this.confirmationtaskcompletionsource.TrySetResult(true);
        }

        /// <summary>
        /// Called by the protocol while streaming. A pointer of Int32.MinValue is ignored. Of the
        /// valid callbacks, only every fifth updates the progress and CRC display: callbacks one to
        /// four only count, and the fifth updates and resets the counter.
        /// </summary>
        private void OnDataStreamingResponse(Object o, Int32 pointer, Int32 crcerrors)
        {
            if (pointer > Int32.MinValue) 
            {
                this.updatecount += 1;
                if (this.updatecount > 4)
                {
                    this.DisplayPointerProgress = pointer;
                    this.DisplayCRCErrors = crcerrors;
                    this.updatecount = 0;
                }
            }
        }
        
        #endregion
    }
}
