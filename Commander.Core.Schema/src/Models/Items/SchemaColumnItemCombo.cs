using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Commander.Core.Schema.Helper.Lists;
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemCombo
	/// </summary>
	public class SchemaColumnItemCombo : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// ComboItems
		/// </summary>
		private ComboItemList _comboItems;

		/// <summary>
		/// ReferenceItems
		/// </summary>
		private ReferenceList _referenceitems;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemCombo class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemCombo(SchemaObject schema) : base(schema)
		{
			_comboItems = new ComboItemList();
			_referenceitems = new ReferenceList();
            // A selection column defaults to "1", unlike the other typed columns.
            ValueDefault = "1";
		}

		#endregion Constructors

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
		/// Property ReferenceItems
		/// </summary>
		public ReferenceList ReferenceItems
		{
			set
			{
				_referenceitems = value;
			}
			get { return _referenceitems; }
		}

		#endregion Properties
	}
}
