/*
 * Data kinds with implicit values; None is 0, which is the default of an unassigned DataTypes
 * field.
 */
namespace Commander.Core.Base.Helpers.Database
{
    public enum DataTypes
    {
        None,
        //TQ-Commander
        TQMeasurement,
        TQCalibrationSetup,
        TQSensorCalibration,
        TQSensor,

        //RQ-Commander
        ProfilerMeasurement,
        ProfilerProfile,

        //Central-Commander
        Station,
    }
}
