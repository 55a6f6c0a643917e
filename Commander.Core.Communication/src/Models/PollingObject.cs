using Commander.Core.Communication.Helpers.Polling;
using Commander.Core.Database;
using Commander.Core.Protocol;
using Commander.Core.Protocol.Models;
using Commander.Core.Protocol.Models.Constants;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers;
using Commander.Core.Connection;

namespace Commander.Core.Communication.Models
{
	public class PollingObject
	{
		#region Fields

		private string _command = PollingConstants.COMMAND;
		private double _taskcounter;
		private int _pollingrun;
		private double _intervaltime = (double)10;

		private Connection.Helper.Constants.ConnectionFlags _pollingflags;
		private readonly ProtocolObject _protocol;
		private CancellationToken _cancellationtoken;
		private Progress<Base.Progress.ProtocolProgress> _progress;
        private ushort _systemID = UInt16.MaxValue;
        #endregion //Fields

        #region Properties

        /// <summary>
        /// Gets or sets the command which get polled
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public string Command
		{
			set
			{
				_command = value;
			}
		}

		/// <summary>
		/// Gets the poll flags for the current poll instance
		/// </summary>
		/// <value>
		/// The poll flags.
		/// </value>
		public Connection.Helper.Constants.ConnectionFlags PollingFlags
		{
			get
			{
				return _pollingflags;
			}
		}
        #endregion //Properties

        /// <summary>
        /// Execute of Progress
        /// </summary>
        /// <param name="value"></param>
        private void ReportProgress(Base.Progress.ProtocolProgress value)
        {
        }

        /// <summary>
        /// Gets or sets the system id.
        /// </summary>
        /// <value>
        /// The system id.
        /// </value>
        public ushort SystemID
        {
            get => _systemID;
            set { _systemID = value; }
        }

		#region Singleton

		/// <summary>
		/// Gets the instance of the polling object.
		/// Created on first call.
		/// </summary>
		/// <value>
		/// The instance of the polling object
		/// </value>
		public static PollingObject Instance
		{
			get
			{
				if (instance == null) {
					instance = new PollingObject();
				}
				return instance;
			}
		}

		private static PollingObject instance;

		private readonly Base.Model.Config.ConfigObject Config = Base.Model.Config.ConfigObject.Instance;

		/// <summary>
		/// Prevents a default instance of the <see cref="PollingObject"/> class from being created.
		/// </summary>
		private PollingObject()
		{
			_protocol = new ProtocolObject();
			_intervaltime = Config.DataPollingInterval; 
			_pollingflags = Connection.Helper.Constants.ConnectionFlags.None; 
			// CanPolling is cleared so that nothing polls until StartPolling adds it again.
			Connection.ConnectionObject.Instance.RemoveConnectionFlag(Connection.Helper.Constants.ConnectionFlags.Polling); //prevent polling on TestCommunication 
		}

		#endregion //Singleton

		/// <summary>
		/// Stops the polling if the connection gets terminated
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Melvato.Core.Connection.DataEventArgs"/> instance containing the event data.</param>
		private void HandleDisconnected(object sender, Melvato.Core.Connection.DataEventArgs e)
		{
			Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, null); 
		}

		/// <summary>
		/// Starts the polling. This methods can only be used if there is an active connection.
		/// </summary>
		/// <returns>True if polling can be started.</returns>
		public bool StartPolling(byte complexekey, byte devicenumber, bool testmode, bool ispulling)
		{
			// The handler is attached only when a connection is open at start. StopPolling
			// detaches it.
			if (Connection.ConnectionObject.Instance.IsConnected) {
				Connection.ConnectionObject.Instance.OnDisconnected += HandleDisconnected;
			}

			_cancellationtoken = new CancellationTokenSource().Token;
			_progress = new Progress<Base.Progress.ProtocolProgress>(ReportProgress);
			
			// The interval is read again from the config on every start, so a changed setting
			// takes effect on the next StartPolling.
			_intervaltime = Config.DataPollingInterval; 
			_protocol.ComplexeKey = complexekey;
			_protocol.DeviceNumber = devicenumber;

			// When both testmode and ispulling are true, both flags are set. With only testmode,
			// no polling task is started below.
			if (testmode & ispulling) {
                _pollingflags = Connection.Helper.Constants.ConnectionFlags.ContinuousMeasurementMode | Connection.Helper.Constants.ConnectionFlags.IntervalPulling; 
            } else if (testmode) { 
                _pollingflags = Connection.Helper.Constants.ConnectionFlags.ContinuousMeasurementMode; 
            } else { 
                _pollingflags = Connection.Helper.Constants.ConnectionFlags.IntervalPulling; 
            }

            Connection.ConnectionObject.Instance.AddConnectionFlag(Connection.Helper.Constants.ConnectionFlags.Polling | _pollingflags); //Polling cannot get executed if the flag CanPolling is not available. Servicepolling has also the flag CanCommunication -> communication disabled.

            // Only ServicePolling starts the polling loop.
            if (Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(Connection.Helper.Constants.ConnectionFlags.IntervalPulling)) 
			{ //Only on Service Polling and subscribed Events in VM SimulationStationConsole
				// Setting the counter to the interval makes the first loop pass poll at once
				// instead of waiting a full interval.
				_taskcounter = _intervaltime;

                int run = ++_pollingrun;
                Task task = Task.Factory.StartNew(() => PollingTask(run));
			}

			return true;
		}

