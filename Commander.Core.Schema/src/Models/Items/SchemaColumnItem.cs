using Commander.Core.Base.Helpers;
using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItem
	/// </summary>
	public class SchemaColumnItem : SchemaItem
	{
		#region Members

		/// <summary>
		/// Base columnitem items
		/// </summary>
		private ObservableCollection<SchemaItem> _baseschemaitems;

		/// <summary>
		/// Columnitem items
		/// </summary>
		private readonly ObservableCollection<SchemaItem> _schemaitems;

		/// <summary>
		/// Displayed rows
		/// </summary>
		private int _displayedrows;

		/// <summary>
		/// Technics rows
		/// </summary>
		private int _technicsrows;

		/// <summary>
		/// Unit
		/// </summary>
		private string _unit = "";

		/// <summary>
		/// Unit visibility
		/// </summary>
		private bool _unitvisible;

		#endregion Members

		#region Properties

		/// <summary>
		/// Property BaseColumnItems
		/// </summary>
		public ObservableCollection<SchemaItem> BaseSchemaItems
		{
			set
			{
				_baseschemaitems = value;
			}
			get
			{
				return _baseschemaitems;
			}
		}

		/// <summary>
		/// Property SchemaItems
		/// </summary>
		public ObservableCollection<SchemaItem> SchemaItems
		{
			get { return _schemaitems; }
		}

		/// <summary>
		/// Properrty ItemsCount
		/// </summary>
		public int ItemsCount
		{
			get { return _baseschemaitems.Count; }
		}

		/// <summary>
		/// Property DisplayedRows
		/// </summary>
		public int DisplayedRows
		{
			set
			{
				if (_displayedrows != value)
				{
					_displayedrows = value;
					UpdateItems();
				}
			}
		}

		/// <summary>
		/// Property TechnicsRows
		/// </summary>
		public int TechnicsRows
		{
			set
			{
				if (_technicsrows != value)
				{
					_technicsrows = value;
					UpdateItems();
				}
			}

			get { return _technicsrows; }
		}

		/// <summary>
		/// Updates the columns
		/// </summary>
		internal void UpdateItems()
		{
			_schemaitems.Clear();

			// ItemsCount counts the base list, so every base row gets its flags reset on each
			// pass; rows that are not shown are not left with stale flags.
			for (int i = 0; i < ItemsCount; i++)
			{
				// The first DisplayedRows rows are shown as editable user rows. Visible rows take
				// priority over technical rows, so overlapping ranges count as visible.
				if (i < _displayedrows)
				{
					_baseschemaitems[i].RowTechnics = false;
					_baseschemaitems[i].RowCanModify = true;

					_schemaitems.Add(_baseschemaitems[i]);
				}
				else
				{
					// Technical rows are the last TechnicsRows base rows. Example: 10 rows, 3
					// displayed, 2 technical gives 0-2 visible, 8-9 technical and 3-7 hidden.
					if (i >= ItemsCount - _technicsrows)
					{
						// Only in client authorization mode are technical rows disabled.
						// AttributeEnabled is never set back to true here.
						if (ConfigObject.Instance.AuthorizationType == Commander.Core.Base.Helpers.ProgramMode.AuthorizationType.Normal)
						{
							_baseschemaitems[i].AttributeEnabled = false;
						}
						_baseschemaitems[i].RowTechnics = true;
						_baseschemaitems[i].RowCanModify = true;

						_schemaitems.Add(_baseschemaitems[i]);
					}
					else
					{
						// Rows between the visible and technical ranges are hidden and marked as
						// not modifiable.
						_baseschemaitems[i].RowTechnics = false;
						_baseschemaitems[i].RowCanModify = false;
					}
				}
			}

			// SchemaItems is cleared and refilled in place, yet the whole property is still
			// announced as changed.
			RaisePropertyChanged(() => SchemaItems);
		}

		/// <summary>
		/// Gets the label
		/// </summary>
		/// <returns>Label</returns>
		public override string GetLabel()
		{
			string label = base.GetLabel();

			// Only the text between the first "(" and the first ")" after it is kept. Example:
			// "Temp (Air) x" gives "Air".
			if (label.Contains("(") && label.Contains(")"))
			{
				label = label.Remove(0, label.IndexOf("(") + 1);
				label = label.Remove(label.IndexOf(")"));
			}

			return label;
		}

		/// <summary>
		/// Property Unit
		/// </summary>
		public string Unit
		{
			set
			{
				_unit = value;
			}
			get { return _unit; }
		}

		/// <summary>
		/// Property UnitVisible
		/// </summary>
		public bool UnitVisible
		{
			set
			{
				_unitvisible = value;
			}
			get { return _unitvisible; }
		}

		/// <summary>
		/// Sets the menu enabled property
		/// </summary>
		/// <param name="value">Value</param>
		internal override void SetMenuEnabled(bool value)
		{
			base.SetMenuEnabled(value);

			// The base list is used, so hidden rows also get the menu state.
			foreach (SchemaItem schemaitem in _baseschemaitems)
			{
				schemaitem.MenuEnabled = value;
			}
		}

		/// <summary>
		/// Value changings something
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event</param>
		public override void DoValueChanging(object sender, SchemaEventArgs e)
		{
			base.DoValueChanging(sender, e);

			if (e.Type == EventTypes.UnitChanged)
			{
				if (e.Item is SchemaItemText)
				{
					Unit = e.Value;
					RaisePropertyChanged(() => Unit);
				}
				else
				{
					// A combo sets the unit from the label of the entry whose ID matches the event
					// value. An unknown ID leaves the unit unchanged.
					if (e.Item is SchemaItemCombo)
					{
						ComboItem item = (e.Item as SchemaItemCombo).ComboItems.ItemOfID(e.Value);

						if (item != null)
						{
							Unit = item.Label;
							RaisePropertyChanged(() => Unit);
						}
					}
				}
			}
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItem class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItem(SchemaObject schema) : base(schema)
		{
            _baseschemaitems = new ObservableCollection<SchemaItem>();
			_schemaitems = new ObservableCollection<SchemaItem>();
		}

		#endregion Constructors
	}
}
