namespace Melvato.Core.Connection {
    /// <summary>
    /// ISystemInfo factory.
    /// </summary>
    public interface ISystemInfoFactory {
        /// <summary>
        /// Each call returns a new ISystemInfo, which the caller disposes.
        /// </summary>
        ISystemInfo Create();
    }
}
