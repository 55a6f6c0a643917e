namespace Melvato.Core.Connection {
    /// <summary>
    /// ILogger factory.
    /// </summary>
    public interface ILoggerFactory {
        /// <summary>
        /// Wraps a stream in a logging stream with the same interface.
        /// </summary>
        IStreamWrapper Create(IStreamWrapper stream);
    }
}
