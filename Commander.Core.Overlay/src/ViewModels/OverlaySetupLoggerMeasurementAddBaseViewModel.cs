/*
 * Runs an overlay where measurement table rows are edited in an editor copy and then written into
 * the schema's measurement table. Prepare and Initialize build the editor list, its per-index row
 * states and the analog, wind and counter input lists. MvvmCross calls Prepare before Initialize,
 * so the editor list is created once; Prepare also loads a passed-in row for editing. Add and
 * Delete change the editor list and the row states, and the sensor properties read and write
 * through InputItem. Confirm copies the editor list into the schema and closes with true, while
 * Back closes with false after confirming any discard; InputsList and UpdateTableItem map a
 * sensor's measurements to inputs and fill rows by sensor type.
 */
using Commander.Core.Overlay.Helpers.Parameter;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Commander.Core.Overlay.ViewModels
{
    /// <summary>
    /// The navigation parameter carries the schema and an optional row to edit; the close result is
    /// true from Confirm and false from Back.
    /// </summary>
    public class OverlaySetupLoggerMeasurementAddBaseViewModel : OverlaySetupBaseViewModel, IMvxViewModel<MeasurementAddNestedParameters, ValueReference<bool>>
    {
        #region Members

        /// <summary>
        /// Editor copy of the measurement table; edits stay here until Confirm hands it to the
        /// schema's list.
        /// </summary>
        private MeasurementTableListObject _measurementtablelist;
        /// <summary>
        /// Row state per table index, set to Set by Add and to NotSet by a successful Delete.
        /// </summary>
        private SortedDictionary<int, MeasurementTableRowInfo> _measurementtablerowinfos;
        /// <summary>
        /// Index of the row being deleted, taken before the awaited DeleteItem runs.
        /// </summary>
        private int _selectedindex;

        /// <summary>
        /// Current analog, wind and counter inputs, used as starting points when InputsList picks
        /// default inputs.
        /// </summary>
        internal MeasurementTableParameterSensorMeasurements _analoginput, _windinput, _counterinput;

        /// <summary>
        /// Choice lists for each input kind, built in Initialize; InputsList reads them, so it
        /// needs Initialize to have run.
        /// </summary>
        internal Dictionary<MeasurementTableParameterSensorMeasurements, string> _analoginputlist, _windinputlist, _counterinputlist;

        internal SensorDatabaseBaseInputObject _inputitem;

        #endregion

        #region Properties

        public MeasurementTableListObject MeasurementTableList { get => _measurementtablelist; }

        public SortedDictionary<int, MeasurementTableRowInfo> MeasurementTableRowInfos { get => _measurementtablerowinfos; }

        /// <summary>
        /// A new object also raises SelectedSensor, since that property reads through InputItem.
        /// </summary>
        public SensorDatabaseBaseInputObject InputItem
        {
            get => _inputitem;
            set
            {
                if (_inputitem != value)
                {
                    _inputitem = value;
                    RaisePropertyChanged(() => InputItem);
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }

        /// <summary>
        /// Reads and writes InputItem directly, so InputItem must be set before a binding reads
        /// this. Change notification is raised only while the editor list holds no rows.
        /// </summary>
        public KeyValuePair<SensorDatabaseParamTypes, string> SelectedParamType
        {
            get => InputItem.SelectedParamType;
            set
            {
                InputItem.SelectedParamType = value;
                if (MeasurementTableList.MeasurementTableItems.Count <= 0)
                {
                    RaisePropertyChanged(() => SelectedParamType);
                    RaisePropertyChanged(() => SelectedSensor);
                }
            }
        }

        public KeyValuePair<ushort, string> SelectedSensor
        {
            get => InputItem.SelectedSensorInfo;
            set
            {
                // Only a different sensor key is stored, so choosing the same sensor again is
                // ignored; as with SelectedParamType, notification happens only while the editor
                // list is empty.
                if (InputItem.SelectedSensorInfo.Key != value.Key)
                {
                    InputItem.SelectedSensorInfo = value;

                    if (MeasurementTableList.MeasurementTableItems.Count <= 0)
                    {
                        RaisePropertyChanged(() => SelectedSensor);
                    }
                }
            }
        }

        public bool ActivityVisible { get => true; }

        #endregion

        #region Constructor

        public OverlaySetupLoggerMeasurementAddBaseViewModel(IMvxNavigationService navigationservice)
           : base(navigationservice)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// With no row in the parameters only Schema is set. Otherwise the passed row is copied
        /// into a new editor row with the same Index, which is added and selected.
        /// </summary>
        public virtual void Prepare(MeasurementAddNestedParameters parameters)
        {
            Schema = parameters.Schema;
            if (parameters.MeasurementTableItem != null)
            {
                // Prepare runs before Initialize, so the list is created here when needed and
                // Initialize's own null check then keeps it.
                if (_measurementtablelist == null)
                {
                    _measurementtablelist = new MeasurementTableListObject(Schema);
                    _measurementtablerowinfos = MeasurementTableHelpers.RowInfoList(Schema);
                    _measurementtablelist.AnalogSettings.CopyParameterToEditor(Schema.Parameter.MeasurementTableList.AnalogSettings);
                }

                var measurementtableitem = new MeasurementTableObject(Schema) { Index = parameters.MeasurementTableItem.Index };
                // The schema list's Modified flag is saved and restored around the copy so that
                // opening a row for editing does not mark the schema's table as changed.
                var bak = Schema.Parameter.MeasurementTableList.Modified;
                measurementtableitem.CopyParameterToEditor(parameters.MeasurementTableItem);
                Schema.Parameter.MeasurementTableList.Modified = bak;

                var rowinfo = measurementtableitem.RowInfo;
                // The copied row starts as unchanged for this editor: MODIFIED falls back to
                // ORIGINAL and ADDEDMODIFIED to ADDED; any other state is kept.
                switch (rowinfo)
                {
                    case MeasurementTableRowInfo.MODIFIED:
                        measurementtableitem.RowInfo = MeasurementTableRowInfo.ORIGINAL;
                        break;
                    case MeasurementTableRowInfo.ADDEDMODIFIED:
                        measurementtableitem.RowInfo = MeasurementTableRowInfo.ADDED;
                        break;
                }

                //init correct edit function
                var function = measurementtableitem.Function;
                // Off and Unknown rows open as Actual; any other function is kept.
                if (function == MeasurementTableParameterFunctions.Off ||
                    function == MeasurementTableParameterFunctions.Unknown)
                {
                    measurementtableitem.Function = MeasurementTableParameterFunctions.Actual;
                }

                _measurementtablelist.Add(measurementtableitem);
                _measurementtablelist.SelectedMeasurementTableItem = measurementtableitem;
                _measurementtablelist.CalcIndexComboItems(true);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Repeats Prepare's lazy creation for the case without a passed row, then builds the three
        /// input lists from the schema; the counter list gets an extra fill step from
        /// MeasurementTableSensorHelpers.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            if (_measurementtablelist == null)
            {
                _measurementtablelist = new MeasurementTableListObject(Schema);
                _measurementtablerowinfos = MeasurementTableHelpers.RowInfoList(Schema);
                _measurementtablelist.AnalogSettings.CopyParameterToEditor(Schema.Parameter.MeasurementTableList.AnalogSettings);
            }

            _analoginputlist = new MeasurementTableAnalogInputsList(Schema);
            _windinputlist = new MeasurementTableWindInputsList();
            _counterinputlist = new MeasurementTableCounterTypesList(Schema);
            MeasurementTableSensorHelpers.InitCounterTypeList(_counterinputlist, Schema);
        }


        #endregion

        #region Handling View visibility

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// When the view closes for good while CloseCompletionSource is still pending, the task is
        /// cancelled so code awaiting it does not wait forever.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #region OverlayCommands

        /// <summary>
        /// Unsaved edits need a confirmation, with singular text when exactly one row is in the
        /// editor list. Cancelling the dialog leaves the overlay open; discarding closes it with
        /// false.
        /// </summary>
        internal override void Back(object args)
        {
            if (_measurementtablelist.Modified)
            {
                var messageid = LngMng.GetString("MsgOverlayDiscardMeasurementTableItems");
                if (_measurementtablelist.MeasurementTableItems.Count == 1)
                {
                    messageid = LngMng.GetString("MsgOverlayDiscardMeasurementTableItem");
                }

                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(messageid, async (result) =>
                {
                    if (result)
                    {
                        await NavigationService.Close(this, new ValueReference<bool>(false));
                    }
                }, LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonDiscard"), LngMng.GetString("ButtonCancel"));
            }
            else
            {
                NavigationService.Close(this, new ValueReference<bool>(false));
            }
        }

        /// <summary>
        /// id stays -1 when the editor list is empty, so no row in the schema's list matches and
        /// the selection is not changed.
        /// </summary>
        internal override async Task Confirm(object args)
        {
            var id = -1;

            if (_measurementtablelist.Modified)
            {
                // If AddParameterFromEditor returns false the overlay stays open with the edits
                // kept.
                if (Schema.Parameter.MeasurementTableList.AddParameterFromEditor(_measurementtablelist))
                {
                    if (_measurementtablelist.MeasurementTableItems.Count > 0)
                    {
                        id = _measurementtablelist.MeasurementTableItems[0].Index;
                    }

                    // The schema row with the first editor row's index becomes the single
                    // selection: an editor list whose first row has Index 7 clears the multiple
                    // selection and selects the schema row with Index 7.
                    foreach (var item in Schema.Parameter.MeasurementTableList.MeasurementTableItems)
                    {
                        if (item.Index == id)
                        {
                            Schema.Parameter.MeasurementTableList.SelectedMeasurementTableItems.Clear();
                            Schema.Parameter.MeasurementTableList.SelectedMeasurementTableItem = item;
                            break;
                        }
                    }

                    await NavigationService.Close(this, new ValueReference<bool>(true));
                }
            }
            else
            {
                // Without edits, Confirm still reports true.
                await NavigationService.Close(this, new ValueReference<bool>(true));
            }
        }

        #endregion region
        #region Commands

        /// <summary>
        /// A new command object is built on every get.
        /// </summary>
        public IMvxCommand AddCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Add(null);
                });
            }
        }

        /// <summary>
        /// Acts only when args is a non-empty List&lt;MeasurementTableObject&gt;; null, as
        /// AddCommand passes, or any other argument leaves everything unchanged. Otherwise every
        /// row is added, the list is marked modified and the argument's first row becomes the
        /// selection.
        /// </summary>
        internal virtual void Add(object args)
        {
            if (args is List<MeasurementTableObject> && (args as List<MeasurementTableObject>).Count > 0)
            {
                foreach (var item in args as List<MeasurementTableObject>)
                {
                    _measurementtablelist.Add(item);
                    // New rows are tracked as Set by index; an existing entry for that index
                    // is overwritten.
                    _measurementtablerowinfos[item.Index] = MeasurementTableRowInfo.Set;
                }
                _measurementtablelist.Modified = true;
                _measurementtablelist.SelectedMeasurementTableItem = (args as List<MeasurementTableObject>)[0];
                _measurementtablelist.CalcIndexComboItems(true);
            }
        }

        public IMvxAsyncCommand DeleteCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return Delete();
                });
            }
        }

        /// <summary>
        /// Needs a selected row. Its index is captured before the await so the row state updated
        /// afterwards belongs to the row selected when Delete started.
        /// </summary>
        private async Task Delete()
        {
            _selectedindex = _measurementtablelist.SelectedMeasurementTableItem.Index;
            if (await _measurementtablelist.DeleteItem(true))
            {
                // The row is marked NotSet only when DeleteItem reports success, for example
                // after the user has confirmed.
                _measurementtablerowinfos[_selectedindex] = MeasurementTableRowInfo.NotSet;
            }
        }

        public IMvxCommand StorageIntervalTableCommand
        {
            get
            {
                return new MvxAsyncCommand(() =>
                {
                    return StorageIntervalTable(null);
                });
            }
        }

        /// <summary>
        /// IsEnabled is false while the storage interval dialog is open and is restored in finally
        /// even if navigation throws. After the dialog closes, every editor row re-raises its
        /// storage interval list and selection so bindings show intervals the dialog may have
        /// changed.
        /// </summary>
        internal virtual async Task StorageIntervalTable(object args)
        {
            IsEnabled = false;
            try
            {
                await NavigationService.Navigate<OverlayDialogStorageIntervalTableViewModel, Commander.Core.Schema.Models.SchemaObject, ValueReference<bool>>(Schema);
                foreach (var item in _measurementtablelist.MeasurementTableItems)
                {
                    await item.RaisePropertyChanged(() => item.FilteredStorageIntervalComboItems);
                    await item.RaisePropertyChanged(() => item.SelectedStorageInterval);
                }
            }
            finally
            {
                IsEnabled = true;
            }
        }

        public IMvxCommand PdfCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Pdf();
                });
            }
        }

        /// <summary>
        /// The PDF is opened only for a sensor key present in the sensor database; other keys do
        /// nothing.
        /// </summary>
        private void Pdf()
        {
            if (SensorDatabaseListObject.Instance.SensorInfoObjects.ContainsKey(SelectedSensor.Key))
            {
                MeasurementTablePdfHelpers.ShowPdf(SelectedSensor.Key, Schema);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Keeps only active measurements, in their original order; an empty or all-inactive list
        /// gives an empty result.
        /// </summary>
        internal List<SensorDatabaseInputMeasurement> GetActiveMeasurements(SensorDatabaseBaseInputObject inputitem)
        {
            var result = new List<SensorDatabaseInputMeasurement>();
            foreach (SensorDatabaseInputMeasurement item in inputitem.MeasurementList)
            {
                if (item.Active)
                {
                    result.Add(item);
                }
            }

            return result;
        }

        /// <summary>
        /// RECYC and any other type leave the row unchanged. The
        /// casts give null if inputitem is not of the expected subtype.
        /// </summary>
        internal virtual void UpdateTableItem(MeasurementTableParameterSensorTypes sensortype, MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem, MeasurementTableParameterSensorMeasurements measurementinput)
        {
            // AIN, SDI12 and SBP helpers take the input cast to a subtype, while WIND, COUNT and
            // RECYCM take the base object; only AIN, WIND and COUNT also receive the schema and
            // editor list.
            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                    MeasurementTableSensorHelpers.UpdateAnalogTableItem(tableitem, inputitem as SensorDatabaseInputAnalogObject, measurementinput, Schema, _measurementtablelist);
                    break;

                case MeasurementTableParameterSensorTypes.WIND:
                    MeasurementTableSensorHelpers.UpdateWindTableItem(tableitem, inputitem, Schema, _measurementtablelist);
                    break;

                case MeasurementTableParameterSensorTypes.COUNT:
                    MeasurementTableSensorHelpers.UpdateCounterTableItem(tableitem, inputitem, Schema, _measurementtablelist);
                    break;

                case MeasurementTableParameterSensorTypes.SDI12:
                    MeasurementTableSensorHelpers.UpdateSDI12TableItem(tableitem, inputitem as SensorDatabaseInputSDI12Object);
                    break;

                case MeasurementTableParameterSensorTypes.SBP:
                    MeasurementTableSensorHelpers.UpdateMelvatoTableItem(tableitem, inputitem as SensorDatabaseInputMelvatoObject);
                    break;

                case MeasurementTableParameterSensorTypes.RECYCM:
                    MeasurementTableSensorHelpers.UpdateRECYCMTableItem(tableitem, inputitem);
                    break;

                case MeasurementTableParameterSensorTypes.RECYC:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Acts only while ParamType is Other. Without a sensor the type stays Other and a change
        /// is raised; with a sensor the database entry for SensorID supplies the type if present,
        /// and the change is raised either way.
        /// </summary>
        internal void UpdateParamType()
        {
            if (InputItem.ParamType == SensorDatabaseParamTypes.Other)
            {
                if (InputItem.Sensor == null)
                {
                    InputItem.ParamType = SensorDatabaseParamTypes.Other;
                    {
                        RaisePropertyChanged(() => SelectedParamType);
                    }
                }
                else
                {
                    if (SensorDatabaseListObject.Instance.SensorInfoObjects.ContainsKey(InputItem.SensorID))
                    {
                        InputItem.ParamType = SensorDatabaseListObject.Instance.SensorInfoObjects[InputItem.SensorID].ParamType;
                    }
                    RaisePropertyChanged(() => SelectedParamType);
                }
            }
        }

        /// <summary>
        /// Returns one input per measurement, in the same order, so the result lines up index by
        /// index with measurements. Defaults for each kind come from the current fields, then the
        /// kind matching input is replaced by input itself; an input of no listed kind leaves all
        /// defaults.
        /// </summary>
        internal List<MeasurementTableParameterSensorMeasurements> InputsList(List<SensorDatabaseInputMeasurement> measurements, MeasurementTableParameterSensorMeasurements input)
        {
            var inputanalog = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.AIN, _analoginput, _analoginputlist, Schema, _measurementtablelist);
            var inputwind = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.WIND, _windinput, _windinputlist, Schema, _measurementtablelist);
            var inputcounter = MeasurementTableSensorHelpers.InitMeasurementInput(MeasurementTableParameterSensorTypes.COUNT, _counterinput, _counterinputlist, Schema, _measurementtablelist);

            /*
               * calc current input
               */

            switch (input)
            {
                case MeasurementTableParameterSensorMeasurements.Analog1:
                case MeasurementTableParameterSensorMeasurements.Analog2:
                case MeasurementTableParameterSensorMeasurements.Analog3N:
                case MeasurementTableParameterSensorMeasurements.Analog4D:
                case MeasurementTableParameterSensorMeasurements.Analog1Type:
                case MeasurementTableParameterSensorMeasurements.Analog2Type:
                case MeasurementTableParameterSensorMeasurements.Analog3Type:
                case MeasurementTableParameterSensorMeasurements.Analog4Type:
                case MeasurementTableParameterSensorMeasurements.Analog5Type:
                case MeasurementTableParameterSensorMeasurements.Analog6Type:
                case MeasurementTableParameterSensorMeasurements.Analog7Type:
                case MeasurementTableParameterSensorMeasurements.Analog8Type:
                    inputanalog = input;
                    break;

                case MeasurementTableParameterSensorMeasurements.Wind:
                case MeasurementTableParameterSensorMeasurements.WindSpeed:
                case MeasurementTableParameterSensorMeasurements.WindDirection:
                    inputwind = input;
                    break;

                case MeasurementTableParameterSensorMeasurements.Counter:
                case MeasurementTableParameterSensorMeasurements.Counter1:
                case MeasurementTableParameterSensorMeasurements.Counter2:
                case MeasurementTableParameterSensorMeasurements.Counter2a:
                case MeasurementTableParameterSensorMeasurements.Counter2ab:
                    inputcounter = input;
                    break;

                default:
                    break;
            }

            /*
               * create list of filtered sensor inputs
               */

            var result = new List<MeasurementTableParameterSensorMeasurements>();

            // Analog inputs already handed out, passed to InitMeasurementInput so the analog input
            // chosen after a subsensor avoids them.
            var inputnames = new List<MeasurementTableParameterSensorMeasurements>();

            foreach (var item in measurements)
            {
                // With input Analog2 and measurements AIN, AIN with Subsensor, AIN, WIND, SYS, the
                // result is Analog2, Analog2, the input picked after the subsensor, the wind
                // default, then None.
                switch (item.SensorType)
                {
                    case MeasurementTableParameterSensorTypes.AIN:

                        result.Add(inputanalog);

                        if (!inputnames.Contains(inputanalog))
                        {
                            inputnames.Add(inputanalog);
                        }

                        // After a subsensor, the next analog measurement moves on to a new input
                        // picked with Unknown, leaving out those used so far. Otherwise the next
                        // analog measurement reuses the same input.
                        if (item.Subsensor)
                        {
                            inputanalog = MeasurementTableSensorHelpers.InitMeasurementInput(item.SensorType, MeasurementTableParameterSensorMeasurements.Unknown, inputnames, _analoginputlist, Schema, _measurementtablelist);
                        }
                        break;

                    // Every wind measurement gets the same wind input, and likewise every counter
                    // measurement gets the same counter input.
                    case MeasurementTableParameterSensorTypes.WIND:

                        result.Add(inputwind);
                        break;

                    case MeasurementTableParameterSensorTypes.COUNT:

                        result.Add(inputcounter);
                        break;

                    // SYS, SBP, RECYCM, RECYC and any unlisted type all get None.
                    case MeasurementTableParameterSensorTypes.SYS:

                        result.Add(MeasurementTableParameterSensorMeasurements.None);
                        break;

                    case MeasurementTableParameterSensorTypes.SBP:
                    case MeasurementTableParameterSensorTypes.RECYCM:
                    case MeasurementTableParameterSensorTypes.RECYC:

                        result.Add(MeasurementTableParameterSensorMeasurements.None);
                        break;

                    default:

                        result.Add(MeasurementTableParameterSensorMeasurements.None);
                        break;
                }
            }

            return result;
        }

        #endregion
    }
}
