using System.Text;

namespace Melvato.Core.Common.Helpers.CustomEncoding
{
	/// <summary>
	/// The 8-bit text of the device connections, one byte per character. In Melvato mode the
	/// bytes 0x80-0x9F are the Windows ANSI characters (€, ‰, „ ...); the five codes that ANSI
	/// leaves free, and every byte in Plain mode, stand for the character of the same code, so
	/// any byte sequence comes back unchanged. A character outside the set is sent as '?'.
	/// </summary>
	public class CustomEncoding : Encoding
	{
		/// <summary>
		/// The encoding that all connections share.
		/// </summary>
		public static readonly CustomEncoding melvatoEncoding = new CustomEncoding();

		private const byte REPLACEMENT = 0x3F;

		/// <summary>
		/// Windows ANSI characters of the bytes 0x80 to 0x9F.
		/// </summary>
		private static readonly char[] AnsiHigh = new char[]
		{
			'\u20AC', '\u0081', '\u201A', '\u0192', '\u201E', '\u2026', '\u2020', '\u2021',
			'\u02C6', '\u2030', '\u0160', '\u2039', '\u0152', '\u008D', '\u017D', '\u008F',
			'\u0090', '\u2018', '\u2019', '\u201C', '\u201D', '\u2022', '\u2013', '\u2014',
			'\u02DC', '\u2122', '\u0161', '\u203A', '\u0153', '\u009D', '\u017E', '\u0178'
		};

		private MelvatoEncodingType _encodingtype = MelvatoEncodingType.Melvato;

		public MelvatoEncodingType EncodingType => _encodingtype;

		public void SetEncodingType(MelvatoEncodingType encodingtype)
		{
			_encodingtype = encodingtype;
		}

		private char ToChar(byte value)
		{
			if (_encodingtype == MelvatoEncodingType.Melvato && value >= 0x80 && value <= 0x9F)
			{
				return AnsiHigh[value - 0x80];
			}
			return (char)value;
		}

		private byte ToByte(char value)
		{
			if (_encodingtype == MelvatoEncodingType.Melvato)
			{
				int index = System.Array.IndexOf(AnsiHigh, value);
				if (index >= 0)
				{
					return (byte)(0x80 + index);
				}
				if (value >= 0x80 && value <= 0x9F)
				{
					return REPLACEMENT;
				}
			}
			return value <= 0xFF ? (byte)value : REPLACEMENT;
		}

		#region Encoding

		public override int GetByteCount(char[] chars, int index, int count)
		{
			return count;
		}

		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
		{
			for (int i = 0; i < charCount; i++)
			{
				bytes[byteIndex + i] = ToByte(chars[charIndex + i]);
			}
			return charCount;
		}

		public override int GetCharCount(byte[] bytes, int index, int count)
		{
			return count;
		}

		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
		{
			for (int i = 0; i < byteCount; i++)
			{
				chars[charIndex + i] = ToChar(bytes[byteIndex + i]);
			}
			return byteCount;
		}

		public override int GetMaxByteCount(int charCount)
		{
			return charCount;
		}

		public override int GetMaxCharCount(int byteCount)
		{
			return byteCount;
		}

		#endregion
	}
}
