/*
 * Configures file logging of a stream's traffic by file name, StreamLoggingFormat and direction,
 * then opens or closes the log.
 */
namespace Melvato.Core.Connection {
    /// <summary>
    /// Stream logger interface.  
    /// </summary>
    public interface IStreamLogger {
        void SetFilename(string file);
        void SetLoggingFormat(StreamLoggingFormat format);
        void SetLoggingDirections(bool incoming, bool outgoing);
        void OpenLogging();
        void CloseLogging();
    }
}
