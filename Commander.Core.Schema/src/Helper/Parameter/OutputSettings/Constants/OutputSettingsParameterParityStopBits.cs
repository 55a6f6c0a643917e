namespace Commander.Core.Schema.Helper.Parameter.OutputSettings.Constants
{
    #region Enumerators

    /// <summary>
    /// "Parity/Stop Bits"-Parameter
    /// </summary>
    public enum OutputSettingsParameterParityStopBits
    {
        /// <summary>
        /// Implicit values from 0; there is no option for two stop bits with parity.
        /// </summary>
        NoParityOneStopBit,     // No Parity, 1 Stop Bit
        NoParityTwoStopBits,    // No Parity, 2 Stop Bits
        EvenParityOneStopBit,   // Even Parity, 1 Stop Bit
        OddParityOneStopBit,    // Odd Parity, 1 Stop Bit
        Unknown,                // Undefined
    }
    #endregion
}
