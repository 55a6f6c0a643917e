/*
 * Maintains an editable list of measurement-table rows, one per row of the schema's measurement
 * table, and converts row values between schema strings and typed properties. CreateTableItems
 * must run first: it finds each known column and records its position and default value, fills the
 * combo-box lookup dictionaries, and creates empty rows. UpdateTableItems then loads the schema
 * values into those rows and classifies each row. UpdateSchema writes them back as strings. The
 * editor copy methods pair rows with the same Index across two instances, SwitchIndex reorders
 * rows, and DeleteItem clears or removes the selected row after the user confirms.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Lng;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Melvato.Core.Common.Services;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
    /// <summary>
    /// The Modified flag on this list is combined with the Modified flags of its rows and of its
    /// analog settings. The selection, count and index-combo properties are what a row list or
    /// combo UI binds to.
    /// </summary>
    public class MeasurementTableListObject : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Minimum SetupID at which an MAE device gets the time base feature (see the device switch
        /// in CreateTableItems).
        /// </summary>
        public const ushort SETUPVERSION_MAE_SUMBASETIME = 31800;
        /// <summary>
        /// Not readonly because SwitchIndex replaces this collection with a sorted copy. Anything
        /// holding the old instance has to rebind when BaseMeasurementTableItems changes.
        /// </summary>
        private ObservableCollection<MeasurementTableObject> _basemeasurementtableitems;
        /// <summary>
        /// Nothing in this class adds to or removes from this collection; it is only exposed and
        /// announced in change notifications.
        /// </summary>
        private readonly ObservableCollection<MeasurementTableObject> _selectedmeasurementtableitems = new ObservableCollection<MeasurementTableObject>();
        /// <summary>
        /// Counts every row in the base list, whether or not it is visible, so this is true as soon
        /// as CreateTableItems has built a table with rows.
        /// </summary>
        public bool MeasurementsActive { get { return _basemeasurementtableitems.Count > 0; } }
        public ObservableCollection<MeasurementTableObject> BaseMeasurementTableItems { get { return _basemeasurementtableitems; } }
        /// <summary>
        /// Builds a new filtered collection on every get. Changes made to the returned collection
        /// do not reach the base list, and callers that read it repeatedly pay for a new filter
        /// each time.
        /// </summary>
        public ObservableCollection<MeasurementTableObject> MeasurementTableItems { get { return new ObservableCollection<MeasurementTableObject>(_basemeasurementtableitems.Where(a => a.Visibility)); } }
        private MeasurementTableObject _selectedmeasurementtableitem;
        public MeasurementTableObject SelectedMeasurementTableItem
        {
            get { return _selectedmeasurementtableitem; }
            set
            {
                // Only a currently visible row can be selected. Any other value, including null,
                // clears the selection.
                if (MeasurementTableItems.Contains(value))
                {
                    _selectedmeasurementtableitem = value;
                }
                else
                {
                    _selectedmeasurementtableitem = null;
                }
                // The selection-changing event fires after the field already holds the new value,
                // so handlers see the new selection.
                CallSelectionChanging();
                RaisePropertyChanged(() => SelectedMeasurementTableItem);
                RaisePropertyChanged(() => SelectedMeasurementTableItems);
                RaisePropertyChanged(() => LastMeasurementSelected);
            }
        }
        public ObservableCollection<MeasurementTableObject> SelectedMeasurementTableItems { get { return _selectedmeasurementtableitems; } }
        /// <summary>
        /// Compares against the last row of a freshly built visible list, so the result follows
        /// Visibility rather than position in the base list.
        /// </summary>
        public bool LastMeasurementSelected { get { if (_selectedmeasurementtableitem != null && _selectedmeasurementtableitem == MeasurementTableItems.Last()) return true; return false; } }
        private readonly AnalogSettingsObject _analogsettings;
        public AnalogSettingsObject AnalogSettings { get { return _analogsettings; } }
        private int _totalcount;
        /// <summary>
        /// TotalCount, MeasurementsCount, MaxTechnicsCount and TechnicsCount are plain fields with
        /// no change notification. CreateTableItems, UpdateTableItems and the copy methods fill
        /// them from the schema table or from another instance.
        /// </summary>
        public int TotalCount { get { return _totalcount; } set { _totalcount = value; } }
        private int _measurementscount;
        public int MeasurementsCount { get { return _measurementscount; } set { _measurementscount = value; } }
        private int _maxtechnicscount;
        public int MaxTechnicsCount { get { return _maxtechnicscount; } set { _maxtechnicscount = value; } }
        private int _technicscount;
        public int TechnicsCount { get { return _technicscount; } set { _technicscount = value; } }
        /// <summary>
        /// Maps a row Index to its two-digit, 1-based label. It is rebuilt by CalcIndexComboItems
        /// and emptied by Clear.
        /// </summary>
        private SortedDictionary<int, string> _indexcomboitems;
        public SortedDictionary<int, string> IndexComboItems { get { return _indexcomboitems; } }
        private readonly Dictionary<MeasurementTableParameterFunctions, string> _functioncomboitems;
        public Dictionary<MeasurementTableParameterFunctions, string> FunctionComboItems { get { return _functioncomboitems; } }
        private readonly Dictionary<MeasurementTableParameterDecimalPlaces, string> _decimalplacescomboitems;
        public Dictionary<MeasurementTableParameterDecimalPlaces, string> DecimalPlacesComboItems { get { return _decimalplacescomboitems; } }
        private readonly Dictionary<MeasurementTableParameterSensorTypes, string> _sensortypecomboitems;
        public Dictionary<MeasurementTableParameterSensorTypes, string> SensorTypeComboItems { get { return _sensortypecomboitems; } }
        private readonly Dictionary<MeasurementTableParameterSensorMeasurements, string> _sensormeasurementcomboitems;
        public Dictionary<MeasurementTableParameterSensorMeasurements, string> SensorMeasurementComboItems { get { return _sensormeasurementcomboitems; } }
        private readonly Dictionary<MeasurementTableParameterLimitViolations, string> _limitviolationcomboitems;
        public Dictionary<MeasurementTableParameterLimitViolations, string> LimitViolationComboItems { get { return _limitviolationcomboitems; } }
        /// <summary>
        /// Built once from the schema passed to the constructor; CreateTableItems does not rebuild
        /// it.
        /// </summary>
        private readonly Dictionary<MeasurementTableTimeBaseTypes, string> _timebasecomboitems;
        public Dictionary<MeasurementTableTimeBaseTypes, string> TimeBaseComboItems { get { return _timebasecomboitems; } }
        /// <summary>
        /// Each _indexX field is the column position of one value in a schema table row, or -1 when
        /// the schema has no such column. Every read and write of that value in UpdateTableItems
        /// and UpdateSchema is skipped while it stays -1. The matching Default property holds the
        /// column's default, which is also used as the fallback when a row value is parsed.
        /// </summary>
        private int _indexfunction = -1;
        internal MeasurementTableParameterFunctions DefaultFunction { get; set; }
        private int _indexlabel = -1;
        private string _defaultlabel = "";
        private string _defaultunit = "";
        internal string DefaultLabel { get { return _defaultlabel; } }
        internal string DefaultUnit { get { return _defaultunit; } }
        private int _indexunit = -1;
        private int _indexdecimalplaces = -1;
        internal MeasurementTableParameterDecimalPlaces DefaultDecimalPlaces { get; set; }
        private int _indexscale = -1;
        internal double DefaultScale { get; set; }
        private int _indexoffset = -1;
        internal double DefaultOffset { get; set; }
        private int _indexsensortype = -1;
        internal MeasurementTableParameterSensorTypes DefaultSensorType { get; set; }
        private int _indexsensornumber = -1;
        internal byte DefaultSensorNumber { get; set; }
        private int _indexsensormeasurement = -1;
        internal byte DefaultSensorMeasurement { get; set; }
        private int _indexsensoraddon = -1;
        private string _defaultsensoraddon = "";
        internal string DefaultSensorAddOn { get { return _defaultsensoraddon; } }
        private int _indexlimit = -1;
        internal double DefaultLimit { get; set; }
        private int _indexmessages = -1;
        internal uint DefaultMessages { get; set; }
        /// <summary>
        /// The maximum lengths start at 255 and are replaced only when the matching column is a
        /// text column, again with 255 as the fallback.
        /// </summary>
        private int _maxlengthlabel = 255;
        public int MaxLengthLabel { get { return _maxlengthlabel; } }
        private int _maxlengthunit = 255;
        public int MaxLengthUnit { get { return _maxlengthunit; } }
        private int _maxlengthsensoraddon = 255;
        public int MaxLengthSensorAddOn { get { return _maxlengthsensoraddon; } }
        private bool _thresholdresetactive;
        public bool ThresholdResetActive { get { return _thresholdresetactive; } }
        private bool _timebaseactive;
        public bool TimeBaseActive { get { return _timebaseactive; } }
        /// <summary>
        /// Only visible rows are checked; hidden rows with a nonzero message mask do not count.
        /// </summary>
        public bool MessagesActive { get { foreach (MeasurementTableObject measurementtableitem in MeasurementTableItems) { if (measurementtableitem.Messages > 0) return true; } return false; } }
        private bool _modified;
        public bool Modified
        {
            // Reports a change if this list's own flag is set, if any row (hidden ones included)
            // is modified, or if the analog settings are modified, checked in that order.
            get
            {
                if (_modified)
                    return true;
                foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
                {
                    if (measurementtableitem.Modified)
                        return true;
                }
                if (_analogsettings.Modified)
                    return true;
                return false;
            }
            // The setter writes only this list's own flag, so setting false does not clear row or
            // analog flags and the getter may still return true. The notification and the event
            // fire only when the own flag actually changes.
            set
            {
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    CallModifiedChanged();
                }
            }
        }
        /// <summary>
        /// Raised from the SelectedMeasurementTableItem setter on every assignment, even when the
        /// value is unchanged or is rejected and becomes null.
        /// </summary>
        public event MeasurementTableSelectionChangingEvent OnSelectionChanging;
        public delegate void MeasurementTableSelectionChangingEvent(object sender, EventArgs e);
        public void CallSelectionChanging()
        {
            OnSelectionChanging?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Raised only when the own Modified flag flips, not when a row or the analog settings
        /// become modified.
        /// </summary>
        public event MeasurementTableModifiedChangedEvent OnModifiedChanged;
        public delegate void MeasurementTableModifiedChangedEvent(object sender, EventArgs e);
        public void CallModifiedChanged()
        {
            OnModifiedChanged?.Invoke(this, new EventArgs());
        }

        private SchemaObject _schema;
        private SchemaItemTable _table;
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// The row list starts empty and the combo dictionaries other than the time base one stay
        /// empty until CreateTableItems fills them from a schema.
        /// </summary>
        public MeasurementTableListObject(SchemaObject schema)
        {
            _schema = schema;
            _basemeasurementtableitems = new ObservableCollection<MeasurementTableObject>();
            _analogsettings = new AnalogSettingsObject(schema);
            _indexcomboitems = new SortedDictionary<int, string>();
            _functioncomboitems = new Dictionary<MeasurementTableParameterFunctions, string>();
            _decimalplacescomboitems = new Dictionary<MeasurementTableParameterDecimalPlaces, string>();
            _sensortypecomboitems = new Dictionary<MeasurementTableParameterSensorTypes, string>();
            _sensormeasurementcomboitems = new Dictionary<MeasurementTableParameterSensorMeasurements, string>();
            _limitviolationcomboitems = new Dictionary<MeasurementTableParameterLimitViolations, string>();
            _timebasecomboitems = new MeasurementTableTimeBaseTypesList(_schema);
        }

        /// <summary>
        /// Does nothing and returns false when no row is selected or when the user cancels the
        /// confirmation. With delete true the row is first marked NotSet, so it counts as a free
        /// row in VisibleIndex. The row is then reset to defaults either way. The callback runs
        /// only on the confirmed path, and always with true.
        /// </summary>
        public async Task<bool> DeleteItem(bool delete, Action<bool> callback = null)
        {
            if (_selectedmeasurementtableitem != null)
            {
                if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(delete ? LngMng.GetString("MsgOverlayDeleteMeasurementTableItem") : LngMng.GetString("MsgOverlayClearMeasurementTableItem"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonOk"), LngMng.GetString("ButtonCancel")))
                {
                    if (delete) { _selectedmeasurementtableitem.RowInfo = MeasurementTableRowInfo.NotSet; }
                    // Finds the Index of the first NotSet visible row after the selected row, or
                    // the last NotSet row seen if none follows (see VisibleIndex).
                    int visibleindex = VisibleIndex(_selectedmeasurementtableitem);
                    // A row that lies after the last free slot is reset with Default(false) and
                    // lowers MeasurementsCount. Example: NotSet row at Index 2 and selected row at
                    // Index 4 that is not deleted: VisibleIndex returns 2, 4 > 2, so the count
                    // drops by one. Otherwise Default(true) is used and the count is unchanged.
                    if (_selectedmeasurementtableitem.Index > visibleindex) { _selectedmeasurementtableitem.Default(false); MeasurementsCount--; } else { _selectedmeasurementtableitem.Default(true); }
                    Modified = true;
                    // Uses the VisibleIndex result as a position in the filtered visible list. If
                    // that position is out of range the last visible row is selected, and when no
                    // visible row exists the selection is cleared. The assignment goes through the
                    // setter, so the selection events fire.
                    if (MeasurementTableItems.Count > visibleindex) { SelectedMeasurementTableItem = MeasurementTableItems[visibleindex]; } else if (MeasurementTableItems.Count > 0) { SelectedMeasurementTableItem = MeasurementTableItems.Last(); } else { SelectedMeasurementTableItem = null; }
                    await RaisePropertyChanged(() => MeasurementTableItems);
                    callback?.Invoke(true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets only the rows, the index combo, the table reference and the feature and
        /// own-modified flags. The other combo dictionaries, column indexes, defaults, counts and
        /// the current selection keep their values.
        /// </summary>
        public void Clear()
        {
            _basemeasurementtableitems.Clear();
            _indexcomboitems.Clear();
            _table = null;
            _thresholdresetactive = false;
            _timebaseactive = false;
            _modified = false;
        }

        /// <summary>
        /// A null item is ignored. Otherwise the item gets its back-references to the schema and to
        /// this list before it is appended, and the visible-list change is announced.
        /// </summary>
        public void Add(MeasurementTableObject tableitem)
        {
            if (tableitem != null)
            {
                tableitem.Schema = _schema;
                tableitem.MeasurementTableList = this;
                _basemeasurementtableitems.Add(tableitem);
                RaisePropertyChanged(() => MeasurementTableItems);
            }
        }

        /// <summary>
        /// Loads this instance (the editor copy) from item, the source list. It takes the counts
        /// and feature flags, then copies each row that has a counterpart with the same Index in
        /// the source. Rows without a counterpart keep their current values.
        /// </summary>
        public void CopyParameterToEditor(MeasurementTableListObject item)
        {
            // The source's combined Modified value is captured here and written back to its own
            // flag at the end, so a source that reported changes still does after being copied.
            var modified = item.Modified;
            TotalCount = item.TotalCount;
            MaxTechnicsCount = item.MaxTechnicsCount;
            CopyParameter(item);
            foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
            {
                MeasurementTableObject tableitem = item.TableItemOfIndex(measurementtableitem.Index);
                if (tableitem != null) { measurementtableitem.CopyParameterToEditor(tableitem); }
            }
            // The index combo is rebuilt with gaps filled, because the copied rows can change
            // which rows are visible.
            CalcIndexComboItems(true);
            AnalogSettings.CopyParameterToEditor(item.AnalogSettings);
            // The editor starts out unmodified after loading, whatever the row copies did to the
            // own flag.
            Modified = false;
            item.Modified = modified;
        }

        /// <summary>
        /// Copies rows back from the editor item into this list by matching Index, but only if the
        /// editor reports a change. The analog settings are copied in every case.
        /// </summary>
        public void CopyParameterFromEditor(MeasurementTableListObject item)
        {
            if (item.Modified)
            {
                foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
                {
                    MeasurementTableObject tableitem = item.TableItemOfIndex(measurementtableitem.Index);
                    if (tableitem != null) { measurementtableitem.CopyParameterFromEditor(tableitem); }
                }
                CalcIndexComboItems(true);
            }
            AnalogSettings.CopyParameterFromEditor(item.AnalogSettings);
        }

        /// <summary>
        /// Merges an editor's rows into this list, leaving out inactive editor rows. Active rows
        /// are packed down: an active editor row at Index i goes to the target row at Index i - k,
        /// where k is the number of inactive editor rows before it. Always returns true.
        /// </summary>
        public bool AddParameterFromEditor(MeasurementTableListObject item)
        {
            if (item.Modified)
            {
                if (item.BaseMeasurementTableItems.Count > 0)
                {
                    // lastindex tracks the highest target Index written. offs is minus the number
                    // of inactive editor rows passed so far.
                    int lastindex = -1; int offs = 0;
                    foreach (MeasurementTableObject measurementtableitem in item.BaseMeasurementTableItems)
                    {
                        // Inactive rows are skipped and decrement offs. Example: editor rows 0
                        // active, 1 inactive, 2 active map to target rows 0 and 1, because offs is
                        // -1 when row 2 is matched.
                        if (measurementtableitem.Active)
                        {
                            foreach (MeasurementTableObject measurementtableitemfrom in BaseMeasurementTableItems)
                            {
                                // With offs negative, this matches the target row whose Index
                                // equals the editor Index plus offs. Only the first match is used,
                                // since both branches below break.
                                if (measurementtableitemfrom.Index - offs == measurementtableitem.Index)
                                {
                                    measurementtableitemfrom.CopyParameterFromEditor(measurementtableitem);
                                    if (lastindex < measurementtableitemfrom.Index)
                                    {
                                        lastindex = measurementtableitemfrom.Index;
                                        break;
                                    }
                                    else
                                        break;
                                }
                            }
                        }
                        else
                            offs--;
                    }
                    // Raises the measurement count to cover the highest row written (lastindex 4
                    // gives at least 5) but never lowers it. When no row matched, lastindex stays
                    // -1 and the count is unchanged.
                    if (lastindex + 1 > _measurementscount)
                        _measurementscount = lastindex + 1;
                    CalcIndexComboItems(true);
                }
                AnalogSettings.CopyParameterFromEditor(item.AnalogSettings);
            }
            // Announced even when nothing was copied, so bound views always refresh.
            RaisePropertyChanged(() => MeasurementTableItems);
            return true;
        }

        /// <summary>
        /// Copies only the counts and feature flags, not the rows. CopyParameterToEditor calls this
        /// before copying the rows.
        /// </summary>
        public void CopyParameter(MeasurementTableListObject item)
        {
            MeasurementsCount = item.MeasurementsCount;
            TechnicsCount = item.TechnicsCount;
            _thresholdresetactive = item.ThresholdResetActive;
            _timebaseactive = item.TimeBaseActive;
        }

        /// <summary>
        /// Rebuilds the whole row model from the schema's measurement table. It records each
        /// column's position and default, fills the combo dictionaries, sets the device-dependent
        /// feature flags, and creates one empty row per table row. Row values are loaded afterwards
        /// by UpdateTableItems.
        /// </summary>
        public void CreateTableItems(SchemaObject schema)
        {
            _schema = schema;
            // Clear resets the feature flags to false here, so device types that set only one flag
            // below leave the other one false.
            Clear();
            _table = MeasurementTableHelpers.MeasurementTable(_schema);
            SchemaColumnItemCombo combofunction = null;
            SchemaColumnItemCombo combodecimalplaces = null;
            SchemaColumnItemCombo combosensortype = null;
            SchemaColumnItemIntegerCombo combosensormeasurement = null;
            // With no measurement table, no rows or combos are built, but the analog settings are
            // still created at the end.
            if (_table != null)
            {
                // Each column is looked up by its fixed item ID. Columns the schema lacks leave
                // their index field untouched.
                SchemaItem tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-function");
                if (tableitem != null)
                {
                    _indexfunction = tableitem.ColumnIndex;
                    DefaultFunction = MeasurementTableParameterHelpers.Function(tableitem.ValueDefault, schema);
                    combofunction = tableitem as SchemaColumnItemCombo;
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-identifier");
                if (tableitem != null)
                {
                    _indexlabel = tableitem.ColumnIndex;
                    _defaultlabel = tableitem.ValueDefault;
                    // Only text columns carry a maximum length; for other column kinds the
                    // previous value (255 at first) stays.
                    if (tableitem is SchemaColumnItemText) _maxlengthlabel = ValueHelper.StringToInt((tableitem as SchemaColumnItemText).MaxLength, 255);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-unit");
                if (tableitem != null)
                {
                    _indexunit = tableitem.ColumnIndex;
                    _defaultunit = tableitem.ValueDefault;
                    if (tableitem is SchemaColumnItemText) _maxlengthunit = ValueHelper.StringToInt((tableitem as SchemaColumnItemText).MaxLength, 255);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-decimals");
                if (tableitem != null)
                {
                    _indexdecimalplaces = tableitem.ColumnIndex;
                    DefaultDecimalPlaces = MeasurementTableParameterHelpers.DecimalPlaces(tableitem.ValueDefault, schema);
                    combodecimalplaces = tableitem as SchemaColumnItemCombo;
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-scale");
                if (tableitem != null)
                {
                    _indexscale = tableitem.ColumnIndex;
                    DefaultScale = ValueHelper.DecimalStringToFloat(tableitem.ValueDefault, 1);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-offset");
                if (tableitem != null)
                {
                    _indexoffset = tableitem.ColumnIndex;
                    DefaultOffset = ValueHelper.DecimalStringToFloat(tableitem.ValueDefault, 0);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-s-typ");
                if (tableitem != null)
                {
                    _indexsensortype = tableitem.ColumnIndex;
                    DefaultSensorType = MeasurementTableParameterHelpers.SensorType(tableitem.ValueDefault, schema);
                    combosensortype = tableitem as SchemaColumnItemCombo;
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-s-num");
                if (tableitem != null)
                {
                    _indexsensornumber = tableitem.ColumnIndex;
                    DefaultSensorNumber = ValueHelper.StrToByte(tableitem.ValueDefault, 0);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-s-mea");
                if (tableitem != null)
                {
                    _indexsensormeasurement = tableitem.ColumnIndex;
                    DefaultSensorMeasurement = ValueHelper.StrToByte(tableitem.ValueDefault, 0);
                    combosensormeasurement = tableitem as SchemaColumnItemIntegerCombo;
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-s-add");
                if (tableitem != null)
                {
                    _indexsensoraddon = tableitem.ColumnIndex;
                    _defaultsensoraddon = tableitem.ValueDefault;
                    if (tableitem is SchemaColumnItemText) _maxlengthsensoraddon = ValueHelper.StringToInt((tableitem as SchemaColumnItemText).MaxLength, 255);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-limit");
                if (tableitem != null)
                {
                    _indexlimit = tableitem.ColumnIndex;
                    // Falls back to NaN rather than 0 when the limit default cannot be parsed.
                    DefaultLimit = ValueHelper.DecimalStringToFloat(tableitem.ValueDefault, Double.NaN);
                }
                tableitem = SchemaHelper.ItemOfIndex(_table, "generic-measurement-table-messages");
                if (tableitem != null)
                {
                    _indexmessages = tableitem.ColumnIndex;
                    DefaultMessages = ValueHelper.HexStrToUInt(tableitem.ValueDefault, 0);
                }

                // Several combo IDs can map to the same enum value, so each dictionary keeps only
                // the first label produced for a value. The combo items are read from the column
                // found above.
                if (_indexfunction > -1)
                {
                    _functioncomboitems.Clear();
                    var functionconverter = new MeasurementTableParameterFunctionValueConverter();
                    foreach (ComboItem itemcombo in combofunction.ComboItems)
                    {
                        MeasurementTableParameterFunctions func = MeasurementTableParameterHelpers.Function(itemcombo.ID, _schema);
                        if (!_functioncomboitems.ContainsKey(func))
                        {
                            _functioncomboitems.Add(func, (string)functionconverter.Convert(func, null, null, null));
                        }
                    }
                }

                if (_indexdecimalplaces > -1)
                {
                    _decimalplacescomboitems.Clear();
                    var decimalplacesconverter = new MeasurementTableParameterDecimalPlacesValueConverter();
                    foreach (ComboItem itemcombo in combodecimalplaces.ComboItems)
                    {
                        MeasurementTableParameterDecimalPlaces decimalplaces = MeasurementTableParameterHelpers.DecimalPlaces(itemcombo.ID, _schema);
                        if (!_decimalplacescomboitems.ContainsKey(decimalplaces))
                        {
                            _decimalplacescomboitems.Add(decimalplaces, (string)decimalplacesconverter.Convert(decimalplaces, null, null, null));
                        }
                    }
                }

                if (_indexsensortype > -1)
                {
                    _sensortypecomboitems.Clear();
                    var sensortypeconverter = new MeasurementTableParameterSensorTypeValueConverter();
                    foreach (ComboItem itemcombo in combosensortype.ComboItems)
                    {
                        MeasurementTableParameterSensorTypes sensortype = MeasurementTableParameterHelpers.SensorType(itemcombo.ID, _schema);
                        if (!_sensortypecomboitems.ContainsKey(sensortype))
                        {
                            _sensortypecomboitems.Add(sensortype, (string)sensortypeconverter.Convert(sensortype, null, null, null));
                        }
                    }
                }

                if (_indexsensormeasurement > -1)
                {
                    _sensormeasurementcomboitems.Clear();
                    var sensormeasurementconverter = new MeasurementTableParameterSensorMeasurementValueConverter();
                    foreach (ComboItem itemcombo in combosensormeasurement.ComboItems)
                    {
                        MeasurementTableParameterSensorMeasurements sensormeasurement = MeasurementTableParameterHelpers.SensorMeasurement(itemcombo.ID, _schema);
                        if (!_sensormeasurementcomboitems.ContainsKey(sensormeasurement))
                        {
                            _sensormeasurementcomboitems.Add(sensormeasurement, (string)sensormeasurementconverter.Convert(sensormeasurement, null, null, null));
                        }
                    }
                    // MRL6 and MAE devices always offer an extra counter measurement in the combo,
                    // even when the schema's combo list lacks it; the key check avoids a
                    // duplicate-key exception.
                    switch (schema.DeviceTypeID)
                    {
                        case DeviceConstants.DEV_BYTE_MRL6:
                            if (!_sensormeasurementcomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter1))
                                _sensormeasurementcomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter1, (string)sensormeasurementconverter.Convert(MeasurementTableParameterSensorMeasurements.Counter1, null, null, null));
                            break;
                        case DeviceConstants.DEV_BYTE_MAE:
                            if (!_sensormeasurementcomboitems.ContainsKey(MeasurementTableParameterSensorMeasurements.Counter))
                                _sensormeasurementcomboitems.Add(MeasurementTableParameterSensorMeasurements.Counter, (string)sensormeasurementconverter.Convert(MeasurementTableParameterSensorMeasurements.Counter, null, null, null));
                            break;
                    }
                }

                // The limit-violation combo does not come from the schema: it always holds exactly
                // the GreaterThan and LessThan entries when a limit column exists.
                if (_indexlimit > -1)
                {
                    _limitviolationcomboitems.Clear();
                    var limitviolationconverter = new MeasurementTableParameterLimitViolationValueConverter();
                    _limitviolationcomboitems.Add(MeasurementTableParameterLimitViolations.GreaterThan, (string)limitviolationconverter.Convert(MeasurementTableParameterLimitViolations.GreaterThan, null, null, null));
                    _limitviolationcomboitems.Add(MeasurementTableParameterLimitViolations.LessThan, (string)limitviolationconverter.Convert(MeasurementTableParameterLimitViolations.LessThan, null, null, null));
                }

                // MRL7 and MRL8 devices enable threshold reset without a time base. MAE devices
                // never have threshold reset and get a time base only from
                // SETUPVERSION_MAE_SUMBASETIME on. All other devices have neither.
                switch (schema.DeviceTypeID)
                {
                    case DeviceConstants.DEV_BYTE_MRL7:
                    case DeviceConstants.DEV_BYTE_MRL8:
                        _thresholdresetactive = true;
                        _timebaseactive = false;
                        break;
                    case DeviceConstants.DEV_BYTE_MAE:
                        _thresholdresetactive = false;
                        // Below the version the time base flag keeps the false value set by Clear.
                        if (schema.SetupID >= SETUPVERSION_MAE_SUMBASETIME)
                            _timebaseactive = true;
                        break;
                    default:
                        _thresholdresetactive = false;
                        _timebaseactive = false;
                        break;
                }

                _totalcount = _table.RowCount;
                _maxtechnicscount = _table.TechnicsRowsMax;
                // Rows are created with Index equal to their table position, which
                // UpdateTableItems and UpdateSchema rely on. They are added directly rather than
                // through Add, so MeasurementTableList is not assigned here.
                for (int rowindex = 0; rowindex < _table.RowCount; rowindex++)
                {
                    MeasurementTableObject measurementtableitem = new MeasurementTableObject(schema)
                    {
                        Index = rowindex,
                    };
                    _basemeasurementtableitems.Add(measurementtableitem);
                }
            }
            // Runs whether or not a table was found.
            AnalogSettings.CreateParameter(schema);
        }

        /// <summary>
        /// Loads row values from the table saved by CreateTableItems, which must have run with a
        /// table of the same row count, because every row index is looked up with TableItemOfIndex.
        /// It also takes the displayed and technics row counts from the table.
        /// </summary>
        public void UpdateTableItems(SchemaObject schema)
        {
            if (_table != null)
            {
                _measurementscount = _table.DisplayedRows;
                _technicscount = _table.TechnicsRows;
                for (int rowindex = 0; rowindex < _table.RowCount; rowindex++)
                {
                    SchemaRowItem tablerowitem = _table.BaseRowItems[rowindex];
                    // A row whose Index was changed by SwitchIndex is still found here by its
                    // current Index, not by its list position.
                    MeasurementTableObject measurementtableitem = TableItemOfIndex(rowindex);
                    if (_indexfunction > -1) measurementtableitem.Function = MeasurementTableParameterHelpers.Function(tablerowitem.SchemaItems[_indexfunction].Value, schema);
                    if (_indexlabel > -1) measurementtableitem.Label = tablerowitem.SchemaItems[_indexlabel].Value;
                    if (_indexunit > -1) measurementtableitem.Unit = tablerowitem.SchemaItems[_indexunit].Value;
                    if (_indexdecimalplaces > -1) measurementtableitem.DecimalPlaces = MeasurementTableParameterHelpers.DecimalPlaces(tablerowitem.SchemaItems[_indexdecimalplaces].Value, schema);
                    // Numeric cells that cannot be parsed fall back to the column defaults
                    // captured in CreateTableItems.
                    if (_indexscale > -1) measurementtableitem.Scale = ValueHelper.DecimalStringToFloat(tablerowitem.SchemaItems[_indexscale].Value, DefaultScale);
                    if (_indexoffset > -1) measurementtableitem.Offset = ValueHelper.DecimalStringToFloat(tablerowitem.SchemaItems[_indexoffset].Value, DefaultOffset);
                    if (_indexsensortype > -1) measurementtableitem.SensorType = MeasurementTableParameterHelpers.SensorType(tablerowitem.SchemaItems[_indexsensortype].Value, schema);
                    if (_indexsensornumber > -1) measurementtableitem.SensorNumber = ValueHelper.StrToByte(tablerowitem.SchemaItems[_indexsensornumber].Value, DefaultSensorNumber);
                    if (_indexsensormeasurement > -1) measurementtableitem.SensorMeasurement = ValueHelper.StrToByte(tablerowitem.SchemaItems[_indexsensormeasurement].Value, DefaultSensorMeasurement);
                    if (_indexsensoraddon > -1) measurementtableitem.SensorAddOn = tablerowitem.SchemaItems[_indexsensoraddon].Value;
                    if (_indexlimit > -1) measurementtableitem.Limit = ValueHelper.DecimalStringToFloat(tablerowitem.SchemaItems[_indexlimit].Value, DefaultLimit);
                    if (_indexmessages > -1) measurementtableitem.Messages = ValueHelper.HexStrToUInt(tablerowitem.SchemaItems[_indexmessages].Value, DefaultMessages);

                    // Rows are classified by position. Example with RowCount 20, DisplayedRows 12
                    // and TechnicsRows 3: rows 0–11 are Set or NotSet, rows 17–19 are TechnicsSet
                    // or TechnicsNotSet, and rows 12–16 are Hidden. A row is "not set" when its
                    // function is Off.
                    if (rowindex < _table.DisplayedRows)
                    {
                        if (measurementtableitem.Function == MeasurementTableParameterFunctions.Off)
                            measurementtableitem.RowInfo = MeasurementTableRowInfo.NotSet;
                        else
                            measurementtableitem.RowInfo = MeasurementTableRowInfo.Set;
                    }
                    else
                    {
                        // Because displayed rows are checked first, a row that falls in both
                        // ranges is treated as displayed.
                        if (rowindex >= _table.RowCount - _table.TechnicsRows)
                        {
                            if (measurementtableitem.Function == MeasurementTableParameterFunctions.Off)
                                measurementtableitem.RowInfo = MeasurementTableRowInfo.TechnicsNotSet;
                            else
                                measurementtableitem.RowInfo = MeasurementTableRowInfo.TechnicsSet;
                        }
                        else
                        {
                            measurementtableitem.RowInfo = MeasurementTableRowInfo.Hidden;
                        }
                    }
                    // Reset after all assignments, so loading values does not leave the row
                    // reported as changed.
                    measurementtableitem.Modified = false;
                }
                CalcIndexComboItems(true);
                // Clears only the own flag; the analog settings are loaded next and keep their own
                // state.
                Modified = false;
            }
            AnalogSettings.UpdateParameter(schema);
        }

        /// <summary>
        /// Writes the counts and every row's values back into the schema as strings, the reverse of
        /// UpdateTableItems. The table is fetched again from the schema given here. The analog
        /// settings are written even when schema is null.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                SchemaItem schemaitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "mrl-measurements-max-number");
                if (schemaitem != null)
                {
                    // Loading is raised only while the count item is written and restored in
                    // finally, so the earlier value comes back even if the write throws.
                    var loading = schema.Loading;
                    schema.Loading = true;
                    try { schemaitem.Value = ValueHelper.IntToString(_measurementscount, "99"); } finally { schema.Loading = loading; }
                }
                schemaitem = SchemaHelper.ItemOfIndex(schema.MainMenu, "mrl-aux-measurements-max-number");
                if (schemaitem != null)
                {
                    var loading = schema.Loading;
                    schema.Loading = true;
                    try { schemaitem.Value = ValueHelper.IntToString(_technicscount, "0"); } finally { schema.Loading = loading; }
                }

                // Replaces the stored table with the one in this schema, so later UpdateTableItems
                // calls read from it.
                _table = MeasurementTableHelpers.MeasurementTable(schema);
                if (_table != null)
                {
                    foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
                    {
                        // Rows whose Index is beyond the table's row count are skipped. Each
                        // column write also checks that the column position exists in that row.
                        if (measurementtableitem.Index < _table.RowCount)
                        {
                            SchemaRowItem tablerowitem = _table.BaseRowItems[measurementtableitem.Index];
                            // Enum values are turned back into their schema codes through the
                            // helper's reverse overloads, then into strings.
                            if (_indexfunction > -1 && _indexfunction < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexfunction].Value = MeasurementTableParameterHelpers.Function(measurementtableitem.Function, schema).ToString();
                            if (_indexlabel > -1 && _indexlabel < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexlabel].Value = measurementtableitem.Label;
                            if (_indexunit > -1 && _indexunit < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexunit].Value = measurementtableitem.Unit;
                            if (_indexdecimalplaces > -1 && _indexdecimalplaces < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexdecimalplaces].Value = MeasurementTableParameterHelpers.DecimalPlaces(measurementtableitem.DecimalPlaces, schema).ToString();
                            if (_indexscale > -1 && _indexscale < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexscale].Value = ValueHelper.FloatToString(measurementtableitem.Scale, 10, true);
                            if (_indexoffset > -1 && _indexoffset < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexoffset].Value = ValueHelper.FloatToString(measurementtableitem.Offset, 10, true);
                            if (_indexsensortype > -1 && _indexsensortype < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexsensortype].Value = MeasurementTableParameterHelpers.SensorType(measurementtableitem.SensorType, schema).ToString();
                            if (_indexsensornumber > -1 && _indexsensornumber < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexsensornumber].Value = ValueHelper.ByteToString(measurementtableitem.SensorNumber, DefaultSensorNumber.ToString());
                            if (_indexsensormeasurement > -1 && _indexsensormeasurement < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexsensormeasurement].Value = ValueHelper.ByteToString(measurementtableitem.SensorMeasurement, DefaultSensorMeasurement.ToString());
                            if (_indexsensoraddon > -1 && _indexsensoraddon < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexsensoraddon].Value = measurementtableitem.SensorAddOn;
                            if (_indexlimit > -1 && _indexlimit < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexlimit].Value = ValueHelper.FloatToString(measurementtableitem.Limit, 10, true);
                            if (_indexmessages > -1 && _indexmessages < tablerowitem.SchemaItems.Count) tablerowitem.SchemaItems[_indexmessages].Value = ValueHelper.UIntToHexStr(measurementtableitem.Messages, true);
                        }
                    }
                }
                // Clears only the own flag; rows that report Modified keep doing so.
                Modified = false;
            }
            AnalogSettings.UpdateSchema(schema);
        }

        /// <summary>
        /// Returns Int32.MinValue when no row is visible, so callers must check for that value
        /// before using the result as an index.
        /// </summary>
        public int FirstIndex()
        {
            if (MeasurementTableItems.Count > 0)
            {
                return MeasurementTableItems[0].Index;
            }
            return Int32.MinValue;
        }

        /// <summary>
        /// Linear search of all rows, hidden ones included. Returns the first row with that Index,
        /// or null.
        /// </summary>
        public MeasurementTableObject TableItemOfIndex(int index)
        {
            foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
            {
                if (measurementtableitem.Index == index)
                {
                    return measurementtableitem;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the row at Index from to Index to and shifts the rows in between by one, so the
        /// Index values stay contiguous. The moved row becomes the selection. When from equals to,
        /// nothing is renumbered and Modified is not set, but the list is still re-sorted and the
        /// change notifications fire.
        /// </summary>
        public void SwitchIndex(int from, int to)
        {
            // Moving down, for example from 1 to 4: row 1 becomes 4, rows 2 and 3 become 1 and 2,
            // and row 4 becomes 3.
            if (from < to)
            {
                foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
                {
                    // The selection field is written directly, so the setter's visibility check
                    // and selection event do not run.
                    if (measurementtableitem.Index == from) { measurementtableitem.Index = to; _selectedmeasurementtableitem = measurementtableitem; }
                    else if (measurementtableitem.Index > from && measurementtableitem.Index < to) { measurementtableitem.Index--; }
                    else if (measurementtableitem.Index == to) { measurementtableitem.Index--; }
                    // Counter and RECYCM rows refer to other rows by 1-based number in
                    // SensorNumber, so those references are shifted the same way as the row
                    // indexes. Convert.ToByte throws OverflowException when from + 1 or to + 1
                    // exceeds 255.
                    switch (measurementtableitem.SensorType)
                    {
                        case MeasurementTableParameterSensorTypes.COUNT:
                        case MeasurementTableParameterSensorTypes.RECYCM:
                            byte fromnumber = Convert.ToByte(from + 1); byte tonumber = Convert.ToByte(to + 1);
                            if (measurementtableitem.SensorNumber == fromnumber) { measurementtableitem.SensorNumber = tonumber; }
                            else if (measurementtableitem.SensorNumber > fromnumber && measurementtableitem.SensorNumber < tonumber) { measurementtableitem.SensorNumber--; }
                            else if (measurementtableitem.SensorNumber == tonumber) { measurementtableitem.SensorNumber--; }
                            // For arithmetic and max/min functions, SensorMeasurement also holds a
                            // 1-based row number and is shifted the same way.
                            switch (measurementtableitem.FunctionType)
                            {
                                case MeasurementTableFunctionTypes.Addition:
                                case MeasurementTableFunctionTypes.Subtraction:
                                case MeasurementTableFunctionTypes.Multiplication:
                                case MeasurementTableFunctionTypes.Division:
                                case MeasurementTableFunctionTypes.MaxMin:
                                    if (measurementtableitem.SensorMeasurement == fromnumber) { measurementtableitem.SensorMeasurement = tonumber; }
                                    else if (measurementtableitem.SensorMeasurement > fromnumber && measurementtableitem.SensorMeasurement < tonumber) { measurementtableitem.SensorMeasurement--; }
                                    else if (measurementtableitem.SensorMeasurement == tonumber) { measurementtableitem.SensorMeasurement--; }
                                    break;
                            }
                            break;
                    }
                }
                Modified = true;
            }
            else if (from > to)
            {
                // Moving up, for example from 4 to 1: row 4 becomes 1 and rows 1, 2 and 3 become
                // 2, 3 and 4. The row references below follow the same mapping.
                foreach (MeasurementTableObject measurementtableitem in _basemeasurementtableitems)
                {
                    if (measurementtableitem.Index == to) { measurementtableitem.Index++; }
                    else if (measurementtableitem.Index > to && measurementtableitem.Index < from) { measurementtableitem.Index++; }
                    else if (measurementtableitem.Index == from) { measurementtableitem.Index = to; _selectedmeasurementtableitem = measurementtableitem; }
                    // Same reference renumbering as the downward branch, with the shift direction
                    // reversed.
                    switch (measurementtableitem.SensorType)
                    {
                        case MeasurementTableParameterSensorTypes.COUNT:
                        case MeasurementTableParameterSensorTypes.RECYCM:
                            byte fromnumber = Convert.ToByte(from + 1); byte tonumber = Convert.ToByte(to + 1);
                            if (measurementtableitem.SensorNumber == tonumber) { measurementtableitem.SensorNumber++; }
                            else if (measurementtableitem.SensorNumber > tonumber && measurementtableitem.SensorNumber < fromnumber) { measurementtableitem.SensorNumber++; }
                            else if (measurementtableitem.SensorNumber == fromnumber) { measurementtableitem.SensorNumber = tonumber; }
                            switch (measurementtableitem.FunctionType)
                            {
                                case MeasurementTableFunctionTypes.Addition:
                                case MeasurementTableFunctionTypes.Subtraction:
                                case MeasurementTableFunctionTypes.Multiplication:
                                case MeasurementTableFunctionTypes.Division:
                                case MeasurementTableFunctionTypes.MaxMin:
                                    if (measurementtableitem.SensorMeasurement == tonumber) { measurementtableitem.SensorMeasurement++; }
                                    else if (measurementtableitem.SensorMeasurement > tonumber && measurementtableitem.SensorMeasurement < fromnumber) { measurementtableitem.SensorMeasurement++; }
                                    else if (measurementtableitem.SensorMeasurement == fromnumber) { measurementtableitem.SensorMeasurement = tonumber; }
                                    break;
                            }
                            break;
                    }
                }
                Modified = true;
            }
            // The base list is replaced by a new collection sorted by Index. That is why
            // BaseMeasurementTableItems is announced as well as the visible list.
            _basemeasurementtableitems = new ObservableCollection<MeasurementTableObject>(_basemeasurementtableitems.OrderBy(x => x.Index));
            RaisePropertyChanged(() => BaseMeasurementTableItems);
            RaisePropertyChanged(() => MeasurementTableItems);
            RaisePropertyChanged(() => SelectedMeasurementTableItem);
            RaisePropertyChanged(() => SelectedMeasurementTableItems);
            RaisePropertyChanged(() => LastMeasurementSelected);
        }

        /// <summary>
        /// Maps each visible row Index to its two-digit, 1-based label. With fill true, labels are
        /// also added for every missing Index below the highest one. When no row is visible the
        /// dictionary is left unchanged, but the change notification still fires.
        /// </summary>
        public void CalcIndexComboItems(bool fill)
        {
            if (MeasurementTableItems.Count > 0)
            {
                // ToDictionary throws ArgumentException if two visible rows share an Index. The
                // "D2" format pads to at least two digits, so Index 0 gives "01" and Index 99
                // gives "100".
                _indexcomboitems = new SortedDictionary<int, string>(MeasurementTableItems.Select(a => a.Index).ToDictionary(v => v, v => (v + 1).ToString("D2")));
                if (fill)
                {
                    // Example: visible indexes {0, 2, 5} record 1, 3 and 4 as gaps, so the filled
                    // combo lists 01 through 06. No entries are added beyond the highest visible
                    // Index.
                    int current = 0; List<int> toadd = new List<int>();
                    foreach (KeyValuePair<int, string> item in _indexcomboitems)
                    {
                        while (item.Key != current) { toadd.Add(current); current++; } current++;
                    }
                    // The gaps are added after the loop because changing a SortedDictionary while
                    // enumerating it throws.
                    foreach (int add in toadd)
                    {
                        _indexcomboitems.Add(add, (add + 1).ToString("D2"));
                    }
                }
            }
            RaisePropertyChanged(() => IndexComboItems);
        }

        /// <summary>
        /// Scans visible rows in order and returns the Index of the first NotSet row after the
        /// given row. If no NotSet row follows, it returns the Index of the last NotSet row seen at
        /// or before it, or the row's own Index when none is NotSet.
        /// </summary>
        private int VisibleIndex(MeasurementTableObject measurementtableitem)
        {
            int vindex = measurementtableitem.Index;
            foreach (MeasurementTableObject checkmeasurementtableitem in MeasurementTableItems)
            {
                // Example: with NotSet rows at 1 and 3 and a given row at Index 1, the scan passes
                // 1 (not greater) and returns 3.
                if (checkmeasurementtableitem.RowInfo == MeasurementTableRowInfo.NotSet)
                {
                    vindex = checkmeasurementtableitem.Index;
                    if (vindex > measurementtableitem.Index)
                        return vindex;
                }
            }
            return vindex;
        }

        /// <summary>
        /// Lists the distinct measurement kinds already used by active visible rows of the given
        /// sensor type, leaving out the row whose Index equals index. The list keeps the order in
        /// which kinds are first met. Sensor types other than AIN, WIND and COUNT always give an
        /// empty list.
        /// </summary>
        public List<MeasurementTableParameterSensorMeasurements> SensorMeasurementsList(MeasurementTableParameterSensorTypes sensortype, int index)
        {
            List<MeasurementTableParameterSensorMeasurements> sensormeasurements = new List<MeasurementTableParameterSensorMeasurements>();
            foreach (MeasurementTableObject measurementtableitem in MeasurementTableItems)
            {
                // Rows whose function is Off are ignored even if they still hold a sensor type.
                if (measurementtableitem.Function != MeasurementTableParameterFunctions.Off && measurementtableitem.SensorType == sensortype)
                {
                    MeasurementTableParameterSensorMeasurements sensormeasurement;
                    switch (measurementtableitem.SensorType)
                    {
                        case MeasurementTableParameterSensorTypes.AIN:
                            sensormeasurement = MeasurementTableParameterHelpers.SensorMeasurement(measurementtableitem.SensorMeasurement, sensortype, _schema);
                            // The range test relies on the enum order of the sensor measurement
                            // values, from Analog1 to Analog8Type.
                            if (sensormeasurement >= MeasurementTableParameterSensorMeasurements.Analog1 && sensormeasurement <= MeasurementTableParameterSensorMeasurements.Analog8Type && !sensormeasurements.Contains(sensormeasurement) && !measurementtableitem.Index.Equals(index))
                            {
                                sensormeasurements.Add(sensormeasurement);
                            }
                            break;
                        case MeasurementTableParameterSensorTypes.WIND:
                            sensormeasurement = MeasurementTableParameterHelpers.SensorMeasurement(measurementtableitem.SensorMeasurement, sensortype, _schema);
                            // For wind sensors only the single Wind measurement counts.
                            if (sensormeasurement == MeasurementTableParameterSensorMeasurements.Wind && !sensormeasurements.Contains(sensormeasurement) && !measurementtableitem.Index.Equals(index))
                            {
                                sensormeasurements.Add(sensormeasurement);
                            }
                            break;
                        case MeasurementTableParameterSensorTypes.COUNT:
                            sensormeasurement = MeasurementTableParameterHelpers.SensorMeasurement(measurementtableitem.SensorMeasurement, sensortype, _schema);
                            // Also relies on enum order, covering Counter through Counter2ab.
                            if (sensormeasurement >= MeasurementTableParameterSensorMeasurements.Counter && sensormeasurement <= MeasurementTableParameterSensorMeasurements.Counter2ab && !sensormeasurements.Contains(sensormeasurement) && !measurementtableitem.Index.Equals(index))
                            {
                                sensormeasurements.Add(sensormeasurement);
                            }
                            break;
                    }
                }
            }
            // Returns a new list on each call and an empty list when nothing matches, never null.
            return sensormeasurements;
        }

    }
}
