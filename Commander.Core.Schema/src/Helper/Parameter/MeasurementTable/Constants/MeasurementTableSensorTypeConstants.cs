/*
 * Defines the byte codes for measurement-table sensor types; each code from 0x01 to 0x0B is used
 * exactly once, and one of them selects system inputs when the schema's sensor numbers are
 * counted.
 */
namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants
{
    public class MeasurementTableSensorTypeConstants
    {
        public const byte SENSORTYPE_AIN = 0x01;    // Analog
        public const byte SENSORTYPE_WIND = 0x02;   // Wind
        public const byte SENSORTYPE_COUNT = 0x03;  // Count
        public const byte SENSORTYPE_SDI12 = 0x04; // SDI-12
        public const byte SENSORTYPE_SBP = 0x05;
        public const byte SENSORTYPE_MIO = 0x06;    // MIO
        public const byte SENSORTYPE_SYS = 0x07;    // SYS
        public const byte SENSORTYPE_RECYC = 0x08;  // Zyklisch
        public const byte SENSORTYPE_RECYCM = 0x09; // Zyklisch '+ Meldung'
        /// <summary>
        /// GPS is declared before EXT but has the higher code, so go by the value and not the
        /// position.
        /// </summary>
        public const byte SENSORTYPE_GPS = 0x0B;    // GPS
        public const byte SENSORTYPE_EXT = 0x0A;    // Extern
    }
}
