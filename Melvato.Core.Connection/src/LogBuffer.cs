/*
 * Holds a reference to a byte array with the start offset and length of the slice to use; nothing
 * is copied.
 */
using Melvato.Core.Common;
using Melvato.Core.Connection;


namespace Melvato.Core.Connection
{
    public class LogBuffer
    {
        public byte[] buffer;
        public int start;
        public int length;
        public LogBuffer(byte[] b, int s, int l)
        {
            buffer = b;
            start = s;
            length = l;
        }
    }

}
