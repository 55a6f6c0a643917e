/*
 * A growable byte buffer where trigBuf is the storage and bufLen counts the filled bytes, so
 * Length reports used bytes rather than capacity.
 */
namespace Melvato.Core.Connection
{
    using System;

    public class DataBuffer
    {
        public byte[] trigBuf;
        public int bufLen;

        /// <summary>
        /// Leaves trigBuf null, so AddBytes or Reset throw until Buffer is assigned.
        /// </summary>
        public DataBuffer()
        {
        }

        public DataBuffer(long bufferLength)
        {
            trigBuf = new byte[bufferLength];
        }

        public int Length
        {
            get
            {
                return bufLen;
            }
        }

        public byte[] Buffer
        {
            get
            {
                return trigBuf;
            }
            // Replacing the array does not change bufLen.
            set
            {
                trigBuf = value;
            }
        }

        public void AddBytes(byte[] src, int length)
        {
            // Grows by at least 1024 bytes: capacity 1024, bufLen 1000, adding 100 needs 1100, so
            // the array becomes max(2048, 1100) = 2048.
            if (trigBuf.Length < (bufLen + length))
            {
                Array.Resize(ref trigBuf, Math.Max(trigBuf.Length + 1024, bufLen + length));
            }

            System.Buffer.BlockCopy(src, 0, trigBuf, bufLen, length);

            bufLen += length;
        }

        /// <summary>
        /// Keeps the capacity but allocates a fresh zeroed array, so an array fetched earlier
        /// through Buffer keeps its old contents.
        /// </summary>
        public void Reset()
        {
            bufLen = trigBuf.Length;
            trigBuf = new byte[bufLen];
            bufLen = 0;
        }
    }


}
