using System;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemInteger
	/// </summary>
	public class SchemaColumnItemInteger : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Minimum
		/// </summary>
		private int _minimum;

		/// <summary>
		/// Maximum
		/// </summary>
		private int _maximum;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemInteger class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemInteger(SchemaObject schema) : base(schema)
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
				try
				{
					// Convert.ToInt32 turns null into 0, while text that cannot be parsed, or is
					// out of range, falls back to -99999999.
					_minimum = Convert.ToInt32(value);
				}
				catch
				{
					_minimum = -99999999;
				}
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
				try
				{
					// Text that cannot be parsed falls back to 99999999; null gives 0.
					_maximum = Convert.ToInt32(value);
				}
				catch
				{
					_maximum = 99999999;
				}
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
