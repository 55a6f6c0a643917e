/*
 * Wraps another IStreamWrapper: every call and every event goes through to the wrapped stream, and
 * the bytes that pass are appended to a log file in the chosen format. Outgoing bytes are logged
 * only after the wrapped write reports success. Incoming bytes are logged from Read, ReadByte and
 * OnNewData. The file is open from SetFilename or OpenLogging until CloseLogging or Dispose. Both
 * directions start switched off and the format starts as plain, so nothing is written until
 * SetLoggingDirections turns a direction on.
 */
namespace Melvato.Core.Connection
{
    using System;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;
    using Melvato.Core.Common.Helpers.CustomEncoding;
    using Melvato.Core.Common.Helpers.Exceptions;
    using Melvato.Core.Logging;

    /// <summary>
    /// Logging stream: forwards every call and event to WrappingStream and appends the traffic of
    /// the chosen directions to the log file, in the chosen format. Logging runs from SetFilename
    /// or OpenLogging until CloseLogging.
    /// </summary>
    public class BaseStreamLogger : IStreamWrapper, IStreamLogger
    {
        private readonly IStreamWrapper wrappingStream;
        /// <summary>
        /// Guards logFile, so that opening, closing and writing entries from the read task, the
        /// timer or callers never overlap.
        /// </summary>
        private readonly object logLock = new object();
        private string filename;
        private FileStream logFile;
        private StreamLoggingFormat loggingFormat = StreamLoggingFormat.plain;
        private bool logIncoming;
        private bool logOutgoing;

        public event DataEvent OnNewData;
        public event DataEvent OnTrigger;
        public event DataEvent OnConnected;
        public event DataEvent OnDisconnected;

        public BaseStreamLogger(IStreamWrapper stream)
        {
            wrappingStream = stream;
            // The logger subscribes to the wrapped stream's events here and unsubscribes in
            // Dispose.
            wrappingStream.OnNewData += DoOnNewDataEvent;
            wrappingStream.OnTrigger += DoOnTriggerEvent;
            wrappingStream.OnConnected += DoOnConnectedEvent;
            wrappingStream.OnDisconnected += DoOnDisconnectedEvent;
        }

        /// <summary>
        /// The stream this logger wraps.
        /// </summary>
        public IStreamWrapper WrappingStream
        {
            get
            {
                return wrappingStream;
            }
        }

        #region IStreamLogger

        /// <summary>
        /// Closes an open log and starts logging into this file.
        /// </summary>
        public void SetFilename(string file)
        {
            // The old file is closed first. If OpenLogging then throws, the new filename is kept
            // and logging stays closed until another OpenLogging succeeds.
            CloseLogging();
            filename = file;
            OpenLogging();
        }

        public void SetLoggingFormat(StreamLoggingFormat format)
        {
            loggingFormat = format;
        }

        public void SetLoggingDirections(bool incoming, bool outgoing)
        {
            logIncoming = incoming;
            logOutgoing = outgoing;
        }

        /// <summary>
        /// Opens the log file for appending; a file that cannot be opened throws LogFileException.
        /// </summary>
        public void OpenLogging()
        {
            lock (logLock)
            {
                // Calling this while a file is already open, or before any filename is set, does
                // nothing.
                if (logFile != null || String.IsNullOrEmpty(filename))
                {
                    return;
                }
                try
                {
                    // Append creates a missing file and writes after any existing content.
                    // FileShare.Read lets other programs read the log while it is being written.
                    logFile = new FileStream(filename, FileMode.Append, FileAccess.Write, FileShare.Read);
                }
                catch (Exception exc)
                {
                    Logger.ClassedError(this, "OpenLogging: " + exc.Message);
                    // The error is logged and then rethrown wrapped, so a bad path reaches the
                    // caller of SetFilename or OpenLogging.
                    throw new LogFileException(filename, exc);
                }
            }
        }

        public void CloseLogging()
        {
            lock (logLock)
            {
                if (logFile != null)
                {
                    logFile.Dispose();
                    logFile = null;
                }
            }
        }

        /// <summary>
        /// Writes the bytes of the entry to the log: plain as they are, hex as two digits each
        /// followed by a blank, ascii with every byte outside the printable range (but CR, LF, TAB)
        /// as &lt;XX&gt;, unicode as melvato-decoded text in UTF-16.
        /// </summary>
        protected void Log(LogBuffer entry, bool outgoing)
        {
            // Direction flags are checked before taking the lock, so a switched-off direction
            // costs nothing.
            if (outgoing ? !logOutgoing : !logIncoming)
            {
                return;
            }
            lock (logLock)
            {
                if (logFile == null)
                {
                    return;
                }
                byte[] output;
                switch (loggingFormat)
                {
                    case StreamLoggingFormat.hex:
                        StringBuilder hex = new StringBuilder();
                        // Example: 0x41 0x0D gives "41 0D ", with a trailing blank after every
                        // byte, the last one included.
                        for (int i = entry.start; i < entry.start + entry.length; i++)
                        {
                            hex.Append(entry.buffer[i].ToString("X2")).Append(' ');
                        }
                        output = Encoding.ASCII.GetBytes(hex.ToString());
                        break;
                    case StreamLoggingFormat.ascii:
                        StringBuilder ascii = new StringBuilder();
                        for (int i = entry.start; i < entry.start + entry.length; i++)
                        {
                            byte b = entry.buffer[i];
                            // Example: 0x41 0x00 0x0A gives "A<00>" followed by a raw LF.
                            // Printable bytes, CR, LF and TAB are kept as they are.
                            if ((b >= 0x20 && b < 0x7F) || b == '\r' || b == '\n' || b == '\t')
                            {
                                ascii.Append((char)b);
                            }
                            else
                            {
                                ascii.Append('<').Append(b.ToString("X2")).Append('>');
                            }
                        }
                        output = Encoding.ASCII.GetBytes(ascii.ToString());
                        break;
                    case StreamLoggingFormat.unicode:
                        // The bytes are decoded with the melvato encoding and written as UTF-16,
                        // so each character takes two bytes in the file.
                        output = Encoding.Unicode.GetBytes(CustomEncoding.melvatoEncoding.GetString(entry.buffer, entry.start, entry.length));
                        break;
                    default:
                        output = new byte[entry.length];
                        // Plain copies only the entry's range, because buffer may be longer than
                        // start plus length.
                        Array.Copy(entry.buffer, entry.start, output, 0, entry.length);
                        break;
                }
                logFile.Write(output, 0, output.Length);
                // Flushing after each entry keeps the file current even if the process stops
                // without CloseLogging.
                logFile.Flush();
            }
        }

