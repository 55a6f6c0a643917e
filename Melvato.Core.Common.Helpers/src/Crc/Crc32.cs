namespace Melvato.Core.Common.Helpers.Crc
{
	/// <summary>
	/// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320, start and final XOR 0xFFFFFFFF), fed
	/// in pieces with Update. "123456789" gives 0xCBF43926.
	/// </summary>
	public class Crc32
	{
		private const uint POLYNOMIAL = 0xEDB88320;
		private static readonly uint[] _table = CreateTable();
		private uint _crc = 0xFFFFFFFF;

		/// <summary>
		/// The CRC of all bytes so far, as a signed 32-bit number.
		/// </summary>
		public int Value
		{
			get { return unchecked((int)(_crc ^ 0xFFFFFFFF)); }
		}

		public void Reset()
		{
			_crc = 0xFFFFFFFF;
		}

		public void Update(byte[] data)
		{
			if (data == null)
			{
				return;
			}
			Update(data, 0, data.Length);
		}

		public void Update(byte[] data, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				_crc = _table[(_crc ^ data[i]) & 0xFF] ^ (_crc >> 8);
			}
		}

		private static uint[] CreateTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? POLYNOMIAL ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}
	}
}
