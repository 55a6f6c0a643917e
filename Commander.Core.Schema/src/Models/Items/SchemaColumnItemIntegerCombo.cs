using System.ComponentModel;
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Commander.Core.Schema.Helper.Lists;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemIntegerCombo
	/// </summary>
	public class SchemaColumnItemIntegerCombo : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// ComboItems
		/// </summary>
		private ComboItemList _comboItems;

		/// <summary>
		/// ConfigurationItems
		/// </summary>
		private ObservableCollection<ConfigurationItem> _configurationitems;

		#endregion Members

		#region Properties

		/// <summary>
		/// Property ComboItems
		/// </summary>
		public ComboItemList ComboItems
		{
			set
			{
				_comboItems = value;
			}
			get { return _comboItems; }
		}

		/// <summary>
		/// Property ConfigurationItems
		/// </summary>
		public ObservableCollection<ConfigurationItem> ConfigurationItems
		{
			set
			{
				_configurationitems = value;
			}
			get { return _configurationitems; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Adds a configuration
		/// </summary>
		/// <param name="editormode">Editor mode</param>
		/// <param name="referenceassignement">Reference assignement</param>
		/// <param name="defaultvalue">Default value</param>
		/// <param name="start">Start</param>
		/// <param name="count">Count</param>
		public void AddConfiguration(byte editormode, byte referenceassignement, byte defaultvalue, byte start, byte count)
		{
			// Each call adds a new entry, and duplicates are not checked. ConfigurationItem(byte)
			// returns the first entry with a matching ReferenceAssignement.
			ConfigurationItem configurationitem = new ConfigurationItem()
			{
				EditorMode = editormode,
				ReferenceAssignement = referenceassignement,
				DefaultValue = defaultvalue,
				Start = start,
				Count = count
			};

			_configurationitems.Add(configurationitem);
		}

		#endregion Methods

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemIntegerCombo class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemIntegerCombo(SchemaObject schema) : base(schema)
		{
			_comboItems = new ComboItemList();
			_configurationitems = new ObservableCollection<ConfigurationItem>();
            ValueDefault = "0";
		}

		#endregion Constructors

		/// <summary>
		/// ConfigurationItem
		/// </summary>
		/// <param name="index">Index</param>
		/// <returns>ConfigurationItem</returns>
		public ConfigurationItem ConfigurationItem(byte index)
		{
			// Entries are matched by ReferenceAssignement, not by position. The first match wins
			// and null means none was found.
			foreach (ConfigurationItem configurationitem in _configurationitems)
			{
				if (index == configurationitem.ReferenceAssignement)
				{
					return configurationitem;
				}
			}

			return null;
		}
	}
}
