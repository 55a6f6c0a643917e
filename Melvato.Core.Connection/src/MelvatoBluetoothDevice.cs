/*
 * Validates and stores a six-byte Bluetooth address given either as 17 characters with colon
 * separators or as 12 hex digits. IsAddress decides whether the text is valid, ParseAddress turns
 * it into six integers in _addressArray, and ToString rebuilds the colon form from those integers.
 * The output is therefore lowercase and colon-separated whatever the input form. The raw input
 * text stays in _address, and GetAddress builds a new instance from it.
 */
namespace Melvato.Core.Connection
{
	using System;
    using Melvato.Core.Common;

	using System.Text.RegularExpressions;

	public sealed class MelvatoBluetoothDevice : IBluetoothDevice
	{
		private string _address;
		private int[] _addressArray;
		private const Char SEPARATOR = ':';
		private const int ADDRESS_PARTS = 6;

		private void ParseAddress(string address)
		{
			int count = 0;
			int value = 0;
			
			// Relies on IsAddress having passed; any other length leaves _addressArray unchanged.
			// Example: "0A1B2C3D4E5F" splits into "0A", "1B", …, giving 10, 27, 44, 61, 78, 95,
			// which ToString prints as "0a:1b:2c:3d:4e:5f".
			switch(address.Length)
			{
				case 17:
 					String[] strArray = address.Split(SEPARATOR);
					_addressArray = new int[ADDRESS_PARTS];
					for (count = 0; count < ADDRESS_PARTS; count++)
					{
						if (Int32.TryParse(strArray[count], System.Globalization.NumberStyles.HexNumber,  System.Globalization.CultureInfo.InvariantCulture, out value) == true)
						{
							_addressArray[count] = value;
						}
					}
					break;
				case 12:
					_addressArray = new int[ADDRESS_PARTS];
					for (count = 0; count < ADDRESS_PARTS; count++)
					{
						if (Int32.TryParse(address.Substring(count * 2,2), System.Globalization.NumberStyles.HexNumber,  System.Globalization.CultureInfo.InvariantCulture, out value) == true)
						{
							_addressArray[count] = value;
						}
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Invalid input throws here, whereas SetAddress returns false and keeps the previous
		/// address.
		/// </summary>
		public MelvatoBluetoothDevice(string address)
		{
			if (IsAddress(address) == false)
			{
				throw new ArgumentException("not a valid address");
			}
			ParseAddress(address);
			_address = address;
		}

		override public string ToString()
		{
			String str = "";
			str += String.Format( System.Globalization.CultureInfo.InvariantCulture,"{0:x2}", _addressArray[0]);
			for (int index = 1; index < ADDRESS_PARTS; index++)
			{
				str += ":" + String.Format("{0:x2}", _addressArray[index]);
			}
			return str;
		}

		public string AddressString
		{
			get { return ToString(); }
		}

		public Boolean SetAddress(string address)
		{
			if (IsAddress(address) == true)
			{
				ParseAddress(address);
				_address = address;
				return true;
			}
			return false;
		}

		public static Boolean IsAddress(string address)
		{
            // Rejecting null early keeps the Length access below from throwing.
            if (string.IsNullOrWhiteSpace(address) )
            {
                return false;
            }

            int count = 0;
			int value = 0;

			switch (address.Length)
			{
				case 17:
					String[] strArray = address.Split(SEPARATOR);
					// A 17-character string can split unevenly, such as "AAA:B:CC:DD:EE:FF", which
					// is why the part count and each part's length are checked.
					if (strArray.Length != 6)
					{
						return false;
					}
					
					for (count = 0; count < ADDRESS_PARTS; count++)
					{
						if (strArray[count].Length != 2)
						{
							return false;
						}

						if (Int32.TryParse(strArray[count], System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value) == false)
						{
							return false;
						}
							
					}
					return true;
				case 12:
					// At 12 characters only the last alternative can match, because the colon and
					// dash forms need 17, so all 12 characters must be hex digits.
					Regex pattern = new Regex(@"^(?:[0-9a-fA-F]{2}:){5}[0-9a-fA-F]{2}|(?:[0-9a-fA-F]{2}-){5}[0-9a-fA-F]{2}|(?:[0-9a-fA-F]{2}){5}[0-9a-fA-F]{2}$");
					return pattern.IsMatch(address);
				default:
					break;
			}
			return false;
		}

		public IBluetoothDevice GetAddress()
		{
			return new MelvatoBluetoothDevice(_address);
		}

    }
}
