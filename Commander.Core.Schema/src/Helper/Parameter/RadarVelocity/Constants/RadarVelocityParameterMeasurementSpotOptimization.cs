namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Measurement Spot Optimization"-Parameter Values
    /// </summary>
    public enum RadarVelocityParameterMeasurementSpotOptimization
    {
        /// <summary>
        /// The first five entries and the three FW entries are separate sets; keep the order so
        /// that Unknown stays at 8.
        /// </summary>
        VeryConstant,       // Very Constant                Flat, regular surface
        Standard,           // Standard                     Varying surface
        BankArea,           // Bank Area                    Flat water with bank surface (Natural or Concrete)
        SplashWater,        // Splash Water                 Rapid (waterfall, bridge pile), pressure
        Subsurface,         // Subsurface                   Tide influenced measurements, pressure
        VeryConsistent,     // Very Consistent              Flat, regular surface (FW)
        Consistent,         // Consistent                   Vegetation, large amplitudes (FW)
        Turbulent,          // Turbulent/Splash Water/      Rapid (waterfall, bridge pile), pressure (FW)
        Unknown,            // Undefined
    }
    #endregion
}