        /// <summary>
        /// Logs the bytes only when written is true, and hands the wrapped call's result back
        /// unchanged.
        /// </summary>
        private bool LogOutgoing(bool written, byte[] content, int length)
        {
            if (written)
            {
                Log(new LogBuffer(content, 0, length), true);
            }
            return written;
        }

        #endregion

        #region IStreamWrapper

        public Task<int> Open()
        {
            return wrappingStream.Open();
        }

        public Task<bool> Close()
        {
            return wrappingStream.Close();
        }

        public bool isConnected
        {
            get
            {
                return wrappingStream.isConnected;
            }
        }

        public bool Opening
        {
            get
            {
                return wrappingStream.Opening;
            }
        }

        public bool Write(string content)
        {
            // Logs the melvato bytes of the string, which matches what
            // BaseConnection.Write(string) sends.
            byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(content);
            return LogOutgoing(wrappingStream.Write(content), bytes, bytes.Length);
        }

        public bool WriteEncoded(string content, TextEncoding encoding)
        {
            // Logs the string in the requested encoding, using the same mapping as BaseConnection,
            // so the bytes logged are the bytes sent.
            byte[] bytes = BaseConnection.GetEncoding(encoding).GetBytes(content);
            return LogOutgoing(wrappingStream.WriteEncoded(content, encoding), bytes, bytes.Length);
        }

        public bool Write(byte[] content, int length)
        {
            return LogOutgoing(wrappingStream.Write(content, length), content, length);
        }

        public bool WriteEncoded(byte[] content, int length, TextEncoding encoding)
        {
            // Logs the bytes as passed in, before any re-encoding done by the wrapped stream.
            return LogOutgoing(wrappingStream.WriteEncoded(content, length, encoding), content, length);
        }

        public async Task<bool> WriteAsync(string content)
        {
            byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(content);
            return LogOutgoing(await wrappingStream.WriteAsync(content), bytes, bytes.Length);
        }

        public async Task<bool> WriteAsync(byte[] content, int length)
        {
            return LogOutgoing(await wrappingStream.WriteAsync(content, length), content, length);
        }

        public string Read()
        {
            string read = wrappingStream.Read();
            // Null (not connected) and empty (connection ended) results leave no log entry. Other
            // text is turned back into bytes with the melvato encoding before it is logged.
            if (!String.IsNullOrEmpty(read))
            {
                byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(read);
                Log(new LogBuffer(bytes, 0, bytes.Length), false);
            }
            return read;
        }

        public int ReadByte(out byte read)
        {
            int count = wrappingStream.ReadByte(out read);
            if (count > 0)
            {
                Log(new LogBuffer(new byte[] { read }, 0, 1), false);
            }
            return count;
        }

        public void SetTrigger(string trigger)
        {
            wrappingStream.SetTrigger(trigger);
        }

        public void AddTrigger(string trigger)
        {
            wrappingStream.AddTrigger(trigger);
        }

        public void RemoveTrigger(string trigger)
        {
            wrappingStream.RemoveTrigger(trigger);
        }

        public void SetTimer(long millisec)
        {
            wrappingStream.SetTimer(millisec);
        }

        public void StartEventBasedRead()
        {
            wrappingStream.StartEventBasedRead();
        }

        public void StopEventBasedRead()
        {
            wrappingStream.StopEventBasedRead();
        }

        public void Dispose()
        {
            // The log is closed and the handlers are removed before the wrapped stream is
            // disposed, so events raised while it closes, such as OnDisconnected, are not
            // forwarded and write nothing to the log.
            CloseLogging();
            wrappingStream.OnNewData -= DoOnNewDataEvent;
            wrappingStream.OnTrigger -= DoOnTriggerEvent;
            wrappingStream.OnConnected -= DoOnConnectedEvent;
            wrappingStream.OnDisconnected -= DoOnDisconnectedEvent;
            wrappingStream.Dispose();
        }

        #endregion

        #region Events of the wrapped stream

        private void DoOnNewDataEvent(object o, DataEventArgs a)
        {
            // Incoming event data is logged before it is forwarded. The wrapped stream stays the
            // sender seen by subscribers.
            Log(new LogBuffer(a.unfiltered_data, 0, a.unfiltered_data.Length), false);
            OnNewData?.Invoke(o, a);
        }

        private void DoOnTriggerEvent(object o, DataEventArgs a)
        {
            // Trigger data is not logged again; with BaseConnection the same bytes have already
            // passed through OnNewData.
            OnTrigger?.Invoke(o, a);
        }

        private void DoOnConnectedEvent(object o, DataEventArgs a)
        {
            OnConnected?.Invoke(o, a);
        }

        private void DoOnDisconnectedEvent(object o, DataEventArgs a)
        {
            OnDisconnected?.Invoke(o, a);
        }

        #endregion
    }
}
