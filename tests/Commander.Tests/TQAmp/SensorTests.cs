/*
 * Tests how Sensor parses incoming text lines and how SensorManager adds a sensor again after a
 * failed open. Line frames content with TQProtocolHelpers.AddFrame and ends it with a carriage
 * return. Receive feeds that text as ASCII bytes through OnNewData, as a connection would. Each
 * test subscribes to the sensor's events and checks what they carry, covering value, header and
 * error lines, a line split over reads, address filtering and a damaged line. The last test
 * registers, as the process-wide IStreamFactory, a factory whose first stream cannot open.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Protocol.Models.TQ;
using Commander.Core.TQAmp;
using Commander.Tests.Connection;
using Melvato.Core.Connection;
using MvvmCross;
using Xunit;

namespace Commander.Tests.TQAmp
{
    public class SensorTests
    {
        /// <summary>A line as the sensor sends it: framed with CRC, ended by carriage return.</summary>
        private static string Line(string content) => TQProtocolHelpers.AddFrame(content) + "\r";

        /// <summary>
        /// The sender is null; only the byte payload matters to OnNewData here.
        /// </summary>
        private static void Receive(Sensor sensor, string text) => sensor.OnNewData(null, new NewDataEventArgs(Encoding.ASCII.GetBytes(text)));

        /// <summary>
        /// Every test uses the same sensor name and address, and lines addressed 1 or x are
        /// expected to be taken.
        /// </summary>
        private static Sensor NewSensor() => new Sensor(TQAmplifierTypes.TQAmpV2, TQConnectionTypes.BluetoothLE, TQRequestModes.Parallel, "sensor1", "1");

        [Fact]
        public void ValueLine_RaisesSensorData()
        {
            var sensor = NewSensor();
            var received = new List<SensorValues>();
            sensor.OnNewSensorData += (o, a) => received.Add(a.Sensor);

            Receive(sensor, Line("y1|2024-05-01|12:30:15|123456|2150|3600"));

            SensorValues values = Assert.Single(received);
            Assert.Equal(TQValuesTypes.Pushing, values.ValuesType);
            Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 15), values.TimeStamp);
            // Worked scaling from the line: 123456 is expected as 12.3456, 2150 as 21.5 °C and
            // 3600 as 3.6, all compared to 6 decimal places.
            Assert.Equal(12.3456, values.Value, 6);
            Assert.Equal(21.5, values.Temperature, 6);
            Assert.Equal(3.6, values.Battery, 6);
        }

        [Fact]
        public void LineSplitOverTwoReads_ParsedOnceComplete()
        {
            var sensor = NewSensor();
            int count = 0;
            sensor.OnNewSensorData += (o, a) => count++;
            string line = Line("z1|2024-05-01|12:30:16|100000|2000|3500");

            // The first 10 characters hold no carriage return, so no event is expected until the
            // rest arrives.
            Receive(sensor, line.Substring(0, 10));
            Assert.Equal(0, count);
            Receive(sensor, line.Substring(10));
            Assert.Equal(1, count);
        }

        [Fact]
        public void HeaderLine_GivesStartAndSensorType()
        {
            var sensor = NewSensor();
            SensorValues header = null, data = null;
            sensor.OnNewSensorHeader += (o, a) => header = a.Sensor;
            sensor.OnNewSensorData += (o, a) => data = a.Sensor;

            // Header and value line arrive in one read. The header's 0000002A is expected as
            // measurement ID 42 (hex 2A), and the value line after it is expected to carry the
            // measuring type set by the header.
            Receive(sensor, Line("h1|2024-05-01|12:00:00|0000002A|ST01|1") + Line("y1|2024-05-01|12:00:01|100000|2000|3500"));

            Assert.Equal(new DateTime(2024, 5, 1, 12, 0, 0), header.StartTime);
            Assert.Equal(42u, header.MeasurementID);
            Assert.Equal(TQMeasurementModes.Conductivity, data.MeasuringType);
        }

        [Fact]
        public void ErrorLine_RaisesSensorError()
        {
            var sensor = NewSensor();
            TQErrorCodes? error = null;
            sensor.OnSensorError += (o, code) => error = code;

            Receive(sensor, Line("e1|05"));

            Assert.Equal(TQErrorCodes.CommandNFailed, error);
        }

        [Theory]
        [InlineData("y1|2024-05-01|12:30:15|123456|2150|3600", 1)]
        [InlineData("yx|2024-05-01|12:30:15|123456|2150|3600", 1)] // wildcard address
        [InlineData("y2|2024-05-01|12:30:15|123456|2150|3600", 0)] // another sensor on the same port
        public void Address_OnlyOwnOrWildcardTaken(string content, int expected)
        {
            var sensor = NewSensor();
            int count = 0;
            sensor.OnNewSensorData += (o, a) => count++;

            Receive(sensor, Line(content));

            Assert.Equal(expected, count);
        }

        [Fact]
        public void WrongCrc_LineDropped()
        {
            var sensor = NewSensor();
            int count = 0;
            sensor.OnNewSensorData += (o, a) => count++;
            string line = Line("y1|2024-05-01|12:30:15|123456|2150|3600");

            // The payload is changed after framing, so the frame's check value no longer matches
            // and the line is expected to raise no event.
            Receive(sensor, line.Replace("123456", "123457"));

            Assert.Equal(0, count);
        }

        /// <summary>A stream that cannot be opened.</summary>
        public class UnopenableStream : DispatchProxy
        {
            /// <summary>
            /// Open reports -1 and Close reports true. Every other member returns its return type's
            /// default, or null for void and reference types.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                if (method.Name == nameof(IStreamWrapper.Open)) return Task.FromResult(-1);
                if (method.Name == nameof(IStreamWrapper.Close)) return Task.FromResult(true);
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        /// <summary>Hands out a stream that cannot be opened first, then streams that open.</summary>
        private sealed class OpenFailsFirstFactory : IStreamFactory
        {
            /// <summary>
            /// False until the first Create, which hands out the unopenable stream.
            /// </summary>
            private bool _failed;

            public IStreamWrapper Create(DataSource type, IStreamInitParams parameter)
            {
                // Every call after the first gets an in-memory stream that opens.
                if (_failed) return new MemoryStreamWrapper();
                _failed = true;
                return DispatchProxy.Create<IStreamWrapper, UnopenableStream>();
            }
        }

        [Fact]
        public async Task AddSensor_AfterFailedOpen_SameSensorAddedAgain()
        {
            // The registration replaces any factory registered before it in this process.
            Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(new OpenFailsFirstFactory());
            using var manager = new SensorManager();

            // The first attempt gets the unopenable stream and is expected to give null.
            Assert.Null(await manager.AddSensor(TQConnectionTypes.BluetoothLE, TQRequestModes.Parallel, CancellationToken.None, "sensor1", "1", "0000"));
            // The same name and address must be accepted again, so the failed attempt must not
            // leave the sensor behind in the manager.
            Assert.NotNull(await manager.AddSensor(TQConnectionTypes.BluetoothLE, TQRequestModes.Parallel, CancellationToken.None, "sensor1", "1", "0000"));
        }
    }
}
