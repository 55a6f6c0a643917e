/*
 * Tests the static value conversions. They cover hex text for bytes, words and unsigned ints,
 * tolerant decimal parsing and culture-invariant float text, and tolerance-based double
 * comparison. They also cover device date, time and version text, DOS packed date-time, bit arrays
 * and enums. Most parsers take a default that is returned when the text cannot be read, and
 * several formatters turn a marker value into a given fallback text.
 */
using System;
using Melvato.Core.Common.Helpers.Values;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class ValueHelperTests
	{
		[Theory]
		[InlineData("0x00FF", 0x00FF)]
		[InlineData("ABCD", 0xABCD)]
		[InlineData("0xffff", 0xFFFF)]
		public void HexWordRoundTrip(string text, int expected)
		{
			// With or without the 0x prefix and in either case the text reads as the same word,
			// and formatting then parsing gives it back unchanged.
			ushort word = ValueHelper.HexStrToWord(text, 0);
			Assert.Equal(expected, word);
			Assert.Equal(word, ValueHelper.HexStrToWord(ValueHelper.WordToHexStr(word)));
		}

		[Fact]
		public void HexFormsAndDefaults()
		{
			// The prefix is on by default; passing false gives the bare two digits.
			Assert.Equal("0x0A", ValueHelper.ByteToHexStr(10));
			Assert.Equal("0A", ValueHelper.ByteToHexStr(10, false));
			// Padded to eight digits for a uint.
			Assert.Equal("0000ABCD", ValueHelper.UIntToHexStr(0xABCD, false));
			Assert.Equal(0xDEADBEEFu, ValueHelper.HexStrToUInt(ValueHelper.UIntToHexStr(0xDEADBEEF)));
			Assert.Equal(0x7F, ValueHelper.HexStrToByte("7f", 0));
			// With no default given, unreadable text yields 0xFF.
			Assert.Equal(0xFF, ValueHelper.HexStrToByte("xyz"));
			// A bare prefix with no digits counts as unreadable and gives the default.
			Assert.Equal(0x1234, ValueHelper.HexStrToWord("0x", 0x1234));
		}

		/// <summary>
		/// Surrounding spaces are trimmed; 300 does not fit a byte and empty text is unreadable, so
		/// both give the default 99.
		/// </summary>
		[Theory]
		[InlineData("12", 12)]
		[InlineData(" 7 ", 7)]
		[InlineData("300", 99)]
		[InlineData("", 99)]
		public void StrToByteUsesDefaultWhenUnreadable(string text, int expected)
		{
			Assert.Equal(expected, ValueHelper.StrToByte(text, 99));
		}

		[Fact]
		public void IntAndByteTextKeepUnsetMarks()
		{
			// Extension and static call forms are the same method; unreadable text returns the
			// given default.
			Assert.Equal(-5, "-5".StringToInt(0));
			Assert.Equal(4646, ValueHelper.StringToInt("x", 4646));
			// 0xFF is treated as unset and becomes the fallback text, int.MaxValue does the same
			// for IntToString, and "-1" cannot become a uint, so the default comes back.
			Assert.Equal("", ValueHelper.ByteToString(0xFF, ""));
			Assert.Equal("7", ValueHelper.ByteToString(7, ""));
			Assert.Equal("21", ValueHelper.IntToString(int.MaxValue, "21"));
			Assert.Equal(uint.MaxValue, ValueHelper.StringToUInt("-1", uint.MaxValue));
		}

		/// <summary>
		/// Both '.' and ',' are accepted as the decimal separator, and exponent notation is read
		/// too.
		/// </summary>
		[Theory]
		[InlineData("1.5", 1.5)]
		[InlineData("1,5", 1.5)]
		[InlineData("-0.25", -0.25)]
		[InlineData("1e3", 1000)]
		public void DecimalStringsInBothCultures(string text, double expected)
		{
			Assert.Equal(expected, ValueHelper.DecimalStringToFloat(text, double.NaN), 10);
		}

		[Fact]
		public void FloatTextIsCultureInvariant()
		{
			var culture = System.Globalization.CultureInfo.CurrentCulture;
			try
			{
				// German culture uses ',' as the decimal separator; the output must still use '.',
				// which shows formatting ignores the current culture.
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				// The second argument is the number of decimals; true trims trailing zeros and a
				// bare point, so 2.50 becomes 2.5 and 3.00 becomes 3.
				Assert.Equal("2.50", ValueHelper.FloatToString(2.5, 2, false));
				Assert.Equal("2.5", ValueHelper.FloatToString(2.5, 2, true));
				Assert.Equal("3", ValueHelper.FloatToString(3.0, 2, true));
				Assert.Equal(2.5, ValueHelper.DecimalStringToFloat("2,5"));
				Assert.True(double.IsNaN(ValueHelper.DecimalStringToFloat("abc", double.NaN)));
				// Counts the digits after the separator: "1,234" has three.
				Assert.Equal(3, ValueHelper.DecimalPlacesFromDecimalString("1,234"));
			}
			finally
			{
				// Restores the culture so later code on this thread sees the old one.
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}

		[Fact]
		public void DoubleEqualToleratesRoundingOnly()
		{
			// 0.1 + 0.2 differs from 0.3 only in the last bits; the tolerance grows with
			// magnitude, since 1e12 + 0.001 counts as equal while 1.0 and 1.0001 do not. Unlike
			// ==, NaN equals NaN here.
			Assert.True(ValueHelper.DoubleEqual(0.1 + 0.2, 0.3));
			Assert.True((1e12 + 1e-3).DoubleEqual(1e12));
			Assert.False(ValueHelper.DoubleEqual(1.0, 1.0001));
			Assert.True(ValueHelper.DoubleEqual(double.NaN, double.NaN));
			Assert.False(ValueHelper.DoubleEqual(double.NaN, 0));
		}

		[Fact]
		public void DeviceDateAndTimeForms()
		{
			var dt = new DateTime(2024, 1, 31, 9, 5, 7);
			// The date is zero-padded year-month-day and the time is zero-padded 24-hour time;
			// joined by a space they parse back to the full value.
			Assert.Equal("2024-01-31", ValueHelper.DateTimeToMelvatoDate(dt));
			Assert.Equal("09:05:07", ValueHelper.DateTimeToMelvatoTime(dt));
			Assert.Equal(dt.Date, ValueHelper.MelvatoDateToDateTime("2024-01-31"));
			Assert.Equal(dt, ValueHelper.MelvatoDateTimeToDateTime(ValueHelper.DateTimeToMelvatoDate(dt) + " " + ValueHelper.DateTimeToMelvatoTime(dt), DateTime.MinValue));
			// Text in another shape yields the given default.
			Assert.Equal(DateTime.MinValue, ValueHelper.MelvatoDateTimeToDateTime("31.01.2024 xx", DateTime.MinValue));
			Assert.Equal("2024-01-31 09:05", ValueHelper.DateTimeToMelvatoDateTimeMinutes(dt));
		}

		[Fact]
		public void DeviceTimeSpans()
		{
			// Hours may exceed 23: a span of one day, two hours and five seconds prints as
			// 26:00:05 and parses back; 61 minutes is rejected and gives TimeSpan.Zero.
			Assert.Equal(new TimeSpan(23, 59, 59), ValueHelper.MelvatoTimeToTimeSpan("23:59:59"));
			Assert.Equal("26:00:05", ValueHelper.TimeSpanToMelvatoTime(new TimeSpan(1, 2, 0, 5)));
			Assert.Equal(new TimeSpan(26, 0, 5), "26:00:05".MelvatoTimeToTimeSpan());
			Assert.Equal(TimeSpan.Zero, ValueHelper.MelvatoTimeToTimeSpan("12:61:00"));
		}

		[Fact]
		public void IsoAndDosForms()
		{
			var dt = new DateTime(2023, 12, 24, 18, 30, 42);
			// The ISO form round-trips to the second; the file form keeps only minutes and drops
			// separators.
			Assert.Equal(dt, ValueHelper.ISO8601ToDateTime(ValueHelper.DateTimeToISO8601(dt)));
			Assert.Equal("20231224T1830", ValueHelper.DateTimeToFileISO8601(dt));
			// The date is in the upper 16 bits and the time in the lower 16; 42 seconds survive
			// exactly because DOS time stores seconds in two-second steps and 42 is even.
			uint dos = ValueHelper.DateTimeToDosDateTime(dt);
			Assert.Equal(dt.Date, ValueHelper.DosDateToDate((ushort)(dos >> 16)));
			Assert.Equal(new TimeSpan(18, 30, 42), ValueHelper.DosDateToTime((ushort)(dos & 0xFFFF)).TimeOfDay);
		}

		/// <summary>
		/// Dotted versions pack as major*10000 + minor*100 + patch, so 3.50.00 is 35000 and 1.2 is
		/// 10200; plain digits pass through, and an unreadable part gives 0xFFFF.
		/// </summary>
		[Theory]
		[InlineData("3.50.00", 35000)]
		[InlineData("35000", 35000)]
		[InlineData("1.2", 10200)]
		[InlineData("x.1", 0xFFFF)]
		public void VersionWords(string text, int word)
		{
			Assert.Equal(word, ValueHelper.VersionStringToWord(text));
		}

		[Fact]
		public void VersionWordRoundTrip()
		{
			Assert.Equal("3.50.00", ValueHelper.VersionWordToString(35000));
			Assert.Equal(36012, ValueHelper.VersionStringToWord(ValueHelper.VersionWordToString(36012)));
			// 0xFFFF, the unreadable mark, turns back into empty text.
			Assert.Equal("", ValueHelper.VersionWordToString(0xFFFF));
			Assert.Equal("2.2.0", ValueHelper.VersionStringToString(" 2.2.0 "));
		}

		[Fact]
		public void BoolArraysAndEnums()
		{
			// Bit i of the value lands in element i, so 0x80000005 sets elements 0, 2 and 31.
			bool[] bits = ValueHelper.UIntToBoolArray(0x80000005);
			Assert.True(bits[0] && !bits[1] && bits[2] && bits[31]);
			Assert.Equal(0x80000005u, ValueHelper.BoolArrayToUInt(bits));
			Assert.Equal(0x12u, ValueHelper.UIntToBoolIndexArray(0x12, null).Value);
			// Enum names match regardless of case, numeric text picks the member with that value,
			// and a number the enum does not define falls back to the default 7.
			Assert.Equal(DayOfWeek.Friday, ValueHelper.StringToEnum<DayOfWeek>("friday"));
			Assert.Equal(DayOfWeek.Friday, ValueHelper.StringToEnum<DayOfWeek>("5"));
			Assert.Equal(7, ValueHelper.EnumToInt((DayOfWeek)42, 7));
		}
	}
}
