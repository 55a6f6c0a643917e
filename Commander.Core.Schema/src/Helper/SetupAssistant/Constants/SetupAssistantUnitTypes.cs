namespace Commander.Core.Schema.Helper.SetupAssistant.Constants
{
    #region Enumerators

    /// <summary>
    /// SetupAssistant-Unit Types
    /// </summary>
    public enum SetupAssistantUnitTypes
    {
        /// <summary>
        /// Regular is 0.
        /// </summary>
        Regular,    // Regular Unit Item
        Sum,        // Sum-Mode Item
    }

    #endregion
}
