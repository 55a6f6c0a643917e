/*
 * Runs a dialog that connects a tracer measurement sensor, initializes it, edits its settings or
 * waits on a list of command tasks, depending on the ConnectDialogModes value handed in with the
 * navigation parameter, and closes with an int result code. Prepare stores the sensor, mode, task
 * list and cancellation source and picks a connection type. Initialize copies the sensor's values
 * into the editable fields. PerformTask is started from Initialize on Windows and from
 * ViewAppeared on Android, and branches into ConnectTask, InitSensor, TasksWaitClose or plain edit
 * setup. Confirm writes changed fields through Transfer and then saves or creates the stored
 * sensor record, while Cancel and ViewDestroy use the same cancellation source as the running
 * work. The TaskRunning flag blocks a second connect or init from starting and keeps OK disabled
 * while work is in progress.
 */
using Commander.Core.Base.Helpers.Error;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Converters;
using MvvmCross.ViewModels;
using MvvmCross;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Base.ViewModels;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Database;

using Melvato.Core.Common.Services;
using Melvato.Core.Connection;

using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using Commander.Core.Tracer.Models;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.Database.Helper.TQ;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Helper.TQ.Sensor;

using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Database.Models;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Protocol.Models.Basic;
using Commander.Core.Connections.Models;
using Commander.Core.Radio.Helpers.Lists;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Constants;

namespace Commander.Core.Tracer.ViewModels
{
    /// <summary>
    /// Receives a MeasurementSensorNestedParameter through Prepare and hands back a
    /// ValueReference&lt;int&gt; holding a result code when it closes through
    /// NavigationService.Close. Some Confirm paths return without closing and leave the dialog
    /// open.
    /// </summary>
    public class TracerDialogConnectViewModel : ViewModelBase, IMvxViewModel<MeasurementSensorNestedParameter, ValueReference<int>>
    {
        #region Private

        /// <summary>
        /// Chooses which of the connect, edit or progress flows runs. Prepare assigns this field
        /// directly, so the starting mode raises no change events and sends no mediator message.
        /// Later changes made through Mode do both.
        /// </summary>
        ConnectDialogModes _mode;
        string _header;

        /// <summary>
        /// Command tasks that are run only in Progress mode, by TasksWaitClose.
        /// </summary>
        TracerCommandsTaskList _tasks;

        /// <summary>
        /// Either taken from the caller in Prepare or created there. The connect, init and write
        /// helpers receive it. Cancel, ViewDestroy and several connect error paths cancel it, each
        /// first checking IsCancellationRequested so it is cancelled only once.
        /// </summary>
        CancellationTokenSource _cancellationtokensource;
        /// <summary>
        /// Open connection of a TQAmpClassic sensor, fetched from the sensor manager in Initialize
        /// or after a first-time init in ConnectTask. Outside EditInDataMode, Connected is true
        /// only while this is non-null. Transfer passes it to WriteParameters in Edit and
        /// EditAfterInit.
        /// </summary>
        IStreamWrapper _streamwrapper;

        /// <summary>
        /// True while ConnectTask, InitSensor or Transfer runs. PerformTask checks it before
        /// starting a connect or init.
        /// </summary>
        bool _taskrunning;
        /// <summary>
        /// Set once InitSensor reports a wrong tracer type. After that, Transfer in EditInDataMode
        /// leaves the fluorescence type out of the parameters it writes.
        /// </summary>
        bool _tracertypechanged;
        #endregion Private

        #region public

        /// <summary>
        /// Besides itself, the setter re-raises the three derived mode flags, because they are
        /// computed from _mode. It also sends the new mode to mediator colleagues registered for
        /// MEDIATOR_TQ_CONNECT_MODE_CHANGED.
        /// </summary>
        public ConnectDialogModes Mode
        {
            get { return _mode; }
            set
            {
                if (_mode != value)
                {
                    _mode = value;
                    RaisePropertyChanged(() => Mode);
                    RaisePropertyChanged(() => ModeIsConnect);
                    RaisePropertyChanged(() => ModeIsEdit);
                    RaisePropertyChanged(() => ModeIsProgress);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_CONNECT_MODE_CHANGED, _mode);
                }
            }
        }

        /// <summary>
        /// Cancel treats these same three modes alike: it only cancels the token, and the running
        /// ConnectTask then closes the dialog.
        /// </summary>
        public bool ModeIsConnect { get { switch (_mode) { case ConnectDialogModes.Connect: case ConnectDialogModes.AutoConnect: case ConnectDialogModes.AutoConnectUsingUSB: return true; default: return false; } } }

        /// <summary>
        /// Only these three modes can enable OK and reach the write paths in Transfer.
        /// </summary>
        public bool ModeIsEdit { get { switch (_mode) { case ConnectDialogModes.Edit: case ConnectDialogModes.EditAfterInit: case ConnectDialogModes.EditInDataMode: return true; default: return false; } } }

        /// <summary>
        /// Progress only runs the task list given in Prepare and offers no editable fields.
        /// </summary>
        public bool ModeIsProgress { get { if (_mode == ConnectDialogModes.Progress) { return true; } else { return false; } } }
        public string Header => _header;

        /// <summary>
        /// Connected and OkEnabled both read this flag, so their change events are raised with it.
        /// </summary>
        public bool TaskRunning
        {
            get { return _taskrunning; }
            set
            {
                if (_taskrunning != value)
                {
                    _taskrunning = value;
                    RaisePropertyChanged(() => TaskRunning);
                    RaisePropertyChanged(() => Connected);
                    RaisePropertyChanged(() => OkEnabled);
                }
            }
        }

        /// <summary>
        /// Starts true so Connected holds before any init has run. InitSensor clears it on every
        /// failure or abort.
        /// </summary>
        bool _taskfinished = true;
        /// <summary>
        /// In EditInDataMode this flag, together with TaskRunning, decides Connected.
        /// </summary>
        public bool TaskFinished
        {
            get { return _taskfinished; }
            set
            {
                if (_taskfinished != value)
                {
                    _taskfinished = value;
                    RaisePropertyChanged(() => TaskFinished);
                    RaisePropertyChanged(() => Connected);
                    RaisePropertyChanged(() => OkEnabled);
                }
            }
        }

