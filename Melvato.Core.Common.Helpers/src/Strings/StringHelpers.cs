using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Melvato.Core.Common.Helpers.Strings
{
	/// <summary>
	/// Byte strings in their three forms: hex (two digits a byte, HEXSTRING_WILDCARD for any
	/// byte), text (one character a byte, control characters escaped as CHAR_CONTROL) and symbols
	/// (control characters as "&lt;CR&gt;"). Bytes are 8-bit: a character stands for the byte of
	/// its code.
	/// </summary>
	public static class StringHelpers
	{
		/// <summary>
		/// Stands for a control character in the escaped text form.
		/// </summary>
		public const char CHAR_CONTROL = '\u25A1';

		/// <summary>
		/// Abbreviation and name of the ASCII control characters 0x00-0x1F; 0x7F is DEL.
		/// </summary>
		private static readonly string[,] ControlCharacters = new string[,]
		{
			{ "NUL", "Null" }, { "SOH", "Start of Heading" }, { "STX", "Start of Text" }, { "ETX", "End of Text" },
			{ "EOT", "End of Transmission" }, { "ENQ", "Enquiry" }, { "ACK", "Acknowledge" }, { "BEL", "Bell" },
			{ "BS", "Backspace" }, { "HT", "Horizontal Tab" }, { "LF", "Line Feed" }, { "VT", "Vertical Tab" },
			{ "FF", "Form Feed" }, { "CR", "Carriage Return" }, { "SO", "Shift Out" }, { "SI", "Shift In" },
			{ "DLE", "Data Link Escape" }, { "DC1", "Device Control 1 (XON)" }, { "DC2", "Device Control 2" }, { "DC3", "Device Control 3 (XOFF)" },
			{ "DC4", "Device Control 4" }, { "NAK", "Negative Acknowledge" }, { "SYN", "Synchronous Idle" }, { "ETB", "End of Transmission Block" },
			{ "CAN", "Cancel" }, { "EM", "End of Medium" }, { "SUB", "Substitute" }, { "ESC", "Escape" },
			{ "FS", "File Separator" }, { "GS", "Group Separator" }, { "RS", "Record Separator" }, { "US", "Unit Separator" }
		};

		private const char DEL = '\u007F';

		#region Control characters

		public static bool IsControlCharacter(char character)
		{
			return character < ' ' || character == DEL;
		}

		/// <summary>
		/// "CR" for '\r'; the character itself for a character that is no control character.
		/// </summary>
		public static string ControlAbbrevation(char character)
		{
			if (character == DEL)
			{
				return "DEL";
			}
			return character < ' ' ? ControlCharacters[character, 0] : character.ToString();
		}

		/// <summary>
		/// "Carriage Return" for '\r'; empty for a character that is no control character.
		/// </summary>
		public static string ControlName(char character)
		{
			if (character == DEL)
			{
				return "Delete";
			}
			return character < ' ' ? ControlCharacters[character, 1] : string.Empty;
		}

		/// <summary>
		/// The text form of one byte: the character, CHAR_CONTROL for a control character.
		/// </summary>
		public static string CharToASCII(this char character)
		{
			return IsControlCharacter(character) ? CHAR_CONTROL.ToString() : character.ToString();
		}

		/// <summary>
		/// The symbol of one byte: the character, or the control abbreviation ("CR", with format
		/// "&lt;CR&gt;").
		/// </summary>
		public static string CharToSymbol(this char character, bool format)
		{
			if (!IsControlCharacter(character))
			{
				return character.ToString();
			}
			return format ? string.Format(StringConstants.STRING_CONTROLCHARACTAR_FORMAT, ControlAbbrevation(character)) : ControlAbbrevation(character);
		}

		#endregion

		#region Hex

		/// <summary>
		/// The byte of two hex digits as character; CHAR_WILDCARD for the wildcard.
		/// </summary>
		public static char HexCharacterToChar(this string hex)
		{
			if (string.Equals(hex, StringConstants.HEXSTRING_WILDCARD, StringComparison.Ordinal))
			{
				return StringConstants.CHAR_WILDCARD;
			}
			return (char)byte.Parse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The hex string cut into bytes of two digits; an odd last digit is dropped.
		/// </summary>
		public static List<string> HexStringToHexList(this string hex)
		{
			List<string> result = new List<string>();
			for (int a = 0; a + 1 < (hex ?? string.Empty).Length; a += 2)
			{
				result.Add(hex.Substring(a, 2));
			}
			return result;
		}

		/// <summary>
		/// Keeps the hex digits (in upper case) and wildcard characters of a typed text.
		/// </summary>
		public static string RegexHexString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return new string(value.ToUpperInvariant().Where(c => Uri.IsHexDigit(c) || c == StringConstants.HEXSTRING_WILDCARD[0]).ToArray());
		}

		/// <summary>
		/// The hex string as the device stores it: whole bytes only, so an odd last digit or a
		/// wildcard split over two bytes is dropped; upper case.
		/// </summary>
		public static string CorrectHexString(this string value)
		{
			return string.Concat(RegexHexString(value).HexStringToHexList().Where(hex => hex == StringConstants.HEXSTRING_WILDCARD || (Uri.IsHexDigit(hex[0]) && Uri.IsHexDigit(hex[1]))));
		}

		/// <summary>
		/// The characters of the bytes, control characters included (not escaped).
		/// </summary>
		public static string HexStringToASCII(string hex)
		{
			return new string(CorrectHexString(hex).HexStringToHexList().Select(HexCharacterToChar).ToArray());
		}

		/// <summary>
		/// Two hex digits for each character; characters above 0xFF are left out.
		/// </summary>
		public static string ASCIIToHexString(string value)
		{
			StringBuilder result = new StringBuilder();
			foreach (char character in value ?? string.Empty)
			{
				if (character == StringConstants.CHAR_WILDCARD)
				{
					result.Append(StringConstants.HEXSTRING_WILDCARD);
				}
				else if (character <= 0xFF)
				{
					result.Append(((int)character).ToString("X2", CultureInfo.InvariantCulture));
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// The symbol form of the bytes, control characters as "&lt;CR&gt;".
		/// </summary>
		public static string HexStringToSymbolString(string hex)
		{
			return string.Concat(HexStringToASCII(hex).Select(character => character.CharToSymbol(true)));
		}

		#endregion

		#region Text

		/// <summary>
		/// Keeps the characters that are bytes (up to 0xFF), wildcards and escaped control
		/// characters of a typed text.
		/// </summary>
		public static string RegexASCII(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return new string(value.Where(c => c <= 0xFF || c == StringConstants.CHAR_WILDCARD || c == CHAR_CONTROL).ToArray());
		}

		/// <summary>
		/// Replaces every control character by CHAR_CONTROL, for showing the text in an edit field.
		/// </summary>
		public static string EscapeString(string value)
		{
			return string.Concat((value ?? string.Empty).Select(CharToASCII));
		}

		/// <summary>
		/// The bytes of an edited escaped text. Each CHAR_CONTROL gets back the control character
		/// it stood for in the text before the edit (escaped ascii of the bytes hex): those in the
		/// unchanged start are taken from the front, those in the unchanged end from the back. A
		/// CHAR_CONTROL that was not there before is dropped.
		/// </summary>
		public static string UnEscapeString(string value, string ascii, string hex)
		{
			value = value ?? string.Empty;
			ascii = ascii ?? string.Empty;
			List<char> controls = HexStringToASCII(hex).Where(IsControlCharacter).ToList();
			int prefix = 0;
			while (prefix < value.Length && prefix < ascii.Length && value[prefix] == ascii[prefix])
			{
				prefix++;
			}
			int suffix = 0;
			while (suffix < value.Length - prefix && suffix < ascii.Length - prefix && value[value.Length - 1 - suffix] == ascii[ascii.Length - 1 - suffix])
			{
				suffix++;
			}
			StringBuilder result = new StringBuilder();
			int front = 0;
			int back = value.Skip(value.Length - suffix).Count(c => c == CHAR_CONTROL);
			for (int index = 0; index < value.Length; index++)
			{
				char character = value[index];
				if (character != CHAR_CONTROL)
				{
					result.Append(character);
				}
				else if (index < prefix && front < controls.Count)
				{
					result.Append(controls[front++]);
				}
				else if (index >= value.Length - suffix && controls.Count - back >= 0)
				{
					result.Append(controls[controls.Count - back]);
					back--;
				}
			}
			return result.ToString();
		}

		#endregion
	}
}
