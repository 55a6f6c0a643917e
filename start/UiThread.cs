using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Commander.Start
{
    /// <summary>
    /// The app's UI thread: what the code posts to it (async continuations, the presenter's work)
    /// waits in a queue that the input loop runs between the user's steps, one at a time.
    /// </summary>
    internal sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _posts = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state)
        {
            _posts.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == _thread)
            {
                d(state);
                return;
            }
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Waits up to timeout for a post, then runs the posts until none waits; true if any ran.</summary>
        public bool Run(TimeSpan timeout)
        {
            bool ran = false;
            while (_posts.TryTake(out (SendOrPostCallback Callback, object State) post, ran ? TimeSpan.Zero : timeout))
            {
                ran = true;
                Program.Guarded(() => post.Callback(post.State));
            }
            return ran;
        }
    }
}
