namespace Commander.Core.Schema.Helper.Parameter.RadarAux.Constants
{
    #region Enumerators

    /// <summary>
    /// Radar "Aux-Sensor Status"-Parameter Values
    /// </summary>
    public enum RadarAuxParameterStatus
    {
        /// <summary>
        /// Implicit values from 0; Unknown marks an unrecognised value.
        /// </summary>
        Off,            // Off
        On,             // On
        SelfCheckOff,   // AutoZero Off
        SelfCheckOn,    // AutoZero On
        Unknown,        // Undefined
        Server,
        Client,
    }
    #endregion
}
