/*
 * Keeps measurement sensors keyed by Guid and polls them for values in one background loop.
 * AddRequest inserts a sensor and starts the loop. RemoveRequest waits while that sensor is being
 * polled, deletes it, and stops the loop once none remain. Each round lasts as long as the slower
 * of one polling pass and the ValueRequestInterval.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.Helpers.Communication
{

    public class TracerRequestListObject
    {

        #region fields

        /// <summary>
        /// Replaced whenever the loop is restarted; cancelling it ends that loop.
        /// </summary>
        CancellationTokenSource _requestcancellationtokensource;

        private readonly Dictionary<Guid, MeasurementSensorObject> _requestlist = new Dictionary<Guid, MeasurementSensorObject>();

        /// <summary>
        /// Holds the ID of the sensor being polled and is cleared after each pass.
        /// </summary>
        private Guid _activerequestid = Guid.Empty;

        private readonly object _requestlistlock = new object();

        #endregion

        #region public methods

        /// <summary>
        /// A duplicate id keeps the first sensor, but StartRequests still runs.
        /// </summary>
        public void AddRequest(Guid id, MeasurementSensorObject measurementsensor)
        {
            // the lock only covers dictionary access and is never held across an await

            lock (_requestlistlock)
            {
                if (!_requestlist.ContainsKey(id))
                {
                    _requestlist.Add(id, measurementsensor);
                }
            }

            StartRequests();
        }

        /// <summary>
        /// While id is being polled, checks every 0.1 s at most 50 times (about 5 s), then removes
        /// the entry either way.
        /// </summary>
        public async Task RemoveRequest(Guid id)
        {
            // the lock only covers dictionary access and is never held across an await
            int currentwaitingcounter = 0;
            TimeSpan waittimespan = TimeSpan.FromSeconds(0.1);

            while (_activerequestid.Equals(id) && currentwaitingcounter < 50)
            {
                await Task.Delay(waittimespan);
                currentwaitingcounter++;
            }

            lock (_requestlistlock)
            {
                if (_requestlist.ContainsKey(id))
                {
                    _requestlist.Remove(id);
                }

                if (_requestlist.Count < 1)
                {
                    // StopRequests takes this lock again; Monitor locks are reentrant, so this
                    // does not block.
                    StopRequests();
                }
            }
        }

        public void StartRequests()
        {
            lock (_requestlistlock)
            if (_requestlist.Count > 0)
            {
                // A new loop starts only when none exists or the last was cancelled, so repeated
                // calls do not start a second one.
                if (_requestcancellationtokensource == null || _requestcancellationtokensource.IsCancellationRequested)
                {
                    _requestcancellationtokensource = new CancellationTokenSource();

                    Task.Factory.StartNew(() => RequestTimerTask(_requestcancellationtokensource), _requestcancellationtokensource.Token);
                }

                foreach (var item in _requestlist.Values)
                {
                    item.TimerActive = true;
                }
            }
        }

        public void StopRequests()
        {
            // Cancelling also cancels the pending delay, ending the loop without waiting out the
            // interval.
            _requestcancellationtokensource?.Cancel();

            lock (_requestlistlock)
            foreach (var item in _requestlist.Values)
            {
                item.TimerActive = false;
            }
        }

        #endregion

        #region private methods

        private async Task RequestTimerTask(CancellationTokenSource cancellationtokensource)
        {
            // Read once per loop, so a changed interval applies from the next start.
            TimeSpan waittimespan = TimeSpan.FromSeconds(ConfigObject.Instance.ValueRequestInterval);

            while (!cancellationtokensource.IsCancellationRequested)
            {
                await Task.WhenAll(RequestTask(cancellationtokensource), Task.Delay(waittimespan, cancellationtokensource.Token));
            }
        }

        private async Task RequestTask(CancellationTokenSource cancellationtokensource)
        {
            var counter = 0;

            while (counter < _requestlist.Count)
            {
                if (cancellationtokensource.IsCancellationRequested)
                {
                    break;
                }

                MeasurementSensorObject measurementsensor;

                lock (_requestlistlock)
                {
                    // A fresh snapshot is taken at each step, so sensors added or removed during a
                    // pass are picked up, and an index past the end stops the pass.
                    var list = _requestlist.Values.ToList();
                    if (counter >= list.Count)
                    {
                        break;
                    }
                    measurementsensor = list[counter];
                }
                counter++;

                // must be set because of bug if the task is removed (save as copy here)
                _activerequestid = measurementsensor.ID;
                // RemoveRequest compares the ID stored above with its key, so its wait only
                // applies when the key passed to AddRequest equals the sensor's ID.
                var sensoriostream = TracerMeasurementDialogObject.Instance.SensorManager.GetConnection(measurementsensor.Identifier);

                if (sensoriostream != null)
                {
                    await TracerCommunicationCommands.RequestValues(measurementsensor, sensoriostream, cancellationtokensource);
                }
            }

            // Also reached when cancellation breaks the pass.
            _activerequestid = Guid.Empty;
        }

        #endregion

    }
}
