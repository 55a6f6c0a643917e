using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemFloat
	/// </summary>
	public class SchemaColumnItemFloat : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Minimum
		/// </summary>
		private double _minimum;

		/// <summary>
		/// Maximum
		/// </summary>
		private double _maximum;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemFloat class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemFloat(SchemaObject schema) : base(schema)
		{
            ValueDefault = "0";
        }

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Property Minimum
		/// </summary>
		public string Minimum
		{
			set
			{
				// Text that cannot be parsed falls back to -99999999.
				_minimum = ValueHelper.DecimalStringToFloat(value, -99999999d);
			}

			get
			{
				try
				{
					return _minimum.ToString();
				}
				catch
				{
				}

				return (-99999999).ToString();
			}
		}

		/// <summary>
		/// Property Maximum
		/// </summary>
		public string Maximum
		{
			set
			{
				// This assignment inside the argument sets _maximum to 99999999 before parsing;
				// the helper's return value then overwrites it.
				_maximum = ValueHelper.DecimalStringToFloat(value, _maximum = 99999999d);
			}

			get
			{
				try
				{
					return _maximum.ToString();
				}
				catch
				{
				}

				return 99999999.ToString();
			}
		}

		#endregion Properties
	}
}
