namespace Melvato.Core.Common.Helpers.Strings
{
	/// <summary>
	/// Characters and markers of the device texts and of the byte-string editors.
	/// </summary>
	public static class StringConstants
	{
		public const char CHAR_CARRIAGERETURN = '\r';
		public const string STRING_CARRIAGERETURN = "\r";
		public const string STRING_LINEFEED = "\n";
		public const string STRING_TAB = "\t";
		public const string STRING_BLANK = " ";
		public const string STRING_ESCAPE = "\u001B";

		/// <summary>
		/// Position of a text or byte pattern that was not found.
		/// </summary>
		public const int POSITION_INVALID = -1;

		/// <summary>
		/// A byte that matches any byte: as two hex digits, and as its character in the text form
		/// (a character no byte has, so it cannot be mistaken for one).
		/// </summary>
		public const string HEXSTRING_WILDCARD = "**";
		public const char CHAR_WILDCARD = '\u2217';

		/// <summary>
		/// Shows a control character by its abbreviation, e.g. "&lt;CR&gt;".
		/// </summary>
		public const string STRING_CONTROLCHARACTAR_FORMAT = "<{0}>";
	}
}
