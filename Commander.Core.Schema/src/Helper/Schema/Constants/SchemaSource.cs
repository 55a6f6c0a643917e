namespace Commander.Core.Schema.Helper.Schema.Constants
{
    #region Enumerators

    /// <summary>
    /// Schema Source
    /// </summary>
    public enum SchemaSource
    {
        /// <summary>
        /// None is the state before any schema is loaded.
        /// </summary>
        None,       // No schema loaded
        Local,      // Local schema from database
        Device,     // Up/Download from device
    }

    #endregion
}
