using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Protocol.Models.MelvatoProtocol;

namespace Commander.Tests.P003
{
    /// <summary>
    /// A logger on a TCP listener at 127.0.0.1 that speaks the framed device protocol
    /// (shared/device-protocol.md §3): address 00/01, identity, status and logger info, hiding,
    /// a small parameter list with item descriptions, reads and writes of values. Silent frames
    /// and frames to other addresses get no reply; a mute device answers nothing.
    /// </summary>
    public sealed class TestDevice : IDisposable
    {
        private static readonly Encoding Latin1 = Encoding.Latin1;

        private readonly TcpListener _listener;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private DateTime _hiddenuntil = DateTime.MinValue;

        public const string Key = "00";
        public const string Number = "01";
        public const string Address = Key + Number;

        /// <summary>The address the listener is reached at.</summary>
        public const string Host = "127.0.0.1";

        public int Port { get; }

        /// <summary>A mute device takes the connection but never answers.</summary>
        public bool Mute { get; set; }

        /// <summary>Letter and payload of every frame received, in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Number of connections accepted.</summary>
        public int Accepted { get; private set; }

        /// <summary>Parameter values by path.</summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>
        {
            { "AA", "42" },
            { "AB", "1.5" }
        };

        /// <summary>Parameter list: main menu, menu A, integer AA, float AB.</summary>
        public string ParameterList = "!0x08 0x00 0x0000!0x08 0x00 0x0001 A!0x00 0x00 0x0002 AA!0x01 0x00 0x0003 AB";

        /// <summary>Item descriptions by path ("" is the main menu).</summary>
        public Dictionary<string, string> Descriptions { get; } = new Dictionary<string, string>
        {
            { "", "!\"Main\"" },
            { "A", "!\"Menu\"" },
            { "AA", "!\"Count\"!x!0!100!\"n\"" },
            { "AB", "!\"Level\"!x!0!10!\"m\"" }
        };

        public string Identity = "ok* O:3.80.00 T:40 S:1.00.00 K:1/1 L:1/1 C:0x1234";
        public string Status = " V:1.00.00 h:1 N:00000042 o:00 E:0x0000 P:0 t:STANDIN s:L B:0x0000";
        public string LoggerInfo = "<E I:STANDIN01 i:12345678 H:0x1A2B R:1000 D:13.12.24 Z:10:00:00";

        public TestDevice()
        {
            _listener = new TcpListener(IPAddress.Parse(Host), 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _ = AcceptLoop();
        }

        /// <summary>Writes of one path, in order.</summary>
        public IEnumerable<string> WritesOf(string path)
        {
            lock (Requests)
            {
                return Requests.Where(r => (r[0] == 'W' || r[0] == 'T') && r.Substring(1).StartsWith(path + "=")).ToList();
            }
        }

        private async Task AcceptLoop()
        {
            while (!_stop.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync(_stop.Token);
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients)
                {
                    _clients.Add(client);
                    Accepted++;
                }
                _ = Serve(client);
            }
        }

        private async Task Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var buffer = new byte[4096];
            var pending = new StringBuilder();
            try
            {
                while (true)
                {
                    int count = await stream.ReadAsync(buffer, 0, buffer.Length, _stop.Token);
                    if (count == 0)
                    {
                        return;
                    }
                    pending.Append(Latin1.GetString(buffer, 0, count));
                    // Everything outside #...; (wake-up blank, ESC, CR/LF) is skipped.
                    while (true)
                    {
                        string text = pending.ToString();
                        int start = text.IndexOf('#');
                        if (start < 0)
                        {
                            pending.Clear();
                            break;
                        }
                        int end = text.IndexOf(';', start);
                        if (end < 0)
                        {
                            pending.Remove(0, start);
                            break;
                        }
                        pending.Remove(0, end + 1);
                        string reply = Handle(text.Substring(start, end - start + 1));
                        if (reply != null && !Mute)
                        {
                            byte[] bytes = Latin1.GetBytes(reply);
                            await stream.WriteAsync(bytes, 0, bytes.Length, _stop.Token);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // closed by the client or by Dispose
            }
        }

        /// <summary>Checks one frame and gives the reply, or null for none.</summary>
        private string Handle(string frame)
        {
            // #Lkkdd<payload>|CCCC;
            if (frame.Length < 12 || MelvatoProtocolCRC16.Calculate(frame.Substring(0, frame.Length - 5)) != frame.Substring(frame.Length - 5, 4))
            {
                return null;
            }
            char letter = frame[1];
            string key = frame.Substring(2, 2);
            string number = frame.Substring(4, 2);
            string payload = frame.Substring(6, frame.Length - 11);
            if (payload.EndsWith("|"))
            {
                payload = payload.Substring(0, payload.Length - 1);
            }
            lock (Requests)
            {
                Requests.Add(letter + payload);
            }

            bool own = key == Key && number == Number;
            bool broadcast = (key == "99" || number == "99") && (key == "99" || key == Key);
            if (!own && !(broadcast && DateTime.Now >= _hiddenuntil))
            {
                return null;
            }
            if (payload.StartsWith("_ts"))
            {
                _hiddenuntil = DateTime.MinValue;
            }
            if (letter == 'S')
            {
                return null;
            }

            if (payload == "*")
            {
                return Frame('A', Identity);
            }
            if (payload == "<")
            {
                return Frame('A', Status);
            }
            if (payload == "<E")
            {
                return Frame('A', LoggerInfo);
            }
            if (payload.StartsWith("_hi"))
            {
                _hiddenuntil = DateTime.Now.AddSeconds(int.Parse(payload.Substring(3)));
                return Frame('A', "ok" + payload);
            }
            if (payload.StartsWith("_") || payload.StartsWith("$"))
            {
                return Frame('A', "ok" + payload);
            }
            if (payload == "/")
            {
                return Part(payload, ParameterList);
            }
            if (payload == "&?")
            {
                return Part(payload, "!0x0001 \"Test error\"");
            }
            if (payload.EndsWith("?") && Descriptions.TryGetValue(payload.Substring(0, payload.Length - 1), out string description))
            {
                return Part(payload, description);
            }
            string[] fields = payload.Split('|');
            if (fields.All(f => f.Contains("=")))
            {
                foreach (string field in fields)
                {
                    int eq = field.IndexOf('=');
                    Values[field.Substring(0, eq)] = field.Substring(eq + 1);
                }
                return Frame('A', payload);
            }
            if (fields.All(f => Values.ContainsKey(f)))
            {
                return Frame('A', string.Join("|", fields.Select(f => f + "=" + Values[f])));
            }
            return Frame('A', "na" + payload);
        }

        private static string Frame(char letter, string content)
        {
            string frame = "#" + letter + Address + content + "|";
            return frame + MelvatoProtocolCRC16.Calculate(frame) + ";\r\n";
        }

        /// <summary>Part mode: e frame with the delay code, the block, closing frame with the block CRC.</summary>
        private static string Part(string payload, string block)
        {
            ushort crc = MelvatoProtocolCRC16.Calculate(Latin1.GetBytes(block));
            return Frame('e', payload + "05") + block + Frame('A', "c:0x" + crc.ToString("X4"));
        }

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Stop();
            lock (_clients)
            {
                foreach (var client in _clients)
                {
                    client.Dispose();
                }
            }
        }
    }
}
