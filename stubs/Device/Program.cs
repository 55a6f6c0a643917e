// Stand-in for the radar sensor that the app's radar gun screens reach over a socket: starts the
// sensor (RadarSensor.cs) on 127.0.0.1 at the port given on the command line.
using System;
using System.Threading;

namespace Commander.Device
{
    /// <summary>
    /// dotnet run --project stubs/Device [port]: runs the radar sensor stand-in (default port 8899)
    /// until Ctrl+C, printing each request that reaches it and each change of its state.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : RadarSensor.DefaultPort;
            using (ManualResetEventSlim stop = new ManualResetEventSlim())
            using (RadarSensor sensor = new RadarSensor(port, Console.Out))
            {
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                Console.WriteLine("Radar sensor at " + RadarSensor.Host + ":" + sensor.Port + ", address " + RadarSensor.Address + " (Ctrl+C ends it)");
                stop.Wait();
            }
            return 0;
        }
    }
}
