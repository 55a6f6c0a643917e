namespace Commander.Core.Schema.Helper.Spectrum.Constants
{
    #region Enumerators

    /// <summary>
    /// The possible spectrum block types.
    /// </summary>
    public enum BlockType
    {
        /// <summary>
        /// Values are explicit because they are matched numerically.
        /// </summary>
        None = 0,
        Radar = 1,
        USH = 2,
        Laser = 3,
        Image = 4
    }
    #endregion
}
