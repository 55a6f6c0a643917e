/*
 * Drives the connection base class through the in-memory pipe connection. Bytes fed into the pipe
 * come back as data, trigger and timer events, and writes land in the Written stream. Each test
 * opens a connection and starts event-based reading, feeds data, then waits on a task or blocking
 * collection with a five-second limit, since events arrive on another thread. Also covered are
 * adding and removing triggers, end of stream, text encodings, repeated close and refusal of an
 * unsupported data source.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Connection;
using Xunit;

namespace Commander.Tests.MelvatoConnection
{
    public class ConnectionBaseTests
    {
        /// <summary>
        /// Upper bound on every wait, so a missing event fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        private static async Task<PipeConnection> OpenAsync()
        {
            PipeConnection connection = new PipeConnection();
            // Open returns 0 on success; event-based reading starts only once the streams exist.
            Assert.Equal(0, await connection.Open());
            connection.StartEventBasedRead();
            return connection;
        }

        /// <summary>
        /// Decodes with the same custom encoding that Feed uses, so text round-trips byte for byte.
        /// </summary>
        private static string Text(byte[] bytes) => CustomEncoding.melvatoEncoding.GetString(bytes);

        [Fact]
        public async Task ReceivedBytesRaiseNewDataWithoutXonXoff()
        {
            using PipeConnection connection = await OpenAsync();
            TaskCompletionSource<DataEventArgs> received = new TaskCompletionSource<DataEventArgs>();
            connection.OnNewData += (o, a) => received.TrySetResult(a);

            // 17 and 19 are the ASCII XON and XOFF control bytes: data drops them while
            // unfiltered_data keeps every byte.
            connection.Feed(new byte[] { 65, 17, 66, 19 });

            DataEventArgs args = await received.Task.WaitAsync(Wait);
            Assert.Equal(EventType.newData, args.eventType);
            Assert.Equal(new byte[] { 65, 66 }, args.data);
            Assert.Equal(new byte[] { 65, 17, 66, 19 }, args.unfiltered_data);
        }

        [Fact]
        public async Task TriggersCutTheDataAtTheEarliestTriggerAcrossChunks()
        {
            using PipeConnection connection = await OpenAsync();
            BlockingCollection<TriggerDataEventArgs> found = new BlockingCollection<TriggerDataEventArgs>();
            connection.OnTrigger += (o, a) => found.Add((TriggerDataEventArgs)a);
            // Two triggers are active at once: OK and BUSY.
            connection.SetTrigger("OK");
            connection.AddTrigger("BUSY");

            // "OK" is split across two feeds, so matching has to span chunks. Each event's data
            // runs from the end of the previous match up to and including the earliest trigger
            // found; the second event is "\r\nBUSY" because BUSY comes before the next OK.
            connection.Feed("AT\r\r\nO");
            connection.Feed("K\r\nBUSY\r\nOK");

            Assert.True(found.TryTake(out TriggerDataEventArgs first, Wait));
            Assert.True(found.TryTake(out TriggerDataEventArgs second, Wait));
            Assert.True(found.TryTake(out TriggerDataEventArgs third, Wait));
            Assert.Equal(EventType.foundTrigger, first.eventType);
            Assert.Equal(("AT\r\r\nOK", "OK"), (Text(first.data), first.TriggerString()));
            Assert.Equal(("\r\nBUSY", "BUSY"), (Text(second.data), second.TriggerString()));
            Assert.Equal(("\r\nOK", "OK"), (Text(third.data), third.TriggerString()));
        }

        [Fact]
        public async Task ClearedOrRemovedTriggersFireNoMore()
        {
            using PipeConnection connection = await OpenAsync();
            int triggers = 0;
            TaskCompletionSource<bool> data = new TaskCompletionSource<bool>();
            connection.OnTrigger += (o, a) => Interlocked.Increment(ref triggers);
            connection.OnNewData += (o, a) => data.TrySetResult(true);
            connection.SetTrigger("<->");
            connection.AddTrigger(">x<");
            // Removing the added trigger and then setting null leaves no trigger, so the fed text
            // raises only new data.
            connection.RemoveTrigger(">x<");
            connection.SetTrigger(null);

            connection.Feed("<->>x<");

            await data.Task.WaitAsync(Wait);
            Assert.Equal(0, triggers);
        }

        [Fact]
        public async Task TimerHandsOverTheDataCollectedSinceTheLastEvent()
        {
            using PipeConnection connection = await OpenAsync();
            BlockingCollection<DataEventArgs> events = new BlockingCollection<DataEventArgs>();
            connection.OnTrigger += (o, a) => events.Add(a);
            // A 50 ms timer raises elapsedTimer through OnTrigger, handing over what arrived since
            // the last event.
            connection.SetTimer(50);

            connection.Feed("abc");

            DataEventArgs elapsed;
            // Ticks can come before the fed bytes are read, so empty events are skipped until one
            // carries data; the tick after that has nothing new and is empty.
            do
            {
                Assert.True(events.TryTake(out elapsed, Wait));
                Assert.Equal(EventType.elapsedTimer, elapsed.eventType);
            }
            while (elapsed.data.Length == 0);
            Assert.Equal("abc", Text(elapsed.data));
            Assert.True(events.TryTake(out DataEventArgs next, Wait));
            Assert.Empty(next.data);

            // Stops the timer so it does not keep firing after the test.
            connection.SetTimer(0);
        }

        [Fact]
        public async Task EndOfStreamDisconnects()
        {
            PipeConnection connection = await OpenAsync();
            TaskCompletionSource<bool> disconnected = new TaskCompletionSource<bool>();
            connection.OnDisconnected += (o, a) => disconnected.TrySetResult(true);

            // Completing the pipe writer makes the reader see end of stream, which raises
            // OnDisconnected and clears isConnected; a later write returns false.
            connection.Hangup();

            await disconnected.Task.WaitAsync(Wait);
            Assert.False(connection.isConnected);
            Assert.False(connection.Write("x"));
        }

        /// <summary>
        /// 'ä' (U+00E4) is the single byte 0xE4 in the custom encoding and with none, two bytes in
        /// UTF-8, and two little-endian bytes per character in UTF-16.
        /// </summary>
        [Theory]
        [InlineData(TextEncoding.melvato, new byte[] { 0x41, 0xE4 })]
        [InlineData(TextEncoding.none, new byte[] { 0x41, 0xE4 })]
        [InlineData(TextEncoding.utf8, new byte[] { 0x41, 0xC3, 0xA4 })]
        [InlineData(TextEncoding.unicode, new byte[] { 0x41, 0x00, 0xE4, 0x00 })]
        public async Task WriteEncodedSendsTheTextInItsEncoding(TextEncoding encoding, byte[] expected)
        {
            using PipeConnection connection = await OpenAsync();

            Assert.True(connection.WriteEncoded("A\u00e4", encoding));

            Assert.Equal(expected, connection.Written.ToArray());
        }

        [Fact]
        public async Task CloseRaisesDisconnectedOnce()
        {
            PipeConnection connection = await OpenAsync();
            int disconnected = 0;
            connection.OnDisconnected += (o, a) => disconnected++;

            // A second Close still returns true but raises no second disconnect event.
            Assert.True(await connection.Close());
            Assert.True(await connection.Close());

            Assert.Equal(1, disconnected);
            Assert.False(connection.isConnected);
        }

        [Fact]
        public void UnsupportedDataSourceIsRefused()
        {
            // The base constructor checks the data source through IsSupported and throws
            // NotSupportedException when it is refused.
            Assert.Throws<NotSupportedException>(() => new SerialOnly());
        }

        /// <summary>
        /// Accepts only serial while asking the base for Bluetooth LE, so construction must fail.
        /// </summary>
        private class SerialOnly : BaseImplementerConnection
        {
            public SerialOnly() : base(DataSource.bluetoothle, null) { }
            protected override bool IsSupported(DataSource type) => type == DataSource.serial;
            public override Task<int> Open() => Task.FromResult(0);
        }
    }
}
