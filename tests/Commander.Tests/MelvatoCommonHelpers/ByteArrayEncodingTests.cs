/*
 * Tests the byte-array helpers used to cut protocol frames, and the 8-bit text encodings. Frames
 * are found by text markers, trimmed with Remove and sliced with Subarray. The encoding test
 * switches the shared melvatoEncoding between its two types and resets it to Melvato in finally,
 * so later tests see that type.
 */
using System.Linq;
using System.Text;
using Melvato.Core.Common.Helpers.ByteArray;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class ByteArrayEncodingTests
	{
		private static byte[] B(string text) => Encoding.ASCII.GetBytes(text);

		[Fact]
		public void FrameCutAsTheProtocolDoes()
		{
			// Noise before '#', the frame up to ';', the next frame after it.
			byte[] data = B("xx#A0102OK;#A01");
			Assert.True(ArrayOperation.Contains(data, "#"));
			// Remove with a count drops the two noise bytes before '#'. The next Remove, with only
			// a start, drops everything after ';'.
			data = ArrayOperation.Remove(ref data, 0, ArrayOperation.IndexOf(ref data, "#"));
			data = ArrayOperation.Remove(ref data, ArrayOperation.IndexOf(ref data, ";") + 1);
			Assert.Equal("#A0102OK;", Encoding.ASCII.GetString(data));
			// Subarray takes a start and a length, or only a start to read to the end. Bytes 1 to
			// 3 give A01, and bytes 6 onward give OK;.
			Assert.Equal(B("A01"), ArrayOperation.Subarray(ref data, 1, 3));
			Assert.Equal(B("OK;"), ArrayOperation.Subarray(ref data, 6));
			Assert.Equal(B("#A0102OK;ab"), data.Merge(B("ab")));
		}

		[Theory]
		[InlineData("abcabc", "bc", 0, 1)]
		[InlineData("abcabc", "bc", 2, 4)]
		[InlineData("abcabc", "bc", -3, 4)]   // only the last 3 bytes are searched
		[InlineData("abcabc", "x", 0, -1)]
		public void IndexOfText(string data, string pattern, int start, int expected)
		{
			byte[] bytes = B(data);
			Assert.Equal(expected, ArrayOperation.IndexOf(ref bytes, pattern, start));
		}

		[Fact]
		public void IndexOfBytesCountIsCutAtTheEnd()
		{
			byte[] data = { 1, 2, 3, 2, 3 };
			byte[] pattern = { 2, 3 };
			// From index 2 the pattern is found at 3 even though the count runs past the end. A
			// count of 2 covers only bytes 3 and 2, so there is no match.
			Assert.Equal(3, ArrayOperation.IndexOf(ref data, pattern, 2, 100));
			Assert.Equal(-1, ArrayOperation.IndexOf(ref data, pattern, 2, 2));
			Assert.Equal(3, ArrayOperation.LastIndexOf(ref data, (byte)2));
		}

		[Fact]
		public void EightBitTextRoundTrip()
		{
			byte[] all = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
			var encoding = CustomEncoding.melvatoEncoding;
			try
			{
				foreach (var type in new[] { MelvatoEncodingType.Melvato, MelvatoEncodingType.Plain })
				{
					encoding.SetEncodingType(type);
					// Every byte value 0 to 255 survives GetString followed by GetBytes under both
					// types.
					Assert.Equal(all, encoding.GetBytes(encoding.GetString(all, 0, all.Length)));
				}
				encoding.SetEncodingType(MelvatoEncodingType.Plain);
				Assert.Equal("\u0080\u00B0", encoding.GetString(new byte[] { 0x80, 0xB0 }));
				encoding.SetEncodingType(MelvatoEncodingType.Melvato);
				// The two types differ at 0x80: Plain maps it to U+0080 and Melvato to the euro
				// sign. 0xB0 is the degree sign in both.
				Assert.Equal("\u20AC\u00B0", encoding.GetString(new byte[] { 0x80, 0xB0 }));
				// A character outside the table is encoded as '?' (0x3F).
				Assert.Equal(new byte[] { 0x80, 0x3F }, encoding.GetBytes("€\u4E00"));
			}
			finally
			{
				encoding.SetEncodingType(MelvatoEncodingType.Melvato);
			}
		}

		[Fact]
		public void HexParameterText()
		{
			// Each UTF-8 byte becomes two uppercase hex digits, so ä becomes C3A4.
			Assert.Equal("41C3A4", EncodingHelper.UTF8ToHexString("Aä"));
			Assert.Equal("Aä", EncodingHelper.HexStringToUTF8("41C3A4"));
			// Hex text that does not parse yields an empty string.
			Assert.Equal(string.Empty, EncodingHelper.HexStringToUTF8("4X"));
		}
	}
}
