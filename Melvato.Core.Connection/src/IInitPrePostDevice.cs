using System;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Connection {
    /// <summary>
    /// Simple delegate for InitPrePost.
    /// </summary>
    /// <param name="o">The Object calling the event.</param>
    public delegate void InitPrePostVoidEvent(Object o);

    /// <summary>
    /// States for InitPrePost.
    /// </summary>
    public enum InitPrePostState { none, waiting, transparent, declined }

    /// <summary>
    /// PrePost device interface.
    /// </summary>
    public interface IInitPrePostDevice {
        /// <summary>
        /// Raised when the device reaches InitPrePostState.transparent.
        /// </summary>
        event InitPrePostVoidEvent OnTransparent;
        /// <summary>
        /// Raised when the device reaches InitPrePostState.declined.
        /// </summary>
        event InitPrePostVoidEvent OnDecline;

        InitPrePostState State { get; }

        /// <summary>
        /// Upper limit in seconds for the whole pre and post sequence.
        /// </summary>
        int GenerousOverallTimeoutSeconds { get; }

        /// <summary>
        /// Returns false when the credentials are not accepted.
        /// </summary>
        bool SetCredentials(IInitPrePostParams initInfo);

        void CancelOperation();

        /// <summary>
        /// Runs before the connection is used; false means it did not succeed.
        /// </summary>
        Task<bool> preInit(CancellationToken token);

        Task<bool> postOp(CancellationToken token);
    }

}
