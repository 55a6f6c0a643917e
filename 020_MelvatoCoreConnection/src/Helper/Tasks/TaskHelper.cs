using System;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Connection.Helper.Tasks
{
    /// <summary>
    /// helper to await cancellation
    /// </summary>
	public static class TaskHelper
	{
        /// <summary>
        /// usage of this function:
        /// await token.WhenCanceled()
        /// </summary>
        public static Task WhenCanceled(this CancellationToken cancellationToken)
		{
			var tcs = new TaskCompletionSource<bool>();
			// SetResult throws if the same task is already completed; registering a token that is
			// already cancelled runs the callback at once.
			cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).SetResult(true), tcs);
			return tcs.Task;
		}

    }
}
