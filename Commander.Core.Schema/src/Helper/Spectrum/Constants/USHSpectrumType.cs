namespace Commander.Core.Schema.Helper.Spectrum.Constants
{
    /// <summary>
    /// The possible USH spectrum type.
    /// </summary>
    public enum USHSpectrumType
    {
        /// <summary>
        /// None is 0.
        /// </summary>
        None,
        Raw,
        Filter,
        Increase
    }
}
