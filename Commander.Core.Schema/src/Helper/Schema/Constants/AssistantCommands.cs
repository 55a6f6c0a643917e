using System;

namespace Commander.Core.Schema.Helper.Schema.Constants
{
    /// <summary>
    /// Assistant-Commands
    /// </summary>
    public enum AssistantCommands
    {
        None,
        /// <summary>
        /// The number in each name is the external protocol type it sends.
        /// </summary>
        ExternalProtocol1, // Send External Protocol Type 1
        ExternalProtocol2, // Send External Protocol Type 2
        ExternalProtocol3, // Send External Protocol Type 3
        ExternalProtocol4, // Send External Protocol Type 4
    }
}
