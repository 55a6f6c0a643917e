/*
 * Collects unstarted Task<int> commands and runs them in two ways: as one pool started together,
 * and as per-port queues that run one at a time while sensor polling on that port is stopped. Run
 * starts the pool and every port queue at once, and finishes when all have ended. Results then
 * reads the values back.
 */
using Commander.Core.Tracer.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Commander.Core.Tracer.Helpers.Communication
{
    public class TracerCommandsTaskList
    {
        /// <summary>
        /// Every task must be created unstarted, because Run calls Start on each one, and Start
        /// throws on a task that is already running.
        /// </summary>
        readonly System.Collections.Generic.List<Task<int>> _paralleltasks = new List<Task<int>>();
        /// <summary>
        /// The tasks are keyed by port, and each list keeps insertion order, which is the order its
        /// tasks run in.
        /// </summary>
        readonly Dictionary<byte, List<Task<int>>> _serialtasks = new Dictionary<byte, List<Task<int>>>();

        public int Count
        {
            get
            {
                var count = _paralleltasks.Count;
                foreach (var item in _serialtasks)
                {
                    count += item.Value.Count;
                }
                return count;
            }
        }

        public void AddParallelTask(Task<int> task)
        {
            _paralleltasks.Add(task);
        }

        public void AddSerialTask(byte port, Task<int> task)
        {
            if (!_serialtasks.ContainsKey(port))
            {
                _serialtasks.Add(port, new List<Task<int>>());
            }
            _serialtasks[port].Add(task);
        }

        /// <summary>
        /// A task can be started only once, so Run is meant to be called once per list.
        /// </summary>
        public async Task Run()
        {
            var tasks = new List<Task>
            {
                RunParallel(_paralleltasks)
            };

            foreach (var item in _serialtasks)
            {
                tasks.Add(RunSerial(item.Key, item.Value));
            }

            await Task.WhenAll(tasks);
        }

        private async Task RunParallel(List<Task<int>> tasks)
        {
            if (tasks.Count > 0)
            {
                foreach (var item in tasks)
                {
                    item.Start();
                }
                await Task.WhenAll(tasks);
            }
        }

        /// <summary>
        /// Polling is stopped before the first task on the port and restarted after the last. If a
        /// task faults, the await throws and the later tasks on that port are never started.
        /// </summary>
        private async Task RunSerial(byte port, List<Task<int>> tasks)
        {
            TracerMeasurementDialogObject.Instance.MeasurementSensorList.StopRequests(port);
            try
            {
                foreach (var item in tasks)
                {
                    item.Start();
                    await item;
                }
            }
            finally
            {
                // Polling resumes once the tasks end, whether they succeed or one faults.
                TracerMeasurementDialogObject.Instance.MeasurementSensorList.StartRequests(port);
            }
        }

        /// <summary>
        /// Reading Result blocks until a task ends, so call this after Run. The pool's values come
        /// first, then each port's queue in order. For example, one pool task plus two ports
        /// holding two tasks each gives five values.
        /// </summary>
        public List<int> Results()
        {
            var results = new List<int>();
            foreach (var task in _paralleltasks)
            {
                results.Add(task.Result);
            }
            foreach (var task in _serialtasks)
            {
                foreach (var parameter in task.Value)
                {
                    results.Add(parameter.Result);
                }
            }
            return results;
        }
    }
}
