namespace Melvato.Core.Connection
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Melvato.Core.Common.Helpers.CustomEncoding;

    /// <summary>
    /// Connection over a pair of streams. Open of an implementation sets inputStream and
    /// outputStream (they may be one stream), sets m_StreamsOpened and calls DoOnConnect; this class
    /// writes, reads and, in event based reading, hands everything received to the events. The end
    /// of the input stream or a read error counts as a lost connection.
    /// </summary>
    public abstract class BaseImplementerConnection : BaseConnection
    {
        protected Stream inputStream;
        protected Stream outputStream;
        protected bool m_StreamsOpened;

        private const int readBufferSize = 1024;
        private readonly SemaphoreSlim writeLock = new SemaphoreSlim(1, 1);
        private CancellationTokenSource readCancel;
        private Task readTask;

        /// <summary>
        /// An unsupported type throws NotSupportedException.
        /// </summary>
        public BaseImplementerConnection(DataSource type, IStreamInitParams parameters)
        {
            if (IsSupported(type) == false)
            {
                throw new NotSupportedException();
            }
        }

        public override bool isConnected
        {
            get
            {
                return m_StreamsOpened;
            }
        }

        /// <summary>
        /// Closes opened streams and raises OnDisconnected; closing a closed connection does nothing.
        /// </summary>
        public override Task<bool> Close()
        {
            if (m_StreamsOpened)
            {
                StopEventBasedRead();
                m_StreamsOpened = false;
                CloseStreams();
                DoOnDisconnect();
            }
            return Task.FromResult(true);
        }

        public override void Dispose()
        {
            base.Dispose();
            Close();
        }

        private void CloseStreams()
        {
            inputStream?.Dispose();
            if (outputStream != inputStream)
            {
                outputStream?.Dispose();
            }
        }

        /// <summary>
        /// The far end closed the stream or it failed: the connection is closed.
        /// </summary>
        protected void ConnectionLost()
        {
            if (m_StreamsOpened)
            {
                m_StreamsOpened = false;
                CloseStreams();
                DoOnDisconnect();
            }
        }

        public override bool Write(byte[] content, int length)
        {
            if (!m_StreamsOpened)
            {
                return false;
            }
            writeLock.Wait();
            try
            {
                outputStream.Write(content, 0, length);
                outputStream.Flush();
                return true;
            }
            catch (Exception exc)
            {
                handleAppSerialError(exc);
                return false;
            }
            finally
            {
                writeLock.Release();
            }
        }

        public override async Task<bool> WriteAsync(byte[] content, int length)
        {
            if (!m_StreamsOpened)
            {
                return false;
            }
            await writeLock.WaitAsync();
            try
            {
                await outputStream.WriteAsync(content, 0, length);
                await outputStream.FlushAsync();
                return true;
            }
            catch (Exception exc)
            {
                handleAppSerialError(exc);
                return false;
            }
            finally
            {
                writeLock.Release();
            }
        }

        /// <summary>
        /// Waits for the next data and returns it as melvato-encoded text; null when not connected,
        /// empty when the connection ended.
        /// </summary>
        public override string Read()
        {
            if (!m_StreamsOpened)
            {
                return null;
            }
            byte[] buffer = new byte[readBufferSize];
            int count = 0;
            try
            {
                count = inputStream.Read(buffer, 0, buffer.Length);
            }
            catch (Exception exc)
            {
                handleAppSerialError(exc);
            }
            if (count == 0)
            {
                ConnectionLost();
            }
            return CustomEncoding.melvatoEncoding.GetString(buffer, 0, count);
        }

        public override int ReadByte(out byte read)
        {
            read = 0;
            if (!m_StreamsOpened)
            {
                return 0;
            }
            int value = -1;
            try
            {
                value = inputStream.ReadByte();
            }
            catch (Exception exc)
            {
                handleAppSerialError(exc);
            }
            if (value < 0)
            {
                ConnectionLost();
                return 0;
            }
            read = (byte)value;
            return 1;
        }

        /// <summary>
        /// Starts reading in the background; does nothing when not connected or already reading.
        /// </summary>
        public override void StartEventBasedRead()
        {
            if (!m_StreamsOpened || (readTask != null && !readTask.IsCompleted))
            {
                return;
            }
            readCancel = new CancellationTokenSource();
            readTask = ReadLoop(readCancel.Token);
        }

        public override void StopEventBasedRead()
        {
            readCancel?.Cancel();
        }

        private async Task ReadLoop(CancellationToken token)
        {
            byte[] buffer = new byte[readBufferSize];
            while (!token.IsCancellationRequested)
            {
                int count;
                try
                {
                    count = await inputStream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false);
                }
                catch (Exception exc)
                {
                    // Stopping or closing ends the read on purpose.
                    if (token.IsCancellationRequested || !m_StreamsOpened)
                    {
                        return;
                    }
                    try
                    {
                        handleAppSerialError(exc);
                    }
                    finally
                    {
                        ConnectionLost();
                    }
                    return;
                }
                if (count == 0)
                {
                    ConnectionLost();
                    return;
                }
                DoOnNewData(buffer, count);
            }
        }
    }
}
