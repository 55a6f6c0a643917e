namespace Melvato.Core.Connection
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Melvato.Core.Common.Helpers.CustomEncoding;
    using Melvato.Core.Logging;

    /// <summary>
    /// Base of every connection. It holds the events of IStreamWrapper, the trigger sequences and
    /// the timer: received bytes handed to DoOnNewData raise OnNewData, and are collected in a
    /// DataBuffer while triggers or a timer are set. A found trigger raises OnTrigger with the data
    /// up to and including the trigger; an elapsed timer raises OnTrigger with the data collected
    /// since the last trigger or timer event. Strings go out in the melvato encoding unless another
    /// TextEncoding is given.
    /// </summary>
    public abstract class BaseConnection : IStreamWrapper, IInterfaceHandler
    {
        #region Fields

        /// <summary>
        /// Set by an implementation while its Open runs.
        /// </summary>
        protected bool m_Opening;

        /// <summary>
        /// Current state of the RS232 signal lines.
        /// </summary>
        protected SUB9 m_InterfaceMode = SUB9.None;

        private readonly object triggerLock = new object();
        private readonly List<byte[]> triggers = new List<byte[]>();
        private readonly DataBuffer triggerBuffer = new DataBuffer(1024);
        private Timer elapsedTimer;

        #endregion

        #region Events

        public event DataEvent OnNewData;
        public event DataEvent OnTrigger;
        public event DataEvent OnConnected;
        public event DataEvent OnDisconnected;
        public event InterfaceEvent OnInterfaceChange;

        #endregion

        #region Connection

        /// <summary>
        /// Whether this connection can serve the given data source; constructors refuse the others.
        /// </summary>
        protected abstract bool IsSupported(DataSource type);

        public abstract Task<int> Open();
        public abstract Task<bool> Close();
        public abstract bool isConnected { get; }

        public virtual bool Opening
        {
            get
            {
                return m_Opening;
            }
        }

        /// <summary>
        /// Stops the timer; implementations release their streams too.
        /// </summary>
        public virtual void Dispose()
        {
            SetTimer(0);
        }

        /// <summary>
        /// Called with the exceptions of reading and writing; the default logs them.
        /// </summary>
        protected virtual void handleAppSerialError(Exception exc)
        {
            Logger.ClassedError(this, "connection error: " + exc.Message);
        }

        #endregion

        #region Write and read

        public virtual bool Write(string content)
        {
            return WriteEncoded(content, TextEncoding.melvato);
        }

        public virtual bool WriteEncoded(string content, TextEncoding encoding)
        {
            byte[] bytes = GetEncoding(encoding).GetBytes(content);
            return Write(bytes, bytes.Length);
        }

        public abstract bool Write(byte[] content, int length);

        /// <summary>
        /// The bytes are taken as melvato-encoded text and sent in the given encoding.
        /// </summary>
        public virtual bool WriteEncoded(byte[] content, int length, TextEncoding encoding)
        {
            if (encoding == TextEncoding.none || encoding == TextEncoding.melvato)
            {
                return Write(content, length);
            }
            byte[] bytes = GetEncoding(encoding).GetBytes(CustomEncoding.melvatoEncoding.GetString(content, 0, length));
            return Write(bytes, bytes.Length);
        }

        public virtual Task<bool> WriteAsync(string content)
        {
            byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(content);
            return WriteAsync(bytes, bytes.Length);
        }

        public abstract Task<bool> WriteAsync(byte[] content, int length);

        public abstract string Read();

        /// <summary>
        /// Returns the number of bytes read, 1 or 0.
        /// </summary>
        public abstract int ReadByte(out byte read);

        public abstract void StartEventBasedRead();
        public abstract void StopEventBasedRead();

        /// <summary>
        /// The encoding of a TextEncoding; none and melvato give the melvato encoding of the wire.
        /// </summary>
        internal static Encoding GetEncoding(TextEncoding encoding)
        {
            switch (encoding)
            {
                case TextEncoding.unicode:
                    return Encoding.Unicode;
                case TextEncoding.utf8:
                    return Encoding.UTF8;
                default:
                    return CustomEncoding.melvatoEncoding;
            }
        }

        #endregion

        #region Trigger and timer

        /// <summary>
        /// Replaces all triggers by this one and drops the collected data; null or empty clears the
        /// triggers.
        /// </summary>
        public virtual void SetTrigger(string trigger)
        {
            lock (triggerLock)
            {
                triggers.Clear();
                triggerBuffer.Reset();
                if (!String.IsNullOrEmpty(trigger))
                {
                    triggers.Add(CustomEncoding.melvatoEncoding.GetBytes(trigger));
                }
            }
        }

        public virtual void AddTrigger(string trigger)
        {
            if (String.IsNullOrEmpty(trigger))
            {
                return;
            }
            byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(trigger);
            lock (triggerLock)
            {
                if (!triggers.Any(t => t.SequenceEqual(bytes)))
                {
                    triggers.Add(bytes);
                }
            }
        }

        public virtual void RemoveTrigger(string trigger)
        {
            if (String.IsNullOrEmpty(trigger))
            {
                return;
            }
            byte[] bytes = CustomEncoding.melvatoEncoding.GetBytes(trigger);
            lock (triggerLock)
            {
                triggers.RemoveAll(t => t.SequenceEqual(bytes));
            }
        }

        /// <summary>
        /// Starts a timer with this period; 0 or less stops it.
        /// </summary>
        public virtual void SetTimer(long millisec)
        {
            lock (triggerLock)
            {
                if (elapsedTimer != null)
                {
                    elapsedTimer.Dispose();
                    elapsedTimer = null;
                }
                if (millisec > 0)
                {
                    elapsedTimer = new Timer(TimerElapsed, null, millisec, millisec);
                }
            }
        }

        private void TimerElapsed(object state)
        {
            byte[] collected;
            lock (triggerLock)
            {
                collected = new byte[triggerBuffer.Length];
                Array.Copy(triggerBuffer.Buffer, collected, collected.Length);
                triggerBuffer.Reset();
            }
            OnTrigger?.Invoke(this, new TriggerDataEventArgs(collected) { eventType = EventType.elapsedTimer });
        }

        /// <summary>
        /// Appends the received bytes to the trigger buffer and cuts off every found trigger, the
        /// earliest first; the rest stays for the next data.
        /// </summary>
        private List<TriggerDataEventArgs> FindTriggers(byte[] received)
        {
            List<TriggerDataEventArgs> found = new List<TriggerDataEventArgs>();
            lock (triggerLock)
            {
                if (triggers.Count == 0 && elapsedTimer == null)
                {
                    return found;
                }
                triggerBuffer.AddBytes(received, received.Length);

                while (triggers.Count > 0)
                {
                    int position = -1;
                    byte[] trigger = null;
                    foreach (byte[] t in triggers)
                    {
                        int p = IndexOf(triggerBuffer.Buffer, triggerBuffer.Length, t);
                        if (p >= 0 && (position < 0 || p < position))
                        {
                            position = p;
                            trigger = t;
                        }
                    }
                    if (position < 0)
                    {
                        break;
                    }

                    int end = position + trigger.Length;
                    byte[] data = new byte[end];
                    Array.Copy(triggerBuffer.Buffer, data, end);
                    byte[] rest = new byte[triggerBuffer.Length - end];
                    Array.Copy(triggerBuffer.Buffer, end, rest, 0, rest.Length);
                    triggerBuffer.Reset();
                    triggerBuffer.AddBytes(rest, rest.Length);

                    found.Add(new TriggerDataEventArgs(data, trigger));
                }
            }
            return found;
        }

        private static int IndexOf(byte[] buffer, int length, byte[] pattern)
        {
            for (int i = 0; i <= length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Interface lines

        /// <summary>
        /// A connection without RS232 lines cannot set them; serial connections override this.
        /// </summary>
        public virtual bool SetInterfaceMode(SUB9 sub9, bool mode)
        {
            return false;
        }

        public virtual bool GetInterfaceMode(SUB9 sub9)
        {
            return sub9 != SUB9.None && (m_InterfaceMode & sub9) == sub9;
        }

        /// <summary>
        /// Flips the lines for millisec milliseconds, then sets them back; nothing happens when
        /// they cannot be set.
        /// </summary>
        public virtual async Task ToggleInterfaceMode(SUB9 sub9, int millisec)
        {
            bool mode = GetInterfaceMode(sub9);
            if (SetInterfaceMode(sub9, !mode))
            {
                await Task.Delay(millisec);
                SetInterfaceMode(sub9, mode);
            }
        }

        #endregion

        #region Raise events

        protected void DoOnConnect()
        {
            OnConnected?.Invoke(this, null);
        }

        protected void DoOnDisconnect()
        {
            OnDisconnected?.Invoke(this, null);
        }

        /// <summary>
        /// Hands received bytes to OnNewData, then to the triggers.
        /// </summary>
        protected void DoOnNewData(byte[] buffer, int length)
        {
            byte[] received = new byte[length];
            Array.Copy(buffer, received, length);

            OnNewData?.Invoke(this, new NewDataEventArgs(received));

            foreach (TriggerDataEventArgs a in FindTriggers(received))
            {
                OnTrigger?.Invoke(this, a);
            }
        }

        protected void DoOnInterfaceChange(InterfaceEventArgs a)
        {
            OnInterfaceChange?.Invoke(this, a);
        }

        #endregion
    }
}
