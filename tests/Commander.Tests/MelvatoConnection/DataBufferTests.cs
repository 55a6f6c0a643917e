/*
 * Tests the growable byte buffer: how far it grows when full, that only the given count of bytes
 * is copied in, and that Reset clears the content without touching arrays handed out before.
 */
using Melvato.Core.Connection;
using Xunit;

namespace Commander.Tests.MelvatoConnection
{
    public class DataBufferTests
    {
        [Fact]
        public void AddBytesGrowsByAtLeast1024()
        {
            // Capacity 100 holds 90 bytes; adding 20 more needs 110, so the array grows by 1024 to
            // 1124, and the last new byte, 20, sits at index 109.
            DataBuffer buffer = new DataBuffer(100);
            buffer.AddBytes(new byte[90], 90);

            buffer.AddBytes(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 }, 20);

            Assert.Equal(110, buffer.Length);
            Assert.Equal(1124, buffer.Buffer.Length);
            Assert.Equal(20, buffer.Buffer[109]);
        }

        [Fact]
        public void AddBytesTakesOnlyLengthBytes()
        {
            DataBuffer buffer = new DataBuffer(4);

            // Only the first two bytes are copied; the 9 is ignored.
            buffer.AddBytes(new byte[] { 7, 8, 9 }, 2);

            Assert.Equal(2, buffer.Length);
            Assert.Equal(new byte[] { 7, 8, 0, 0 }, buffer.Buffer);
        }

        [Fact]
        public void ResetKeepsCapacityAndLeavesEarlierArraysAlone()
        {
            DataBuffer buffer = new DataBuffer(4);
            buffer.AddBytes(new byte[] { 1, 2, 3 }, 3);
            byte[] before = buffer.Buffer;

            // Reset gives a zeroed array of the same size, while the array taken before still
            // holds the old bytes.
            buffer.Reset();

            Assert.Equal(0, buffer.Length);
            Assert.Equal(new byte[4], buffer.Buffer);
            Assert.Equal(new byte[] { 1, 2, 3, 0 }, before);
        }
    }
}
