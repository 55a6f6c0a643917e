/*
 * Carries one measurement row of a sensor-database input: its parameter and sensor type, active
 * and subsensor flags, measurement code, ID and display text. The properties are plain
 * auto-properties, so setting them raises no notification despite the MvvmCross base.
 */
namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    using MvvmCross.ViewModels;
    using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Constants;

    public class SensorDatabaseInputMeasurement : MvxNotifyPropertyChanged
    {
        public SensorDatabaseParamTypes ParamType { get; set; }
        public MeasurementTableParameterSensorTypes SensorType { get; set; }
        public bool Active { get; set; }
        public bool Subsensor { get; set; }
        public byte SensorMeasurement { get; set; }
        /// <summary>
        /// Defaults to MEASUREMENT_NONE, so a row whose ID is never set reads as no measurement.
        /// </summary>
        public ushort ID { get; set; } = SensorDatabaseConstants.MEASUREMENT_NONE;
        public string Label { get; set; } = "";
        public string Unit { get; set; } = "";
    }
}
