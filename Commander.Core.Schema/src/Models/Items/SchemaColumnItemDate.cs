/*
 * Keeps a date column's lower and upper bounds as DateTime values but reads and writes them as
 * strings through ValueHelper conversions. Any conversion that throws is caught, and the fixed
 * bounds 2000-01-01 and 2099-01-01 are used instead, so a caller never sees an exception from
 * either property.
 */
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemDate
	/// </summary>
	public class SchemaColumnItemDate : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Minimum
		/// </summary>
		private DateTime _minimum = ValueHelper.MelvatoDateToDateTime("2000-01-01");

		/// <summary>
		/// Maximum
		/// </summary>
		private DateTime _maximum = ValueHelper.MelvatoDateToDateTime("2099-01-01");

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemDate class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemDate(SchemaObject schema) : base(schema)
		{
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
					// A string the helper cannot convert throws here and is handled by the catch
					// below.
					_minimum = ValueHelper.MelvatoDateToDateTime(value);
				}
				catch
				{
					// The earlier minimum is discarded rather than kept, so an unreadable value
					// resets the bound to 2000-01-01.
					_minimum = ValueHelper.MelvatoDateToDateTime("2000-01-01");
				}
			}
			get
			{
				try
				{
					// If formatting throws, the default text below is returned instead.
					return ValueHelper.DateTimeToMelvatoDate(_minimum);
				}
				catch
				{
					return "2000-01-01";
				}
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
					_maximum = ValueHelper.MelvatoDateToDateTime(value);
				}
				catch
				{
					// As with the minimum, an unreadable value resets the bound to 2099-01-01
					// rather than keeping the last valid maximum.
					_maximum = ValueHelper.MelvatoDateToDateTime("2099-01-01");
				}
			}
			get
			{
				try
				{
					return ValueHelper.DateTimeToMelvatoDate(_maximum);
				}
				catch
				{
					return "2099-01-01";
				}
			}
		}

		#endregion Properties
	}
}
