/*
 * Bundles the measurement sensor, dialog mode, command task list, cancellation source and an
 * optional header, which stays null unless set, so they can be passed as one object.
 */
using Commander.Core.Tracer.Helpers.Communication.Constants;
using System.Threading;

namespace Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter
{
    public class MeasurementSensorNestedParameter
    {
        public MeasurementSensorObject MeasurementSensor { get; set; }
        public ConnectDialogModes Mode { get; set; }
        public Communication.TracerCommandsTaskList Tasks { get; set; }
        public CancellationTokenSource CancellationTokenSource { get; set; }
        public string Header { get; set; } = null;
    }
}
