using Commander.Core.Schema.Helper.Schema.Events;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item CheckBoxGroup
	/// </summary>
	public class SchemaCheckBoxGroupItem : SchemaItem
	{
		#region Members

		/// <summary>
		/// Checked yes or no
		/// </summary>
		private bool _checked;

		#endregion Members

		#region Properties

		/// <summary>
		/// Property Checked
		/// -> Raise property changed: Checked
		/// -> Value changing: CheckedChanged
		/// </summary>
		public bool Checked
		{
			// Setting the same value does nothing, so Modified stays unchanged and no event is
			// raised.
			set
			{
				if (_checked != value)
				{
					_checked = value;
					Modified = true;

					// The value-changing event carries the new state as text ("True" or "False")
					// and fires before the property change notification.
					CallValueChanging(EventTypes.CheckedChanged, value.ToString(), this);
					RaisePropertyChanged(() => Checked);
				}
			}
			get { return _checked; }
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaCheckBoxGroupItem class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaCheckBoxGroupItem(SchemaObject schema) : base(schema)
		{
		}

		#endregion Constructors
	}
}
