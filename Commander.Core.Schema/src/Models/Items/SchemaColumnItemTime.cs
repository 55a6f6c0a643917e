/*
 * Keeps a time column's lower and upper bounds as TimeSpan values but reads and writes them as
 * strings through ValueHelper conversions. Any conversion that throws is caught, and the full-day
 * bounds 00:00:00 and 23:59:59 are used instead, so a caller never sees an exception from either
 * property.
 */
using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemTime
	/// </summary>
	public class SchemaColumnItemTime : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Minimum
		/// </summary>
		private TimeSpan _minimum = ValueHelper.MelvatoTimeToTimeSpan("00:00:00");

		/// <summary>
		/// Maximum
		/// </summary>
		private TimeSpan _maximum = ValueHelper.MelvatoTimeToTimeSpan("23:59:59");

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemTime class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemTime(SchemaObject schema) : base(schema)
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
					_minimum = ValueHelper.MelvatoTimeToTimeSpan(value);
				}
				catch
				{
					// The earlier minimum is discarded rather than kept, so an unreadable value
					// resets the bound to 00:00:00.
					_minimum = ValueHelper.MelvatoTimeToTimeSpan("00:00:00");
				}
			}
			get
			{
				try
				{
					// If formatting throws, the default text below is returned instead.
					return ValueHelper.TimeSpanToMelvatoTime(_minimum);
				}
				catch
				{
					return "00:00:00";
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
					_maximum = ValueHelper.MelvatoTimeToTimeSpan(value);
				}
				catch
				{
					// As with the minimum, an unreadable value resets the bound to 23:59:59 rather
					// than keeping the last valid maximum.
					_maximum = ValueHelper.MelvatoTimeToTimeSpan("23:59:59");
				}
			}
			get
			{
				try
				{
					return ValueHelper.TimeSpanToMelvatoTime(_maximum);
				}
				catch
				{
					return "23:59:59";
				}
			}
		}

		#endregion Properties
	}
}
