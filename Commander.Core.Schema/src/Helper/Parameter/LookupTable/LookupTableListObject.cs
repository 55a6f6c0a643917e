/*
 * Mirrors one lookup table of a schema, chosen by type A or B, as an editable list of X/Y entries.
 * CreateTableItems finds the table through its X column item, records the X and Y column indices
 * and adds one entry per row. UpdateTableItems then reads the cells into the entries, and
 * UpdateSchema writes them back as text. The CopyParameter methods move entries to and from an
 * editor copy, and Modified reports whether any entry changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Values;

using Commander.Core.Schema.Helper.Parameter.LookupTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;

using Commander.Core.Lng;

namespace Commander.Core.Schema.Helper.Parameter.LookupTable
{
    public class LookupTableListObject : MvxNotifyPropertyChanged
    {
        #region Fields

        private LookupTableType _type;
        private readonly ObservableCollection<LookupTableObject> _lookuptableitems;
        private LookupTableObject _lookuptableitem;

        private string _headerx;
        private string _headery;

        private SchemaObject _schema;

        /// <summary>
        /// The bound table; null means no usable table, so Active is false.
        /// </summary>
        private SchemaItemTable _table;
        /// <summary>
        /// Column indices of the X and Y cells within each row; -1 means the column was not found.
        /// </summary>
        private int _indextablex = -1;
        private int _indextabley = -1;

        #endregion Fields

        #region Properties

        public bool Active => _table != null;

        public LookupTableType Type => _type;

        public ObservableCollection<LookupTableObject> LookupTableItems => _lookuptableitems;

        /// <summary>
        /// Only an item contained in LookupTableItems can be selected; anything else, null
        /// included, clears the selection.
        /// </summary>
        public LookupTableObject SelectedLookupTableItem
        {
            get => _lookuptableitem;
            set
            {
                if (LookupTableItems.Contains(value))
                    _lookuptableitem = value;
                else
                    _lookuptableitem = null;
                RaisePropertyChanged(() => SelectedLookupTableItem);
            }
        }

        public string HeaderX => _headerx;

        public string HeaderY => _headery;

        public bool Modified
        {
            get
            {
                foreach (var item in _lookuptableitems)
                    if (item.Modified)
                        return true;
                return false;
            }
        }

        #endregion Properties

        #region Constructor

        public LookupTableListObject(SchemaObject schema, LookupTableType type)
        {
            _schema = schema;
            _type = type;
            _lookuptableitems = new ObservableCollection<LookupTableObject>();
        }

        #endregion Constructor

        #region Methods

        public void Clear()
        {
            _lookuptableitems.Clear();
            _table = null;
            _indextablex = -1;
            _indextabley = -1;
        }

        /// <summary>
        /// Reuses existing entries by position and adds entries where this list is shorter; surplus
        /// entries here are not removed. Headers are rebuilt afterwards because the labels depend
        /// on the schema.
        /// </summary>
        public void CopyParameterToEditor(LookupTableListObject item)
        {
            CopyInformation(item);
            for (int a = 0; a < item.LookupTableItems.Count; a++)
            {
                if (_lookuptableitems.Count <= a)
                    _lookuptableitems.Add(new LookupTableObject(_schema));
                _lookuptableitems[a].CopyParameterToEditor(item.LookupTableItems[a]);
            }
            UpdateHeader();
        }

        /// <summary>
        /// Copies back only changed entries, matched by position, so this list needs at least as
        /// many entries as item.
        /// </summary>
        public void CopyParameterFromEditor(LookupTableListObject item)
        {
            if (item.Modified)
                for (int a = 0; a < item.LookupTableItems.Count; a++)
                    if (item.LookupTableItems[a].Modified)
                        _lookuptableitems[a].CopyParameterFromEditor(item.LookupTableItems[a]);
        }

        private void CopyInformation(LookupTableListObject item)
        {
            if (item != null)
                _type = item.Type;
        }

        /// <summary>
        /// Starts from the generic X/Y labels. In overlay modes 2 and 3 it swaps in level and area
        /// labels with units from the measurement table; a missing measurement item keeps the
        /// generic label.
        /// </summary>
        private void UpdateHeader()
        {
            _headerx = LanguageMng.Instance.GetString("LookupTableLabelX");
            _headery = LanguageMng.Instance.GetString("LookupTableLabelY");

            switch (SchemaHelper.OverlayMode(_schema))
            {
                case 2:
                case 3:
                    MeasurementTableObject item = _schema.Parameter.MeasurementTableList.TableItemOfIndex(0);
                    if (item != null)
                        _headerx = string.Format("{0} [{1}]", LanguageMng.Instance.GetString("ParamLevel"), item.Unit);
                    switch (SchemaHelper.OverlayMode(_schema))
                    {
                        case 2:
                            item = _schema.Parameter.MeasurementTableList.TableItemOfIndex(98);
                            break;
                        case 3:
                            item = _schema.Parameter.MeasurementTableList.TableItemOfIndex(96);
                            break;
                        default:
                            item = null;
                            break;
                    }
                    if (item != null)
                        _headery = string.Format("{0} [{1}]", LanguageMng.Instance.GetString("ParamArea"), item.Unit);
                    break;
            }
        }

        /// <summary>
        /// Rebinds to schema and rebuilds the list. The X column item is searched for anywhere
        /// under the main menu, and its parent must be a table; both columns are then looked up
        /// inside that table. If either column is missing, the table is dropped and the list stays
        /// empty.
        /// </summary>
        public void CreateTableItems(SchemaObject schema)
        {
            _schema = schema;
            Clear();
            SchemaItem root = _schema.MainMenu;
            if (root != null)
            {
                SchemaItem item;
                switch (_type)
                {
                    case LookupTableType.A:
                        item = SchemaHelper.ItemOfIndex(root, "mrl-a-table-x");
                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(root, item);
                            if (item is SchemaItemTable)
                            {
                                _table = item as SchemaItemTable;
                                item = SchemaHelper.ItemOfIndex(_table, "mrl-a-table-x");
                                if (item != null)
                                    _indextablex = item.ColumnIndex;
                                item = SchemaHelper.ItemOfIndex(_table, "mrl-a-table-y");
                                if (item != null)
                                    _indextabley = item.ColumnIndex;
                            }
                        }
                        break;
                    case LookupTableType.B:
                        item = SchemaHelper.ItemOfIndex(root, "mrl-b-table-x");
                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(root, item);
                            if (item is SchemaItemTable)
                            {
                                _table = item as SchemaItemTable;
                                item = SchemaHelper.ItemOfIndex(_table, "mrl-b-table-x");
                                if (item != null)
                                    _indextablex = item.ColumnIndex;
                                item = SchemaHelper.ItemOfIndex(_table, "mrl-b-table-y");
                                if (item != null)
                                    _indextabley = item.ColumnIndex;
                            }
                        }
                        break;
                }
                if (_indextablex < 0 || _indextabley < 0)
                    _table = null;
                if (_table != null)
                {
                    // One entry per row, with Index equal to the row number; Convert.ToByte throws
                    // OverflowException past row 255.
                    for (int a = 0; a < _table.RowCount; a++)
                    {
                        LookupTableObject lookuptableitem = new LookupTableObject(schema)
                        {
                            Index = Convert.ToByte(a),
                        };
                        _lookuptableitems.Add(lookuptableitem);
                    }
                }
            }
        }

        /// <summary>
        /// Reads row a into entry a, which relies on the one-entry-per-row list from
        /// CreateTableItems. The flags are cleared last because the X and Y setters mark every new
        /// value as a change.
        /// </summary>
        public void UpdateTableItems()
        {
            if (_table != null)
            {
                for (int a = 0; a < _table.RowCount; a++)
                {
                    SchemaRowItem row = _table.BaseRowItems[a];
                    LookupTableObject item = _lookuptableitems[a];
                    if (_indextablex > -1)
                        item.X = row.SchemaItems[_indextablex].Value.DecimalStringToFloat();
                    if (_indextabley > -1)
                        item.Y = row.SchemaItems[_indextabley].Value.DecimalStringToFloat();
                    item.Modified = false;
                }
                _table.Modified = false;
            }
        }

        /// <summary>
        /// Writes X and Y back as text into the row named by each entry's Index, skipping entries
        /// beyond the row count. The table is searched again under the stored schema, and the
        /// passed one only has to be non-null. If that search fails, the previous table is kept;
        /// the column indices from CreateTableItems are reused.
        /// </summary>
        public void UpdateSchema(SchemaObject schema)
        {
            if (schema != null)
            {
                SchemaItem root = _schema.MainMenu;
                SchemaItem item;
                switch (_type)
                {
                    case LookupTableType.A:
                        item = SchemaHelper.ItemOfIndex(root, "mrl-a-table-x");
                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(root, item);
                            if (item is SchemaItemTable)
                                _table = item as SchemaItemTable;
                        }
                        break;
                    case LookupTableType.B:
                        item = SchemaHelper.ItemOfIndex(root, "mrl-b-table-x");
                        if (item != null)
                        {
                            item = SchemaHelper.ParentOfItem(root, item);
                            if (item is SchemaItemTable)
                                _table = item as SchemaItemTable;
                        }
                        break;
                }
                foreach (var dataitem in LookupTableItems)
                {
                    if (dataitem.Index < _table.RowCount)
                    {
                        SchemaRowItem row = _table.BaseRowItems[dataitem.Index];
                        // These bounds compare the column index with the row's cell count, so a
                        // column index outside the row is never written.
                        if (_indextablex > -1 && _indextablex < row.SchemaItems.Count())
                            row.SchemaItems[_indextablex].Value = dataitem.X.FloatToString();
                        if (_indextabley > -1 && _indextabley < row.SchemaItems.Count())
                            row.SchemaItems[_indextabley].Value = dataitem.Y.FloatToString();
                        // The entry now matches its row, so its change flag is cleared.
                        dataitem.Modified = false;
                    }
                }
            }
        }

        #endregion
    }
}
