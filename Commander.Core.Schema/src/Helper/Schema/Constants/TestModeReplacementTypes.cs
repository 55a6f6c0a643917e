namespace Commander.Core.Schema.Helper.Schema.Constants
{
    #region Enumerators

    /// <summary>
    /// Test-Mode-Replacement Types
    /// </summary>
    public enum TestModeReplacementTypes
    {        
        None,           // No test mode
        Test,           // Test
        /// <summary>
        /// The Adjust, AdjustSum and ResetSum modes act on a single item.
        /// </summary>
        Adjust,         // Adjust                           (Single Item)
        AdjustSum,      // Adjust Sum                       (Single Item)
        ResetSum,       // Reset Sum				        (Single Item)
    }

    #endregion
}
