/*
 * A table whose cells are built as one schema item per column and row. AddColumn picks the cell
 * class from the column's ItemType and registers each cell with both its row and its column. Rows
 * are numbered once through RowCount, which never removes rows. DisplayedRows and TechnicsRows
 * pick which rows show: the first DisplayedRows rows plus the last TechnicsRows rows, with their
 * sum capped at RowCount. DoValueChanging updates these counts when the item at Reference,
 * TechnicsReference or DynamicRowsReference changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Schema.Helper.Schema.Events;

namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemTable : SchemaItem
    {
        public SchemaItemTable(SchemaObject schema)
            : base(schema)
        {
            _columnitems = new ObservableCollection<SchemaColumnItem>();
            _baserowitems = new ObservableCollection<SchemaRowItem>();
            _rowitems = new ObservableCollection<SchemaRowItem>();
            _dynamicrowsitems = new Dictionary<byte, int>();
            // A collection that holds only this table, for places where a list of items is
            // expected.
            _self = new ObservableCollection<SchemaItem> {this};
            _selectedrow = null;
        }

        private ObservableCollection<SchemaColumnItem> _columnitems;

        public ObservableCollection<SchemaColumnItem> ColumnItems
        {
            get { return _columnitems; }
            set { _columnitems = value; }
        }

        public int ColumnCount => _columnitems.Count;

        private ObservableCollection<SchemaRowItem> _baserowitems;

        public ObservableCollection<SchemaRowItem> BaseRowItems
        {
            get { return _baserowitems; }
            set { _baserowitems = value; }
        }

        private readonly ObservableCollection<SchemaRowItem> _rowitems;

        /// <summary>
        /// Rebuilt on each read from the leading displayed rows and the trailing technics rows. For
        /// example, with 10 rows, 4 displayed and 2 technics, rows 0-3 and 8-9 are returned.
        /// </summary>
        public ObservableCollection<SchemaRowItem> RowItems
        {
            get
            {
                _rowitems.Clear();
                for (var index = 0; index < RowCount; index++)
                {
                    if (index < DisplayedRows)
                    {
                        _rowitems.Add(_baserowitems[index]);
                    }
                    else if (index >= RowCount - TechnicsRows)
                    {
                        _rowitems.Add(_baserowitems[index]);
                    }
                }
                return _rowitems;
            }
        }

        /// <summary>
        /// Setting a larger count appends rows with two-digit IDs from "01" upward and a path of
        /// the table path plus that ID. Setting a smaller count removes nothing but still sets
        /// DisplayedRows to the value.
        /// </summary>
        public int RowCount
        {
            get { return _baserowitems.Count; }
            set
            {
                for (var index = RowCount; index < value; index++)
                {
                    var row = new SchemaRowItem(Schema)
                    {
                        RowIndex = index,
                        ID = (index + 1).ToString("D2")
                    };
                    row.Path = Path + row.ID;
                    _baserowitems.Add(row);
                }
                DisplayedRows = value;
            }
        }

        private int _displayedrows;

        /// <summary>
        /// The value is capped so displayed plus technics rows never exceed RowCount. For example,
        /// 10 rows with 2 technics turns a request for 12 into 8. The result is pushed to every
        /// column.
        /// </summary>
        public int DisplayedRows
        {
            get { return _displayedrows; }
            set
            {
                _displayedrows = value;
                if (_displayedrows + _technicsrows > RowCount)
                    _displayedrows = RowCount - _technicsrows;
                foreach (var columnitem in ColumnItems)
                {
                    columnitem.DisplayedRows = _displayedrows;
                    columnitem.TechnicsRows = _technicsrows;
                }
            }
        }

        private int _technicsrowsmax;

        public int TechnicsRowsMax
        {
            get { return _technicsrowsmax; }
            set { _technicsrowsmax = value; }
        }

        private int _technicsrows;

        /// <summary>
        /// The value is capped at TechnicsRowsMax first, then DisplayedRows is reduced if the sum
        /// would exceed RowCount. Both counts are pushed to every column.
        /// </summary>
        public int TechnicsRows
        {
            get { return _technicsrows; }
            set
            {
                _technicsrows = value;
                if (_technicsrows > _technicsrowsmax)
                    _technicsrows = _technicsrowsmax;
                if (_displayedrows + _technicsrows > RowCount)
                    _displayedrows = RowCount - _technicsrows;
                foreach (var columnitem in ColumnItems)
                {
                    columnitem.DisplayedRows = _displayedrows;
                    columnitem.TechnicsRows = _technicsrows;
                }
            }
        }

        /// <summary>
        /// 65535 is the initial value, used until a reference address is assigned.
        /// </summary>
        private ushort _technicsreference = 65535;

        public ushort TechnicsReference
        {
            get { return _technicsreference; }
            set { _technicsreference = value; }
        }

        private SchemaRowItem _selectedrow;

        public SchemaRowItem SelectedRow
        {
            get { return _selectedrow; }
            set
            {
                if (_selectedrow != value)
                {
                    _selectedrow = value;
                    RaisePropertyChanged(() => SelectedRow);
                }
            }
        }

        private ushort _dynamicrowsreference = 65535;

        public ushort DynamicRowsReference
        {
            get { return _dynamicrowsreference; }
            set { _dynamicrowsreference = value; }
        }

        /// <summary>
        /// Maps a value of the item at DynamicRowsReference to a number of displayed rows.
        /// </summary>
        private readonly Dictionary<byte, int> _dynamicrowsitems;

        public Dictionary<byte, int> DynamicRowsItems => _dynamicrowsitems;

        /// <summary>
        /// LanguageID 1 selects the first text; any other ID selects the second.
        /// </summary>
        public override string GetLabelInfo()
        {
            return (LanguageID == 1 ? "Tabelle öffnen" : "Open table");
        }

        /// <summary>
        /// Once set by a column with a unit, the flag is never reset.
        /// </summary>
        private bool _unitvisible;

        public bool UnitVisible => _unitvisible;

        private bool _expanded;

        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                _expanded = value;
                RaisePropertyChanged(() => Expanded);
            }
        }

        internal override void SetEventEnabled(bool value)
        {
            base.SetEventEnabled(value);
            MenuEnabled = value;
        }

        /// <summary>
        /// Passes the menu-enabled flag on to every column.
        /// </summary>
        internal override void SetMenuEnabled(bool value)
        {
            base.SetMenuEnabled(value);
            foreach (var item in _columnitems)
            {
                item.MenuEnabled = value;
            }
        }

        /// <summary>
        /// A column already in the table is not added again, but a cell is still created for every
        /// existing row. Cells default to SchemaItemInfo for column types not listed. A disabled
        /// column disables its cells. Rows should exist before columns are added, since rows are
        /// not back-filled here.
        /// </summary>
        public void AddColumn(SchemaColumnItem columnitem, SchemaObject schema)
        {
            if (!_columnitems.Contains(columnitem))
            {
                columnitem.ColumnIndex = ColumnCount;
                columnitem.Path = Path + columnitem.ID;
                columnitem.DisplayedRows = DisplayedRows;
                columnitem.TechnicsRows = TechnicsRows;
                if (!AttributeEnabled)
                    columnitem.AttributeEnabled = false;
                _columnitems.Add(columnitem);
            }
            foreach (var rowitem in BaseRowItems)
            {
                SchemaItem schemaitem;
                switch (columnitem.ItemType)
                {
                    case SchemaItemHelper.SchemaItemType.SchemaItemInteger:
                    case SchemaItemHelper.SchemaItemType.SchemaItemIntegerStatic:
                    case SchemaItemHelper.SchemaItemType.SchemaItemIntegerCounter:
                        schemaitem = new SchemaItemInteger(schema, columnitem as SchemaColumnItemInteger, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemFloat:
                    case SchemaItemHelper.SchemaItemType.SchemaItemFloatCounter:
                    case SchemaItemHelper.SchemaItemType.SchemaItemFloatConstant:
                        schemaitem = new SchemaItemFloat(schema, columnitem as SchemaColumnItemFloat, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemCombo:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboDisplaySelect:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboNoConfig:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboReference:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboSensorType:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboSensorTypeUnit:
                    case SchemaItemHelper.SchemaItemType.SchemaItemComboSensorTypeUnitSatellite:
                        schemaitem = new SchemaItemCombo(schema, columnitem as SchemaColumnItemCombo, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemIntegerCombo:
                        schemaitem = new SchemaItemIntegerCombo(schema, columnitem as SchemaColumnItemIntegerCombo,
                            rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemText:
                    case SchemaItemHelper.SchemaItemType.SchemaItemTextNoList:
                        schemaitem = new SchemaItemText(schema, columnitem as SchemaColumnItemText, rowitem,
                            schema.SystemID);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemCommand:
                        schemaitem = new SchemaItemCommand(schema, columnitem as SchemaColumnItemCommand, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemTime:
                    case SchemaItemHelper.SchemaItemType.SchemaItemTimeDynamicMax:
                        schemaitem = new SchemaItemTime(schema, columnitem as SchemaColumnItemTime, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemDate:
                        schemaitem = new SchemaItemDate(schema, columnitem as SchemaColumnItemDate, rowitem);
                        break;
                    case SchemaItemHelper.SchemaItemType.SchemaItemCheckBoxGroup:
                        schemaitem = new SchemaItemCheckBoxGroup(schema, columnitem as SchemaColumnItemCheckBoxGroup,
                            rowitem);
                        break;
                    default:
                        schemaitem = new SchemaItemInfo(schema, columnitem, rowitem);
                        break;
                }
                if (!columnitem.AttributeEnabled)
                    schemaitem.AttributeEnabled = false;
                rowitem.SchemaItems.Add(schemaitem);
                columnitem.BaseSchemaItems.Add(schemaitem);
            }
            columnitem.UpdateItems();
            // A column with a unit switches unit display on for all columns; a column without one
            // just takes the current flag.
            if (columnitem.Unit != "")
            {
                _unitvisible = true;
                foreach (var subitem in ColumnItems)
                {
                    subitem.UnitVisible = _unitvisible;
                }
            }
            else
            {
                columnitem.UnitVisible = _unitvisible;
            }
        }

        /// <summary>
        /// Errors inside the handler, such as a value that Convert cannot turn into a number, are
        /// caught and discarded. The remaining steps, including the row-flag update, are then
        /// skipped.
        /// </summary>
        public override void DoValueChanging(object sender, SchemaEventArgs e)
        {
            base.DoValueChanging(sender, e);
            if (e.Type == EventTypes.DisplayedRowsChanged)
            {
                try
                {
                    if (e.Item.Address == Reference)
                    {
                        var rows = Convert.ToInt32(e.Value);
                        var lastdisplayedrows = DisplayedRows;
                        // Dynamic tables report a reduction in displayed rows through
                        // CallShowMessage before it is applied.
                        if (ItemType == SchemaItemHelper.SchemaItemType.ItemTableDynamic && DisplayedRows > rows)
                            CallShowMessage(EventTypes.DisplayedRowsChanged, "", this);
                        DisplayedRows = rows;
                        // When a dynamic table shows more rows, newly revealed cells that differ
                        // from their column default are marked Modified. For example, going from 3
                        // to 5 rows checks row indexes 3 and 4.
                        if (lastdisplayedrows < rows)
                            if (ItemType == SchemaItemHelper.SchemaItemType.ItemTableDynamic)
                            {
                                foreach (var columnitem in _columnitems)
                                {
                                    foreach (var item in columnitem.SchemaItems)
                                    {
                                        if (item.RowIndex > lastdisplayedrows - 1 && item.RowIndex < rows &&
                                            item.Value != columnitem.ValueDefault)
                                            item.Modified = true;
                                    }
                                }
                            }
                    }
                    else if (e.Item.Address == TechnicsReference)
                    {
                        if (ItemType == SchemaItemHelper.SchemaItemType.ItemTableDynamic &&
                            TechnicsRows > Convert.ToInt32(e.Value))
                            CallShowMessage(EventTypes.TechnicsRowsChanged, "", this);
                        TechnicsRows = Convert.ToInt32(e.Value);
                    }
                    else if (e.Item.Address == DynamicRowsReference)
                    {
                        // Only tables of the dynamic-max type use the lookup. A key missing from
                        // DynamicRowsItems shows all rows, later capped by the technics rows.
                        if (ItemType == SchemaItemHelper.SchemaItemType.ItemTableWithDynamicMax)
                        {
                            if (DynamicRowsItems.ContainsKey(Convert.ToByte(e.Value)))
                                DisplayedRows = DynamicRowsItems[Convert.ToByte(e.Value)];
                            else
                                DisplayedRows = RowCount;
                        }
                    }
                    // Rows in the last TechnicsRows positions are flagged as technics rows, and
                    // RowItems is raised so bindings rebuild the visible rows.
                    foreach (var rowitem in _baserowitems)
                    {
                        rowitem.RowTechnics = (rowitem.RowIndex >= (_baserowitems.Count - _technicsrows));
                    }
                    RaisePropertyChanged(() => RowItems);
                }
                catch
                {
                }
            }
        }

        private readonly ObservableCollection<SchemaItem> _self;

        public ObservableCollection<SchemaItem> Self => _self;

    }
}
