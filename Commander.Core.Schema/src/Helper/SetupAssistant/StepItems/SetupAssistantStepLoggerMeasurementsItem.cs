/*
 * Backs one setup-assistant step that edits the logger's measurement table. The schema's
 * MeasurementTableList holds the rows; this item copies the selected row's values into private
 * fields that the view binds to, and its setters write edits back into that row. When the table
 * raises OnSelectionChanging (subscribed in UpdateParameter on create), InitMeasurementItem
 * rebuilds the fields, combo lists and input item for the new row's sensor type. Analog, wind and
 * counter edits pass through InitInputItem and UpdateTableItem, which hand the work to
 * MeasurementTableSensorHelpers; other edits go straight into row fields. Commands open dialogs
 * through the mediator, and UpdateSchema copies the table into the schema only when its Modified
 * flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.Parameter.MessagesTable;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Models;
using MvvmCross;
using MvvmCross.Commands;
using Melvato.Core.Common.Helpers.Visibility;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
    /// <summary>
    /// Setup-assistant step for the logger's measurement table. The fields mirror the row selected
    /// in MeasurementTableList. InitMeasurementItem reloads them whenever that selection changes.
    /// Most setters write straight back into the selected row, so they expect a selected row to
    /// exist.
    /// </summary>
    public class SetupAssistantStepLoggerMeasurementsItem : SetupAssistantStepBaseItem
    {
        #region Locals

        /* --Measurement Table */

        private byte _devicenumber = 1;
        /// <summary>
        /// Holds the row's SensorMeasurement for SBP, MIO, SDI12 and EXT rows. Like the device
        /// number, it starts at 1, which is also the value InitMeasurementItem puts back when no
        /// row is selected.
        /// </summary>
        private byte _measurementnumber = 1;
        /* !--Input */
        private SensorDatabaseBaseInputObject _inputitem = null;
        /* -Analog */
        private MeasurementTableParameterSensorMeasurements _analoginput = MeasurementTableParameterSensorMeasurements.None;
        /// <summary>
        /// Display names for the analog combo. The list is built from the schema only when an AIN
        /// row is loaded and is set to null when nothing is selected. SelectedAnalogInput iterates
        /// it, so it has to exist before that getter is read.
        /// </summary>
        private Dictionary<MeasurementTableParameterSensorMeasurements, string> _analoginputlist = null;
        /* -Wind */
        private MeasurementTableParameterSensorMeasurements _windinput = MeasurementTableParameterSensorMeasurements.None;
        /// <summary>
        /// Built only for WIND rows. In this class it is read only by InitInputItem, which passes
        /// it to InitMeasurementInput together with _windinput to settle the chosen wind input.
        /// </summary>
        private Dictionary<MeasurementTableParameterSensorMeasurements, string> _windinputlist = null;
        /* -Counter */
        private MeasurementTableParameterSensorMeasurements _counterinput = MeasurementTableParameterSensorMeasurements.None;
        /// <summary>
        /// The full counter list for the schema. CounterInputList returns a filtered view of it,
        /// while SelectedCounterInput searches this unfiltered list, so the stored input is found
        /// even when the filter hides it.
        /// </summary>
        private Dictionary<MeasurementTableParameterSensorMeasurements, string> _counterinputlist = null;
        /* -SDI12 */
        private MeasurementTableSensorAddOns _sdi12command = MeasurementTableSensorAddOns._M;
        /// <summary>
        /// Chooses which SDI12 command set the combo offers. InitMeasurementItem derives it from
        /// the row's stored command through MeasurementTableSensorHelpers.SDI12CRC instead of
        /// reading a separate row field.
        /// </summary>
        private bool _sdi12crc = false;
        /* !--Function */
        private MeasurementTableFunctionTypes _functiontype = MeasurementTableFunctionTypes.Addition;
        /// <summary>
        /// NaN while no function row has been loaded; loading a RECYC or RECYCM row replaces it
        /// with that row's FunctionConstant.
        /// </summary>
        private double _constant = Double.NaN;
        /// <summary>
        /// Display names for the function types, built when a RECYC or RECYCM row is loaded and
        /// handed to the view through FunctionTypeList.
        /// </summary>
        private Dictionary<MeasurementTableFunctionTypes, string> _functiontypelist = null;
        /// <summary>
        /// Backing store for FunctionMeasurementTableItems. Loading a function row creates a fresh
        /// collection instead of clearing the old one, so a view holding the previous collection
        /// keeps the old candidates.
        /// </summary>
        public ObservableCollection<MeasurementTableObject> _functionmeasurementtableitems = null;
        /// <summary>
        /// First operand of a function row. It points into the schema's table items, and null
        /// stands for no operand, which the row stores as 0.
        /// </summary>
        private MeasurementTableObject _selectedmeasurementtableitem = null;
        /// <summary>
        /// Second operand of a function row, with the same rules as the first one but mapped to the
        /// row's SensorMeasurement.
        /// </summary>
        private MeasurementTableObject _selectedmeasurementtableitem2 = null;
        /// <summary>
        /// Protocol names keyed by device number. It is built only for EXT rows, and
        /// SelectedExternalProtocol matches the stored device number against its keys.
        /// </summary>
        Dictionary<byte, string> _externalprotocollist = null;
        /// <summary>
        /// Takes Closed, Opened or Inactive. UpdateParameter moves both panels to Inactive when
        /// there are no active messages, and the toggle commands switch only between Opened and
        /// Closed.
        /// </summary>
        private VisibilityModes _messagesvisibilitymode = VisibilityModes.Closed;
        /// <summary>
        /// State of the message info panel, kept and toggled separately from the messages panel but
        /// reset together with it in UpdateParameter.
        /// </summary>
        private VisibilityModes _messagesinfovisibilitymode = VisibilityModes.Closed;

        #endregion Locals

        #region Properties

        /* --Measurement Table */

        /* -Info */
        public MeasurementTableListObject MeasurementTableList
        {
            // Read through the schema on every access rather than cached, so every member here
            // works on whatever list the schema currently holds.
            get { return this.Schema.Parameter.MeasurementTableList; }
        }

        /// <summary>
        /// Exposed for binding. UpdateParameter reads the messages list through its schema argument
        /// instead of through this property.
        /// </summary>
        public MessagesTableListObject MessagesTableList
        {
            get { return this.Schema.Parameter.MessagesTableList; }
        }

        /// <summary>
        /// Device number of the selected row, clamped by sensor type before it is stored. SDI12 and
        /// the other types accept 0..98. EXT accepts 1 up to the number of external protocol items,
        /// so with 3 protocols a value of 5 is stored as 3. Because the type is byte, the "&lt; 0"
        /// tests never fire.
        /// </summary>
        public byte DeviceNumber
        {
            get
            {
                return _devicenumber;
            }
            set
            {
                // The selected row is read without a null check, so this setter may run only while
                // a row is selected. The switch picks the allowed range from that row's sensor
                // type before any comparison happens.
                switch (MeasurementTableList.SelectedMeasurementTableItem.SensorType)
                {
                    case MeasurementTableParameterSensorTypes.SDI12:
                        if (value < 0)
                            value = 0;
                        else
                            if (value > 98)
                                value = 98;
                        break;
                    // Besides the example in the summary: a 0 is lifted to 1, and with no external
                    // protocols the count is 0, so any value from 1 upward is stored as 0.
                    case MeasurementTableParameterSensorTypes.EXT:
                        if (value < 1)
                            value = 1;
                        else
                            if (value > this.Schema.Parameter.InputSettings.ExternalProtocolItems.Count)
                                value = (byte)(this.Schema.Parameter.InputSettings.ExternalProtocolItems.Count);
                        break;
                    // Every type other than SDI12 and EXT lands here. A row value of 120 is cut to
                    // 98, and because 98 differs from the field, it is also written back into the
                    // row's SensorNumber.
                    default:
                        if (value < 0)
                            value = 0;
                        else
                            if (value > 98)
                                value = 98;
                        break;
                }
                // The equality test runs after clamping. A value that clamps to the current device
                // number raises nothing and does not touch the row, which is also why
                // InitMeasurementItem can call this setter without rewriting a matching row.
                if (_devicenumber != value)
                {
                    // The field is updated before the notification, so a binding that re-reads
                    // DeviceNumber during the event already gets the clamped value.
                    _devicenumber = value;
                    RaisePropertyChanged(() => DeviceNumber);
                    // ---->
                    MeasurementTableList.SelectedMeasurementTableItem.SensorNumber = _devicenumber;
                    // Modified is raised right after the row write so that any binding on the
                    // step's modified state re-reads it.
                    RaisePropertyChanged(() => Modified);
                    // For EXT the device number is also the key into ExternalProtocolList, so the
                    // selected protocol has to refresh.
                    if (MeasurementTableList.SelectedMeasurementTableItem.SensorType == MeasurementTableParameterSensorTypes.EXT)
                        // gets refreshed if "Device Name" is changed
                        RaisePropertyChanged(() => SelectedExternalProtocol);
                }
            }
        }

        /// <summary>
        /// Same 0..98 clamp for every sensor type. The SDI12 branch and the other branch are
        /// identical. The clamped value is copied into the row's SensorMeasurement.
        /// </summary>
        public byte MeasurementNumber
        {
            get
            {
                return _measurementnumber;
            }
            set
            {
                // As in DeviceNumber, the row is read without a null check, so a selected row has
                // to exist. Both branches apply the same range: 99 becomes 98 whatever the sensor
                // type.
                if (MeasurementTableList.SelectedMeasurementTableItem.SensorType == MeasurementTableParameterSensorTypes.SDI12)
                {
                    if (value < 0)
                        value = 0;
                    else
                        if (value > 98)
                            value = 98;
                }
                else
                {
                    if (value < 0)
                        value = 0;
                    else
                        if (value > 98)
                            value = 98;
                }
                // Compared after clamping, as in DeviceNumber: no events fire and the row keeps
                // its value when the clamped number equals the field.
                if (_measurementnumber != value)
                {
                    // The field is set first, then the view is told, then the row's
                    // SensorMeasurement receives the clamped number.
                    _measurementnumber = value;
                    RaisePropertyChanged(() => MeasurementNumber);
                    // ---->
                    MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = _measurementnumber;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        /* !--Input */
        public SensorDatabaseBaseInputObject InputItem
        {
            // Null until a row with an input-based sensor type is loaded; the AIN, WIND, COUNT,
            // SBP, MIO and SDI12 branches of InitMeasurementItem create it.
            get { return _inputitem; }
            set
            {
                // Reference comparison: assigning the same object again raises nothing.
                if (_inputitem != value)
                {
                    _inputitem = value;
                    RaisePropertyChanged(() => InputItem);
                    // SelectedSensor is raised as well, because its getter reads from the input
                    // item that was just replaced.
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }

        /* -Analog */

        public MeasurementTableParameterSensorMeasurements AnalogInput
        {
            get { return _analoginput; }
            set
            {
                // SensorMeasurementsList is asked for the AIN values tied to the selected row's
                // Index. If it contains the new value, the user has to confirm first and the
                // setter returns before storing anything.
                if (MeasurementTableList.SensorMeasurementsList(MeasurementTableParameterSensorTypes.AIN, MeasurementTableList.SelectedMeasurementTableItem.Index).Contains(value))
                {
                    // The confirmation task is discarded, not awaited, so the setter returns at
                    // once; the value is stored later, and only after the user answers Yes.
                    _ = ConfirmAnalogInput(value);
                    return;
                }
                // Values that are not in that list are applied at once without asking.
                SetAnalogInput(value);
            }
        }

        /// <summary>
        /// Runs after the setter has already returned, so AnalogInput keeps its old value until the
        /// user has answered.
        /// </summary>
        private async Task ConfirmAnalogInput(MeasurementTableParameterSensorMeasurements value)
        {
            // The interaction service is resolved from the MvvmCross IoC container on each call.
            // Message, title and button texts are fetched from LngMng.GetString with the keys
            // shown.
            if (await Mvx.IoCProvider.Resolve<Melvato.Core.Common.Services.IUserInteraction>().ConfirmAsync(LngMng.GetString("MsgOverlayAnalogInputInUse"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo")))
                SetAnalogInput(value);
            else
                // On "No" nothing is stored. The bound combo still shows the rejected
                // choice, so the properties are raised again after a short delay to pull
                // it back to the stored value.
                await UpdateAnalogInput();
        }

        /// <summary>
        /// Stores the input, then re-derives the input type through InitInputItem before the row is
        /// updated. UpdateTableItem reads _analoginput and the input item, so this order matters.
        /// </summary>
        private void SetAnalogInput(MeasurementTableParameterSensorMeasurements value)
        {
            // The raw choice is stored first because InitInputItem starts from _analoginput and
            // may replace it with an adjusted value.
            _analoginput = value;
            // ---->
            InitInputItem(MeasurementTableParameterSensorTypes.AIN);
            // InitInputItem above needs an input item but no row. Only the two row writes below
            // depend on a selected row.
            if (MeasurementTableList.SelectedMeasurementTableItem != null)
            {
                // UpdateTableItem receives the input item cast to the analog type and dispatches
                // on that item's own sensor type.
                UpdateTableItem(MeasurementTableList.SelectedMeasurementTableItem, _inputitem as SensorDatabaseInputAnalogObject);
                // _analoginput here is the value returned by InitMeasurementInput inside
                // InitInputItem, which may differ from the value this method received.
                MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurementType = _analoginput;
            }
            // Raised without a change check, so even re-selecting the current input refreshes the
            // binding.
            RaisePropertyChanged(() => AnalogInput);
        }

        /// <summary>
        /// The 10 ms delay lets the view finish processing the rejected set before it re-reads
        /// AnalogInput and SelectedAnalogInput.
        /// </summary>
        private async Task UpdateAnalogInput()
        {
            // Task.Delay yields, so the notifications below fire on a later turn rather than
            // inside the rejected set.
            await Task.Delay(10);
            // Awaits the Task that MvvmCross's RaisePropertyChanged returns, so the second
            // notification follows the first.
            await this.RaisePropertyChanged(() => AnalogInput);
            await this.RaisePropertyChanged(() => SelectedAnalogInput);
        }

        /// <summary>
        /// Exposes the field itself, so it is null until an AIN row has been loaded.
        /// </summary>
        public Dictionary<MeasurementTableParameterSensorMeasurements, string> AnalogInputList
        {
            get { return _analoginputlist; }
        }

        /// <summary>
        /// If the stored input is not in the list, the getter builds a pair with the converter's
        /// display text, so the combo still shows something readable. _analoginputlist must not be
        /// null here.
        /// </summary>
        public KeyValuePair<MeasurementTableParameterSensorMeasurements, string> SelectedAnalogInput
        {
            get
            {
                // Linear search over the list. A key that is not found falls through to building a
                // pair with the converter text.
                foreach (var p in _analoginputlist)
                    if (p.Key == _analoginput)
                        return p;
                // The converter is called with null target type, parameter and culture. Its result
                // is cast with as, so a non-string result gives a pair whose text is null.
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, string>(_analoginput, new Converters.Parameter.MeasurementTable.MeasurementTableParameterSensorMeasurementValueConverter().Convert(_analoginput, null, null, null) as string);
            }
            // Goes through AnalogInput, so a combo selection also passes the in-use confirmation.
            set { AnalogInput = value.Key; }
        }

        /// <summary>
        /// Writes straight into _inputitem, so an input item must exist. With a selected row the
        /// change flows into it through UpdateTableItem, which raises SelectedSensor. Without a
        /// row, both bindings are refreshed here instead.
        /// </summary>
        public KeyValuePair<SensorDatabaseParamTypes, string> SelectedParamType
        {
            get { return _inputitem.SelectedParamType; }
            set
            {
                // The input item changes first and UpdateTableItem then copies it into the row.
                // The cast to the analog input type has to succeed, because UpdateTableItem reads
                // the item's SensorType.
                _inputitem.SelectedParamType = value;
                // ---->
                if (MeasurementTableList.SelectedMeasurementTableItem != null)
                    UpdateTableItem(MeasurementTableList.SelectedMeasurementTableItem, _inputitem as SensorDatabaseInputAnalogObject);
                else
                {
                    // Without a row nothing else would notify the view, so both dependent
                    // properties are raised here.
                    RaisePropertyChanged(() => SelectedParamType);
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }

        public KeyValuePair<ushort, string> SelectedSensor
        {
            // Read from the input item, so it shows whatever InitSensor or the setters below last
            // stored there.
            get { return _inputitem.SelectedSensorInfo; }
            set
            {
                // Same flow as SelectedParamType: the sensor choice is stored on the input item,
                // then copied into the row when one is selected; otherwise only the binding is
                // refreshed.
                _inputitem.SelectedSensorInfo = value;
                // ---->
                if (MeasurementTableList.SelectedMeasurementTableItem != null)
                    UpdateTableItem(MeasurementTableList.SelectedMeasurementTableItem, _inputitem as SensorDatabaseInputAnalogObject);
                else
                    RaisePropertyChanged(() => SelectedSensor);
            }
        }

        /* -Counter */

        public MeasurementTableParameterSensorMeasurements CounterInput
        {
            // Holds the counter input last settled by InitInputItem or chosen through the combo.
            get { return _counterinput; }
            set
            {
                // Change check on the enum value: re-selecting the same counter input writes
                // nothing and raises nothing.
                if (_counterinput != value)
                {
                    // Unlike AnalogInput, there is no confirmation and no InitInputItem call; the
                    // value goes straight into the row's SensorMeasurementType when the table has
                    // rows.
                    _counterinput = value;
                    // ---->
                    if (MeasurementTableList != null)
                        if (MeasurementTableList.MeasurementTableItems.Count > 0)
                            MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurementType = _counterinput;
                    // Both the value and its combo pair are raised so that either binding picks up
                    // the change.
                    RaisePropertyChanged(() => CounterInput);
                    RaisePropertyChanged(() => SelectedCounterInput);
                }
            }
        }

        /// <summary>
        /// The list is filtered by the current input item's SensorID, so it changes whenever the
        /// input item is replaced. InitMeasurementItem raises it after rebuilding.
        /// </summary>
        public Dictionary<MeasurementTableParameterSensorMeasurements, string> CounterInputList
        {
            // Rebuilt on every read from the full list and the input item's SensorID, so it needs
            // an input item and follows that item when InitMeasurementItem replaces it.
            get { return MeasurementTableSensorHelpers.GetFilteredCounterInputList(_counterinputlist, _inputitem.SensorID); }
        }

        public KeyValuePair<MeasurementTableParameterSensorMeasurements, string> SelectedCounterInput
        {
            get
            {
                // Searches the unfiltered list, then falls back to the converter text when the
                // value is not listed.
                foreach (var p in _counterinputlist)
                    if (p.Key == _counterinput)
                        return p;
                return new KeyValuePair<MeasurementTableParameterSensorMeasurements, string>(_counterinput, new Converters.Parameter.MeasurementTable.MeasurementTableParameterSensorMeasurementValueConverter().Convert(_counterinput, null, null, null) as string);
            }
            set { CounterInput = value.Key; }
        }

        /* -SDI12 */

        public MeasurementTableSensorAddOns SDI12Command
        {
            // Holds the command last loaded from the row or chosen in the combo; the CRC flag
            // controls which variant is valid.
            get { return _sdi12command; }
            set
            {
                // Only a real change writes the row, so SDI12CRC's swap to the same command leaves
                // the row untouched.
                if (_sdi12command != value)
                {
                    // The field is set before the notifications, and SelectedSDI12Command reads
                    // this property, so the combo pair follows at once.
                    _sdi12command = value;
                    RaisePropertyChanged(() => SDI12Command);
                    RaisePropertyChanged(() => SelectedSDI12Command);
                    // ---->
                    MeasurementTableList.SelectedMeasurementTableItem.SDI12Command = _sdi12command;
                    RaisePropertyChanged(() => Modified);
                }
            }
        }

        public Dictionary<MeasurementTableSensorAddOns, string> SDI12CommandComboItems
        {
            // Filtered anew on every read from the shared command list; the CRC flag decides which
            // commands appear.
            get { return MeasurementTableSensorHelpers.GetFilteredSDI12CommandComboItems(MeasurementTableSDI12ComandsList.Instance, _sdi12crc); }
        }

        /// <summary>
        /// Falls back to the first combo entry when the stored command is not in the filtered list.
        /// This happens briefly while SDI12CRC switches between the CRC and non-CRC command sets.
        /// </summary>
        public KeyValuePair<MeasurementTableSensorAddOns, string> SelectedSDI12Command
        {
            get
            {
                foreach (var p in SDI12CommandComboItems)
                    if (p.Key == SDI12Command)
                        return p;
                // First throws on an empty sequence, so the filter has to leave at least one
                // command in the list.
                return SDI12CommandComboItems.First();
            }
            set { SDI12Command = value.Key; }
        }

        /// <summary>
        /// Order matters here. The combo items are refreshed for the new CRC flag first. Only then
        /// is the command swapped for its matching variant, so SelectedSDI12Command can find it in
        /// the refreshed list.
        /// </summary>
        public bool SDI12CRC { get => _sdi12crc; set
            {
                // Nothing happens when the flag is unchanged, so the command is swapped only when
                // the flag actually flips.
                if (_sdi12crc != value)
                {
                    _sdi12crc = value;
                    // The combo items are raised right after the flag, before the command swap
                    // below.
                    RaisePropertyChanged(() => SDI12CRC);
                    RaisePropertyChanged(() => SDI12CommandComboItems);
                    // Goes through the SDI12Command setter, so a changed command is written into
                    // the selected row and raises Modified; that setter needs a selected row.
                    SDI12Command = MeasurementTableSensorHelpers.SwitchSDI12Command(_sdi12crc, _sdi12command);
                }
            }
        }

        /* !--Function */

        /* -Info */

        public MeasurementTableFunctionTypes FunctionType
        {
            // Holds the function type of the loaded RECYC or RECYCM row, or Addition when no row
            // is selected.
            get { return _functiontype; }
            set
            {
                if (_functiontype != value)
                {
                    _functiontype = value;
                    // Only the item count is checked; when the table has rows, a selected row is
                    // assumed to exist.
                    if (MeasurementTableList.MeasurementTableItems.Count > 0)
                        MeasurementTableList.SelectedMeasurementTableItem.FunctionType = _functiontype;
                    RaisePropertyChanged(() => FunctionType);
                    RaisePropertyChanged(() => SelectedFunctionType);
                    // ShowColumnSensorMeasurement depends on the function type, so it is raised
                    // together with it.
                    RaisePropertyChanged(() => ShowColumnSensorMeasurement);
                }
            }
        }

        public Dictionary<MeasurementTableFunctionTypes, string> FunctionTypeList
        {
            get { return _functiontypelist; }
        }

        public KeyValuePair<MeasurementTableFunctionTypes, string> SelectedFunctionType
        {
            get
            {
                // Same lookup as the other combo pairs: the matching list entry if there is one,
                // otherwise the converter's text for the stored type.
                foreach (var p in _functiontypelist)
                    if (p.Key == _functiontype)
                        return p;
                // The converter result is cast with as, so a non-string result gives a pair whose
                // text is null.
                return new KeyValuePair<MeasurementTableFunctionTypes, string>(_functiontype, new Converters.Parameter.MeasurementTable.MeasurementTableFunctionTypesValueConverter().Convert(_functiontype, null, null, null) as string);
            }
            set { FunctionType = value.Key; }
        }

        /// <summary>
        /// Candidate source rows for a function row. Only rows whose RowInfo is Set or TechnicsSet
        /// are filled in by InitMeasurementItem.
        /// </summary>
        public ObservableCollection<MeasurementTableObject> FunctionMeasurementTableItems
        {
            // Null until a function row is loaded; InitMeasurementItem fills it with the rows
            // whose RowInfo is Set or TechnicsSet.
            get { return _functionmeasurementtableitems; }
        }

        /// <summary>
        /// First operand of a function row. A reference is kept only if it belongs to the table,
        /// otherwise null. Its position is written into the row's SensorNumber as a 1-based index,
        /// 0 for none: Index 4 is stored as 5.
        /// </summary>
        public MeasurementTableObject SelectedMeasurementTableItem
        {
            get { return _selectedmeasurementtableitem; }
            set
            {
                // A null value or a row not found in the schema's table both end as null, which
                // later maps to index 0.
                if (Schema.Parameter.MeasurementTableList.MeasurementTableItems.Contains(value))
                    _selectedmeasurementtableitem = value;
                else
                    _selectedmeasurementtableitem = null;
                // The index is written even when the operand did not change, so re-selecting an
                // operand rewrites the row's SensorNumber.
                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                    MeasurementTableList.SelectedMeasurementTableItem.SensorNumber = IndexOfMeasurementItem(_selectedmeasurementtableitem);
                RaisePropertyChanged(() => SelectedMeasurementTableItem);
            }
        }

        /// <summary>
        /// Second operand. It is stored the same 1-based way, but into the row's SensorMeasurement.
        /// </summary>
        public MeasurementTableObject SelectedMeasurementTableItem2
        {
            get { return _selectedmeasurementtableitem2; }
            set
            {
                // Same membership test as for the first operand.
                if (Schema.Parameter.MeasurementTableList.MeasurementTableItems.Contains(value))
                    _selectedmeasurementtableitem2 = value;
                else
                    _selectedmeasurementtableitem2 = null;
                // Written into SensorMeasurement using the same 1-based mapping: Index 0 is stored
                // as 1, no operand as 0.
                if (MeasurementTableList.MeasurementTableItems.Count > 0)
                    MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement = IndexOfMeasurementItem(_selectedmeasurementtableitem2);
                RaisePropertyChanged(() => SelectedMeasurementTableItem2);
            }
        }

        /// <summary>
        /// Starts as NaN. Since NaN != NaN, assigning NaN always passes the change check and is
        /// written to the row again.
        /// </summary>
        public double Constant
        {
            get { return _constant; }
            set
            {
                // Compared with != on double, so only an actual value change or a NaN assignment
                // gets past this test.
                if (_constant != value)
                {
                    _constant = value;
                    // Written into the row only when the table has rows, and then into the
                    // selected row without a further null check.
                    if (MeasurementTableList.MeasurementTableItems.Count > 0)
                        MeasurementTableList.SelectedMeasurementTableItem.FunctionConstant = _constant;
                    RaisePropertyChanged(() => Constant);
                }
            }
        }

        /// <summary>
        /// These function types use only one source row, so the second operand column is hidden.
        /// </summary>
        public bool ShowColumnSensorMeasurement
        {
            get
            {
                switch (_functiontype)
                {
                    case MeasurementTableFunctionTypes.Copy:
                    case MeasurementTableFunctionTypes.Exponential:
                    case MeasurementTableFunctionTypes.LookupTableA:
                    case MeasurementTableFunctionTypes.LookupTableB:
                    case MeasurementTableFunctionTypes.Power:
                        return false;
                    default:
                        return true;
                }
            }
        }

        public bool LookupTableActive
        {
            get
            {
                // Evaluated on every read from the schema's two lookup lists; nothing in this
                // class raises a change for it.
                return this.Schema.Parameter.LookupTableListA.Active || this.Schema.Parameter.LookupTableListB.Active;
            }
        }

        public Dictionary<byte, string> ExternalProtocolList
        {
            get { return _externalprotocollist; }
        }

        /// <summary>
        /// The key is the device number. If no entry matches, the first protocol is shown.
        /// Selecting a protocol sets DeviceNumber, which applies the EXT clamp.
        /// </summary>
        public KeyValuePair<byte, string> SelectedExternalProtocol
        {
            get
            {
                // Compares each protocol key with the stored device number.
                foreach (var p in _externalprotocollist)
                    if (p.Key == _devicenumber)
                        return p;
                // First throws on an empty dictionary, so an EXT row needs at least one protocol
                // in the list.
                return _externalprotocollist.First();
            }
            // Goes through DeviceNumber, so the protocol's key is clamped to 1..protocol count
            // before it is stored and written into the row.
            set { DeviceNumber = value.Key; }
        }

        public VisibilityModes MessagesVisibilityMode
        {
            get
            {
                return _messagesvisibilitymode;
            }
            set
            {
                // The change check keeps repeated assignments of the same state from raising
                // notifications.
                if (_messagesvisibilitymode != value)
                {
                    _messagesvisibilitymode = value;
                    RaisePropertyChanged(() => MessagesVisibilityMode);
                }
            }
        }

        public VisibilityModes MessagesInfoVisibilityMode
        {
            get
            {
                return _messagesinfovisibilitymode;
            }
            set
            {
                // Same change check as the messages panel, applied to the info panel.
                if (_messagesinfovisibilitymode != value)
                {
                    _messagesinfovisibilitymode = value;
                    RaisePropertyChanged(() => MessagesInfoVisibilityMode);
                }
            }
        }

        /// <summary>
        /// Always false; this menu item is kept inactive.
        /// </summary>
        public bool ActivityVisible
        {
            get
            {
                return false; // inactive Menu Item
            }
        }

        /// <summary>
        /// Functions are enabled for SCT_SWD only from SetupID 21000 on. They are always enabled
        /// for the ADS and PROFINET models, and disabled for every other device or with no schema.
        /// </summary>
        public bool IsEnabledFunctions
        {
            get
            {
                // With no schema the switch is skipped and the method falls through to false.
                if (this.Schema != null)
                    switch (this.Schema.DeviceTypeID)
                    {
                        // Example: a SetupID of 20999 gives false, 21000 and above give true.
                        case DevicesModels.SCT_SWD:
                            if (this.Schema.SetupID >= 21000)
                                return true;
                            return false;

                        // Both device models fall through to the same true, with no SetupID
                        // condition.
                        case DevicesModels.COM_BECKHOFF_ADS:
                        case DevicesModels.COM_PROFINET:
                            return true;
                    }
                return false;
            }
        }

        public bool IsEnabledGPS
        {
            get
            {
                // Enabled when the table's sensor type combo offers GPS. The Schema check comes
                // first, so the chain is read only when a schema exists.
                return this.Schema != null
                    && this.Schema.Parameter.MeasurementTableList.SensorTypeComboItems.ContainsKey(MeasurementTableParameterSensorTypes.GPS);
            }
        }

        public bool IsEnabledEXT
        {
            get
            {
                // Same test as IsEnabledGPS, against the EXT sensor type.
                return this.Schema != null
                    && this.Schema.Parameter.MeasurementTableList.SensorTypeComboItems.ContainsKey(MeasurementTableParameterSensorTypes.EXT);
            }
        }

        public override bool GetModified()
        {
            // The step counts as modified exactly when the table's Modified flag is set, the same
            // flag UpdateSchema checks.
            return MeasurementTableList.Modified;
        }

        #endregion Properties

        #region Constructor + Interface - ISetupAssistantStepItem

        /// <summary>
        /// The selection-changed handler is hooked up in UpdateParameter on create, not here.
        /// </summary>
        public SetupAssistantStepLoggerMeasurementsItem(SchemaObject schema, SchemaObject baseschema) : base(schema, baseschema)
        {
        }

        /// <summary>
        /// Raised by the table before the selected row changes; reloads all step state from the new
        /// selection.
        /// </summary>
        void OnSelectionChanging(object sender, System.EventArgs e)
        {
            // Neither the sender nor the event arguments are used; all state is read from the
            // table's current selection.
            InitMeasurementItem();
        }

        /* --Commands */

        public IMvxCommand LoggerMeasurementMelvatoCommand
        {
            get
            {
                // A new command object is built on each read; the null second argument means no
                // can-execute check.
                return new MvxCommand(() => { LoggerMeasurementMelvato(); }, null);
            }
        }

        private void LoggerMeasurementMelvato()
        {
            // Opens the create dialog for the SBP type. No Item is passed, which is what sets
            // these commands apart from Edit, which hands over the selected row.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SBP,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementAnalogCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementAnalog(); }, null);
            }
        }

        private void LoggerMeasurementAnalog()
        {
            // The same create request, for the AIN type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.AIN,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementWindCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementWind(); }, null);
            }
        }

        private void LoggerMeasurementWind()
        {
            // The same create request, for the WIND type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.WIND,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementSDI12Command
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementSDI12(); }, null);
            }
        }

        private void LoggerMeasurementSDI12()
        {
            // The same create request, for the SDI12 type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SDI12,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementCounterCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementCounter(); }, null);
            }
        }

        private void LoggerMeasurementCounter()
        {
            // The same create request, for the COUNT type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.COUNT,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementFunctionCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementFunction(); }, null);
            }
        }

        private void LoggerMeasurementFunction()
        {
            // Function rows are created through the RECYC type; there is no separate create
            // command for RECYCM.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.RECYC,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementSystemCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementSystem(); }, null);
            }
        }

        private void LoggerMeasurementSystem()
        {
            // The same create request, for the SYS type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SYS,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementGPSCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementGPS(); }, null);
            }
        }

        private void LoggerMeasurementGPS()
        {
            // The same create request, for the GPS type; IsEnabledGPS reports whether the table
            // offers this type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.GPS,
                Schema = this.Schema,
            });
        }

        public IMvxCommand LoggerMeasurementEXTCommand
        {
            get
            {
                return new MvxCommand(() => { LoggerMeasurementEXT(); }, null);
            }
        }

        private void LoggerMeasurementEXT()
        {
            // The same create request, for the EXT type; IsEnabledEXT reports whether the table
            // offers this type.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
            {
                Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.EXT,
                Schema = this.Schema,
            });
        }

        /* -Measurement Table ---------------------------------------- */

        public IMvxCommand EditCommand
        {
            get
            {
                return new MvxCommand(() => { Edit(); }, null);
            }
        }

        /// <summary>
        /// Opens the edit dialog that matches the selected row's type. MIO rows share the SBP
        /// dialog and RECYCM rows share the RECYC dialog. Other types open nothing.
        /// </summary>
        private void Edit()
        {
            // Without a selected row no dialog opens.
            if (MeasurementTableList.SelectedMeasurementTableItem != null)
                switch (MeasurementTableList.SelectedMeasurementTableItem.SensorType)
                {
                    case MeasurementTableParameterSensorTypes.SBP:
                    case MeasurementTableParameterSensorTypes.MIO:
                        // Item carries the selected row, and Type names the dialog, which for MIO
                        // rows is the SBP one.
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SBP,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    // The remaining cases differ only in Type, which matches the row's own sensor
                    // type except for the shared RECYC dialog below.
                    case MeasurementTableParameterSensorTypes.AIN:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.AIN,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.WIND:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.WIND,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.SDI12:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SDI12,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.COUNT:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.COUNT,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.SYS:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.SYS,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.RECYC:
                    case MeasurementTableParameterSensorTypes.RECYCM:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.RECYC,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.GPS:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.GPS,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                    case MeasurementTableParameterSensorTypes.EXT:
                        Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_MEASUREMENTITEM, new Parameter.MeasurementTable.Constants.MeasurementItemNestedParameters()
                        {
                            Type = Parameter.MeasurementTable.Constants.MeasurementTableParameterSensorTypes.EXT,
                            Schema = this.Schema,
                            Item = MeasurementTableList.SelectedMeasurementTableItem,
                        });
                        break;
                }
        }

        public IMvxAsyncCommand DeleteCommand
        {
            get
            {
                // The lambda returns Delete's task so that MvxAsyncCommand awaits it.
                return new MvxAsyncCommand(() => { return Delete(); }, null);
            }
        }

        private async Task Delete()
        {
            // Deletes through the table with true; ClearMeasurement makes the same call with
            // false.
            await this.MeasurementTableList.DeleteItem(true);
        }

        public IMvxAsyncCommand ClearCommand
        {
            get
            {
                return new MvxAsyncCommand(() => { return ClearMeasurement(); }, null);
            }
        }

        /// <summary>
        /// Rows that were never set are skipped. Every other row is deleted without the flag that
        /// Delete passes.
        /// </summary>
        private async Task ClearMeasurement()
        {
            // Without a selected row nothing is cleared.
            if (MeasurementTableList.SelectedMeasurementTableItem != null)
                switch (MeasurementTableList.SelectedMeasurementTableItem.RowInfo)
                {
                    case MeasurementTableRowInfo.NotSet:
                    case MeasurementTableRowInfo.TechnicsNotSet:
                        break;
                    default:
                        // The delete is awaited, so the command completes only after the table has
                        // finished deleting.
                        await this.MeasurementTableList.DeleteItem(false);
                        break;
                }
        }

        public IMvxCommand AddEmptyCommand
        {
            get
            {
                return new MvxCommand(() => { AddEmpty(); }, null);
            }
        }

        /// <summary>
        /// Re-uses the first Hidden row of the base list as the new empty row. Its table object is
        /// created and added only if it does not exist yet. If no row is Hidden, nothing is added.
        /// </summary>
        private void AddEmpty()
        {
            // -1 means no Hidden row found yet; any valid index stops the loop.
            int firstempty = -1;
            foreach (var m in MeasurementTableList.BaseMeasurementTableItems)
            {
                if (m.RowInfo == MeasurementTableRowInfo.Hidden)
                    firstempty = m.Index;
                // Leaves the loop right after the first Hidden row, so later Hidden rows are not
                // considered.
                if (firstempty > -1)
                    break;
            }
            if (firstempty > -1)
            // add empty item
            {
                // Looks for an existing table object at that index; null means the slot has no
                // object yet.
                var newtableitem = MeasurementTableList.TableItemOfIndex(firstempty);
                if (newtableitem == null)
                {
                    // A new object takes the Hidden row's index so it fills that slot in the
                    // table.
                    newtableitem = new MeasurementTableObject(this.Schema);
                    newtableitem.Index = firstempty;
                    MeasurementTableList.Add(newtableitem);
                }
                // Default(true) runs on both reused and newly created objects, so a reused row is
                // reset as well.
                newtableitem.Default(true);
                // The measurement count covers the new row. A Hidden row at index 7 makes the
                // count 8.
                MeasurementTableList.MeasurementsCount = firstempty + 1;
                // Marks the table modified so that UpdateSchema writes it and GetModified reports
                // the change.
                MeasurementTableList.Modified = true;
                // Makes the new row the selected one, which the property setters above then edit.
                MeasurementTableList.SelectedMeasurementTableItem = newtableitem;
                // Index combos are recomputed after the count and selection change, so they
                // include the new row.
                MeasurementTableList.CalcIndexComboItems(false);
                // Raises the whole list so bindings on its members re-read it.
                RaisePropertyChanged(() => MeasurementTableList);
            }
        }

        /* -Analog */

        public IMvxCommand AnalogCalculationCommand
        {
            get
            {
                return new MvxCommand(() => { AnalogCalculation(); }, null);
            }
        }

        /// <summary>
        /// The mediator call runs the calculation dialog, which may fill param.Calculation. If it
        /// stays null, nothing is copied back.
        /// </summary>
        private void AnalogCalculation()
        {
            // Without a selected row the dialog does not open.
            if (MeasurementTableList.SelectedMeasurementTableItem != null)
            {
                // Calculation starts as null, so a dialog that does not fill it leaves the input
                // item and the row untouched.
                var param = new Parameter.MeasurementTable.Constants.MeasurementAnalogCalculationNestedParameter()
                {
                    MeasurementItem = MeasurementTableList.SelectedMeasurementTableItem,
                    InputItem = this.InputItem as SensorDatabaseInputAnalogObject,
                    Calculation = null,
                };
                // The input item is synced from the row before the dialog opens, so the dialog
                // starts from the current values.
                MeasurementTableSensorHelpers.UpdateAnalogInputItem(this.InputItem as SensorDatabaseInputAnalogObject, MeasurementTableList.SelectedMeasurementTableItem, MeasurementTableList);
                Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_ANALOGCALCULATION, param);
                if (param.Calculation != null)
                    if (param.Calculation != null)
                    {
                        // A non-empty Unit takes precedence over UnitOutputPhysical. If both are
                        // empty, the unit is left as it was.
                        if (!string.IsNullOrEmpty(param.Calculation.Unit))
                            InputItem.Unit = param.Calculation.Unit;
                        else if (!string.IsNullOrEmpty(param.Calculation.UnitOutputPhysical))
                            InputItem.Unit = param.Calculation.UnitOutputPhysical;
                        // Scale, offset and shunt are copied without conditions, while the unit
                        // changes only when one of the two strings is non-empty.
                        InputItem.Scale = param.Calculation.Scale;
                        InputItem.Offset = param.Calculation.Offset;
                        (this.InputItem as SensorDatabaseInputAnalogObject).Shunt = param.Calculation.Shunt;
                        // Pushes the updated input item into the selected row, the same path the
                        // combo setters use.
                        UpdateTableItem(MeasurementTableList.SelectedMeasurementTableItem, this.InputItem as SensorDatabaseInputAnalogObject);
                    }
            }
        }

        public IMvxCommand AnalogSettingsCommand
        {
            get
            {
                return new MvxCommand(() => { AnalogSettings(); }, null);
            }
        }

        private void AnalogSettings()
        {
            // The settings dialog receives the schema and the whole table, not the selected row.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_ANALOGSETTINGS, new Parameter.MeasurementTable.Constants.MeasurementNestedParameters()
            {
                Schema = this.Schema,
                MeasurementTableList = MeasurementTableList,
            });
        }

        public IMvxCommand SDI12SettingsCommand
        {
            get
            {
                return new MvxCommand(() => { SDI12Settings(); }, null);
            }
        }

        private void SDI12Settings()
        {
            // Same shape as the analog settings request, sent to the SDI12 settings overlay.
            Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_SDI12SETTINGS, new Parameter.MeasurementTable.Constants.MeasurementNestedParameters()
            {
                Schema = this.Schema,
                MeasurementTableList = MeasurementTableList,
            });
        }

        public IMvxCommand LookupTableCommand
        {
            get
            {
                return new MvxCommand(() => { LookupTable(); }, null);
            }
        }

        /// <summary>
        /// Only the two lookup-table function types open a dialog; any other function type does
        /// nothing.
        /// </summary>
        private void LookupTable()
        {
            switch (_functiontype)
            {
                case MeasurementTableFunctionTypes.LookupTableA:
                    // Type A and B tell the dialog which of the schema's two lookup tables to
                    // edit.
                    Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_LOOKUPTABLE, new Parameter.LookupTable.Constants.LookupTableNestedParameters()
                    {
                        Schema = this.Schema,
                        Type = Parameter.LookupTable.Constants.LookupTableType.A,
                    });
                    break;
                case MeasurementTableFunctionTypes.LookupTableB:
                    // Same request for the B table.
                    Melvato.Core.Common.Helpers.Mediators.Mediator.NotifyColleagues(Base.Helpers.Mediators.MediatorConstants.MEDIATOR_OVERLAY_LOOKUPTABLE, new Parameter.LookupTable.Constants.LookupTableNestedParameters()
                    {
                        Schema = this.Schema,
                        Type = Parameter.LookupTable.Constants.LookupTableType.B,
                    });
                    break;
            }
        }

        public IMvxCommand SwitchMessagesCommand
        {
            get
            {
                return new MvxCommand(() => { SwitchMessages(); }, null);
            }
        }

        /// <summary>
        /// The Inactive state is left unchanged, so the panel cannot be toggled while there are no
        /// active messages.
        /// </summary>
        private void SwitchMessages()
        {
            switch (_messagesvisibilitymode)
            {
                case VisibilityModes.Opened:
                    MessagesVisibilityMode = VisibilityModes.Closed;
                    break;
                case VisibilityModes.Closed:
                    MessagesVisibilityMode = VisibilityModes.Opened;
                    break;
            }
        }

        public IMvxCommand SwitchMessagesInfoCommand
        {
            get
            {
                return new MvxCommand(() => { SwitchMessagesInfo(); }, null);
            }
        }

        private void SwitchMessagesInfo()
        {
            // The same toggle for the info panel: Opened and Closed swap, and Inactive stays as it
            // is.
            switch (_messagesinfovisibilitymode)
            {
                case VisibilityModes.Opened:
                    MessagesInfoVisibilityMode = VisibilityModes.Closed;
                    break;
                case VisibilityModes.Closed:
                    MessagesInfoVisibilityMode = VisibilityModes.Opened;
                    break;
            }
        }

        /* !Commands */

        public override void UpdateParameter(SchemaObject schema, bool create)
        {
            // Subscribed only on create, so repeated updates do not attach the handler more than
            // once.
            if (create)
                this.MeasurementTableList.OnSelectionChanging += OnSelectionChanging;
            // The panels are usable only if messages are active and at least one active message
            // exists; otherwise both are made Inactive.
            if (schema.Parameter.MessagesTableList != null && schema.Parameter.MessagesTableList.MessagesActive && schema.Parameter.MessagesTableList.ActiveMessagesTableItems.Count > 0)
            {
                // A panel is reset to Closed only when the step is created or coming back from
                // Inactive. An already opened panel stays open across updates.
                if (create || _messagesvisibilitymode == VisibilityModes.Inactive)
                {
                    // The fields are set directly, so no change notification is raised here.
                    _messagesvisibilitymode = VisibilityModes.Closed;
                    _messagesinfovisibilitymode = VisibilityModes.Closed;
                }
            }
            else
            {
                // Inactive is set on the fields directly as well, and SwitchMessages leaves this
                // state unchanged.
                _messagesvisibilitymode = VisibilityModes.Inactive;
                _messagesinfovisibilitymode = VisibilityModes.Inactive;
            }
        }

        /// <summary>
        /// Writes the table into the schema only when it was modified. Unmodified steps leave the
        /// schema untouched.
        /// </summary>
        public override void UpdateSchema(SchemaObject schema)
        {
            // Nothing is written when the table is unmodified, not even by base.UpdateSchema.
            if (MeasurementTableList.Modified)
            {
                if (MeasurementTableList.Modified)
                    // update schema
                    schema.Parameter.MeasurementTableList.UpdateSchema(schema);
                // Runs after the table has been written into the schema.
                base.UpdateSchema(schema);
            }
        }

        #endregion Constructor + Interface - ISetupAssistantStepItem

        #region Functions (others)

        /// <summary>
        /// Loads step state from the selected row. With no selection, every field returns to its
        /// initial value without raising notifications.
        /// </summary>
        private void InitMeasurementItem()
        {
            // The reset below writes fields only; no property changes are raised inside this
            // branch.
            if (MeasurementTableList.SelectedMeasurementTableItem == null)
            {
                // Device and measurement numbers go back to 1, the same values the fields start
                // with.
                _devicenumber = 1;
                _measurementnumber = 1;
                // ---->
                _analoginput = MeasurementTableParameterSensorMeasurements.None;
                _analoginputlist = null;
                _inputitem = null;
                _windinputlist = null;
                _counterinput = MeasurementTableParameterSensorMeasurements.None;
                _counterinputlist = null;
                _sdi12command = MeasurementTableSensorAddOns._M;
                _sdi12crc = false;
                // ---->
                _functiontype = MeasurementTableFunctionTypes.Addition;
                _functiontypelist = null;
                _functionmeasurementtableitems = null;
                _selectedmeasurementtableitem = null;
                _selectedmeasurementtableitem2 = null;
                _constant = Double.NaN;
                // ---->
                _externalprotocollist = null;
            }
            else
                switch (MeasurementTableList.SelectedMeasurementTableItem.SensorType)
                {
                    case MeasurementTableParameterSensorTypes.AIN:
                        // The row's stored SensorMeasurement number is turned into an analog input
                        // value before the list and input item exist.
                        _analoginput = MeasurementTableParameterHelpers.SensorMeasurement(MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement, MeasurementTableParameterSensorTypes.AIN, this.Schema);
                        // The list has to exist before InitInputItem, which passes it to
                        // InitMeasurementInput.
                        _analoginputlist = new MeasurementTableAnalogInputsList(this.Schema);
                        // A new input object replaces the previous one on each load; InitInputItem
                        // then sets its input type.
                        _inputitem = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.CreateInputObject(this.Schema, MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        InitInputItem(MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        // InitSensor fills the input item from the row after its input type has
                        // been set.
                        MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.SelectedMeasurementTableItem, _inputitem);
                        RaisePropertyChanged(() => InputItem);
                        // RaiseAllPropertiesChanged refreshes bindings on the new input item's own
                        // properties.
                        if (InputItem != null)
                            InputItem.RaiseAllPropertiesChanged();
                        RaisePropertyChanged(() => SelectedSensor);
                        break;
                    case MeasurementTableParameterSensorTypes.WIND:
                        // Same sequence as AIN, but the wind list is built without the schema.
                        _windinput = MeasurementTableParameterHelpers.SensorMeasurement(MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement, MeasurementTableParameterSensorTypes.WIND, this.Schema);
                        // Built before InitInputItem for the same reason as the analog list.
                        _windinputlist = new MeasurementTableWindInputsList();
                        _inputitem = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.CreateInputObject(this.Schema, MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        InitInputItem(MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.SelectedMeasurementTableItem, _inputitem);
                        RaisePropertyChanged(() => InputItem);
                        if (InputItem != null)
                            InputItem.RaiseAllPropertiesChanged();
                        RaisePropertyChanged(() => SelectedSensor);
                        break;
                    case MeasurementTableParameterSensorTypes.COUNT:
                        // The counter value is read from the row before the list is built, as for
                        // AIN.
                        _counterinput = MeasurementTableParameterHelpers.SensorMeasurement(MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement, MeasurementTableParameterSensorTypes.COUNT, this.Schema);
                        _counterinputlist = new MeasurementTableCounterTypesList(this.Schema);
                        // The list is filled here, before InitInputItem reads it.
                        MeasurementTableSensorHelpers.InitCounterTypeList(_counterinputlist, this.Schema);
                        _inputitem = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.CreateInputObject(this.Schema, MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        InitInputItem(MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.SelectedMeasurementTableItem, _inputitem);
                        RaisePropertyChanged(() => InputItem);
                        if (InputItem != null)
                            InputItem.RaiseAllPropertiesChanged();
                        RaisePropertyChanged(() => SelectedSensor);
                        // CounterInputList depends on the new input item's SensorID, so it is
                        // raised after InitSensor.
                        RaisePropertyChanged(() => CounterInputList);
                        RaisePropertyChanged(() => SelectedCounterInput);
                        break;
                    case MeasurementTableParameterSensorTypes.SBP:
                    case MeasurementTableParameterSensorTypes.MIO:
                        // Assigned through the properties rather than the fields, so the 0..98
                        // clamp applies and the clamped value goes back into the row.
                        DeviceNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                        MeasurementNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;
                        // SBP and MIO rows both get an input object for their own type, but
                        // InitInputItem sets an input type only for SBP.
                        _inputitem = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.CreateInputObject(this.Schema, MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        InitInputItem(MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.SelectedMeasurementTableItem, _inputitem);
                        RaisePropertyChanged(() => InputItem);
                        if (InputItem != null)
                            InputItem.RaiseAllPropertiesChanged();
                        RaisePropertyChanged(() => SelectedSensor);
                        break;
                    case MeasurementTableParameterSensorTypes.SDI12:
                        // Device and measurement numbers go through the setters, as for SBP, so
                        // the 0..98 range applies.
                        DeviceNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                        MeasurementNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;
                        // The command is applied before SDI12CRC, because the CRC flag is derived
                        // from it. Setting the flag then swaps the command for its matching
                        // variant.
                        SDI12Command = MeasurementTableList.SelectedMeasurementTableItem.SDI12Command;
                        SDI12CRC = MeasurementTableSensorHelpers.SDI12CRC(_sdi12command);
                        // The input object is created after the numbers and the command, following
                        // the same steps as the other types.
                        _inputitem = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.CreateInputObject(this.Schema, MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        InitInputItem(MeasurementTableList.SelectedMeasurementTableItem.SensorType);
                        MeasurementTableSensorHelpers.InitSensor(MeasurementTableList.SelectedMeasurementTableItem, _inputitem);
                        RaisePropertyChanged(() => InputItem);
                        if (InputItem != null)
                            InputItem.RaiseAllPropertiesChanged();
                        RaisePropertyChanged(() => SelectedSensor);
                        break;
                    case MeasurementTableParameterSensorTypes.RECYC:
                    case MeasurementTableParameterSensorTypes.RECYCM:
                        // Function rows get their type list, operand candidates and stored
                        // operands; no input item is created for them.
                        _functiontypelist = new MeasurementTableFunctionTypesList(this.Schema);
                        // ---->
                        _functionmeasurementtableitems = new ObservableCollection<MeasurementTableObject>();
                        // Only rows that are set are offered as function operands.
                        foreach (var tableitem in this.Schema.Parameter.MeasurementTableList.MeasurementTableItems)
                            switch (tableitem.RowInfo)
                            {
                                case MeasurementTableRowInfo.Set:
                                case MeasurementTableRowInfo.TechnicsSet:
                                    _functionmeasurementtableitems.Add(tableitem);
                                    break;
                            }
                        // Type and constant are set on the fields, so neither is written back to
                        // the row or raised here.
                        _functiontype = MeasurementTableList.SelectedMeasurementTableItem.FunctionType;
                        _constant = MeasurementTableList.SelectedMeasurementTableItem.FunctionConstant;
                        // Both operands are cleared first, so a row index with no match leaves
                        // them null.
                        _selectedmeasurementtableitem = null;
                        _selectedmeasurementtableitem2 = null;
                        foreach (var tableitem in this.Schema.Parameter.MeasurementTableList.MeasurementTableItems)
                        {
                            // SensorNumber and SensorMeasurement hold 1-based indexes, so value 5
                            // matches the row with Index 4. Both operands are set directly without
                            // the setters, so the row is not rewritten.
                            if (tableitem.Index == MeasurementTableList.SelectedMeasurementTableItem.SensorNumber - 1)
                                _selectedmeasurementtableitem = tableitem;
                            if (tableitem.Index == MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement - 1)
                                _selectedmeasurementtableitem2 = tableitem;
                            // Stops once both operands are found. A stored 0 gives 0 - 1 = -1,
                            // which matches no row index of 0 or more.
                            if (_selectedmeasurementtableitem != null && _selectedmeasurementtableitem2 != null)
                                break;
                        }
                        // Raised after both loops so the view sees the final operands and
                        // constant.
                        RaisePropertyChanged(() => Constant);
                        RaisePropertyChanged(() => SelectedMeasurementTableItem);
                        RaisePropertyChanged(() => SelectedMeasurementTableItem2);
                        break;
                    case MeasurementTableParameterSensorTypes.EXT:
                        // The protocol list is built before DeviceNumber is set. The setter raises
                        // SelectedExternalProtocol, whose getter iterates this list.
                        _externalprotocollist = new MeasurementTableExternalProtocolList(this.Schema);
                        // EXT rows use the same setters, so DeviceNumber is clamped to 1..protocol
                        // count.
                        DeviceNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorNumber;
                        MeasurementNumber = MeasurementTableList.SelectedMeasurementTableItem.SensorMeasurement;
                        break;
                }
            // These two pairs are raised after every branch, whatever the sensor type.
            RaisePropertyChanged(() => SelectedAnalogInput);
            RaisePropertyChanged(() => SelectedCounterInput);
        }

        /// <summary>
        /// Converts a row to the 1-based index stored in the function row; null gives 0.
        /// </summary>
        byte IndexOfMeasurementItem(MeasurementTableObject measurementtableitem)
        {
            // null maps to 0; a row with Index n maps to n + 1, so Index 0 gives 1.
            if (measurementtableitem != null)
                try
                {
                    return (byte)(measurementtableitem.Index + 1);
                }
                catch { }
            // Reached for a null row, or when the try block does not return.
            return (byte)0;
        }

        /// <summary>
        /// Derives the input type from the selected physical input. It expects _inputitem to be
        /// already created. For COUNT, _inputitem must be an analog input object.
        /// </summary>
        void InitInputItem(MeasurementTableParameterSensorTypes sensortype)
        {
            // Any type without a case, MIO among them, leaves the input item unchanged.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    // The helper may replace _analoginput with another value from the list; the
                    // input type is then derived from the result.
                    _analoginput = MeasurementTableSensorHelpers.InitMeasurementInput(sensortype, _analoginput, _analoginputlist, this.Schema, MeasurementTableList);
                    InputItem.InputType = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.InputTypeFromAnalogInput(_analoginput, this.Schema);
                    RaisePropertyChanged(() => SelectedParamType);
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.WIND:
                    _windinput = MeasurementTableSensorHelpers.InitMeasurementInput(sensortype, _windinput, _windinputlist, this.Schema, MeasurementTableList);
                    // The wind input type does not depend on which wind input was chosen.
                    InputItem.InputType = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.InputTypeFromWindInput();
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.COUNT:
                    // The settled counter input is stored on the analog input object before its
                    // input type is derived from it.
                    _counterinput = MeasurementTableSensorHelpers.InitMeasurementInput(sensortype, _counterinput, _counterinputlist, this.Schema, MeasurementTableList);
                    (_inputitem as SensorDatabaseInputAnalogObject).CounterInput = _counterinput;
                    InputItem.InputType = SensorDatabase.Input.Helpers.SensorDatabaseInputHelpers.InputTypeFromCounterInput(_counterinput, this.Schema);
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.SBP:
                    // SBP and SDI12 map to fixed input types, and no list is involved.
                    InputItem.InputType = SensorDatabase.Constants.SensorDatabaseInputTypes.SBP;
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.SDI12:
                    InputItem.InputType = SensorDatabase.Constants.SensorDatabaseInputTypes.SDI12;
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
            }
        }

        /// <summary>
        /// Pushes the input item's settings into the table row for AIN, WIND and COUNT only; other
        /// sensor types leave the row unchanged. inputitem must not be null.
        /// </summary>
        void UpdateTableItem(MeasurementTableObject tableitem, SensorDatabaseInputAnalogObject inputitem)
        {
            // Dispatches on the input item's own sensor type rather than the row's.
            switch (inputitem.SensorType)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    // Only the AIN helper receives the current analog input value.
                    MeasurementTableSensorHelpers.UpdateAnalogTableItem(tableitem, inputitem, _analoginput, this.Schema, MeasurementTableList);
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.WIND:
                    // The wind and counter helpers take their values from the input item and the
                    // row.
                    MeasurementTableSensorHelpers.UpdateWindTableItem(tableitem, inputitem, this.Schema, MeasurementTableList);
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
                case MeasurementTableParameterSensorTypes.COUNT:
                    MeasurementTableSensorHelpers.UpdateCounterTableItem(tableitem, inputitem, this.Schema, MeasurementTableList);
                    RaisePropertyChanged(() => SelectedSensor);
                    break;
            }
        }

        #endregion Functions (others)
    }
}
