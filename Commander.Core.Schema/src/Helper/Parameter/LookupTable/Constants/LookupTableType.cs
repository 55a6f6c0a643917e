namespace Commander.Core.Schema.Helper.Parameter.LookupTable.Constants
{
    #region Enumerators

    /// <summary>
    /// Lookup Table-Parameter Values
    /// </summary>
    public enum LookupTableType
    {
        /// <summary>
        /// A is 0 and B is 1; reordering changes any stored numeric value.
        /// </summary>
        A,      // Lookup Table A
        B,      // Lookup Table B
    }

    #endregion
}