        /// <summary>
        /// OK requires that no task is running and that the mode is an edit mode. Then the label
        /// must be non-empty. Fluorescence sensors also need a chosen fluorescence mode, and on
        /// TQAmpV2 a serial number. Other measurement modes pass only for admins. Example: a
        /// TQAmpV2 fluorescence sensor with label "AB12", a mode chosen and an empty serial number
        /// gives false until a serial number is entered.
        /// </summary>
        public bool OkEnabled
        {
            get
            {
                if (_taskrunning)
                {
                    return false;
                }
                if (ModeIsEdit)
                {
                    // Reads the sensor stored by Prepare, so Prepare must run before this property
                    // is queried in an edit mode.
                    switch (_measurementsensor.TQMeasurementMode)
                    {
                        case TQMeasurementModes.Conductivity:
                            return !string.IsNullOrEmpty(_label);
                        case TQMeasurementModes.Fluorescence:
                            // A fluorescence mode of None never enables OK on either known
                            // amplifier type.
                            switch (_measurementsensor.AmplifierType)
                            {
                                case TQAmplifierTypes.TQAmpV2:
                                    if (_fluorescencemode != TQFluorescenceModes.None)
                                    {
                                        return !string.IsNullOrEmpty(_label) && !string.IsNullOrEmpty(_serialnumber);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                case TQAmplifierTypes.TQAmpClassic:
                                    if (_fluorescencemode != TQFluorescenceModes.None)
                                    {
                                        return !string.IsNullOrEmpty(_label);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                // Any amplifier type other than TQAmpV2 and TQAmpClassic cannot
                                // confirm a fluorescence sensor.
                                default:
                                    return false;
                            }
                        // Covers every measurement mode other than conductivity and fluorescence,
                        // including None. Only admins may confirm these.
                        default:
                            if (Config.Admin)
                            {
                                return !string.IsNullOrEmpty(_label);
                            }
                            return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Tells whether the dialog can currently talk to the sensor. Transfer uses it to decide
        /// whether Edit and EditAfterInit write anything.
        /// </summary>
        public bool Connected
        {
            get
            {
                // EditInDataMode has no stream wrapper, so the state comes from the init task: the
                // dialog counts as connected only when InitSensor is not running and has not left
                // TaskFinished false.
                if (Mode == ConnectDialogModes.EditInDataMode)
                {
                    if (_taskrunning)
                    {
                        return false;
                    }
                    if (!_taskfinished)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    // _streamwrapper is only ever fetched for TQAmpClassic sensors. Other
                    // amplifier types therefore read as not connected here, and Transfer writes
                    // nothing for them in Edit or EditAfterInit.
                    return _streamwrapper != null;
                }
            }
        }

        /// <summary>
        /// Starts true.
        /// </summary>
        public bool _fluorescenceedit = true;
        /// <summary>
        /// Tells whether the fluorescence mode may be changed. PerformTask sets it in Edit mode,
        /// ConnectTask sets it after a first-time init, and InitSensor clears it on a wrong tracer
        /// type.
        /// </summary>
        public bool FluorescenceEdit
        {
            get { return _fluorescenceedit; }
            set
            {
                if (_fluorescenceedit != value)
                {
                    _fluorescenceedit = value;
                    RaisePropertyChanged(() => FluorescenceEdit);
                }
            }
        }

        /// <summary>
        /// Set only in Prepare. Most members read it without a null check.
        /// </summary>
        MeasurementSensorObject _measurementsensor;
        public MeasurementSensorObject MeasurementSensor => _measurementsensor;

        string _label = "";
        /// <summary>
        /// Label setter: filters and shortens the text, then always raises change events so a bound
        /// editor shows the cleaned text.
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                // For TQAmpClassic, every character outside A-Z, a-z and 0-9 is removed. Example:
                // "ab-12x" becomes "ab12x".
                if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    Regex r = new Regex("[^A-Za-z0-9]");
                    value = r.Replace(value, "");
                }
                // For every amplifier type the label is then cut to four characters. Continuing
                // the example, "ab12x" becomes "ab12". A null value is not accepted, because
                // Length is read for every amplifier type.
                if (value.Length > 4)
                {
                    value = value.Substring(0, 4);
                }
                if (_label != value)
                {
                    _label = value;
                }
                // Raised even when the stored value did not change, so an editor that typed a
                // rejected or extra character receives the stored text back.
                RaisePropertyChanged(() => Label);
                RaisePropertyChanged(() => OkEnabled);
            }
        }

        /// <summary>
        /// Starts as "1", the lowest address the setter accepts.
        /// </summary>
        string _deviceaddress = ((byte)1).ToString();
        /// <summary>
        /// Accepts only a single character whose StringToInt value lies from 1 through 4. Other
        /// input, such as "5", "12" or an empty string, keeps the old value. The change event still
        /// fires, so the editor reverts to the stored address.
        /// </summary>
        public string DeviceAddress
        {
            get
            {
                return _deviceaddress;
            }
            set
            {
                // A null value fails here, because Length is read before any parsing.
                if (value.Length == 1)
                {
                    int i = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(value, -1);
                    if (i >= 1 && i <= 4)
                    {
                        if (_deviceaddress != value)
                        {
                            _deviceaddress = value;
                        }
                    }
                }
                RaisePropertyChanged(() => DeviceAddress);
            }
        }

        /// <summary>
        /// Starts empty, which the setter itself would never accept. Until a channel is loaded,
        /// SelectedRadioChannel therefore matches only if the channel list has an empty key.
        /// </summary>
        string _radiochannel = string.Empty;
        /// <summary>
        /// Same rule as DeviceAddress, but with the range 1 through 8. SelectedRadioChannel is
        /// re-raised because it is looked up from this field. Example: "9" or "10" leaves the
        /// previous channel in place.
        /// </summary>
        public string RadioChannel
        {
            get
            {
                return _radiochannel;
            }
            set
            {
                if (value.Length == 1)
                {
                    int i = Melvato.Core.Common.Helpers.Values.ValueHelper.StringToInt(value, -1);
                    if (i >= 1 && i <= 8)
                    {
                        if (_radiochannel != value)
                        {
                            _radiochannel = value;
                        }
                    }
                }
                RaisePropertyChanged(() => RadioChannel);
                RaisePropertyChanged(() => SelectedRadioChannel);
            }
        }

        string _serialnumber = "";
        /// <summary>
        /// Stored without filtering or length limit. Only the TQAmpV2 fluorescence branch of
        /// OkEnabled requires it to be non-empty.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return _serialnumber;
            }
            set
            {
                _serialnumber = value;
                RaisePropertyChanged(() => SerialNumber);
                RaisePropertyChanged(() => OkEnabled);
            }
        }

        /// <summary>
        /// Holds the enum default until Initialize, ConnectTask or InitSensor loads a value.
        /// </summary>
        TQFluorescenceModes _fluorescencemode;
        /// <summary>
        /// SelectedFluorescenceMode is derived from this field and OkEnabled depends on it, so both
        /// are re-raised.
        /// </summary>
        public TQFluorescenceModes FluorescenceMode
        {
            get
            {
                return _fluorescencemode;
            }
            set
            {
                if (_fluorescencemode != value)
                {
                    _fluorescencemode = value;
                    RaisePropertyChanged(() => FluorescenceMode);
                    RaisePropertyChanged(() => SelectedFluorescenceMode);
                    RaisePropertyChanged(() => OkEnabled);
                }
            }
        }

        /// <summary>
        /// Starts true until Initialize loads the sensor's own value. Confirm and CreateSensor copy
        /// it into the sensor record.
        /// </summary>
        bool _autoconnect = true;
        /// <summary>
        /// Re-raises OkEnabled as well, although OkEnabled does not read this value.
        /// </summary>
        public bool AutoConnect
        {
            get
            {
                return _autoconnect;
            }
            set
            {
                if (_autoconnect != value)
                {
                    _autoconnect = value;
                    RaisePropertyChanged(() => AutoConnect);
                    RaisePropertyChanged(() => OkEnabled);
                }
            }
        }
        /// <summary>
        /// Connection type chosen in Prepare from the mode. ConnectTask, InitSensor, the
        /// EditInDataMode write and Confirm's port copy all use it. Progress mode leaves it at the
        /// enum default.
        /// </summary>
        TQConnectionTypes _connectiontype;

        /// <summary>
        /// Shared instance, so every dialog shows the same entries.
        /// </summary>
        public Dictionary<TQFluorescenceModes, string> FluorescenceModesComboList => TQFluorescenceModesList.Instance;
        /// <summary>
        /// Finds the combo entry whose key is the current mode.
        /// </summary>
        public KeyValuePair<TQFluorescenceModes, string> SelectedFluorescenceMode
        {
            get
            {
                foreach (var line in FluorescenceModesComboList)
                {
                    if (line.Key == _fluorescencemode)
                    {
                        return line;
                    }
                }
                // When the mode is missing from the shared list, a pair is built whose text comes
                // from the value converter, so the current mode still has a display entry.
                TQFluorescenceModesValueConverter converter = new TQFluorescenceModesValueConverter();
                return new KeyValuePair<TQFluorescenceModes, string>(_fluorescencemode, (string)converter.Convert(_fluorescencemode, null, null, null));
            }
            set
            {
                // Only the key is taken from the selected pair. Its display text is not stored.
                FluorescenceMode = value.Key;
            }
        }

        /// <summary>
        /// Keys are channel strings and values are display texts, from the shared channel list.
        /// </summary>
        public Dictionary<string, string> RadioChannelList => RadioMelvatoChannelList.Instance.TQChannelList;
        /// <summary>
        /// Finds the channel list entry whose key equals the current channel text.
        /// </summary>
        public KeyValuePair<string, string> SelectedRadioChannel
        {
            get
            {
                foreach (var line in RadioChannelList)
                {
                    if (line.Key == _radiochannel)
                    {
                        return line;
                    }
                }
                // Used when nothing matches, such as the initial empty channel. The fallback pair
                // has key "" and text "0".
                return new KeyValuePair<string, string>("", "0");
            }
            set
            {
                // Routed through RadioChannel, so a key that is not a single character from 1
                // through 8 is ignored.
                RadioChannel = value.Key;
            }
        }

        #endregion public

        #region construction

        /// <summary>
        /// All other state comes from Prepare, which the navigation service calls before
        /// Initialize.
        /// </summary>
        public TracerDialogConnectViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
            _taskrunning = false;
        }

