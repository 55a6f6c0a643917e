/*
 * Tests the logger that wraps a connection and copies outgoing and incoming bytes to a file.
 * LogAsync writes "AB" and feeds C, CR and 0x01. It then waits for the new-data event so the
 * incoming bytes have been seen, closes logging and returns the file text. The cases vary the
 * format and which directions are logged. Each test instance has its own temporary folder, created
 * in the constructor and removed in Dispose.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Exceptions;
using Melvato.Core.Connection;
using Xunit;

namespace Commander.Tests.MelvatoConnection
{
    public class StreamLoggerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MelvatoConnection_" + Guid.NewGuid().ToString("N"));

        public StreamLoggerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private async Task<string> LogAsync(StreamLoggingFormat format, bool incoming, bool outgoing)
        {
            string file = Path.Combine(folder, format + ".log");
            PipeConnection connection = new PipeConnection();
            // The logger, not the pipe connection, is opened, read and written, so every byte
            // passes through it.
            using (BaseStreamLogger logger = new BaseStreamLogger(connection))
            {
                TaskCompletionSource<bool> received = new TaskCompletionSource<bool>();
                logger.OnNewData += (o, a) => received.TrySetResult(true);
                await logger.Open();
                logger.StartEventBasedRead();
                logger.SetLoggingDirections(incoming, outgoing);
                logger.SetLoggingFormat(format);
                logger.SetFilename(file);

                logger.Write("AB");
                connection.Feed(new byte[] { 0x43, 0x0D, 0x01 });
                await received.Task.WaitAsync(TimeSpan.FromSeconds(5));
                logger.CloseLogging();
            }
            return File.ReadAllText(file);
        }

        [Fact]
        public async Task LoggerWritesBothDirectionsToItsFile()
        {
            // Hex logging writes each byte as two upper-case digits and a space: outgoing A and B
            // first, then incoming C, CR and 0x01.
            Assert.Equal("41 42 43 0D 01 ", await LogAsync(StreamLoggingFormat.hex, true, true));
        }

        /// <summary>
        /// Plain writes the bytes unchanged, and ascii keeps printable text and CR but shows 0x01
        /// as &lt;01&gt;. Each direction flag controls its own bytes, and with both off the file is
        /// empty.
        /// </summary>
        [Theory]
        [InlineData(StreamLoggingFormat.plain, true, true, "ABC\r\u0001")]
        [InlineData(StreamLoggingFormat.ascii, true, true, "ABC\r<01>")]
        [InlineData(StreamLoggingFormat.hex, true, false, "43 0D 01 ")]
        [InlineData(StreamLoggingFormat.hex, false, true, "41 42 ")]
        [InlineData(StreamLoggingFormat.hex, false, false, "")]
        public async Task FormatAndDirectionsChooseWhatIsLogged(StreamLoggingFormat format, bool incoming, bool outgoing, string expected)
        {
            Assert.Equal(expected, await LogAsync(format, incoming, outgoing));
        }

        [Fact]
        public void LogFileThatCannotBeOpenedThrowsLogFileException()
        {
            BaseStreamLogger logger = new BaseStreamLogger(new PipeConnection());

            // The parent folder does not exist, so opening the file fails and SetFilename throws
            // LogFileException.
            Assert.Throws<LogFileException>(() => logger.SetFilename(Path.Combine(folder, "missing", "x.log")));
        }
    }
}
