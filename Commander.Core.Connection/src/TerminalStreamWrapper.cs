/*
 * Wraps an IStreamWrapper so that every write is first echoed as text to a handler and then passed
 * unchanged to the wrapped stream. Reads, triggers, timers, open and close simply forward. The
 * base stream's four events are re-raised from this wrapper with the same sender and arguments.
 * The constructor subscribes to the base stream, so the base keeps this wrapper reachable until
 * Dispose detaches it; the finalizer calls Dispose(false), which detaches nothing.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.Connection.ViewModels;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Connection;
using Melvato.Core.Connection.Helper.Exceptions;

namespace Commander.Core.Connection
{
    public class TerminalStreamWrapper : IStreamWrapper, IDisposable
    {
        private readonly IStreamWrapper _baseStream;
        
        private event TerminalTextInputHandler TerminalWrite;

        /// <summary>
        /// A null handler leaves TerminalWrite empty, so writes are forwarded without any echo.
        /// </summary>
        public TerminalStreamWrapper(IStreamWrapper baseStream, TerminalTextInputHandler handler)
        {
            _baseStream = baseStream;
            _baseStream.OnConnected += DoOnConnectedEvent;
            _baseStream.OnDisconnected += DoOnOnDisconnectedEvent;
            _baseStream.OnNewData += DoOnNewDataEvent;
            _baseStream.OnTrigger += DoOnTriggerEvent;

            if (handler != null)
            {
                TerminalWrite += handler.Invoke;
            }
        }

        public bool Write(string content)
        {
            // The echo comes before forwarding, so it appears even when the base write returns
            // false or throws.
            TerminalWrite?.Invoke(content);

            return _baseStream.Write(content);
        }

        public bool Write(byte[] content, int length)
        {
            // Byte writes echo the first length bytes as hyphen-separated hex pairs; e.g. {0x1B,
            // 0x41} with length 2 gives "1B-41". A length beyond the array makes BitConverter
            // throw before anything is written.
            TerminalWrite?.Invoke(BitConverter.ToString(content, 0, length));

            return _baseStream.Write(content, length);
        }

        public bool WriteEncoded(string content, TextEncoding encoding)
        {
            // Echoes the text as given, not in the requested encoding.
            TerminalWrite?.Invoke(content);

            return _baseStream.WriteEncoded(content, encoding);
        }

        public bool WriteEncoded(byte[] content, int length, TextEncoding encoding)
        {
            TerminalWrite?.Invoke(BitConverter.ToString(content, 0, length));

            return _baseStream.WriteEncoded(content, length, encoding);
        }

        public Task<bool> WriteAsync(string content)
        {
            TerminalWrite?.Invoke(content);

            return _baseStream.WriteAsync(content);
        }

        public Task<bool> WriteAsync(byte[] content, int length)
        {
            TerminalWrite?.Invoke(BitConverter.ToString(content, 0, length));

            return _baseStream.WriteAsync(content, length);
        }

        public event DataEvent OnNewData;
        public event DataEvent OnTrigger;

        public event DataEvent OnConnected;
        public event DataEvent OnDisconnected;

        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path removes the four handlers from the base stream.
            if (disposing)
            {
                _baseStream.OnConnected -= DoOnConnectedEvent;
                _baseStream.OnDisconnected -= DoOnOnDisconnectedEvent;
                _baseStream.OnNewData -= DoOnNewDataEvent;
                _baseStream.OnTrigger -= DoOnTriggerEvent;
            }
        }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        ~TerminalStreamWrapper() { Dispose(false); }

        private void DoOnConnectedEvent(object o, DataEventArgs a)
        {
            OnConnected?.Invoke(o, a);
        }

        private void DoOnOnDisconnectedEvent(object o, DataEventArgs a)
        {
            OnDisconnected?.Invoke(o, a);
        }

        private void DoOnNewDataEvent(object o, DataEventArgs a)
        {
            OnNewData?.Invoke(o, a); 
        }

        private void DoOnTriggerEvent(object o, DataEventArgs a)
        {
            OnTrigger?.Invoke(o, a);
        }

        /// <summary>
        /// Awaiting adds nothing here: the result and any exception come from the base stream.
        /// </summary>
        public async Task<int> Open()
        {
            return await _baseStream.Open();
        }

        public async Task<bool> Close()
        {
            return await _baseStream.Close();
        }

        public bool isConnected
        {
            get
            {
                return _baseStream.isConnected;
            }
        }

        public bool Opening
        {
            get
            {
                return _baseStream.Opening;
            }
        }

        public string Read()
        {
            return _baseStream.Read();
        }
        
        public int ReadByte(out byte read)
        {
            return _baseStream.ReadByte(out read);
        }

        public void SetTrigger(string trigger)
        {
            _baseStream.SetTrigger(trigger);
        }

        public void AddTrigger(string trigger)
        {
            _baseStream.AddTrigger(trigger);
        }

        public void RemoveTrigger(string trigger)
        {
            _baseStream.RemoveTrigger(trigger);
        }

        public void SetTimer(long millisec)
        {
            _baseStream.SetTimer(millisec);
        }

        public void StartEventBasedRead()
        {
            _baseStream.StartEventBasedRead();
        }

        public void StopEventBasedRead()
        {
            _baseStream.StopEventBasedRead();
        }

    }
}
