/*
 * Sensor database input codes: 1 and 10 to 12 for MRL analog inputs, then 20 wind, 30 and 31
 * counter, 40 SBP, 50 SDI12 and 60 EXT.
 */
#pragma warning disable 1591
namespace Commander.Core.Schema.Helper.SensorDatabase.Constants
{
    #region Enumerators

    public enum SensorDatabaseInputTypes
    {
        None = 0,

        #region MRL

        MRL_Analog = 1,

        MRL7_Analog = 10,
        MRL7_Analog_N = 11,
        MRL7_Analog_D = 12,

        #endregion

        #region Standard

        Wind = 20,

        Counter = 30,
        CounterEncoder = 31,

        SBP = 40,

        SDI12 = 50,

        EXT = 60,

        #endregion
    }

    #endregion
}