        /// <summary>
        /// Picks the header text and the connection type for the mode. Only AutoConnect and
        /// AutoConnectUsingUSB write a connection type back to the sensor.
        /// </summary>
        public void Prepare(MeasurementSensorNestedParameter parameter)
        {
            _measurementsensor = parameter.MeasurementSensor;
            _mode = parameter.Mode;
            _tasks = parameter.Tasks;

            switch (Mode)
            {
                case ConnectDialogModes.Connect:
                    _header = LngMng.GetString("InfoConnectDevice");
                    _connectiontype = _measurementsensor.ConnectionType;
                    break;
                // The connection type comes from the module type. Bluetooth modules use
                // BluetoothLE on TQAmpV2 and BluetoothClassic on TQAmpClassic, radio modules use
                // Radio, and USB-only modules use USB. An unmatched module or amplifier type
                // leaves _connectiontype unchanged.
                case ConnectDialogModes.AutoConnect:
                    _header = LngMng.GetString("BaseAutoConnect");
                    switch (_measurementsensor.ModuleType)
                    {
                        case TQModuleTypes.Bluetooth:
                            switch (_measurementsensor.AmplifierType)
                            {
                                case TQAmplifierTypes.TQAmpV2:
                                    _connectiontype = TQConnectionTypes.BluetoothLE;
                                    break;
                                case TQAmplifierTypes.TQAmpClassic:
                                    _connectiontype = TQConnectionTypes.BluetoothClassic;
                                    break;
                            }
                            break;
                        case TQModuleTypes.Radio:
                            _connectiontype = TQConnectionTypes.Radio;
                            break;
                        case TQModuleTypes.USBOnly:
                            _connectiontype = TQConnectionTypes.USB;
                            break;
                    }
                    // Written back so the sensor and later steps, such as CreateSensor, see the
                    // same type as ConnectTask.
                    _measurementsensor.ConnectionType = _connectiontype;
                    break;
                // Switches the sensor to USB only if USB is among its offered connection types.
                // Otherwise its current type is kept.
                case ConnectDialogModes.AutoConnectUsingUSB:
                    _header = LngMng.GetString("BaseAutoConnect");
                    _connectiontype = _measurementsensor.ConnectionType;
                    if (_measurementsensor.ConnectionTypesList.ContainsKey(TQConnectionTypes.USB))
                    {
                        _measurementsensor.ConnectionType = TQConnectionTypes.USB;
                        _connectiontype = _measurementsensor.ConnectionType;
                    }
                    break;
                // Edit modes keep whatever connection type the sensor already has.
                case ConnectDialogModes.Edit:
                case ConnectDialogModes.EditAfterInit:
                case ConnectDialogModes.EditInDataMode:
                    _header = LngMng.GetString("InfoEditDevice");
                    _connectiontype = _measurementsensor.ConnectionType;
                    break;
                // No connection type is chosen here.
                case ConnectDialogModes.Progress:
                    _header = LngMng.GetString("CommunicationJobPerformCommand");
                    break;
            }

            // A non-empty header from the caller replaces the text chosen per mode.
            if (!string.IsNullOrEmpty(parameter.Header))
            {
                _header = parameter.Header;
            }

            // Reusing the caller's source lets the caller and this dialog cancel the same work.
            if (parameter.CancellationTokenSource != null)
            {
                _cancellationtokensource = parameter.CancellationTokenSource;
            }
            else
            {
                _cancellationtokensource = new CancellationTokenSource();
            }
        }

        #endregion construction

        #region LifeCycle

