using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Melvato.Core.Connection;
using Xunit;

// The app's singletons are process-wide: every test of the assembly runs one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Commander.Tests.Connection
{
    /// <summary>
    /// The collection of the tests that use ConnectionObject.Instance or the Mvx registry.
    /// </summary>
    public class ConnectionCollection
    {
        public const string Name = "ConnectionObject";
    }

    /// <summary>
    /// In-memory stream: remembers what is written and hands each written text to Device; a
    /// non-null answer comes back as received data (8-bit characters).
    /// </summary>
    public sealed class MemoryStreamWrapper : IStreamWrapper
    {
        public readonly List<string> Written = new List<string>();
        public Func<string, string> Device;
        private bool _connected;

        public event DataEvent OnNewData;
        public event DataEvent OnTrigger;
        public event DataEvent OnConnected;
        public event DataEvent OnDisconnected;

        public Task<int> Open() { _connected = true; OnConnected?.Invoke(this, null); return Task.FromResult(0); }
        public Task<bool> Close() { _connected = false; OnDisconnected?.Invoke(this, null); return Task.FromResult(true); }
        public bool isConnected => _connected;
        public bool Opening => false;

        /// <summary>Raises received bytes as the device would.</summary>
        public void Receive(string text) => OnNewData?.Invoke(this, new NewDataEventArgs(Encoding.Latin1.GetBytes(text)));

        public bool Write(string content)
        {
            Written.Add(content);
            string answer = Device?.Invoke(content);
            if (answer != null) Receive(answer);
            return _connected;
        }
        public bool WriteEncoded(string content, TextEncoding encoding) => Write(content);
        public bool Write(byte[] content, int length) => Write(Encoding.Latin1.GetString(content, 0, length));
        public bool WriteEncoded(byte[] content, int length, TextEncoding encoding) => Write(content, length);
        public Task<bool> WriteAsync(string content) => Task.FromResult(Write(content));
        public Task<bool> WriteAsync(byte[] content, int length) => Task.FromResult(Write(content, length));
        public string Read() => "";
        public int ReadByte(out byte read) { read = 0; return 0; }
        public void SetTrigger(string trigger) { }
        public void AddTrigger(string trigger) { }
        public void RemoveTrigger(string trigger) { }
        public void SetTimer(long millisec) { }
        public void StartEventBasedRead() { }
        public void StopEventBasedRead() { }
        public void Dispose() { }
    }

    /// <summary>Hands out one prepared stream and remembers the data source it was asked for.</summary>
    public sealed class MemoryStreamFactory : IStreamFactory, ILoggerFactory
    {
        public readonly MemoryStreamWrapper Stream = new MemoryStreamWrapper();
        public readonly List<DataSource> Requested = new List<DataSource>();

        public IStreamWrapper Create(DataSource type, IStreamInitParams parameter)
        {
            Requested.Add(type);
            return Stream;
        }

        public IStreamWrapper Create(IStreamWrapper stream) => stream;
    }
}
