using Commander.Core.Protocol.Models.RC;

namespace Commander.Core.Radio.Helpers.Setup
{
    /// <summary>
    /// Command bytes the radio model sends to an RC module in configuration mode; each is the
    /// RC protocol's command byte, so the protocol's reply checks apply to it.
    /// </summary>
    public enum RadioCommandTypes : byte
    {
        /// <summary>
        /// Reads the whole configuration memory; the reply is the memory image ended by the prompt.
        /// </summary>
        Read = RCProtocolConstants.COMMAND_CONFIG_MEMORY,
        /// <summary>
        /// Opens memory configuration: address/value pairs follow until UpdateMemory.
        /// </summary>
        ExtendedCommandMode = RCProtocolConstants.COMMAND_WRITE,
        /// <summary>
        /// Ends memory configuration and stores the written pairs; the module answers with the prompt.
        /// </summary>
        UpdateMemory = RCProtocolConstants.COMMAND_TERMINATION,
        /// <summary>
        /// Reads one memory address: command byte, then the address.
        /// </summary>
        Peek = RCProtocolConstants.COMMAND_READ,
        /// <summary>
        /// Reads the signal strength of the last received packet.
        /// </summary>
        RSSI = RCProtocolConstants.COMMAND_RSSI,
        /// <summary>
        /// Leaves configuration mode; the module sends no answer.
        /// </summary>
        ExitConfigMode = RCProtocolConstants.COMMAND_EXIT
    }
}
