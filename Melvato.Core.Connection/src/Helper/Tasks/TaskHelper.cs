using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Starts the given (not yet started) tasks one after another; each starts when the one before has ended.
        /// Every task runs; the result is 0, or the first non-zero result of a task.
        /// </summary>
        public static async Task<int> RunSerialTasks(List<Task<int>> tasks)
        {
            int result = 0;
            foreach (Task<int> task in tasks)
            {
                if (task.Status == TaskStatus.Created)
                {
                    task.Start();
                }
                int taskresult = await task;
                if (result == 0)
                {
                    result = taskresult;
                }
            }
            return result;
        }

    }
}
