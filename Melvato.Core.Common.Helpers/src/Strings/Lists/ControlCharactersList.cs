using System.Collections.Generic;

namespace Melvato.Core.Common.Helpers.Strings.Lists
{
	/// <summary>
	/// The control characters a byte string may contain, with "&lt;CR&gt; Carriage Return" as
	/// text, for choosing one in a list.
	/// </summary>
	public sealed class ControlCharactersList : Dictionary<char, string>
	{
		private static ControlCharactersList instance;

		public static ControlCharactersList Instance => instance ?? (instance = new ControlCharactersList());

		private ControlCharactersList()
		{
			for (char character = '\u0000'; character < ' '; character++)
			{
				Add(character, character.CharToSymbol(true) + " " + StringHelpers.ControlName(character));
			}
			Add('\u007F', '\u007F'.CharToSymbol(true) + " " + StringHelpers.ControlName('\u007F'));
		}
	}
}
