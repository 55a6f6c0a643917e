using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Print.Constants;

namespace Melvato.Core.Common.Helpers.Print.Lists
{
	/// <summary>
	/// The paper sizes with their names, for choosing one in a list.
	/// </summary>
	public sealed class PrintPageSizesList : Dictionary<PrintPageSizes, string>
	{
		private static PrintPageSizesList instance;

		public static PrintPageSizesList Instance => instance ?? (instance = new PrintPageSizesList());

		private PrintPageSizesList()
		{
			var converter = new PrintPageSizesValueConverter();
			Add(PrintPageSizes.A4, (string)converter.Convert(PrintPageSizes.A4, null, null, null));
			Add(PrintPageSizes.LETTER, (string)converter.Convert(PrintPageSizes.LETTER, null, null, null));
		}
	}
}
