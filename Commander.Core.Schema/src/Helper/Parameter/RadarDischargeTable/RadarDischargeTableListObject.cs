/*
 * Keeps an observable, editable list of discharge-table rows tied to a schema table, and moves
 * values between that table and the rows. CreateTableItems finds the table, reads each known
 * column's position, default and limits, fills the status combo entries, and adds one default row
 * object per table row. UpdateTableItems then loads the cell strings into those rows, and
 * UpdateSchema writes row values back as strings. The column positions and limits read by
 * CreateTableItems are shared state that both later methods and every row's setters rely on, so it
 * has to run first.
 */
using System;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Helper = Commander.Core.Schema.Helper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.ViewModels;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarDischargeTable
{
    public class RadarDischargeTableListObject : MvxNotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Row objects in table row order. UpdateTableItems uses a row's position here as its table
        /// row number, and the editor copy methods pair rows by this same position.
        /// </summary>
        private readonly ObservableCollection<RadarDischargeTableObject> _dischargetableitems;
        private readonly ObservableCollection<RadarDischargeTableObject> _selecteddischargestableitems = new ObservableCollection<RadarDischargeTableObject>();

        private RadarDischargeTableObject _selecteddischargetableitem;

        /// <summary>
        /// Maps each status found in the status column's combo items to its display text.
        /// CreateTableItems fills it, and a status reached from several combo ids is kept once.
        /// </summary>
        private readonly Dictionary<RadarDischargeTableParameterStatus, string> _statuscomboitems;

        private RadarDischargeTableParameterStatus _defaultstatus;
        private double _defaultlevel;
        /// <summary>
        /// The level, k-factor and area limits start at ±99999999, so row setters barely clamp
        /// until CreateTableItems reads real bounds from a float column. The same numbers are
        /// passed as fallbacks when a bound string is read.
        /// </summary>
        private double _maximumlevel = 99999999D;
        private double _minimumlevel = -99999999D;
        private double _defaultkfactor;
        private double _maximumkfactor = 99999999D;
        private double _minimumkfactor = -99999999D;
        private double _defaultarea;
        private double _maximumarea = 99999999D;
        private double _minimumarea = -99999999D;

        private SchemaObject _schema;

        private SchemaItemTable _table;

        /// <summary>
        /// Positions of the status, level, k-factor and area cells inside a table row. A value of
        /// -1 means the column was not found, so that value is neither loaded from nor written to
        /// the table.
        /// </summary>
        private int _indexstatus = -1;
        private int _indexlevel = -1;
        private int _indexkfactor = -1;
        private int _indexarea = -1;

        #endregion


        #region Properties (Public)

        public ObservableCollection<RadarDischargeTableObject> DischargeTableItems => _dischargetableitems;

        public RadarDischargeTableObject SelectedDischargeTableItem
        {
            get { return _selecteddischargetableitem; }
            set
            {
                // Only an item already in DischargeTableItems can become selected. Any other
                // value, including null, clears the selection, and the change is raised in both
                // cases.
                if (DischargeTableItems.Contains(value)) _selecteddischargetableitem = value;
                else _selecteddischargetableitem = null;

                RaisePropertyChanged(() => SelectedDischargeTableItem);
            }
        }

        public ObservableCollection<RadarDischargeTableObject> SelectedDischargeTableItems => _selecteddischargestableitems;

        public bool Modified
        {
            get
            {
                // True as soon as one row reports Modified. Each row raises this property on its
                // owning list whenever its own flag flips, so bindings stay current.
                return _dischargetableitems.Any(o => o.Modified);
            }
        }


        public Dictionary<RadarDischargeTableParameterStatus, string> StatusComboItems => _statuscomboitems;

        public RadarDischargeTableParameterStatus DefaultStatus => _defaultstatus;

        public double DefaultLevel => _defaultlevel;

        public double MaximumLevel => _maximumlevel;

        public double MinimumLevel => _minimumlevel;

        public double DefaultKFactor => _defaultkfactor;

        public double MaximumKFactor => _maximumkfactor;

        public double MinimumKFactor => _minimumkfactor;

        public double DefaultArea => _defaultarea;

        public double MaximumArea => _maximumarea;

        public double MinimumArea => _minimumarea;

        #endregion


        #region Constructor, Destructor

        public RadarDischargeTableListObject(SchemaObject schema)
        {
            _schema = schema;

            _dischargetableitems = new ObservableCollection<RadarDischargeTableObject>();

            _statuscomboitems = new Dictionary<RadarDischargeTableParameterStatus, string>();
        }
        #endregion


        #region Methods (Public)

        /// <summary>
        /// Drops the rows and the table reference, so UpdateTableItems does nothing until
        /// CreateTableItems runs again. Column positions, limits and combo items are left as they
        /// were.
        /// </summary>
        public void Clear()
        {
            _dischargetableitems.Clear();

            _table = null;
        }


        /// <summary>
        /// Grows this list to at least the source's row count and copies the source rows in
        /// position order. Rows beyond the source count keep their values. New rows get this list
        /// as their owner, so clamping uses this list's limits.
        /// </summary>
        public void CopyParameterToEditor(RadarDischargeTableListObject item)
        {
            CopyInformation(item);

            for (int index = 0; index < item.DischargeTableItems.Count; index++)
            {
                if (_dischargetableitems.Count <= index)
                    _dischargetableitems.Add(new RadarDischargeTableObject(_schema, this));

                _dischargetableitems[index].CopyParameterToEditor(item.DischargeTableItems[index]);
            }
        }

        /// <summary>
        /// Copies back only the rows the editor marks modified, paired by position. This list is
        /// indexed with the editor's row positions, so it needs at least as many rows as the
        /// editor.
        /// </summary>
        public void CopyParameterFromEditor(RadarDischargeTableListObject item)
        {
            if (item.Modified)
            {
                for (int index = 0; index < item.DischargeTableItems.Count; index++)
                {
                    if (item.DischargeTableItems[index].Modified)
                        _dischargetableitems[index].CopyParameterFromEditor(item.DischargeTableItems[index]);
                }
            }
        }

        private void CopyInformation(RadarDischargeTableListObject item)
        {
        }


        public void CreateTableItems(SchemaObject schema)
        {
            _schema = schema;

            // Clearing first makes repeated calls rebuild the rows instead of appending to the
            // rows of an earlier call.
            Clear();

            _table = RadarDischargeTableHelpers.DischargeTable(_schema);
            if (_table != null)
            {
                var tablestatus = SchemaHelper.ItemOfIndex(_table, "rq-discharge-status-discharge-table");
                if (tablestatus != null)
                {
                    _indexstatus = tablestatus.ColumnIndex;

                    // The column's default string is parsed to a byte id and then mapped to a
                    // status. Any id outside 1 to 4 gives Off.
                    _defaultstatus = RadarDischargeTableParameterHelpers.Status(tablestatus.ValueDefault, schema);

                    if (tablestatus is SchemaColumnItemCombo)
                    {
                        _statuscomboitems.Clear();

                        Converters.Parameter.Radar.RadarDischargeTableParameterStatusValueConverter converter = new Converters.Parameter.Radar.RadarDischargeTableParameterStatusValueConverter();

                        // Each combo id becomes a status, and the display text comes from the
                        // status value converter, not from the combo item. When several ids map to
                        // the same status, for example two unmapped ids that both become Off, only
                        // the first entry is kept.
                        foreach (ComboItem item in (tablestatus as SchemaColumnItemCombo).ComboItems)
                        {
                            var radarenum = RadarDischargeTableParameterHelpers.Status(item.ID, _schema);
                            if (!_statuscomboitems.ContainsKey(radarenum))
                                _statuscomboitems.Add(radarenum, (string)converter.Convert(radarenum, null, null, null));
                        }
                    }
                }

                var tablelevel = SchemaHelper.ItemOfIndex(_table, "rq-discharge-level");
                if (tablelevel != null)
                {
                    _indexlevel = tablelevel.ColumnIndex;

                    // The default falls back to 0 when its string is read. Bounds are read only
                    // for a float column; otherwise the initial ±99999999 limits stay.
                    _defaultlevel = ValueHelper.DecimalStringToFloat(tablelevel.ValueDefault, 0D);
                    if (tablelevel is SchemaColumnItemFloat)
                    {
                        _maximumlevel = ValueHelper.DecimalStringToFloat((tablelevel as SchemaColumnItemFloat).Maximum, 99999999D);
                        _minimumlevel = ValueHelper.DecimalStringToFloat((tablelevel as SchemaColumnItemFloat).Minimum, -99999999D);
                    }
                }

                var tablekfactor = SchemaHelper.ItemOfIndex(_table, "rq-discharge-k-value");
                if (tablekfactor != null)
                {
                    _indexkfactor = tablekfactor.ColumnIndex;

                    _defaultkfactor = ValueHelper.DecimalStringToFloat(tablekfactor.ValueDefault, 0D);
                    if (tablekfactor is SchemaColumnItemFloat)
                    {
                        _maximumkfactor = ValueHelper.DecimalStringToFloat((tablekfactor as SchemaColumnItemFloat).Maximum, 99999999D);
                        _minimumkfactor = ValueHelper.DecimalStringToFloat((tablekfactor as SchemaColumnItemFloat).Minimum, -99999999D);
                    }
                }

                var tablearea = SchemaHelper.ItemOfIndex(_table, "rq-discharge-area");
                if (tablearea != null)
                {
                    _indexarea = tablearea.ColumnIndex;

                    _defaultarea = ValueHelper.DecimalStringToFloat(tablearea.ValueDefault, 0D);
                    if (tablearea is SchemaColumnItemFloat)
                    {
                        _maximumarea = ValueHelper.DecimalStringToFloat((tablearea as SchemaColumnItemFloat).Maximum, 99999999D);
                        _minimumarea = ValueHelper.DecimalStringToFloat((tablearea as SchemaColumnItemFloat).Minimum, -99999999D);
                    }
                }

                // Builds one row object per table row, using the defaults just read. Cell values
                // are not loaded here, so UpdateTableItems must follow to show the table's actual
                // contents.
                for (int row = 0; row < _table.RowCount; row++)
                {
                    RadarDischargeTableObject item = new RadarDischargeTableObject(schema, this);
                    item.Index = row;

                    _dischargetableitems.Add(item);
                }
            }
        }

        /// <summary>
        /// Loads each table row's cell strings into the row object at the same position, falling
        /// back to the column default for numbers. Values pass through the row setters, so
        /// out-of-range cells are clamped; with MaximumArea 50, a cell of "80" loads as 50. The row
        /// list has to still match the table's row count.
        /// </summary>
        public void UpdateTableItems(SchemaObject schema)
        {
            if (_table != null)
            {
                for (int row = 0; row < _table.RowCount; row++)
                {
                    SchemaRowItem tablerow = _table.BaseRowItems[row];
                    RadarDischargeTableObject item = _dischargetableitems[row];

                    if (_indexstatus > -1) item.Status = RadarDischargeTableParameterHelpers.Status(tablerow.SchemaItems[_indexstatus].Value, schema);
                    if (_indexlevel > -1) item.Level = ValueHelper.DecimalStringToFloat(tablerow.SchemaItems[_indexlevel].Value, DefaultLevel);
                    if (_indexkfactor > -1) item.KFactor = ValueHelper.DecimalStringToFloat(tablerow.SchemaItems[_indexkfactor].Value, DefaultKFactor);
                    if (_indexarea > -1) item.Area = ValueHelper.DecimalStringToFloat(tablerow.SchemaItems[_indexarea].Value, DefaultArea);

                    // Reset after the setters, because each setter sets Modified to true when its
                    // value changed.
                    item.Modified = false;
                }
            }
        }


        /// <summary>
        /// Writes every row's values back into the table's cells: status as its byte id, and
        /// numbers through ValueHelper.FloatToString. The table is looked up again before writing.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                _table = RadarDischargeTableHelpers.DischargeTable(_schema);
                if (_table != null)
                {
                    foreach (RadarDischargeTableObject item in DischargeTableItems)
                    {
                        // A row whose Index is not below the table's row count is skipped, and so
                        // is any column whose position is past the row's cell count.
                        if (item.Index < _table.RowCount)
                        {
                            SchemaRowItem tablerow = _table.BaseRowItems[item.Index];

                            if (_indexstatus > -1 && _indexstatus < tablerow.SchemaItems.Count())
                                tablerow.SchemaItems[_indexstatus].Value = RadarDischargeTableParameterHelpers.Status(item.Status, schema).ToString();

                            if (_indexlevel > -1 && _indexlevel < tablerow.SchemaItems.Count())
                                tablerow.SchemaItems[_indexlevel].Value = ValueHelper.FloatToString(item.Level, 10, true);

                            if (_indexkfactor > -1 && _indexkfactor < tablerow.SchemaItems.Count())
                                tablerow.SchemaItems[_indexkfactor].Value = ValueHelper.FloatToString(item.KFactor, 10, true);

                            if (_indexarea > -1 && _indexarea < tablerow.SchemaItems.Count())
                                tablerow.SchemaItems[_indexarea].Value = ValueHelper.FloatToString(item.Area, 10, true);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
