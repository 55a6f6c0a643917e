/*
 * Shared default values, limits and format strings for numbers, texts, dates and times; the
 * DEF_BYTE, DEF_WORD and DEF_LONGWORD defaults have every bit set.
 */
using System;

namespace Melvato.Core.Common.Helpers.Values
{
	public class ValueConstants
	{
		public const Byte DEF_BYTE = 0xFF;
		public const UInt16 DEF_WORD = 0xFFFF;
		public const UInt32 DEF_LONGWORD = 0xFFFFFFFF;
		public const String DEF_VALUE = "";
		public const Int32 DEF_INT_MIN = -99999999;
		public const Int32 DEF_INT_MAX = 99999999;
		public const Int32 DEF_FLOAT_MIN = -99999999;
		public const Int32 DEF_FLOAT_MAX = 99999999;
		public const Int32 DEF_FLOAT_MAXLENGTH = 9;
		public const Int32 DEF_FLOAT_MAXDECIMALPLACES = 10;
		public const Int32 DEF_TEXT_MAXLENGTH = 32;
		public const String DEF_TIME_MIN = "00:00:00";
		public const String DEF_TIME_MAX = "23:59:59";
		public const String DEF_DATE_MIN = "2000-01-01";
		public const String DEF_DATE_MAX = "2099-01-01";

		/// <summary>
		/// DEFAULT_DATETIME matches DEF_DATE_MIN, while DATETIME_INVALID uses DateTime.MinValue.
		/// </summary>
		public static DateTime   DEFAULT_DATETIME  = new DateTime(2000, 1, 1);
		public static DateTime   DATETIME_INVALID    = DateTime.MinValue;
		public static TimeSpan   DEFAULT_TIMESPAN = new TimeSpan(0, 0, 0);
		/// <summary>
		/// DATETIME_MAXLENGTH matches this pattern's output length: 10 date characters, one space
		/// and 8 time characters give 19; the minute variant drops ":ss" for 16.
		/// </summary>
		public const String DATETIME_STRINGFORMAT = "yyyy-MM-dd HH:mm:ss";
		public const Int32  DATETIME_MAXLENGTH = 19;
		public const String DATETIME_STRINGFORMAT_MINUTE = "yyyy-MM-dd HH:mm";
		public const Int32  DATETIME_MAXLENGTH_MINUTE = 16;
		public const String DATETIME_FILE_STRINGFORMAT = "yyyyMMddTHHmm";
		public const String DATETIME_FILE_STRINGFORMAT_MINUTE = "yyyyMMdd_HHmm";
		public const String DATE_STRINGFORMAT = "yyyy-MM-dd";
		public const String TIME_STRINGFORMAT = "HH:mm:ss";
		public const String TIME_STRINGFORMAT_MINUTE = "HH:mm";
		/// <summary>
		/// Fraction of a day in one second, 1/86400; for example 3600 seconds times this gives
		/// about 0.0417 days.
		/// </summary>
		public const Double DATETIME_SECOND_MULT = 1.0/(24*60*60);
		public const Int32  TIMESPAN_SIZE = 7;
		public const String PREFIX_HEX = "0x";
	}
}
