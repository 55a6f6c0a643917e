/*
 * Wraps an IStreamWrapper and, while KeepAlive is on, reacts to its events: a disconnect schedules
 * a reopen after 10 seconds, and each batch of new data restarts a 2-second watch whose running
 * state is Alive. Both delays run under cancelTasks, so switching KeepAlive off or disposing
 * cancels pending reconnects and watches.
 */
using Melvato.Core.Common;
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace Melvato.Core.Connection
{
    public class ControlledConnection : IDisposable
    {
        public IStreamWrapper m_Connection;

        private readonly int reconnectMilliseconds = 10000;
        private readonly int dataTimeoutMilliseconds = 2000;
        private Task<int> opening;
        private Task<bool> keepConnectedObserver;
        private Task<bool> aliveObserver;

        protected bool m_keepAlive;
        protected CancellationTokenSource cancelTasks;
        protected CancellationTokenSource cancelAlive;

        public ControlledConnection(IStreamWrapper _base)
        {
            m_Connection = _base;
            m_Connection.OnDisconnected += new DataEvent(DoOnDisconnectedEvent);
            m_Connection.OnNewData += new DataEvent(DoOnNewDataEvent);

            if (m_keepAlive)
            {
                cancelTasks = new CancellationTokenSource();
            }
        }


        public IStreamWrapper Connection { get { return this.m_Connection; } }


        /// <summary>
        /// Turning it on creates a fresh cancelTasks because a cancelled source cannot be reused;
        /// turning it off cancels the pending Reconnect and Observer tasks.
        /// </summary>
        public bool KeepAlive
        {
            get { return this.m_keepAlive; }
            set
            {
                if (value != m_keepAlive)
                {
                    if (value)
                    {
                        cancelTasks = new CancellationTokenSource();
                    }
                    else
                    {
                        cancelTasks.Cancel();

                    }
                }

                m_keepAlive = value;


            }
        }

        /// <summary>
        /// With KeepAlive on, true while the latest 2000 ms watch is still running, meaning data
        /// arrived within the last 2 seconds.
        /// </summary>
        public bool Alive
        {
            get { return aliveObserver != null && !aliveObserver.IsCompleted; }
        }


        public void Dispose()
        {
            // Clearing m_keepAlive first stops DoOnDisconnectedEvent from starting Reconnect; the
            // handlers can be removed with new delegates because delegates compare by target and
            // method.
            m_keepAlive = false;
            if (m_Connection != null)
            {
                m_Connection.OnNewData -= new DataEvent(DoOnNewDataEvent);
                m_Connection.OnDisconnected -= new DataEvent(DoOnDisconnectedEvent);
                m_Connection.Close().ConfigureAwait(false);
                m_Connection.Dispose();
            }

            if (cancelTasks != null)
            {
                cancelTasks.Cancel();
            }

        }








        // Reestablish the connection after a delay.
        private async Task<bool> Reconnect(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                // Wait 10 seconds before reconnect and restart.
                await Task.Delay(reconnectMilliseconds, token).ContinueWith(task =>
                {

                });

                // ContinueWith absorbs the delay's cancellation, so this check, not an exception,
                // stops a cancelled reconnect.
                if (!token.IsCancellationRequested)
                {

                    opening = m_Connection.Open();

                    // Open returning 0 counts as success and restarts event-based reading; any
                    // other result or an exception gives false.
                    if (await opening == 0)
                    {
                        m_Connection.StartEventBasedRead();
                        return true;
                    }
                }

            }
            catch
            {
            }

            return false;

        }



        private void DoOnDisconnectedEvent(object o, DataEventArgs a)
        {

            // Skipped while the wrapper is already opening, so disconnects during a reconnect do
            // not start overlapping attempts.
            if (m_keepAlive && !m_Connection.Opening)
            {
                keepConnectedObserver = Reconnect(cancelTasks.Token);
            }

        }





        /// <summary>
        /// Completes after 2000 ms or on cancellation without throwing; only its completion
        /// matters, through Alive.
        /// </summary>
        private async Task<bool> Observer(CancellationToken token)
        {
            try
            {
                await Task.Delay(dataTimeoutMilliseconds, token).ContinueWith(task =>
                {
                });
            }
            catch
            {
            }
            return false;
        }



        private void DoOnNewDataEvent(object o, DataEventArgs a)
        {
            if (m_keepAlive)
            {
                // Example: data at 0 s and at 1.5 s cancels the first watch and starts another, so
                // Alive stays true until 3.5 s unless more data arrives. The new source is linked
                // to cancelTasks so switching KeepAlive off ends it too.
                if (aliveObserver != null && !aliveObserver.IsCompleted)
                {
                    cancelAlive.Cancel();
                }
                cancelAlive?.Dispose();
                cancelAlive = CancellationTokenSource.CreateLinkedTokenSource(cancelTasks.Token);
                aliveObserver = Observer(cancelAlive.Token);

            }
        }

        

    }
}