		/// <summary>
		/// Stops the polling. 
		/// </summary>
		public void StopPolling()
		{
			_pollingflags = Connection.Helper.Constants.ConnectionFlags.None;

			Connection.ConnectionObject.Instance.RemoveConnectionFlag(Connection.Helper.Constants.ConnectionFlags.Polling); //Polling cannot get executed if the flag CanPolling is not available. 
			Connection.ConnectionObject.Instance.OnDisconnected -= HandleDisconnected;
		}

		public void SuspendPolling()
		{
			// Only the current mode flag is removed. CanPolling stays set, so ResumePolling can
			// restore the same mode.
			Connection.ConnectionObject.Instance.RemoveConnectionFlag(_pollingflags); //Polling cannot get executed if the flag of the current pollingmodus is not available. 
		}

		/// <summary>
		/// Resumes the polling.
		/// </summary>
		/// <param name="reset">if set to <c>true</c> [reset].</param>
		public void ResumePolling(bool reset)
		{
			// A new task is started only when the flag was absent, so resuming while polling is
			// still active does not add a second loop.
			if (!Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(_pollingflags)) { //Polling paused
				Connection.ConnectionObject.Instance.AddConnectionFlag(_pollingflags);

				if (Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(Connection.Helper.Constants.ConnectionFlags.IntervalPulling))
				{ //Only on Service Polling and subscribed Events in VM SimulationStationConsole
					// Without reset the counter keeps its value, so the next poll follows the
					// remaining part of the interrupted interval.
					if (reset) {
						_taskcounter = _intervaltime;
					}
                    
					int run = ++_pollingrun;
					Task task = Task.Factory.StartNew(() => PollingTask(run));
				}
			}
		}

		/// <summary>
		/// Polling Task
		/// </summary>
		private async Task PollingTask(int run)
		{
			// The loop runs only while ServicePolling is set on the connection and no later start
			// or resume has begun a loop of its own. Removing that flag, or a newer loop, ends the
			// task after its current one-second wait.
			while (Connection.ConnectionObject.Instance.ConnectionFlags.HasFlag(Connection.Helper.Constants.ConnectionFlags.IntervalPulling) && run == _pollingrun) //test, if polling is active 
			{
				// The counter advances once per one-second tick and a poll runs on the tick where
				// it has reached the interval. With an interval of 10, polls are about 11 seconds
				// apart plus the time each request takes.
				if (_taskcounter >= _intervaltime)
				{
					_taskcounter = 0;
					await PollTask();
				}
				else
				{
					_taskcounter += 1;
				}

				await Task.Delay(TimeSpan.FromSeconds(1)); 
			}
		}

		/// <summary>
		/// Task to trigger
		/// </summary>
		private async Task PollTask()
		{
			// For long intervals the device is woken first, and the one-second pause gives it time
			// to respond before the real request.
			if (_intervaltime > PollingConstants.INTERVAL_MAX_WAKEUP) //wake up before polling
			{
				//Wakeup
				_protocol.SendString(ProtocolConstants.COMMAND_ID_WAKEUP, ProtocolTypes.None, ProtocolMessages.None); 

				await Task.Delay(TimeSpan.FromSeconds(1), _cancellationtoken);
			}

			// SystemID values below 36000 use About3 and all others use About6. The default
			// UInt16.MaxValue therefore uses About6.
			if (await _protocol.SendStringTriggeredTask(_command, ";", ProtocolTypes.MelvatoProtocol, _systemID < 36000 ? ProtocolMessages.Write : ProtocolMessages.TemporaryWrite, 5, 3, false, _cancellationtoken, _progress) == false) {
				// A failed request sends the same stop message as a lost connection.
				Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STOPVALUESPOLLING, null); //If the current transfer is canceled, no timer should start. 
			}
		}
    }
}
