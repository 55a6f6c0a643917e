// Stand-in for the radar sensor (a surface-velocity radar over the water) that the app's radar gun
// screens reach over a socket, since no such device is at hand: it speaks the framed device
// protocol on 127.0.0.1 and answers from its own state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Protocol.Models.MelvatoProtocol;

namespace Commander.Device
{
    /// <summary>
    /// A radar sensor (device type 0x20) at address 00/01 on a TCP listener: identity, status and
    /// logger info, hiding, the parameter list with its item descriptions (the viewing direction
    /// and the measurement duration, the two items the radar gun pages read), reads and writes of
    /// values, the measurement ("$mt": one reading a second for the measurement duration, then the
    /// spectrum and the last reading) and the live reading ("$pt": a reading just after the
    /// answer). Silent frames and frames to other addresses get no reply; a mute sensor answers
    /// nothing. A line typed in a terminal (ended by CR LF) is a request too, answered in plain
    /// text. Every request and every change of its state goes to the log.
    /// </summary>
    public sealed class RadarSensor : IDisposable
    {
        #region Constants

        public const string Host = "127.0.0.1";
        public const int DefaultPort = 8899;
        public const string Key = "00";
        public const string Number = "01";
        public const string Address = Key + Number;

        /// <summary>Path of the viewing direction: 1 downstream, 2 upstream, 3 unknown.</summary>
        public const string ViewingDirectionPath = "A";

        /// <summary>Path of the measurement duration in seconds.</summary>
        public const string MeasurementDurationPath = "B";

        private static readonly Encoding Latin1 = Encoding.Latin1;
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// The parameter list: path, type, address and description. The addresses are the radar's
        /// (104 viewing direction, 70 measurement duration), by which the app names the items.
        /// </summary>
        private static readonly (string Path, byte Type, ushort Address, string Description)[] Items =
        {
            ("", 0x08, 0, "!\"Radar sensor\""),
            (ViewingDirectionPath, 0x04, 104, "!\"Viewing direction\"!x!01=\"Downstream\"!02=\"Upstream\"!03=\"Unknown\""),
            (MeasurementDurationPath, 0x00, 70, "!\"Measurement duration\"!x!5!240!\"s\"")
        };

        #endregion

        #region Fields

        private readonly TcpListener _listener;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly TextWriter _log;
        private DateTime _hiddenuntil = DateTime.MinValue;
        private int _measurements;

        #endregion

        #region Properties

        public int Port { get; }

        /// <summary>A mute sensor takes the connection but never answers.</summary>
        public bool Mute { get; set; }

        /// <summary>Letter and payload of every frame received, in order.</summary>
        public List<string> Requests { get; } = new List<string>();

        /// <summary>Number of connections accepted.</summary>
        public int Accepted { get; private set; }

        /// <summary>Parameter values by path.</summary>
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>
        {
            { ViewingDirectionPath, "2" },
            { MeasurementDurationPath, "20" }
        };

        /// <summary>Surface velocity of the water toward the sensor, m/s.</summary>
        public double Flow { get; set; } = 1.25;

        #endregion

        #region Construction

        /// <summary>Listens on 127.0.0.1 at port (0: a free one); the log gets every request and change.</summary>
        public RadarSensor(int port, TextWriter log) : this(Host, port, log)
        {
        }

        /// <summary>Listens on the loopback address host (127.x.y.z) at port.</summary>
        public RadarSensor(string host, int port, TextWriter log)
        {
            _log = log;
            _listener = new TcpListener(IPAddress.Parse(host), port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _ = AcceptLoop();
        }

        public void Dispose()
        {
            _stop.Cancel();
            _listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                {
                    client.Dispose();
                }
            }
        }

        #endregion

