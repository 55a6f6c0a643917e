/*
 * Mirrors a storage-interval table from the schema's main menu as a list of editable row objects
 * and a byte-keyed dictionary of combo labels, where key 255 is reserved for the main interval.
 * CreateTableItems finds the table and its interval column, then builds one row and one label for
 * each table row. After that, UpdateTableItems loads cell values into the rows and UpdateSchema
 * writes them back. The CopyParameter methods move values between a stored list and an editor
 * copy. Rows reach the shared list through schema.Parameter.StorageIntervalTableList, and each
 * change to a row's Interval rewrites that row's label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Parameter.StorageIntervalTable.Constants;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Strings;

namespace Commander.Core.Schema.Helper.Parameter.StorageIntervalTable
{
    public class StorageIntervalTableHelpers
    {
        #region StorageIntervalTableHelpers

        /// <summary>
        /// Searches the main menu for the item keyed MRL_STORAGEINTERVALTABLE_INTERVAL and returns
        /// its parent. Returns null when the item is absent or the parent is not a SchemaItemTable.
        /// </summary>
        public static SchemaItemTable StorageIntervalTable(SchemaObject schema)
		{
			SchemaItem item = SchemaHelper.ItemOfIndex(schema.MainMenu, "MRL_STORAGEINTERVALTABLE_INTERVAL");
			if (item != null)
			{
				item = SchemaHelper.ParentOfItem(schema.MainMenu, item);
				if (item != null && item is SchemaItemTable)
				{
					return item as SchemaItemTable;
				}
			}
			return null;
		}

		/// <summary>
		/// Example with three rows and StorageInterval "00:10:00": key 1 with Interval "00:15:00"
		/// gives "00:15:00 (02)", and key 1 with an empty Interval gives "00:10:00 (02)". Key 255
		/// is past the row count, so it gives "00:10:00". An empty row list yields an empty label
		/// for every key.
		/// </summary>
		public static string ComboLabel(StorageIntervalTableListObject storageintervaltablelist, byte storageinterval)
        {
			if (storageintervaltablelist.StorageIntervalTableItems.Count < 1) { return ""; }
            if (storageinterval < storageintervaltablelist.StorageIntervalTableItems.Count)
            {
                if (string.IsNullOrEmpty(storageintervaltablelist.StorageIntervalTableItems[storageinterval].Interval))
                {
                    return string.Format("{0} ({1:00})", storageintervaltablelist.StorageInterval, storageinterval + 1);
                }
                else
                {
                    return string.Format("{0} ({1:00})", storageintervaltablelist.StorageIntervalTableItems[storageinterval].Interval, storageinterval + 1);
                }
            }
            else
            {
                return string.Format("{0}", storageintervaltablelist.StorageInterval);
            }
        }

		#endregion
	}

    public class StorageIntervalTableListObject : MvxNotifyPropertyChanged
	{
		#region StorageIntervalServiceObject

		private readonly ObservableCollection<StorageIntervalTableObject> _storageintervaltableitems;
		private StorageIntervalTableObject _selectedstorageintervaltableitem = null;

		private readonly Dictionary<byte, string> _storageintervalcomboitems;

		private string _storageinterval = "";
		private string _defaultinterval;
		/// <summary>
		/// These are fallback limits. CreateTableItems replaces them only when the interval column
		/// is a SchemaColumnItemTime, and Clear does not reset them, so limits from an earlier
		/// schema can remain.
		/// </summary>
		private string _mininterval = "00:00:01";
		private string _maxinterval = "24:00:01";

		private bool _advancedmode;

		private bool _modified;

		private SchemaObject _schema;
		private SchemaItemTable _table;
		/// <summary>
		/// -1 means no interval column was found, and then cell values are neither read nor
		/// written.
		/// </summary>
		private int _indexinterval = -1;

		public ObservableCollection<StorageIntervalTableObject> StorageIntervalTableItems { get { return _storageintervaltableitems; } }
		public StorageIntervalTableObject SelectedStorageIntervalTableItem
		{
			get { return _selectedstorageintervaltableitem; }
			// A value that is not in the list, null included, clears the selection; the change
			// notification fires in either case.
			set
			{
				if (StorageIntervalTableItems.Contains(value))
				{
					_selectedstorageintervaltableitem = value;
				}
				else { _selectedstorageintervaltableitem = null; }
				RaisePropertyChanged(() => SelectedStorageIntervalTableItem);
			}
		}

		public Dictionary<byte, string> StorageIntervalComboItems { get { return _storageintervalcomboitems; } }
		public string StorageInterval
		{
			get { return _storageinterval; }
			// Also refreshes label 255, which is built from this value. The indexer adds that
			// entry if it is absent.
			set
			{
				_storageinterval = value;
				_storageintervalcomboitems[255] = StorageIntervalTableHelpers.ComboLabel(this, 255);
			}
		}
		public string DefaultInterval { get { return _defaultinterval; } }
		public string MinInterval { get { return _mininterval; } }
		public string MaxInterval { get { return _maxinterval; } }

		public bool AdvancedMode
		{
			get { return _advancedmode; }
			set
			{
				_advancedmode = value;
				RaisePropertyChanged(() => AdvancedMode);
			}
		}

		public bool Modified
		{
			// True if the list's own flag or any row's flag is set, so setting this to false does
			// not make the getter false while any row is still modified.
			get
			{
				if (_modified) { return true; }
				foreach (StorageIntervalTableObject interval in _storageintervaltableitems)
				{
					if (interval.Modified) { return true; }
				}
				return false;
			}
			set
			{
				_modified = value;
				RaisePropertyChanged(() => Modified);
			}
		}

		public StorageIntervalTableListObject(SchemaObject schema)
		{
			_schema = schema;
			_storageintervaltableitems = new ObservableCollection<StorageIntervalTableObject>();
			_storageintervalcomboitems = new Dictionary<byte, string>();
		}

		public void Clear()
		{
			AdvancedMode = false;
			_storageintervaltableitems.Clear();
			_storageintervalcomboitems.Clear();
			_table = null;
		}

		/// <summary>
		/// The row list grows to the source's length but is never shortened. Each row copies Index
		/// and Interval and clears its own flag, and then the list flag is cleared.
		/// </summary>
		public void CopyParameterToEditor(StorageIntervalTableListObject item)
		{
			CopyInformation(item);
			for (int i = 0; i < item.StorageIntervalTableItems.Count; i++)
			{
				if (_storageintervaltableitems.Count <= i) { _storageintervaltableitems.Add(new StorageIntervalTableObject(_schema)); }
				_storageintervaltableitems[i].CopyParameterToEditor(item.StorageIntervalTableItems[i]);
			}
			Modified = false;
		}

		/// <summary>
		/// Copies the modified rows by position, so this list must hold at least as many rows as
		/// the editor copy or the indexer throws.
		/// </summary>
		public void CopyParameterFromEditor(StorageIntervalTableListObject item)
		{
			AdvancedMode = item.AdvancedMode;
			if (item.Modified)
			{
				for (int i = 0; i < item.StorageIntervalTableItems.Count; i++)
				{
					if (item.StorageIntervalTableItems[i].Modified)
					{
						_storageintervaltableitems[i].CopyParameterFromEditor(item.StorageIntervalTableItems[i]);
					}
				}
			}
		}

		private void CopyInformation(StorageIntervalTableListObject item)
		{
			AdvancedMode = item.AdvancedMode;
			if (item != null)
			{
				StorageInterval = item.StorageInterval;
			}
		}

		public void CreateTableItems(SchemaObject schema)
		{
			_schema = schema;

			Clear();

			_table = StorageIntervalTableHelpers.StorageIntervalTable(_schema);
			if (_table != null)
			{
				SchemaItem interval = SchemaHelper.ItemOfIndex(_table, "MRL_STORAGEINTERVALTABLE_INTERVAL");
				if (interval != null)
				{
					_indexinterval = interval.ColumnIndex;
					_defaultinterval = interval.ValueDefault;
					if (interval is SchemaColumnItemTime)
					{
						_mininterval = (interval as SchemaColumnItemTime).Minimum;
						_maxinterval = (interval as SchemaColumnItemTime).Maximum;
					}
				}

				// Clear has just emptied the rows, so ComboLabel returns an empty label here. The
				// entry gets text when UpdateTableItems assigns StorageInterval.
				_storageintervalcomboitems.Add(StorageIntervalTableConstants.STORAGEINTERVAL_ID_MAIN, StorageIntervalTableHelpers.ComboLabel(this, StorageIntervalTableConstants.STORAGEINTERVAL_ID_MAIN));
				for (int i = 0; i < _table.RowCount; i++)
				{
					// Row keys are byte row indices. Index 255 would collide with the main key and
					// make Dictionary.Add throw, so the table can hold at most 255 rows.
					var ns = new StorageIntervalTableObject(schema) { Index = Convert.ToByte(i) };
					_storageintervaltableitems.Add(ns);
					_storageintervalcomboitems.Add(ns.Index, StorageIntervalTableHelpers.ComboLabel(this, ns.Index));
				}
			}
		}

		/// <summary>
		/// Needs an earlier CreateTableItems on the same table, because rows are paired with table
		/// rows by position. Each assignment to Interval refreshes its label and may set Modified,
		/// so the flags are cleared afterwards and freshly loaded values do not count as edits.
		/// </summary>
		public void UpdateTableItems(SchemaObject schema)
		{
			_schema = schema;
			if (_table != null)
			{
				SchemaItem interval = SchemaHelper.ItemOfIndex(_schema.MainMenu, "mrl-storage-interval");
				if (interval != null)
				{
					StorageInterval = interval.Value;
				}
				for (int i = 0; i < _table.RowCount; i++)
				{
					SchemaRowItem item = _table.BaseRowItems[i];
					StorageIntervalTableObject storageinterval = _storageintervaltableitems[i];
					if (_indexinterval > -1) { storageinterval.Interval = item.SchemaItems[_indexinterval].Value; }
					storageinterval.Modified = false;
				}
				Modified = false;
			}
		}

		/// <summary>
		/// A row whose table row lacks the interval cell is still marked unmodified. A row whose
		/// Index is past the table's row count is left untouched, including its flag.
		/// </summary>
		public void UpdateSchema(SchemaObject schema)
		{
			if (schema != null)
			{
				_table = StorageIntervalTableHelpers.StorageIntervalTable(_schema);
				if (_table != null)
				{
					foreach (StorageIntervalTableObject item in StorageIntervalTableItems)
					{
						if (item.Index < _table.RowCount)
						{
							SchemaRowItem table = _table.BaseRowItems[item.Index];
							// The column index is compared against the number of cells in the row.
							if (_indexinterval > -1 && _indexinterval < table.SchemaItems.Count)
							{
								table.SchemaItems[_indexinterval].Value = item.Interval;
							}
							item.Modified = false;
						}
					}
					Modified = false;
				}
			}
		}

		#endregion
	}

	public class StorageIntervalTableObject : MvxNotifyPropertyChanged
	{
		#region StorageIntervalServiceItemObject

		private string _interval = "";
		private byte _index;
		private bool _modified;
		private SchemaObject _schema;

		private StorageIntervalTableListObject _storageintervaltablelist;

		public byte Index
		{
			get { return _index; }
			set
			{
                _index = value;
				RaisePropertyChanged(() => Index);
			}
		}

		public bool Modified
		{
			get { return _modified; }
			set
			{
				_modified = value;
				RaisePropertyChanged(() => Modified);
			}
		}

		public string Interval
        {
            get
            {
                return _interval;
            }
            // Assigning an equal value does nothing. The label is refreshed only when its key
            // already exists. During CreateTableItems on the schema's own list, a row's key is
            // added only after the row is built, so no label is refreshed while the row is being
            // built.
            set 
            {
                if (_interval != value)
                {
                    _interval = value;
					if (_schema.Parameter.StorageIntervalTableList.StorageIntervalComboItems.ContainsKey(_index))
					{
						_schema.Parameter.StorageIntervalTableList.StorageIntervalComboItems[_index] = StorageIntervalTableHelpers.ComboLabel(_storageintervaltablelist, _index);
					}
					Modified = true;
                    RaisePropertyChanged(() => Interval);
                }
            }
		}

		public string MinInterval {	get { return _schema.Parameter.StorageIntervalTableList.MinInterval; } }
		public string MaxInterval {	get { return _schema.Parameter.StorageIntervalTableList.MaxInterval; } }

		public SchemaObject Schema
		{
			set { _schema = value; }
		}

		public StorageIntervalTableListObject StorageIntervalTableList
		{
			set { _storageintervaltablelist = value; }
		}

		/// <summary>
		/// Requires schema.Parameter.StorageIntervalTableList to be set. Default goes through the
		/// Interval setter, so a new row starts as Modified whenever DefaultInterval differs from
		/// the empty initial value.
		/// </summary>
		public StorageIntervalTableObject(SchemaObject schema)
        {
			_schema = schema;
			_storageintervaltablelist = _schema.Parameter.StorageIntervalTableList;
			Default();
		}

		public void Default()
        {
            if (_schema != null)
            {
				Interval = _schema.Parameter.StorageIntervalTableList.DefaultInterval;
			}
		}

		public void CopyParameterToEditor(StorageIntervalTableObject item)
        {
            CopyInformation(item);
            CopyParameter(item);
            Modified = false;
        }
        
		public void CopyParameterFromEditor(StorageIntervalTableObject item)
        {
            if(item.Modified)
            {
                CopyParameter(item);
            }
        }

        private void CopyInformation(StorageIntervalTableObject item)
        {
			if (item != null)
			{
				Index = item.Index;
			}
		}

		private void CopyParameter(StorageIntervalTableObject item)
        {
			if (item != null)
			{
				Interval = item.Interval;
			}
		}

		#endregion
	}
}
