/*
 * Page identifiers, each parent followed by its Parent_Child members. Values are implicit from 0
 * in declaration order, so inserting a member renumbers all later ones.
 */
namespace Commander.Core.Base.Helpers.Database
{
    public enum DataPageTypes
    {
        Measurement,
        Measurement_Measurement,
        Measurement_Calibration,
        Measurement_Uncertainty,
        Measurement_Parameter,
        Measurement_Data,
        Measurement_Sensors,

        CalibrationSetup,
        CalibrationSetup_Calibration,

        SensorCalibration,
        SensorCalibration_Calibration,

        Station,
        Station_Station,

        Sensor,
        Sensor_Sensor,
    }
}
