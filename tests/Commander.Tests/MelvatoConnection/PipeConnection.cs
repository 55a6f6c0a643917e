using System;
using System.IO;
using System.IO.Pipelines;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.CustomEncoding;
using Melvato.Core.Connection;

namespace Commander.Tests.MelvatoConnection
{
    /// <summary>
    /// Connection over an in-memory pipe: Feed puts bytes on its input, Written holds its output,
    /// Answer (if set) replies to each write after a short delay, like a device would.
    /// </summary>
    public class PipeConnection : BaseImplementerConnection
    {
        private Pipe pipe;

        public MemoryStream Written { get; } = new MemoryStream();
        public Func<string, string> Answer { get; set; }

        public PipeConnection() : base(DataSource.socket, null)
        {
        }

        protected override bool IsSupported(DataSource type)
        {
            return type == DataSource.socket;
        }

        public override Task<int> Open()
        {
            pipe = new Pipe();
            inputStream = pipe.Reader.AsStream();
            outputStream = Written;
            m_StreamsOpened = true;
            DoOnConnect();
            return Task.FromResult(0);
        }

        public override bool Write(byte[] content, int length)
        {
            bool written = base.Write(content, length);
            string reply = Answer?.Invoke(CustomEncoding.melvatoEncoding.GetString(content, 0, length));
            if (reply != null)
            {
                Task.Delay(30).ContinueWith(_ => Feed(reply));
            }
            return written;
        }

        public string WrittenText => CustomEncoding.melvatoEncoding.GetString(Written.ToArray());

        public void Feed(string text)
        {
            Feed(CustomEncoding.melvatoEncoding.GetBytes(text));
        }

        public void Feed(byte[] bytes)
        {
            pipe.Writer.WriteAsync(bytes).AsTask().Wait();
        }

        /// <summary>
        /// The far end closes: the reader sees the end of the stream.
        /// </summary>
        public void Hangup()
        {
            pipe.Writer.Complete();
        }
    }
}
