namespace Commander.Core.Schema.Helper.Spectrum.Constants
{
    #region Enumerators

    /// <summary>
    /// The possible spectrum type.
    /// </summary>
    public enum SpectrumType
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None,
        RX30,
        Old,
        USH,
        Laser
    }
    #endregion
}
