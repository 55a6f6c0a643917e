/*
 * Signal codes of sensor database entries. They are explicit and have gaps, with no member for 2
 * or for 5 to 7.
 */
#pragma warning disable 1591
namespace Commander.Core.Schema.Helper.SensorDatabase.Constants
{
    #region Enumerators

    public enum SensorDatabaseSignalTypes
    {
        None = 0,

        Analog_Voltage = 1,
        Analog_Current = 3,

        Analog_Resistance = 4,
        Counter = 8,

        Counter_Encoder = 9,

        Wind = 10,
    }
    #endregion
}
