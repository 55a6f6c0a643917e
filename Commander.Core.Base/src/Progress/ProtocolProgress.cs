/*
 * Carries progress figures for a long protocol operation and provides second-by-second waits that
 * stop on cancellation. TimeOutTask reports a new ProtocolProgress with elapsed and total seconds
 * after each second, TimeOutBytesTask wraps it for callers needing a byte[] task, and WaitTask
 * waits without reporting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Base.Progress
{
    public class ProtocolProgress
    {
        #region Members, Properties

        private int _value = 0;
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private int _incvalue = 0;
        public int IncValue
        {
            get { return _incvalue; }
            set { _incvalue = value; }
        }

        private int _maxvalue = 0;
        public int MaxValue
        {
            get { return _maxvalue; }
            set { _maxvalue = value; }
        }

        private int _incmaxvalue = 0;
        public int IncMaxValue
        {
            get { return _incmaxvalue; }
            set { _incmaxvalue = value; }
        }

        public string Info
        {
            get;
            set;
        }

        private int _waittime = 0;
        public int WaitTime
        {
            get { return _waittime; }
            set { _waittime = value; }
        }

        private int _maxwaittime = 0;
        public int MaxWaitTime
        {
            get { return _maxwaittime; }
            set { _maxwaittime = value; }
        }

        /// <summary>
        /// Starts at -1, while the other counters start at 0.
        /// </summary>
        private int _retry = -1;
        public int Retry 
        {
            get { return _retry; }
            set { _retry = value; }
        }
        public int MaxRetry
        {
            get;
            set;
        }

        #endregion
    }

    public class TaskProgress
    {
        #region Wait Progress

        public static async Task<string> TimeOutTask(double timeout, System.Threading.CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            int waittime = 0;
            int maxwaittime = Convert.ToInt32(Math.Round(timeout));
            progress.Report(new ProtocolProgress() { WaitTime = waittime, MaxWaitTime = maxwaittime });
            // Adding 0.999 rounds a fractional timeout up, and the loop continues while the count
            // is below it. With timeout 3 there are four one-second delays, and the last report
            // carries WaitTime 4 against MaxWaitTime 3. The token is checked only between delays,
            // so a cancel takes effect within a second and stops further reports.
            while (waittime < (timeout + 0.999) && !cancellationtoken.IsCancellationRequested)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
                waittime++;

                if (!cancellationtoken.IsCancellationRequested)
                {
                    progress.Report(new ProtocolProgress() { WaitTime = waittime, MaxWaitTime = maxwaittime });
                }
            }
            // The result is always null; finishing only marks that the wait is over.
            return null;
        }

        public static async Task<byte[]> TimeOutBytesTask(double timeout, System.Threading.CancellationToken cancellationtoken, IProgress<ProtocolProgress> progress)
        {
            await TimeOutTask(timeout, cancellationtoken, progress);
            return null;
        }

        public static async Task WaitTask(double waittime, System.Threading.CancellationToken cancellationtoken)
        {
            // The token is checked before each one-second delay. A waittime of 2.5 runs t from 0
            // to 3, giving four delays, and 0 still gives one.
            for (int t = 0; t < (waittime + 0.999); t++)
            {
                if (cancellationtoken.IsCancellationRequested) break;
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        #endregion
    }
}
