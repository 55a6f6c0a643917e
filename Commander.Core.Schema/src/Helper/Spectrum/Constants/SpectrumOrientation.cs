/*
 * Spectrum direction with two values. Approaching, being 0, is the default.
 */
namespace Commander.Core.Schema.Helper.Spectrum.Constants
{
    #region Enumerators

    /// <summary>
    /// Spectrum direction.
    /// </summary>
    public enum SpectrumOrientation
    {
        Approaching,
        Departing
    }
    #endregion
}
