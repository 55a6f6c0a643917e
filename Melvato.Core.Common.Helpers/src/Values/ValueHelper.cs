using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Melvato.Core.Common.Helpers.Values
{
	/// <summary>
	/// Conversions between the text forms of the device protocol, the files and the screens and
	/// the values behind them. Text is read and written culture-invariant ('.' as the decimal
	/// separator; ',' is accepted when reading). Device forms: date "yyyy-MM-dd", time "HH:mm:ss",
	/// date and time "yyyy-MM-dd HH:mm:ss", hex "0x" + upper-case digits, versions as decimal words
	/// (e.g. 35000 = "3.50.00").
	/// </summary>
	public static class ValueHelper
	{
		#region Constants

		/// <summary>
		/// Relative tolerance of DoubleEqual (at least absolute for values below 1).
		/// </summary>
		private const double DOUBLE_EPSILON = 1e-10;

		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		#endregion

		#region Double

		/// <summary>
		/// True when both values are equal within a tolerance of 1e-10 relative to their size; two
		/// NaN count as equal.
		/// </summary>
		public static bool DoubleEqual(this double value1, double value2)
		{
			if (double.IsNaN(value1) || double.IsNaN(value2))
			{
				return double.IsNaN(value1) && double.IsNaN(value2);
			}
			if (value1 == value2)
			{
				return true;
			}
			double scale = Math.Max(1.0, Math.Max(Math.Abs(value1), Math.Abs(value2)));
			return Math.Abs(value1 - value2) <= DOUBLE_EPSILON * scale;
		}

		/// <summary>
		/// Rounds away the binary noise of a calculated value (e.g. 0.30000000000000004 gives 0.3).
		/// </summary>
		public static double FloatRoundCheck(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return value;
			}
			return Math.Round(value, ValueConstants.DEF_FLOAT_MAXDECIMALPLACES, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Reads a decimal number with '.' or ',' as separator; def for an empty or unreadable text.
		/// </summary>
		public static double DecimalStringToFloat(this string value, double def)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return def;
			}
			if (double.TryParse(value.Trim().Replace(',', '.'), NumberStyles.Float, Invariant, out double result))
			{
				return result;
			}
			return def;
		}

		public static double DecimalStringToFloat(this string value)
		{
			return DecimalStringToFloat(value, 0);
		}

		/// <summary>
		/// Number of digits after the decimal separator ('.' or ','); 0 without one.
		/// </summary>
		public static int DecimalPlacesFromDecimalString(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return 0;
			}
			string text = value.Trim().Replace(',', '.');
			int exponent = text.IndexOfAny(new char[] { 'e', 'E' });
			if (exponent >= 0)
			{
				text = text.Substring(0, exponent);
			}
			int separator = text.IndexOf('.');
			if (separator < 0)
			{
				return 0;
			}
			return text.Length - separator - 1;
		}

		/// <summary>
		/// Fixed number of decimal places; trim drops trailing zeros and a trailing separator
		/// (2.50 gives "2.5", 2.00 gives "2"). NaN gives an empty text.
		/// </summary>
		public static string FloatToString(double value, int decimalplaces, bool trim)
		{
			if (double.IsNaN(value))
			{
				return string.Empty;
			}
			if (decimalplaces < 0)
			{
				decimalplaces = 0;
			}
			string text = value.ToString("F" + decimalplaces.ToString(Invariant), Invariant);
			if (trim && text.Contains("."))
			{
				text = text.TrimEnd('0').TrimEnd('.');
			}
			if (text == "-0")
			{
				text = "0";
			}
			return text;
		}

		/// <summary>
		/// Shortest form with up to DEF_FLOAT_MAXDECIMALPLACES decimal places.
		/// </summary>
		public static string FloatToString(this double value)
		{
			return FloatToString(value, ValueConstants.DEF_FLOAT_MAXDECIMALPLACES, true);
		}

		/// <summary>
		/// .NET number format for the given decimal places: "0.000", or "0.###" with trim.
		/// </summary>
		public static string FloatFormat(int decimalplaces, bool trim)
		{
			if (decimalplaces <= 0)
			{
				return "0";
			}
			return "0." + new string(trim ? '#' : '0', decimalplaces);
		}

		/// <summary>
		/// A number, or its text; NaN for null or anything that is no number.
		/// </summary>
		public static double ObjectToFloat(object value)
		{
			switch (value)
			{
				case null:
					return double.NaN;
				case string text:
					return DecimalStringToFloat(text, double.NaN);
				case IConvertible convertible:
					try
					{
						return convertible.ToDouble(Invariant);
					}
					catch
					{
						return double.NaN;
					}
				default:
					return double.NaN;
			}
		}

		#endregion

		#region Integer

		/// <summary>
		/// Whole decimal number; def for an empty or unreadable text.
		/// </summary>
		public static int StringToInt(this string value, int def)
		{
			if (!string.IsNullOrWhiteSpace(value) && int.TryParse(value.Trim(), NumberStyles.Integer, Invariant, out int result))
			{
				return result;
			}
			return def;
		}

		public static int StringToInt(this string value)
		{
			return StringToInt(value, 0);
		}

		public static uint StringToUInt(string value, uint def)
		{
			if (!string.IsNullOrWhiteSpace(value) && uint.TryParse(value.Trim(), NumberStyles.Integer, Invariant, out uint result))
			{
				return result;
			}
			return def;
		}

		public static uint StringToUInt(string value)
		{
			return StringToUInt(value, 0);
		}

		public static ushort StringToWord(string value, ushort def)
		{
			if (!string.IsNullOrWhiteSpace(value) && ushort.TryParse(value.Trim(), NumberStyles.Integer, Invariant, out ushort result))
			{
				return result;
			}
			return def;
		}

		public static ushort StringToWord(string value)
		{
			return StringToWord(value, 0);
		}

		public static byte StrToByte(this string value, byte def)
		{
			if (!string.IsNullOrWhiteSpace(value) && byte.TryParse(value.Trim(), NumberStyles.Integer, Invariant, out byte result))
			{
				return result;
			}
			return def;
		}

		public static byte StrToByte(this string value)
		{
			return StrToByte(value, 0);
		}

		/// <summary>
		/// The number as text; def when the value is outside DEF_INT_MIN..DEF_INT_MAX (the marks of
		/// an unset value such as int.MaxValue).
		/// </summary>
		public static string IntToString(this int value, string def)
		{
			if (value < ValueConstants.DEF_INT_MIN || value > ValueConstants.DEF_INT_MAX)
			{
				return def;
			}
			return value.ToString(Invariant);
		}

		public static string IntToString(this int value)
		{
			return value.ToString(Invariant);
		}

		/// <summary>
		/// The number as text; def for the unset byte DEF_BYTE (0xFF).
		/// </summary>
		public static string ByteToString(this byte value, string def)
		{
			if (value == ValueConstants.DEF_BYTE)
			{
				return def;
			}
			return value.ToString(Invariant);
		}

		public static string ByteToString(byte value)
		{
			return value.ToString(Invariant);
		}

		public static int ObjectToInt(object value, int def)
		{
			switch (value)
			{
				case null:
					return def;
				case string text:
					return StringToInt(text, def);
				case IConvertible convertible:
					try
					{
						return convertible.ToInt32(Invariant);
					}
					catch
					{
						return def;
					}
				default:
					return def;
			}
		}

		public static int ObjectToInt(object value)
		{
			return ObjectToInt(value, 0);
		}

		public static byte ObjectToByte(object value, byte def)
		{
			switch (value)
			{
				case null:
					return def;
				case string text:
					return StrToByte(text, def);
				case IConvertible convertible:
					try
					{
						return convertible.ToByte(Invariant);
					}
					catch
					{
						return def;
					}
				default:
					return def;
			}
		}

		/// <summary>
		/// A one-character text as its ANSI (Latin-1) code, e.g. "A" gives 0x41; def otherwise.
		/// </summary>
		public static byte AnsiToByte(string value, byte def)
		{
			if (string.IsNullOrEmpty(value) || value.Length != 1 || value[0] > 0xFF)
			{
				return def;
			}
			return (byte)value[0];
		}

		#endregion

		#region Hex

		/// <summary>
		/// Removes blanks and an optional "0x"/"0X" prefix.
		/// </summary>
		private static string HexDigits(string value)
		{
			if (value == null)
			{
				return null;
			}
			string text = value.Trim();
			if (text.StartsWith(ValueConstants.PREFIX_HEX, StringComparison.OrdinalIgnoreCase))
			{
				text = text.Substring(ValueConstants.PREFIX_HEX.Length);
			}
			return text;
		}

		public static byte HexStrToByte(string value, byte def)
		{
			string text = HexDigits(value);
			if (!string.IsNullOrEmpty(text) && byte.TryParse(text, NumberStyles.AllowHexSpecifier, Invariant, out byte result))
			{
				return result;
			}
			return def;
		}

		public static byte HexStrToByte(string value)
		{
			return HexStrToByte(value, ValueConstants.DEF_BYTE);
		}

		public static ushort HexStrToWord(string value, ushort def)
		{
			string text = HexDigits(value);
			if (!string.IsNullOrEmpty(text) && ushort.TryParse(text, NumberStyles.AllowHexSpecifier, Invariant, out ushort result))
			{
				return result;
			}
			return def;
		}

		public static ushort HexStrToWord(string value)
		{
			return HexStrToWord(value, ValueConstants.DEF_WORD);
		}

		public static uint HexStrToUInt(string value, uint def)
		{
			string text = HexDigits(value);
			if (!string.IsNullOrEmpty(text) && uint.TryParse(text, NumberStyles.AllowHexSpecifier, Invariant, out uint result))
			{
				return result;
			}
			return def;
		}

		public static uint HexStrToUInt(string value)
		{
			return HexStrToUInt(value, ValueConstants.DEF_LONGWORD);
		}

		/// <summary>
		/// Two upper-case hex digits, with "0x" in front when prefix is set: 0x0A.
		/// </summary>
		public static string ByteToHexStr(byte value, bool prefix)
		{
			return (prefix ? ValueConstants.PREFIX_HEX : "") + value.ToString("X2", Invariant);
		}

		public static string ByteToHexStr(byte value)
		{
			return ByteToHexStr(value, true);
		}

		/// <summary>
		/// Four upper-case hex digits, with "0x" in front when prefix is set: 0x00FF.
		/// </summary>
		public static string WordToHexStr(ushort value, bool prefix)
		{
			return (prefix ? ValueConstants.PREFIX_HEX : "") + value.ToString("X4", Invariant);
		}

		public static string WordToHexStr(ushort value)
		{
			return WordToHexStr(value, true);
		}

		/// <summary>
		/// Eight upper-case hex digits, with "0x" in front when prefix is set: 0x0000ABCD.
		/// </summary>
		public static string UIntToHexStr(uint value, bool prefix)
		{
			return (prefix ? ValueConstants.PREFIX_HEX : "") + value.ToString("X8", Invariant);
		}

		public static string UIntToHexStr(uint value)
		{
			return UIntToHexStr(value, false);
		}

		#endregion

		#region Bool arrays

		/// <summary>
		/// Bit i of the value is element i: 32 elements.
		/// </summary>
		public static bool[] UIntToBoolArray(uint value)
		{
			bool[] array = new bool[32];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (value & (1u << i)) != 0;
			}
			return array;
		}

		/// <summary>
		/// Element i sets bit i; elements past 32 are ignored.
		/// </summary>
		public static uint BoolArrayToUInt(bool[] array)
		{
			uint value = 0;
			if (array != null)
			{
				for (int i = 0; i < array.Length && i < 32; i++)
				{
					if (array[i])
					{
						value |= 1u << i;
					}
				}
			}
			return value;
		}

		public static BoolIndexArray UIntToBoolIndexArray(this uint value, Action<bool, bool> callback)
		{
			return new BoolIndexArray(new List<bool>(UIntToBoolArray(value)), callback);
		}

		public static uint BoolIndexArrayToUInt(BoolIndexArray array)
		{
			uint value = 0;
			if (array != null)
			{
				for (int i = 0; i < array.Count && i < 32; i++)
				{
					if (array[i])
					{
						value |= 1u << i;
					}
				}
			}
			return value;
		}

		#endregion

		#region Enum and Guid

		/// <summary>
		/// Reads an enum from its name or its number (case-insensitive); default(T) otherwise.
		/// </summary>
		public static T StringToEnum<T>(string value)
		{
			if (!string.IsNullOrWhiteSpace(value) && typeof(T).IsEnum)
			{
				try
				{
					return (T)Enum.Parse(typeof(T), value.Trim(), true);
				}
				catch
				{
				}
			}
			return default(T);
		}

		/// <summary>
		/// The enum's number; def when the value is no enum member of T.
		/// </summary>
		public static int EnumToInt<T>(T value, int def)
		{
			if (value == null || !typeof(T).IsEnum || !Enum.IsDefined(typeof(T), value))
			{
				return def;
			}
			return Convert.ToInt32(value, Invariant);
		}

		/// <summary>
		/// A Guid given as text, or one derived (MD5) from any other text, so the same text always
		/// gives the same Guid.
		/// </summary>
		public static Guid StringToGuid(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return Guid.Empty;
			}
			if (Guid.TryParse(value, out Guid guid))
			{
				return guid;
			}
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
			}
		}

		#endregion

		#region Version

		/// <summary>
		/// "3.50.00" or "35000" gives the word 35000 (major × 10000 + minor × 100 + patch);
		/// ushort.MaxValue for an unreadable text.
		/// </summary>
		public static ushort VersionStringToWord(this string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return ushort.MaxValue;
			}
			string[] parts = value.Trim().Split('.');
			if (parts.Length > 3)
			{
				return ushort.MaxValue;
			}
			int result = 0;
			int[] weights = parts.Length == 1 ? new int[] { 1 } : parts.Length == 2 ? new int[] { 10000, 100 } : new int[] { 10000, 100, 1 };
			for (int i = 0; i < parts.Length; i++)
			{
				if (!int.TryParse(parts[i], NumberStyles.None, Invariant, out int part))
				{
					return ushort.MaxValue;
				}
				if (i > 0 && part > 99)
				{
					return ushort.MaxValue;
				}
				result += part * weights[i];
			}
			if (result > ushort.MaxValue)
			{
				return ushort.MaxValue;
			}
			return (ushort)result;
		}

		/// <summary>
		/// 35000 gives "3.50.00"; the unset word 0xFFFF gives an empty text.
		/// </summary>
		public static string VersionWordToString(this ushort value)
		{
			if (value == ValueConstants.DEF_WORD)
			{
				return string.Empty;
			}
			return string.Format(Invariant, "{0}.{1:00}.{2:00}", value / 10000, (value / 100) % 100, value % 100);
		}

		/// <summary>
		/// A byte version (e.g. the device type) as two hex digits, as HexStrToByte reads it back;
		/// the unset byte 0xFF gives an empty text.
		/// </summary>
		public static string VersionByteToString(byte value)
		{
			if (value == ValueConstants.DEF_BYTE)
			{
				return string.Empty;
			}
			return value.ToString("X2", Invariant);
		}

		/// <summary>
		/// Normalises a dotted version ("2.2.0", " 02.2.0 ") to its numbers joined by '.'; an
		/// unreadable text is returned trimmed.
		/// </summary>
		public static string VersionStringToString(this string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return string.Empty;
			}
			if (Version.TryParse(value.Trim(), out Version version))
			{
				return version.ToString();
			}
			return value.Trim();
		}

		#endregion

		#region Date and time

		/// <summary>
		/// Device date "yyyy-MM-dd".
		/// </summary>
		public static string DateTimeToMelvatoDate(DateTime value)
		{
			return value.ToString(ValueConstants.DATE_STRINGFORMAT, Invariant);
		}

		/// <summary>
		/// Device time "HH:mm:ss".
		/// </summary>
		public static string DateTimeToMelvatoTime(DateTime value)
		{
			return value.ToString(ValueConstants.TIME_STRINGFORMAT, Invariant);
		}

		/// <summary>
		/// "yyyy-MM-dd HH:mm:ss".
		/// </summary>
		public static string DateTimeToMelvatoDateTime(DateTime value)
		{
			return value.ToString(ValueConstants.DATETIME_STRINGFORMAT, Invariant);
		}

		/// <summary>
		/// "yyyy-MM-dd HH:mm".
		/// </summary>
		public static string DateTimeToMelvatoDateTimeMinutes(DateTime value)
		{
			return value.ToString(ValueConstants.DATETIME_STRINGFORMAT_MINUTE, Invariant);
		}

		/// <summary>
		/// Reads a device date "yyyy-MM-dd" (also with '/' or '.'); def when unreadable.
		/// </summary>
		public static DateTime MelvatoDateToDateTime(string value, DateTime def)
		{
			if (!string.IsNullOrWhiteSpace(value) &&
				DateTime.TryParseExact(value.Trim(), new string[] { ValueConstants.DATE_STRINGFORMAT, "yyyy/MM/dd", "yyyy.MM.dd", "yyyy-M-d" }, Invariant, DateTimeStyles.None, out DateTime result))
			{
				return result;
			}
			return def;
		}

		public static DateTime MelvatoDateToDateTime(string value)
		{
			return MelvatoDateToDateTime(value, ValueConstants.DATETIME_INVALID);
		}

		/// <summary>
		/// Reads "yyyy-MM-dd HH:mm:ss" (or without seconds); def when unreadable.
		/// </summary>
		public static DateTime MelvatoDateTimeToDateTime(string value, DateTime def)
		{
			if (!string.IsNullOrWhiteSpace(value) &&
				DateTime.TryParseExact(value.Trim(), new string[] { ValueConstants.DATETIME_STRINGFORMAT, ValueConstants.DATETIME_STRINGFORMAT_MINUTE, "yyyy/MM/dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss", "yyyy-M-d H:m:s" }, Invariant, DateTimeStyles.None, out DateTime result))
			{
				return result;
			}
			return def;
		}

		public static DateTime MelvatoDateTimeToDateTime(string value)
		{
			return MelvatoDateTimeToDateTime(value, ValueConstants.DATETIME_INVALID);
		}

		/// <summary>
		/// Device time or duration "HH:mm:ss" (also "HH:mm"; hours may pass 23 for durations);
		/// def when unreadable.
		/// </summary>
		public static TimeSpan MelvatoTimeToTimeSpan(this string value, TimeSpan def)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return def;
			}
			string[] parts = value.Trim().Split(':');
			if (parts.Length < 2 || parts.Length > 3)
			{
				return def;
			}
			int[] numbers = new int[3];
			for (int i = 0; i < parts.Length; i++)
			{
				if (!int.TryParse(parts[i], NumberStyles.None, Invariant, out numbers[i]))
				{
					return def;
				}
			}
			if (numbers[1] > 59 || numbers[2] > 59)
			{
				return def;
			}
			return new TimeSpan(numbers[0], numbers[1], numbers[2]);
		}

		public static TimeSpan MelvatoTimeToTimeSpan(this string value)
		{
			return MelvatoTimeToTimeSpan(value, ValueConstants.DEFAULT_TIMESPAN);
		}

		/// <summary>
		/// "HH:mm:ss" with the whole hours of the span (26 h gives "26:00:00"); milliseconds are
		/// dropped.
		/// </summary>
		public static string TimeSpanToMelvatoTime(TimeSpan value)
		{
			string sign = value < TimeSpan.Zero ? "-" : "";
			TimeSpan span = value.Duration();
			return string.Format(Invariant, "{0}{1:00}:{2:00}:{3:00}", sign, (long)span.TotalHours, span.Minutes, span.Seconds);
		}

		/// <summary>
		/// ISO 8601 "yyyy-MM-ddTHH:mm:ss" as used in the XML files.
		/// </summary>
		public static string DateTimeToISO8601(this DateTime value)
		{
			return value.ToString("yyyy-MM-ddTHH:mm:ss", Invariant);
		}

		/// <summary>
		/// Reads ISO 8601 (with or without zone); DATETIME_INVALID when unreadable.
		/// </summary>
		public static DateTime ISO8601ToDateTime(string value)
		{
			if (!string.IsNullOrWhiteSpace(value) &&
				DateTime.TryParse(value.Trim(), Invariant, DateTimeStyles.RoundtripKind, out DateTime result))
			{
				return result;
			}
			return ValueConstants.DATETIME_INVALID;
		}

		/// <summary>
		/// ISO 8601 basic form for file names, without colons: 20240131T0930.
		/// </summary>
		public static string DateTimeToFileISO8601(DateTime value)
		{
			return value.ToString(ValueConstants.DATETIME_FILE_STRINGFORMAT, Invariant);
		}

		/// <summary>
		/// value1 − value2 in seconds.
		/// </summary>
		public static double DateTimeDifferenceSeconds(DateTime value1, DateTime value2)
		{
			return (value1 - value2).TotalSeconds;
		}

		public static DateTime TruncateMilliseconds(DateTime value)
		{
			return value.AddTicks(-(value.Ticks % TimeSpan.TicksPerSecond));
		}

		/// <summary>
		/// Whole seconds of the span, rounded.
		/// </summary>
		public static int TimeSpanToSeconds(TimeSpan value)
		{
			return (int)Math.Round(value.TotalSeconds, MidpointRounding.AwayFromZero);
		}

		public static TimeSpan SecondsToTimeSpan(int seconds)
		{
			return TimeSpan.FromSeconds(seconds);
		}

		public static TimeSpan TimeSpanRoundToSeconds(TimeSpan value)
		{
			return TimeSpan.FromSeconds(Math.Round(value.TotalSeconds, MidpointRounding.AwayFromZero));
		}

		/// <summary>
		/// DOS date word: bits 15-9 year since 1980, 8-5 month, 4-0 day. An invalid word gives
		/// DateTime.MinValue.
		/// </summary>
		public static DateTime DosDateToDate(ushort dosdate)
		{
			try
			{
				return new DateTime(1980 + (dosdate >> 9), (dosdate >> 5) & 0x0F, dosdate & 0x1F);
			}
			catch (ArgumentOutOfRangeException)
			{
				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// DOS time word: bits 15-11 hours, 10-5 minutes, 4-0 seconds / 2, as the time of
		/// DateTime.MinValue's day. An invalid word gives DateTime.MinValue.
		/// </summary>
		public static DateTime DosDateToTime(ushort dostime)
		{
			int hours = dostime >> 11;
			int minutes = (dostime >> 5) & 0x3F;
			int seconds = (dostime & 0x1F) * 2;
			if (hours > 23 || minutes > 59 || seconds > 59)
			{
				return DateTime.MinValue;
			}
			return DateTime.MinValue.Add(new TimeSpan(hours, minutes, seconds));
		}

		/// <summary>
		/// DOS date in the high word and DOS time in the low word; dates before 1980 give 1980-01-01.
		/// </summary>
		public static uint DateTimeToDosDateTime(DateTime value)
		{
			if (value.Year < 1980)
			{
				value = new DateTime(1980, 1, 1);
			}
			uint date = (uint)(((value.Year - 1980) << 9) | (value.Month << 5) | value.Day);
			uint time = (uint)((value.Hour << 11) | (value.Minute << 5) | (value.Second / 2));
			return (date << 16) | time;
		}

		#endregion
	}
}