        #region Connection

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
                Print("connected: " + client.Client.RemoteEndPoint);
                _ = Serve(client);
            }
        }

        private async Task Serve(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            byte[] buffer = new byte[4096];
            StringBuilder pending = new StringBuilder();
            try
            {
                int count;
                while ((count = await stream.ReadAsync(buffer, 0, buffer.Length, _stop.Token)) > 0)
                {
                    pending.Append(Latin1.GetString(buffer, 0, count));
                    // A frame is #...; a line ended by CR LF before any # is typed in a terminal.
                    // Everything else (wake-up blank, ESC) is skipped.
                    while (true)
                    {
                        string text = pending.ToString();
                        int start = text.IndexOf('#');
                        int line = text.IndexOf("\r\n");
                        if (line >= 0 && (start < 0 || line < start))
                        {
                            pending.Remove(0, line + 2);
                            string typed = text.Substring(0, line).Trim(' ', '\x1b');
                            if (typed.Length > 0)
                            {
                                Print("<- (typed) " + typed);
                                Send(stream, Answer('R', typed, stream, false));
                            }
                            continue;
                        }
                        int end = start < 0 ? -1 : text.IndexOf(';', start);
                        if (end < 0)
                        {
                            pending.Remove(0, Math.Max(start, 0));
                            break;
                        }
                        pending.Remove(0, end + 1);
                        Send(stream, Handle(text.Substring(start, end - start + 1), stream));
                    }
                }
            }
            catch (Exception)
            {
                // closed by the client or by Dispose
            }
            Print("disconnected");
        }

        private void Send(NetworkStream stream, string text)
        {
            if (text != null && !Mute)
            {
                byte[] bytes = Latin1.GetBytes(text);
                lock (stream)
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        private void Print(string text)
        {
            lock (_log)
            {
                _log.WriteLine(text);
            }
        }

        #endregion

        #region Requests

        /// <summary>Checks one frame and gives the reply, or null for none.</summary>
        private string Handle(string frame, NetworkStream stream)
        {
            // #Lkkdd<payload>|CCCC;
            if (frame.Length < 12 || MelvatoProtocolCRC16.Calculate(frame.Substring(0, frame.Length - 5)) != frame.Substring(frame.Length - 5, 4))
            {
                Print("<- (CRC wrong) " + frame);
                return null;
            }
            char letter = frame[1];
            string key = frame.Substring(2, 2);
            string number = frame.Substring(4, 2);
            string payload = frame.Substring(6, frame.Length - 11).TrimEnd('|');
            lock (Requests)
            {
                Requests.Add(letter + payload);
            }
            Print("<- " + letter + key + number + " " + payload);

            bool own = key == Key && number == Number;
            bool broadcast = (key == "99" || number == "99") && (key == "99" || key == Key);
            if (!own && !(broadcast && DateTime.Now >= _hiddenuntil))
            {
                return null;
            }
            if (payload.StartsWith("_ts") && _hiddenuntil > DateTime.MinValue)
            {
                _hiddenuntil = DateTime.MinValue;
                Print("   visible");
            }
            return Answer(letter, payload, stream, true);
        }

        /// <summary>
        /// The reply to a request: framed, or for a line typed in a terminal the bare content (a
        /// block without its part frames) and CR LF. Silent requests get none.
        /// </summary>
        private string Answer(char letter, string payload, NetworkStream stream, bool framed)
        {
            Func<string, string> reply = content => framed ? Frame('A', content) : content + "\r\n";
            Func<string, string> part = block => framed ? Part(payload, block) : block + "\r\n";
            if (letter == 'S')
            {
                return null;
            }

            switch (payload)
            {
                case "*":
                    return reply("ok* O:3.62.00 T:20 S:1.00.00 K:1/1 L:1/1 C:0x" + EpromCrc().ToString("X4"));
                case "<":
                    return reply(" V:1.00.00 h:1 N:00000042 o:00 E:0x0000 P:0 t:RADAR s:S B:0x0000");
                case "<E":
                    return reply("<E I:RADAR01 i:12345678 H:0x" + EpromCrc().ToString("X4") + " R:0 D:" + DateTime.Now.ToString("yyyy-MM-dd Z:HH:mm:ss", Invariant));
                case "/":
                    return part(string.Concat(Items.Select(i => string.Format(Invariant, "!0x{0:X2} 0x00 0x{1:X4}{2}", i.Type, i.Address, i.Path.Length > 0 ? " " + i.Path : ""))));
                case "&?":
                    return part("!0x0001 \"Radar signal too weak\"");
                case "$mt":
                    _ = Measure(stream);
                    return reply("ok" + payload);
                case "$pt":
                    _ = Read(stream);
                    return reply("ok" + payload);
            }
            if (payload.StartsWith("_hi") && int.TryParse(payload.Substring(3), NumberStyles.None, Invariant, out int seconds))
            {
                _hiddenuntil = DateTime.Now.AddSeconds(seconds);
                Print("   hidden for " + payload.Substring(3) + " s");
                return reply("ok" + payload);
            }
            if (payload.StartsWith("_") || payload.StartsWith("$"))
            {
                return reply("ok" + payload);
            }
            if (payload.EndsWith("?") && Items.Any(i => i.Path + "?" == payload))
            {
                return part(Items.First(i => i.Path + "?" == payload).Description);
            }
            string[] fields = payload.Split('|');
            if (fields.All(f => f.IndexOf('=') > 0 && Values.ContainsKey(f.Substring(0, f.IndexOf('=')))))
            {
                foreach (string field in fields)
                {
                    string path = field.Substring(0, field.IndexOf('='));
                    string value = field.Substring(field.IndexOf('=') + 1);
                    if (Values[path] != value)
                    {
                        Print("   " + Label(path) + ": " + Values[path] + " -> " + value);
                        Values[path] = value;
                    }
                }
                return reply(payload);
            }
            if (fields.All(f => Values.ContainsKey(f)))
            {
                return reply(string.Join("|", fields.Select(f => f + "=" + Values[f])));
            }
            return reply("na" + payload);
        }

        private static string Label(string path)
        {
            string description = Items.First(i => i.Path == path).Description;
            return description.Substring(2, description.IndexOf('"', 2) - 2);
        }

        /// <summary>The EPROM CRC the identity reports: it follows the values, as a device's does.</summary>
        private ushort EpromCrc()
        {
            return MelvatoProtocolCRC16.Calculate(Latin1.GetBytes(string.Join("|", Values.OrderBy(v => v.Key).Select(v => v.Key + "=" + v.Value))));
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

        #endregion

        #region Measurement

        /// <summary>
        /// The velocity read at second k of measurement n: the flow with a small ripple, negative
        /// when the sensor is set to look downstream.
        /// </summary>
        private double Velocity(int n, int k)
        {
            double sign = Values[ViewingDirectionPath] == "1" ? -1 : 1;
            return sign * Flow * (1 + 0.02 * Math.Sin(n * 7 + k));
        }

        /// <summary>
        /// A data string with channels 3 velocity (m/s), 4 quality (%), 9 opposite direction (%) and
        /// 10 supply voltage (V); "se" marks the last of a measurement.
        /// </summary>
        private string Reading(int n, bool last, int k = 0)
        {
            double velocity = Velocity(n, k);
            double quality = 80 + 10 * Math.Cos(n + k);
            double opposite = 5 + 2 * Math.Sin(n + k);
            double supply = 12.4 - 0.01 * n;
            Print(string.Format(Invariant, "   reading: velocity {0:F3} m/s, quality {1:F0} %, opposite {2:F1} %, supply {3:F2} V", velocity, quality, opposite, supply));
            return Frame('M', string.Format(Invariant, "G01{0}03{1,8:F3}|04{2,8:F0}|09{3,8:F1}|10{4,8:F2}", last ? "se" : "", velocity, quality, opposite, supply));
        }

        /// <summary>
        /// The Doppler spectrum of measurement n: the approaching (second column) and receding (third
        /// column) amplitude over 64 bins, peaking at the bin of the mean velocity (5 cm/s each).
        /// </summary>
        private string Spectrum(int n, int duration)
        {
            double velocity = Enumerable.Range(0, duration).Average(k => Velocity(n, k));
            int peak = Math.Min(63, (int)Math.Round(Math.Abs(velocity) / 0.05));
            StringBuilder block = new StringBuilder("Start Block\r\n");
            block.AppendFormat(Invariant, "Vel: {0}\r\nDur: {1}\r\n", (int)Math.Round(velocity * 1000), duration);
            for (int x = 0; x < 64; x++)
            {
                double amplitude = 20 + 1000 * Math.Exp(-Math.Pow((x - peak) / 3.0, 2));
                int approaching = (int)(velocity >= 0 ? amplitude : 20);
                int receding = (int)(velocity >= 0 ? 20 : amplitude);
                block.AppendFormat(Invariant, "{0}  {1}  {2}\r\n", x, approaching, receding);
            }
            return block.Append("Stop Block\r\n").ToString();
        }

        /// <summary>
        /// The live reading, a moment after the request's answer (the time the sensor takes to read
        /// its channels), so that it reaches the app as data of its own and not in the answer.
        /// </summary>
        private async Task Read(NetworkStream stream)
        {
            try
            {
                await Task.Delay(TimeSpan.FromSeconds(0.2), _stop.Token);
                Send(stream, Reading(_measurements, true));
            }
            catch (Exception)
            {
                // the connection or the sensor closed
            }
        }

        /// <summary>One reading a second for the measurement duration, then the spectrum and the last reading.</summary>
        private async Task Measure(NetworkStream stream)
        {
            int n = Interlocked.Increment(ref _measurements);
            int.TryParse(Values[MeasurementDurationPath], NumberStyles.None, Invariant, out int duration);
            duration = Math.Max(1, duration);
            Print("   measurement " + n + ": " + duration + " s");
            try
            {
                for (int k = 1; k < duration; k++)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1), _stop.Token);
                    Send(stream, Reading(n, false, k));
                }
                await Task.Delay(TimeSpan.FromSeconds(1), _stop.Token);
                Send(stream, Spectrum(n, duration));
                await Task.Delay(TimeSpan.FromSeconds(0.2), _stop.Token);
                Send(stream, Reading(n, true, duration));
                Print("   measurement " + n + " done");
            }
            catch (Exception)
            {
                // the connection or the sensor closed
            }
        }

        #endregion
    }
}
