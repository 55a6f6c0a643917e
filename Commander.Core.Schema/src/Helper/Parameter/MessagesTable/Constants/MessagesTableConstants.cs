namespace Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants
{
    #region Enumerators

    /// <summary>
    /// Message Codes-Types
    /// </summary>
    public enum MessagesCodeTypes
    {
        /// <summary>
        /// Subject is 0 and Content is 1.
        /// </summary>
        Subject,    // Subject Line
        Content,    // Content Line
    }

    /// <summary>
    /// Messages Table "Messages"-Parameter Values
    /// </summary>
    public enum MessagesTableParameterMessages
    {
        /// <summary>
        /// Implicit values from 0, with Unknown last as the unparsed marker.
        /// </summary>
        Off,        // Off
        Switch,     // Switch
        Email,      // Email
        SMS,        // SMS
        Unknown,    // Undefined
    }
    #endregion
}
