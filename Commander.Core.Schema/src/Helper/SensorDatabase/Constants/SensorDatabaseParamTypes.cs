/*
 * Codes for the measured quantity of a sensor database entry. The values are explicit, so each
 * number stays fixed when members are added or moved.
 */
#pragma warning disable 1591
namespace Commander.Core.Schema.Helper.SensorDatabase.Constants
{
    #region Enumerators

    public enum SensorDatabaseParamTypes
    {
        None = 0,

        Temperature = 1,
        Humidity = 2,
        WaterLevel = 3,
        SnowDepth = 4,
        GlobalRadiation = 5,
        AirPressure = 6,
        Distance = 7,
        Conductivity = 8,
        /// <summary>
        /// Codes 9 and 13 have no member, so the run from 1 to 42 has two gaps.
        /// </summary>
        WindSpeed = 10,
        WindDirection = 11,
        Precipitation = 12,
        Wind = 14,
        Salinity = 15,
        Velocity = 16,
        PrecipitationIntensity = 17,
        TotalDissolvedSolids = 18,
        Hail = 19,
        HailIntensity = 20,
        Discharge = 21,
        Extension = 22,
        SWE = 23,
        Density = 24,
        SnowDensity = 25,
        Thickness = 26,
        Area = 27,
        FlowSum = 28,
        Supply = 29, // Legacy
        Concentration = 30,
        Weight = 31,
        Turbidity = 32,
        Content = 33,
        Angle = 34,
        Decibel = 35,

        SnowIceSensor = 36,         // Only Menu
        SurfaceTemperature = 37,    // Only Menu
        AirTemperatureHumiditySensor = 38,  // Only Menu
        WaterQuality = 39,  // Only Menu
        FlowVelocity = 40,  // Not Existing, Derived from "Velocity"
        Evaporation = 41,
        Percent = 42,


        /// <summary>
        /// Other stands apart at 254, the only code outside 0 to 42, and still fits in a byte.
        /// </summary>
        Other = 254,
    }

    #endregion
}
