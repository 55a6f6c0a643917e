/*
 * Calculation codes for sensor database entries, grouped in numeric ranges: 1 to 9 analog, 20 and
 * 21 counter, 30 wind, and 0 for none. Warning 1591 on missing XML docs is disabled.
 */
#pragma warning disable 1591
namespace Commander.Core.Schema.Helper.SensorDatabase.Constants
{
    #region Enumerators

    public enum SensorDatabaseCalculationTypes
    {
        None = 0,

        #region Analog

        Voltage = 1,
        VoltageShunt = 2,
        VoltageConstantShunt = 3,
        Simple = 4,
        VoltageConstant = 5,
        Current = 6,
        Resistance = 7,
        VoltageMult = 8,
        VoltageMultOffset = 9,

        #endregion

        #region Counter

        Counter = 20,
        CounterEncoder = 21,

        #endregion

        #region Wind

        Wind = 30,

        #endregion
    }

    #endregion
}
