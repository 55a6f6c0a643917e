using Commander.Core.Schema.Helper.Schema.Events;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Commander.Core.Schema.Models.Items
{
	/// <summary>
	/// Item SchemaColumnItemCommand
	/// </summary>
	public class SchemaColumnItemCommand : SchemaColumnItem
	{
		#region Members

		/// <summary>
		/// Command
		/// </summary>
		private byte _command;

		/// <summary>
		/// WaitTime
		/// </summary>
		private double _waittime = double.NaN;

		#endregion Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SchemaColumnItemCommand class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public SchemaColumnItemCommand(SchemaObject schema) : base(schema)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Property Command
		/// </summary>
		public byte Command
		{
			set
			{
				_command = value;
			}
			get { return _command; }
		}

		/// <summary>
		/// Property WaitTime
		/// </summary>
		public string WaitTime
		{
			set
			{
				// Text that cannot be parsed falls back to 900 through the helper's default.
				_waittime = ValueHelper.DecimalStringToFloat(value, 900);
			}
			get
			{
				try
				{
					// NaN means no wait time has been set yet, so 900 is reported instead.
					if (!Double.IsNaN(_waittime))
					{
						return _waittime.ToString();
					}
				}
				catch
				{
				}

				return 900.ToString();
			}
		}

		#endregion Properties
	}
}
