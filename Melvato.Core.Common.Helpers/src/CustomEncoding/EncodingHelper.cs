using System;
using System.Text;

namespace Melvato.Core.Common.Helpers.CustomEncoding
{
	/// <summary>
	/// Texts carried as hex digits in device parameters, two upper-case digits per UTF-8 byte
	/// ("Aä" gives "41C3A4").
	/// </summary>
	public static class EncodingHelper
	{
		public static string UTF8ToHexString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			return BitConverter.ToString(Encoding.UTF8.GetBytes(value)).Replace("-", "");
		}

		/// <summary>
		/// The text of the hex digits; an odd last digit is ignored, and a text that is not hex
		/// gives an empty text.
		/// </summary>
		public static string HexStringToUTF8(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			try
			{
				return Encoding.UTF8.GetString(Convert.FromHexString(value.Substring(0, value.Length - value.Length % 2)));
			}
			catch (FormatException)
			{
				return string.Empty;
			}
		}
	}
}