        /// <summary>
        /// Loads the editable fields, fetches a classic connection where the mode needs one,
        /// subscribes to sensor updates and, on Windows, starts the mode's task.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            if (MeasurementSensor != null)
            {
                bool init = false;
                // An uninitialized sensor fills the fields here only in Edit mode. In the connect
                // modes they stay at their defaults, and ConnectTask fills them after a successful
                // init.
                if (MeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                {
                    switch (Mode)
                    {
                        case ConnectDialogModes.Edit:
                            init = true;
                            break;
                        default:
                            init = false;
                            break;
                    }
                }
                else
                {
                    init = true;
                }
                if (init)
                {
                    // Assigning through the properties runs the label filter and the address and
                    // channel range checks. Example: a stored six-character label is cut to four,
                    // and a stored channel of "0" is not taken.
                    this.Label = MeasurementSensor.Label;
                    this.SerialNumber = MeasurementSensor.Sensor.SerialNumber;
                    this.FluorescenceMode = MeasurementSensor.Sensor.FluorescenceMode;
                    this.AutoConnect = MeasurementSensor.Sensor.AutoConnect;

                    // Device address and radio channel are loaded only for TQAmpClassic. Other
                    // amplifier types keep "1" and an empty channel.
                    if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                    {
                        DeviceAddress = MeasurementSensor.DeviceAddress;
                        RadioChannel = MeasurementSensor.RadioChannel;
                    }
                }
            }

            // EditInDataMode and Progress do not use a live stream, so only the other modes fetch
            // the classic amplifier's connection. This switch reads MeasurementSensor without the
            // null check above, so those modes require a sensor.
            switch (Mode)
            {
                case ConnectDialogModes.EditInDataMode:
                case ConnectDialogModes.Progress:
                    break;
                default:
                    {
                        if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                        {
                            _streamwrapper = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(_measurementsensor.Identifier);
                        }
                    }
                    break;
            }

            // Sensor parameter updates sent through the mediator refresh the fields via
            // UpdateMeasurementSensor.
            Mediator.Register(MediatorConstants.MEDIATOR_TQ_SENSOR_PARAM_UPDATE, UpdateMeasurementSensor);

            // The task is started here on Windows and from ViewAppeared on Android, so on a given
            // platform only one of the two calls starts it.
            if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows)
            {
                PerformTask();
            }
        }

        /// <summary>
        /// Android counterpart of the Windows start in Initialize.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Android)
            {
                PerformTask();
            }
        }

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        /// <summary>
        /// Acts only when the view is finishing and a caller still waits on CloseCompletionSource.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing)
            {
                // A task that is already completed or faulted is left alone, so a normal close is
                // not overwritten.
                if (CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                {
                    if (Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows)
                    {
                        // On Windows, Cancel runs first to stop connect work or to close edit
                        // dialogs with ABORT_COMMAND. It is skipped when the token was already
                        // cancelled, for example after a connect error.
                        if (!_cancellationtokensource.IsCancellationRequested)
                        {
                            Cancel();
                        }
                    }
                    // Releases the waiting caller with a cancelled task instead of a result code.
                    CloseCompletionSource.TrySetCanceled();
                }
            }
            base.ViewDestroy(viewFinishing);
        }

        #endregion LifeCycle

        #region commands

        /// <summary>
        /// A new command object is created on each read of the property.
        /// </summary>
        public IMvxAsyncCommand ConfirmCommand => new MvxAsyncCommand(Confirm);
        /// <summary>
        /// Checks the label, writes changes through Transfer, brings a changed fluorescence mode in
        /// line with the stored sensors, saves or creates the sensor record, and closes with the
        /// result.
        /// </summary>
        async Task Confirm()
        {
            // An empty label shows an alert and returns before any device write. The dialog stays
            // open.
            if (_label.Length < 1)
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(Commander.Core.Lng.LanguageMng.Instance.GetString("MsgSensorErrorNoLabel"), null, Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleError"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                return;
            }

            // On a failed write the dialog stays open, unless a TQAmpClassic sensor's connection
            // is gone. In that case it closes with the error code. For other amplifier types it
            // stays open on failure.
            int result = await Transfer();
            if (result != BasicCommandErrorCodes.RESPONSE_OK)
            {
                if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    IStreamWrapper sw = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(MeasurementSensor.Identifier);
                    if (sw == null)
                    {
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                    }
                }
                return;
            }

            #region mode sensor wrong only on M02S
            // The wrong tracer type flag is cleared on each confirm. In Edit or EditAfterInit it
            // is set again below when a fluorescence sensor's chosen mode differs from its stored
            // one.
            if (MeasurementSensor.Sensor != null)
            {
                MeasurementSensor.Sensor.WrongTracerType = false;
                // Only fluorescence sensors whose chosen mode differs from the stored mode take
                // this path. Conductivity sensors go straight on to save.
                if (MeasurementSensor.Sensor.TQMeasurementMode == TQMeasurementModes.Fluorescence)
                {
                    if (!MeasurementSensor.Sensor.FluorescenceMode.Equals(_fluorescencemode))
                    {
                        // Looks for a stored sensor with the same device ID and measurement mode
                        // but the newly chosen fluorescence type.
                        TQSensorObject sensor = TQSensorHelpers.Sensor(DatabaseListModel.Instance.TQSensorsList, MeasurementSensor.Sensor.DeviceID, MeasurementSensor.Sensor.TQMeasurementMode, fluorescencetype: _fluorescencemode);
                        switch (Mode)
                        {
                            // In Edit and EditAfterInit, the current sensor is not retyped.
                            // Instead, a separate sensor record for the new mode is found or
                            // created, and the current one is marked as the wrong tracer type.
                            case ConnectDialogModes.Edit:
                            case ConnectDialogModes.EditAfterInit:
                                if (sensor == null)
                                {
                                    // With no record for the new mode, a new one is created from
                                    // the dialog fields, saved and loaded into the sensor list.
                                    sensor = CreateSensor();
                                    //save sensor and add to sensors list
                                    sensor.Save();
                                    DatabaseListModel.Instance.TQSensorsList.CopiedSensor = null;
                                    DatabaseListModel.Instance.TQSensorsList.LoadSensor(sensor.FileName);

                                    MeasurementSensorObject newms;
                                    // A matching measurement sensor is then registered. On TQAmpV2
                                    // it is added directly with the current mode. On TQAmpClassic
                                    // it goes through the Bluetooth, radio or USB device list,
                                    // chosen by the connection type.
                                    switch (MeasurementSensor.AmplifierType)
                                    {
                                        case TQAmplifierTypes.TQAmpV2:
                                            newms = new MeasurementSensorObject(sensor);
                                            TracerMeasurementDialogObject.Instance.MeasurementSensorList.MeasurementSensorObjects.Add(newms.ID, newms);
                                            newms.Mode = MeasurementSensor.Mode;
                                            break;
                                        case TQAmplifierTypes.TQAmpClassic:
                                            {
                                                switch (MeasurementSensor.ConnectionType)
                                                {
                                                    case TQConnectionTypes.BluetoothClassic:
                                                        TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddBluetoothDevice(MeasurementSensor.ConnectionType, MeasurementSensor.DeviceID, MeasurementSensor.BluetoothAddress, false);
                                                        break;
                                                    case TQConnectionTypes.Radio:
                                                        TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddRadioDevice(sensor, MeasurementSensor.RadioPort);
                                                        break;
                                                    case TQConnectionTypes.USB:
                                                        TracerMeasurementDialogObject.Instance.MeasurementSensorList.AddUSBDevice(sensor, MeasurementSensor.UsbPort);
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                                // The record for the new mode is marked as the right type, while
                                // the current sensor is marked wrong below.
                                sensor.WrongTracerType = false;
                                // Finds the measurement sensor that now carries the new mode,
                                // whether it was just added or already existed.
                                MeasurementSensorObject exist_ms = TracerMeasurementDialogObject.Instance.MeasurementSensorList.ExistingMeasurementSensor(deviceid: MeasurementSensor.DeviceID, tqmeasurementmode: MeasurementSensor.TQMeasurementMode, fluorescencemode: _fluorescencemode);
                                if (exist_ms != null)
                                {
                                    exist_ms.Found = true;
                                    // Reached over USB, the existing sensor gets USB added to its
                                    // connection types if missing, and takes over the USB
                                    // connection and port.
                                    if (MeasurementSensor.ConnectionType == TQConnectionTypes.USB)
                                    {
                                        if (!exist_ms.ConnectionTypesList.ContainsKey(TQConnectionTypes.USB))
                                        {
                                            exist_ms.ConnectionTypesList.Add(TQConnectionTypes.USB, (string)new TQConnectionTypeValueConverter().Convert(TQConnectionTypes.USB, null, null, null));
                                        }
                                        exist_ms.ConnectionType = MeasurementSensor.ConnectionType;
                                        exist_ms.UsbPort = MeasurementSensor.UsbPort;
                                    }
                                }
                                // The current sensor is marked not found and keeps its stored
                                // mode. Because _fluorescencemode is reset to that stored value,
                                // the save further down writes the old mode back. The dialog
                                // closes with ERR_TQ_WRONG_TRACERTYPE instead of the Transfer
                                // result.
                                MeasurementSensor.Found = false;
                                _fluorescencemode = MeasurementSensor.Sensor.FluorescenceMode;
                                MeasurementSensor.Sensor.WrongTracerType = true;
                                result = ErrorConstants.ERR_TQ_WRONG_TRACERTYPE;
                                break;
                            // In EditInDataMode an existing record for the new mode replaces the
                            // sensor, becomes the selected list entry, and is then updated with
                            // the fields below.
                            case ConnectDialogModes.EditInDataMode:
                                if (sensor != null)
                                {
                                    MeasurementSensor.Sensor = sensor;
                                    DatabaseListModel.Instance.TQSensorsList.SelectedID = sensor.SensorID;
                                }
                                else
                                {
                                    // With no record for the new mode, one is created, saved and
                                    // loaded, and the list is refreshed.
                                    sensor = CreateSensor();
                                    //save sensor and add to sensors list
                                    sensor.Save();
                                    DatabaseListModel.Instance.TQSensorsList.CopiedSensor = null;
                                    DatabaseListModel.Instance.TQSensorsList.LoadSensor(sensor.FileName);

                                    DatabaseListModel.Instance.DoUpdate(DataTypes.TQSensor, null, 0);

                                    // Closes with the value 0 and skips the field update and
                                    // measurement mode reset below.
                                    await NavigationService.Close(this, new ValueReference<int>(0), default(CancellationToken));
                                    return;
                                }
                                break;
                        }
                    }
                }
            }
            #endregion mode sensor wrong on M02S

            // No stored sensor yet: a record must be created for this measurement sensor.
            if (MeasurementSensor.Sensor == null)
            {
                switch (MeasurementSensor.TQMeasurementMode)
                {
                    case TQMeasurementModes.Conductivity:
                    case TQMeasurementModes.Fluorescence:
                        break;
                    // Measurement modes other than conductivity and fluorescence create a record
                    // only for admins. A non-admin returns here with the dialog left open.
                    default:
                        if (Config.Admin)
                        {
                        }
                        else
                        {
                            return;
                        }
                        break;

                }

                // The new record takes the dialog's label, serial number, mode and auto-connect
                // values. It is saved, added to the list and attached, and the sensor is marked
                // connected.
                TQSensorObject sensor = CreateSensor();
                TracerCommunicationCommands.SaveSensor(sensor);
                DatabaseListModel.Instance.TQSensorsList.AddSensor(sensor);
                MeasurementSensor.Sensor = sensor;
                MeasurementSensor.Mode = MeasurementSensorMode.Connected;
                // For a classic Bluetooth sensor, the sensor manager's item takes the dialog's
                // device address when it differs.
                if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    if (MeasurementSensor.ConnectionType == TQConnectionTypes.BluetoothClassic)
                    {
                        Commander.Core.TQAmp.Sensor sensoritem = TracerMeasurementDialogObject.Instance.SensorManager.GetItem(MeasurementSensor.Identifier);
                        if (sensoritem != null)
                        {
                            if (sensoritem.Address != _deviceaddress)
                            {
                                sensoritem.Address = _deviceaddress;
                            }
                        }
                    }
                }
                // With serial request mode, polling on the sensor's port is stopped and started
                // again after the new record is attached.
                if (MeasurementSensor.RequestMode == TQRequestModes.Serial)
                {
                    TracerMeasurementDialogObject.Instance.MeasurementSensorList.StopRequests(MeasurementSensor.Port);
                    TracerMeasurementDialogObject.Instance.MeasurementSensorList.StartRequests(MeasurementSensor.Port);
                }
            }
            else
            {
                // An existing record takes the edited fields.
                MeasurementSensor.Sensor.Label = _label;
                MeasurementSensor.Sensor.SerialNumber = _serialnumber;
                MeasurementSensor.Sensor.FluorescenceMode = _fluorescencemode;
                MeasurementSensor.Sensor.AutoConnect = _autoconnect;

                // TQAmpClassic also takes address and channel, and, by connection type, the radio
                // or USB port the measurement sensor currently uses.
                if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    MeasurementSensor.Sensor.DeviceAddress = _deviceaddress;
                    MeasurementSensor.Sensor.RadioChannel = _radiochannel;
                    switch (_connectiontype)
                    {
                        case TQConnectionTypes.Radio:
                            MeasurementSensor.Sensor.RadioPort = MeasurementSensor.RadioPort;
                            break;
                        case TQConnectionTypes.USB:
                            MeasurementSensor.Sensor.UsbPort = MeasurementSensor.UsbPort;
                            break;
                    }
                }

                // The record is saved only when its Modified flag is set.
                if (MeasurementSensor.Sensor.Modified)
                {
                    TracerCommunicationCommands.SaveSensor(MeasurementSensor.Sensor);
                }
            }
            // Clears the measurement mode if no sensor is connected, then closes with the Transfer
            // result or ERR_TQ_WRONG_TRACERTYPE set above.
            CheckAndResetTQMeasurementMode();
            await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
        }

        /// <summary>
        /// A new command object is created on each read, like ConfirmCommand.
        /// </summary>
        public IMvxAsyncCommand CancelCommand => new MvxAsyncCommand(Cancel);
        /// <summary>
        /// The measurement mode is checked before any mode-specific step, so it also runs when
        /// nothing else happens.
        /// </summary>
        async Task Cancel()
        {
            CheckAndResetTQMeasurementMode();
            switch (Mode)
            {
                case ConnectDialogModes.Connect:
                case ConnectDialogModes.AutoConnect:
                case ConnectDialogModes.AutoConnectUsingUSB:
                    // Connect modes only cancel the token. The running ConnectTask sees the
                    // cancellation, drops the link and closes with ABORT_COMMAND.
                    if (!_cancellationtokensource.IsCancellationRequested)
                    {
                        _cancellationtokensource.Cancel();
                    }
                    break;
                // Edit modes close at once with ABORT_COMMAND.
                case ConnectDialogModes.Edit:
                case ConnectDialogModes.EditAfterInit:
                case ConnectDialogModes.EditInDataMode:
                    await NavigationService.Close(this, new ValueReference<int>(BasicCommandErrorCodes.ABORT_COMMAND), default(CancellationToken));
                    // A sensor that was never initialized is then sent out through the mediator
                    // for disconnection.
                    if (MeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                    {
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_SENSOR_DISCONNECT, MeasurementSensor);
                    }
                    break;
                // Progress cancels the token and closes with ABORT_COMMAND at once.
                case ConnectDialogModes.Progress:
                    if (!_cancellationtokensource.IsCancellationRequested)
                    {
                        _cancellationtokensource.Cancel();
                    }
                    await NavigationService.Close(this, new ValueReference<int>(BasicCommandErrorCodes.ABORT_COMMAND), default(CancellationToken));
                    break;
            }
        }

        #endregion commands

        #region private

        /// <summary>
        /// Starts the mode's work without awaiting it, so Initialize and ViewAppeared return while
        /// the connect, init or task run continues. The outcome reaches the caller through
        /// NavigationService.Close.
        /// </summary>
        void PerformTask()
        {
            switch (Mode)
            {
                case ConnectDialogModes.Connect:
                case ConnectDialogModes.AutoConnect:
                case ConnectDialogModes.AutoConnectUsingUSB:
                    if (!_taskrunning)
                    {
                        ConnectTask(_connectiontype);
                    }
                    break;
                // Edit mode does no device work. TQAmpClassic sensors allow fluorescence changes
                // only while uninitialized, other types always, and the mode is broadcast again.
                case ConnectDialogModes.Edit:
                    {
                        if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                        {
                            if (MeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                            {
                                FluorescenceEdit = true;
                            }
                            else
                            {
                                FluorescenceEdit = false;
                            }
                        }
                        else
                        {
                            FluorescenceEdit = true;
                        }
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_CONNECT_MODE_CHANGED, _mode);
                    }
                    break;
                // EditInDataMode initializes the stored sensor. The running-task check keeps a
                // second init from starting.
                case ConnectDialogModes.EditInDataMode:
                    if (!_taskrunning)
                    {
                        InitSensor();
                    }
                    break;
                // Progress runs the task list and closes with its outcome.
                case ConnectDialogModes.Progress:
                    TasksWaitClose(_tasks);
                    break;
            }
        }

        /// <summary>
        /// Connects over the given type, then checks and initializes the sensor, and finally maps
        /// the result code to how the dialog closes, whether the link is dropped and whether an
        /// error is shown.
        /// </summary>
        async Task ConnectTask(TQConnectionTypes connectiontype)
        {
            TaskRunning = true;
            try
            {
                // The value 2 is kept when the connection type is unmatched or no radio or USB
                // connection is selected. The switch below then handles it like any other code.
                int result = 2;
                // Short pauses of 0.1 s separate the connect, init and result steps.
                await Task.Delay(TimeSpan.FromSeconds(0.1));
                switch (connectiontype)
                {
                    case TQConnectionTypes.BluetoothClassic:
                    case TQConnectionTypes.BluetoothLE:
                        result = await TracerConnectionHelpers.BluetoothConnectTask(MeasurementSensor, connectiontype, _cancellationtokensource);
                        break;
                    case TQConnectionTypes.Radio:
                    case TQConnectionTypes.USB:
                        ConnectionParamObject param = TracerCommunicationCommands.SelectConnection(connectiontype);
                        if (param != null)
                        {
                            result = await TracerConnectionHelpers.ConnectTask(MeasurementSensor, connectiontype, param);
                        }
                        break;
                }
                // A cancel while connecting turns any result into ABORT_COMMAND. A connection that
                // succeeded anyway is then torn down by the ABORT_COMMAND branch below.
                if (_cancellationtokensource.IsCancellationRequested)
                {
                    result = BasicCommandErrorCodes.ABORT_COMMAND;
                }
                if (result == BasicCommandErrorCodes.RESPONSE_OK)
                {
                    await Task.Delay(TimeSpan.FromSeconds(0.1));
                    try
                    {
                        // Serial polling on the port is paused for the check and init. The finally
                        // block restarts it even when the init throws.
                        if (MeasurementSensor.RequestMode == TQRequestModes.Serial)
                        {
                            TracerMeasurementDialogObject.Instance.MeasurementSensorList.StopRequests(MeasurementSensor.Port);
                        }
                        // Replaces the connect result with the check and init result.
                        result = await TracerConnectionHelpers.CheckAndInitTask(MeasurementSensor, connectiontype, _cancellationtokensource);
                        // A wrong measurement mode is handled like success here.
                        switch (result)
                        {
                            case ErrorConstants.ERR_TQ_WRONG_MEASUREMENTMODE:
                            case BasicCommandErrorCodes.RESPONSE_OK:
                                // A Bluetooth-module sensor reached over USB with no known
                                // Bluetooth address has its address read over the open stream.
                                if (connectiontype == TQConnectionTypes.USB && MeasurementSensor.ModuleType == TQModuleTypes.Bluetooth && string.IsNullOrEmpty(MeasurementSensor.BluetoothAddress))
                                {
                                    IStreamWrapper sw = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(MeasurementSensor.Identifier);
                                    if (sw != null)
                                    {
                                        await TracerCommunicationCommands.BluetoothAddress(MeasurementSensor, sw, _cancellationtokensource);
                                    }
                                }
                                break;
                        }
                    }
                    finally
                    {
                        // Uses the field rather than the property, but both refer to the same
                        // sensor.
                        if (_measurementsensor.RequestMode == TQRequestModes.Serial)
                        {
                            TracerMeasurementDialogObject.Instance.MeasurementSensorList.StartRequests(_measurementsensor.Port);
                        }
                    }
                }
                await Task.Delay(TimeSpan.FromSeconds(0.1));
                // Each code either closes quietly, drops the link and closes, or also cancels the
                // token and shows an alert.
                switch (result)
                {
                    case BasicCommandErrorCodes.RESPONSE_OK:
                        {
                            // A cancel that arrived during init drops the connection and reports
                            // ABORT_COMMAND.
                            if (_cancellationtokensource.IsCancellationRequested)
                            {
                                await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                                result = BasicCommandErrorCodes.ABORT_COMMAND;
                            }
                            else
                            {
                                // A first-time sensor keeps the dialog open: its values fill the
                                // fields, fluorescence becomes editable, and the mode switches to
                                // EditAfterInit, which makes ModeIsEdit true so OK can be enabled.
                                // Confirm or Cancel must then end the dialog.
                                if (MeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                                {
                                    this.Label = MeasurementSensor.Label;
                                    this.DeviceAddress = MeasurementSensor.DeviceAddress;
                                    this.RadioChannel = MeasurementSensor.RadioChannel;
                                    this.FluorescenceMode = MeasurementSensor.FluorescenceMode;
                                    FluorescenceEdit = true;
                                    Mode = ConnectDialogModes.EditAfterInit;
                                    if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                                    {
                                        _streamwrapper = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(_measurementsensor.Identifier);
                                    }
                                    // The header is changed after _header is set, and raised by
                                    // hand because Header has no setter.
                                    _header = LngMng.GetString("InfoCreateSensor");
                                    await RaisePropertyChanged(() => Header);
                                    return;
                                }
                                else
                                {
                                    // An already initialized sensor is marked connected and found,
                                    // and the dialog closes with success.
                                    MeasurementSensor.Mode = MeasurementSensorMode.Connected;
                                    MeasurementSensor.Found = true;
                                }
                            }
                            // Also closes with ABORT_COMMAND after a cancel during init.
                            await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        }
                        break;
                    case BasicCommandErrorCodes.ABORT_COMMAND:
                        await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // A sensor that was not connected or not initialized is marked NotConnected,
                    // while a connected one keeps its mode. No disconnect is made here.
                    case ErrorConstants.ERR_BLUETOOTH_NOCONNECTION:
                        if (MeasurementSensor.Mode == MeasurementSensorMode.NotConnected || MeasurementSensor.Mode == MeasurementSensorMode.NotInitialized)
                        {
                            MeasurementSensor.Mode = MeasurementSensorMode.NotConnected;
                        }
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // These two codes close without dropping the link.
                    case ErrorConstants.ERR_RADIO_DEVICEADDRESS_ALREADYCONNECTED:
                    case ErrorConstants.ERR_TQ_WRONG_MEASUREMENTMODE:
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // With no sensor on the amplifier, the link is dropped and the dialog closes
                    // without an alert.
                    case ErrorConstants.ERR_TQ_NO_SENSOR_CONNECTED_TO_AMP:
                        await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // An already open or timed-out Bluetooth link is dropped and the dialog closes
                    // without an alert.
                    case ErrorConstants.ERR_BLUETOOTH_CONNECTION_ALREADYOPEN:
                    case ErrorConstants.ERR_BLUETOOTH_CONNECTION_TIMEOUT:
                        await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // Adapter and connection errors drop the link and close the dialog.
                    case ErrorConstants.ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE:
                    case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_ENABLED:
                    case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND:
                    case ErrorConstants.ERR_CONNECTION_CONNECTIONOPEN:
                    case ErrorConstants.ERR_SCHEMA_COMMUNICATION_RESPONSE_TIMEDOUT:
                        await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        // Auto-connect modes stay silent. Other modes cancel the token and show an
                        // alert.
                        switch (Mode)
                        {
                            case ConnectDialogModes.AutoConnect:
                            case ConnectDialogModes.AutoConnectUsingUSB:
                                break;
                            default:
                                // For a radio connection the generic open error becomes the
                                // radio-specific one, but only for the alert text. The caller
                                // already received the generic code, because Close ran first.
                                if (result == ErrorConstants.ERR_CONNECTION_CONNECTIONOPEN)
                                {
                                    if (MeasurementSensor.ConnectionType == TQConnectionTypes.Radio)
                                    {
                                        result = ErrorConstants.ERR_RADIO_CONNECTIONOPEN;
                                    }
                                }
                                if (!_cancellationtokensource.IsCancellationRequested)
                                {
                                    _cancellationtokensource.Cancel();
                                }
                                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                                break;
                        }
                        break;
                    // Flags the stored sensor as the wrong tracer type before dropping the link,
                    // closing and showing the alert.
                    case ErrorConstants.ERR_TQ_WRONG_TRACERTYPE:
                        {
                            if (MeasurementSensor.Sensor != null)
                            {
                                MeasurementSensor.Sensor.WrongTracerType = true;
                            }
                            await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                            await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                            if (!_cancellationtokensource.IsCancellationRequested)
                            {
                                _cancellationtokensource.Cancel();
                            }
                            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        }
                        break;
                    // Any other code drops the link, closes with that code, cancels the token and
                    // shows the matching error message.
                    default:
                        await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        if (!_cancellationtokensource.IsCancellationRequested)
                        {
                            _cancellationtokensource.Cancel();
                        }
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception closes with ABORT_COMMAND and shows the exception message.
                await NavigationService.Close(this, new ValueReference<int>(BasicCommandErrorCodes.ABORT_COMMAND), default(CancellationToken));
                Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(ex.Message, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
            }
            finally
            {
                // Cleared on every exit, so PerformTask can start a new task.
                TaskRunning = false;
            }
        }

        /// <summary>
        /// Mediator callback. Arguments that are not a MeasurementSensorObject are ignored. The
        /// label is refreshed from the sent sensor, and for TQAmpClassic also address, channel and
        /// fluorescence mode. The amplifier type checked is the one of the dialog's own sensor, not
        /// of the sent one.
        /// </summary>
        void UpdateMeasurementSensor(object args)
        {
            MeasurementSensorObject ms = args as MeasurementSensorObject;
            if (ms != null)
            {
                Label = ms.Label;
                if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                {
                    DeviceAddress = ms.DeviceAddress;
                    RadioChannel = ms.RadioChannel;
                    FluorescenceMode = ms.Sensor.FluorescenceMode;
                }
            }
        }

        /// <summary>
        /// Initializes the stored sensor over the chosen connection, without a stream wrapper, and
        /// sets TaskFinished, which decides Connected in EditInDataMode. Only PerformTask's
        /// EditInDataMode branch calls it.
        /// </summary>
        async Task<int> InitSensor()
        {
            TaskRunning = true;
            try
            {
                // Works on the sensor record rather than the measurement sensor.
                int result = await TracerCommunicationCommands.PerformInitialization(_measurementsensor.Sensor, _connectiontype);
                switch (result)
                {
                    // Device and Bluetooth lookup failures close the dialog with the code and show
                    // no alert.
                    case ErrorConstants.ERR_DEVICE_NOT_FOUND:
                    case ErrorConstants.ERR_DEVICE_WRONG:
                    case ErrorConstants.ERR_BLUETOOTH_ADAPTER_DOES_NOT_SUPPORT_TYPE:
                    case ErrorConstants.ERR_BLUETOOTH_ADDRESS_INVALID:
                    case ErrorConstants.ERR_BLUETOOTH_NOCONNECTION:
                    case ErrorConstants.ERR_BLUETOOTH_ADAPTER_NOT_FOUND:
                        TaskFinished = false;
                        await NavigationService.Close(this, new ValueReference<int>(result), default(CancellationToken));
                        break;
                    // Success loads the record's values into the fields, marks the task finished
                    // and broadcasts the mode, so listeners can update once the sensor is ready.
                    case BasicCommandErrorCodes.RESPONSE_OK:
                        Label = _measurementsensor.Sensor.Label;
                        if (_measurementsensor.Sensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
                        {
                            DeviceAddress = _measurementsensor.Sensor.DeviceAddress;
                            RadioChannel = _measurementsensor.Sensor.RadioChannel;
                            FluorescenceMode = _measurementsensor.Sensor.FluorescenceMode;
                        }
                        TaskFinished = true;
                        Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_CONNECT_MODE_CHANGED, _mode);
                        break;
                    // An abort marks the task unfinished without an alert or close.
                    case BasicCommandErrorCodes.ABORT_COMMAND:
                        TaskFinished = false;
                        break;
                    // Wrong tracer type: the field and the sensor record swap fluorescence modes.
                    case ErrorConstants.ERR_TQ_WRONG_TRACERTYPE:
                        // Makes Transfer leave the fluorescence type out from now on.
                        _tracertypechanged = true;
                        {
                            //set fluomode temporary fluomode to wrong on sensor
                            bool sensor_modified = _measurementsensor.Sensor.Modified;
                            TQFluorescenceModes fluomode = FluorescenceMode;
                            FluorescenceMode = _measurementsensor.Sensor.FluorescenceMode;
                            _measurementsensor.Sensor.FluorescenceMode = fluomode;
                            _measurementsensor.Sensor.Modified = sensor_modified;

                            FluorescenceEdit = false;
                            TaskFinished = false;
                            Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleError"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                        }
                        break;
                    // Other codes leave the dialog open, mark the task unfinished and show the
                    // error message.
                    default:
                        TaskFinished = false;
                        Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(CommunicationTaskErrorsHelper.CommunicationErrorMessage(result), null, Commander.Core.Lng.LanguageMng.Instance.GetString("MsgTitleError"), Commander.Core.Lng.LanguageMng.Instance.GetString("ButtonOk"));
                        break;
                }
                return result;
            }
            finally
            {
                TaskRunning = false;
            }
        }

        /// <summary>
        /// Builds a parameter list from the fields that differ from the measurement sensor and
        /// writes it to the device. It returns RESPONSE_OK when nothing needs writing, in Edit and
        /// EditAfterInit without a connection, and in every mode other than the three edit modes.
        /// </summary>
        async Task<int> Transfer()
        {
            try
            {

                TaskRunning = true;
                // Starts empty. Parameters are added only for fields that differ from the
                // measurement sensor.
                TQParametersList tqparameters = new TQParametersList();
                int result = BasicCommandErrorCodes.RESPONSE_OK;
                switch (Mode)
                {
                    case ConnectDialogModes.Edit:
                    case ConnectDialogModes.EditAfterInit:
                        {
                            // Edit and EditAfterInit write only over a live stream wrapper.
                            // Without one, nothing is written and RESPONSE_OK lets Confirm go on
                            // to save the record.
                            if (Connected)
                            {
                                bool disconnect = false;

                                // Each changed field adds one parameter.
                                if (MeasurementSensor.Label != _label)
                                {
                                    tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_LABEL, _label);
                                }

                                // Changing the address or channel of a radio-connected sensor
                                // drops the link after the write. Example: a radio sensor with
                                // address "1" edited to "3" sends the address parameter, then
                                // disconnects instead of restarting serial polling.
                                if (MeasurementSensor.DeviceAddress != _deviceaddress)
                                {
                                    tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_DEVICEADDRESS, _deviceaddress);
                                    if (MeasurementSensor.ConnectionType == TQConnectionTypes.Radio)
                                    {
                                        disconnect = true;
                                    }
                                }

                                if (MeasurementSensor.RadioChannel != _radiochannel)
                                {
                                    tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_RADIOCHANNEL, _radiochannel);
                                    if (MeasurementSensor.ConnectionType == TQConnectionTypes.Radio)
                                    {
                                        disconnect = true;
                                    }
                                }

                                // A changed fluorescence type also drops the link, except in
                                // EditAfterInit. The protocol value comes from
                                // TQProtocolHelpers.FluorescenceType for the chosen mode and the
                                // measurement mode.
                                if (MeasurementSensor.FluorescenceMode != _fluorescencemode)
                                {
                                    tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_FLUORESCENCETYPE, TQProtocolHelpers.FluorescenceType(_fluorescencemode, MeasurementSensor.TQMeasurementMode));
                                    switch (Mode)
                                    {
                                        case ConnectDialogModes.EditAfterInit:
                                            break;
                                        default:
                                            disconnect = true;
                                            break;
                                    }
                                }

                                // Serial polling is paused for the write. The finally block then
                                // either disconnects or restarts polling, even if the write
                                // throws.
                                if (tqparameters.Count > 0)
                                {
                                    try
                                    {
                                        if (_measurementsensor.RequestMode == TQRequestModes.Serial)
                                        {
                                            TracerMeasurementDialogObject.Instance.MeasurementSensorList.StopRequests(_measurementsensor.Port);
                                        }
                                        result = await TracerCommunicationCommands.WriteParameters(measurementsensor: _measurementsensor, parameters: tqparameters, streamwrapper: _streamwrapper, cancellationtokensource: _cancellationtokensource);
                                    }
                                    finally
                                    {
                                        // A disconnect replaces the polling restart.
                                        if (disconnect)
                                        {
                                            await TracerConnectionHelpers.DisconnectTask(MeasurementSensor);
                                        }
                                        else
                                        {
                                            if (_measurementsensor.RequestMode == TQRequestModes.Serial)
                                            {
                                                TracerMeasurementDialogObject.Instance.MeasurementSensorList.StartRequests(_measurementsensor.Port);
                                            }
                                        }
                                    }

                                    // A failed write resets the fields to the measurement sensor's
                                    // values, so the dialog no longer shows edits the device did
                                    // not take.
                                    switch (result)
                                    {
                                        case BasicCommandErrorCodes.RESPONSE_OK:
                                            break;
                                        default:
                                            Label = MeasurementSensor.Label;
                                            DeviceAddress = MeasurementSensor.DeviceAddress;
                                            RadioChannel = MeasurementSensor.RadioChannel;
                                            FluorescenceMode = MeasurementSensor.FluorescenceMode;
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    // EditInDataMode writes by sensor record and connection type instead of a
                    // stream. Address and channel changes never disconnect here.
                    case ConnectDialogModes.EditInDataMode:
                        {
                            if (MeasurementSensor.Label != _label)
                            {
                                tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_LABEL, _label);
                            }

                            if (MeasurementSensor.DeviceAddress != _deviceaddress)
                            {
                                tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_DEVICEADDRESS, _deviceaddress);
                            }

                            if (MeasurementSensor.RadioChannel != _radiochannel)
                            {
                                tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_RADIOCHANNEL, _radiochannel);
                            }

                            // After InitSensor reported a wrong tracer type, the fluorescence type
                            // is not written.
                            if (!_tracertypechanged)
                            {
                                if (MeasurementSensor.FluorescenceMode != _fluorescencemode)
                                {
                                    tqparameters.Add(TQProtocolConstants.PARAM_ID_SENSOR_FLUORESCENCETYPE, TQProtocolHelpers.FluorescenceType(_fluorescencemode, _measurementsensor.TQMeasurementMode));
                                }
                            }

                            // Serial polling is not paused for this write.
                            if (tqparameters.Count > 0)
                            {
                                result = await TracerCommunicationCommands.WriteParameters(sensor: _measurementsensor.Sensor, parameters: tqparameters, connectiontype: _connectiontype);
                                switch (result)
                                {
                                    case BasicCommandErrorCodes.RESPONSE_OK:
                                        break;
                                    default:
                                        // On failure, label, address and channel are reset from
                                        // the sensor record.
                                        Label = _measurementsensor.Sensor.Label;
                                        DeviceAddress = _measurementsensor.Sensor.DeviceAddress;
                                        RadioChannel = _measurementsensor.Sensor.RadioChannel;
                                        // Unlike the other three fields, fluorescence is reset
                                        // from the measurement sensor.
                                        FluorescenceMode = MeasurementSensor.FluorescenceMode;
                                        break;
                                }
                            }
                        }
                        break;
                }
                return result;
            }
            finally
            {
                TaskRunning = false;
            }
        }

        /// <summary>
        /// Runs the task list and closes with the first failing result, or with RESPONSE_OK when
        /// all tasks succeed.
        /// </summary>
        async Task TasksWaitClose(TracerCommandsTaskList tasks)
        {
            // A null or empty list closes at once with the fixed code -1050.
            if (tasks == null || tasks.Count < 1)
            {
                await NavigationService.Close(this, new ValueReference<int>(-1050), default(CancellationToken));
            }
            else
            {
                // All tasks run before any result is checked.
                await tasks.Run();
                List<int> result_list = tasks.Results();
                foreach (int item in result_list)
                {
                    if (item != BasicCommandErrorCodes.RESPONSE_OK)
                    {
                        await NavigationService.Close(this, new ValueReference<int>(item), default(CancellationToken));
                        return;
                    }
                }
                await NavigationService.Close(this, new ValueReference<int>(BasicCommandErrorCodes.RESPONSE_OK), default(CancellationToken));
            }
        }

        /// <summary>
        /// Builds an unsaved sensor record from the measurement sensor's identity and connection
        /// data, plus the dialog's edited label, serial number, fluorescence mode and auto-connect
        /// value. Callers save it.
        /// </summary>
        TQSensorObject CreateSensor()
        {
            TQSensorObject sensor = new TQSensorObject();
            sensor.ID = MeasurementSensor.ID;

            sensor.AmplifierType = MeasurementSensor.AmplifierType;
            sensor.ModuleType = MeasurementSensor.ModuleType;
            sensor.ConnectionType = MeasurementSensor.ConnectionType;
            sensor.TQMeasurementMode = MeasurementSensor.TQMeasurementMode;
            sensor.BluetoothAddress = MeasurementSensor.BluetoothAddress;

            sensor.Label = _label;
            sensor.SerialNumber = _serialnumber;
            sensor.FluorescenceMode = _fluorescencemode;
            sensor.AutoConnect = _autoconnect;

            // For TQAmpClassic, device address and radio channel come from the measurement sensor,
            // not from the edited fields.
            if (MeasurementSensor.AmplifierType == TQAmplifierTypes.TQAmpClassic)
            {
                sensor.DeviceID = MeasurementSensor.DeviceID;
                sensor.DeviceAddress = MeasurementSensor.DeviceAddress;
                switch (sensor.ConnectionType)
                {
                    case TQConnectionTypes.Radio:
                        sensor.RadioPort = MeasurementSensor.RadioPort;
                        sensor.RadioChannel = MeasurementSensor.RadioChannel;
                        break;
                    case TQConnectionTypes.USB:
                        sensor.UsbPort = MeasurementSensor.UsbPort;
                        // A radio-module sensor reached over USB, with a radio port still 0, takes
                        // the port of the selected radio connection if one is selected.
                        if (sensor.ModuleType == TQModuleTypes.Radio)
                        {
                            if (sensor.RadioPort.Equals((byte)0))
                            {
                                ConnectionParamObject param = TracerCommunicationCommands.SelectConnection(TQConnectionTypes.Radio);
                                if (param != null)
                                {
                                    sensor.RadioPort = param.Port;
                                }
                            }
                        }
                        sensor.RadioChannel = MeasurementSensor.RadioChannel;
                        break;
                }
            }
            return sensor;
        }

        /// <summary>
        /// When the sensor list exists and no sensor is connected, the measurement setup and the
        /// session both fall back to TQMeasurementModes.None. Cancel runs this first, and Confirm
        /// runs it before its final close.
        /// </summary>
        void CheckAndResetTQMeasurementMode()
        {
            if ((TracerMeasurementDialogObject.Instance.MeasurementSensorList != null) && (TracerMeasurementDialogObject.Instance.MeasurementSensorList.ConnectedMeasurementSensors.Count < 1))
            {
                TracerMeasurementDialogObject.Instance.Measurement.MeasurementSetup.TQMeasurementMode = TQMeasurementModes.None;
                ConfigSession.TQMeasurementMode = TQMeasurementModes.None;
            }
        }

        #endregion
    }
}
