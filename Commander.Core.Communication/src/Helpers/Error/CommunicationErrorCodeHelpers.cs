using System.Collections.Generic;

namespace Commander.Core.Communication.Helpers.Error
{
    /// <summary>
    /// Splits the code error of a device reply into the single codes it holds.
    /// </summary>
    public static class CommunicationErrorCodeHelpers
    {
        /// <summary>
        /// The code error is a bit mask like the device error: each set bit is one code, returned
        /// from the lowest bit up. 0x0005 gives 0x0001 and 0x0004; 0 gives an empty list.
        /// </summary>
        public static List<ushort> UShorttoUShortList(this ushort value)
        {
            var result = new List<ushort>();
            for (int bit = 0; bit < 16; bit++)
            {
                ushort code = (ushort) (1 << bit);
                if ((value & code) != 0)
                {
                    result.Add(code);
                }
            }
            return result;
        }
    }
}
