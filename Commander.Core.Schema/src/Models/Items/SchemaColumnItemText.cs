using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemText
	/// </summary>
	public class SchemaColumnItemText : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Maximum length
		/// </summary>
		private int _maxlength = 32;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemText class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemText(SchemaObject schema) : base(schema)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Property MaxLength
		/// </summary>
		public string MaxLength
		{
			set
			{
				try
				{
					// The default length is 32. Text that cannot be parsed falls back to 32; null
					// gives 0.
					_maxlength = Convert.ToInt32(value);
				}
				catch
				{
					_maxlength = Convert.ToInt32(32);
				}
			}
			get
			{
				try
				{
					return _maxlength.ToString();
				}
				catch
				{
				}

				return 32.ToString();
			}
		}

		#endregion Properties
	}
}
