using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemCheckBoxGroup
	/// </summary>
	public class SchemaColumnItemCheckBoxGroup : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Check boxes
		/// </summary>
		private readonly Dictionary<byte, SchemaCheckBoxGroupItem> _checkboxitems;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemCheckBoxGroup class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemCheckBoxGroup(SchemaObject schema) : base(schema)
		{
			_checkboxitems = new Dictionary<byte, SchemaCheckBoxGroupItem>();
            // A check box group defaults to "0".
            ValueDefault = "0";
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Property BaseCheckBoxItems
		/// </summary>
		public Dictionary<byte, SchemaCheckBoxGroupItem> BaseCheckBoxItems
		{
			get { return _checkboxitems; }
		}

		/// <summary>
		/// Property CheckBoxItems
		/// </summary>
		public ObservableCollection<SchemaCheckBoxGroupItem> CheckBoxItems
		{
			get
			{
				// A new collection is built on every read, so binding to it won't see later
				// additions.
				return new ObservableCollection<SchemaCheckBoxGroupItem>(_checkboxitems.Values);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Adds a checkbox
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="item">Item</param>
		public void AddCheckBox(byte id, SchemaCheckBoxGroupItem item)
		{
			// A duplicate ID is ignored, and the item is not subscribed a second time.
			if (!_checkboxitems.ContainsKey(id))
			{
				item.OnValueChanging += DoValueChanging;
				_checkboxitems.Add(id, item);
			}
		}

		/// <summary>
		/// Checkbox visibility
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="visible">Visible</param>
		internal void CheckBoxVisibility(int id, bool visible)
		{
			// Convert.ToByte throws OverflowException for IDs outside 0-255.
			byte key = System.Convert.ToByte(id);

			if (_checkboxitems.ContainsKey(key))
			{
				_checkboxitems[key].InternalEventVisible = visible;
			}

			// Rows are updated for every key of the column, so sparse keys are reached as well.
			if (_checkboxitems.ContainsKey(key))
			{
				foreach (SchemaItem schemaitem in BaseSchemaItems)
				{
					if (schemaitem is SchemaItemCheckBoxGroup)
					{
						(schemaitem as SchemaItemCheckBoxGroup).CheckBoxVisibility(id, visible);
					}
				}
			}
		}

		#endregion Methods
	}
}
