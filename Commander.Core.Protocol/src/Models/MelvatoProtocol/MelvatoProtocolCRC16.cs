using System;
using Melvato.Core.Common.Helpers.CustomEncoding;

namespace Commander.Core.Protocol.Models.MelvatoProtocol
{
    /// <summary>
    /// CRC16 of the frames: CCITT table (polynomial 0x1021, MSB first), start value 0, no final
    /// XOR, each byte fed in behind the table step: crc = T[crc >> 8] ^ (crc << 8) ^ byte.
    /// For example "#S9999_bq90|" gives 0xFF79, written into the frame as "FF79".
    /// </summary>
    public static class MelvatoProtocolCRC16
    {
        #region table

        private const ushort POLYNOMIAL = 0x1021;

        private static readonly ushort[] _table = CreateTable();

        private static ushort[] CreateTable()
        {
            ushort[] table = new ushort[256];
            for (int i = 0; i < 256; i++)
            {
                ushort crc = (ushort)(i << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ POLYNOMIAL);
                    }
                    else
                    {
                        crc = (ushort)(crc << 1);
                    }
                }
                table[i] = crc;
            }
            return table;
        }

        #endregion

        #region calculate

        /// <summary>
        /// Calculates the CRC16 over all bytes.
        /// </summary>
        /// <param name="data">The bytes, for a frame everything before the four CRC digits.</param>
        /// <returns>The CRC16 as word.</returns>
        public static ushort Calculate(byte[] data)
        {
            ushort crc = 0;
            if (data != null)
            {
                foreach (byte b in data)
                {
                    crc = (ushort)(_table[(crc >> 8) & 0xFF] ^ (ushort)(crc << 8) ^ b);
                }
            }
            return crc;
        }

        /// <summary>
        /// Calculates the CRC16 over the 8-bit characters of a text.
        /// </summary>
        /// <param name="data">The text, for a frame everything before the four CRC digits.</param>
        /// <returns>The CRC16 as four uppercase hex digits.</returns>
        public static string Calculate(string data)
        {
            byte[] bytes = String.IsNullOrEmpty(data) ? new byte[0] : CustomEncoding.melvatoEncoding.GetBytes(data);
            return Calculate(bytes).ToString("X4");
        }

        #endregion
    }
}
