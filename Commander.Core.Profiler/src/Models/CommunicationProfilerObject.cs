/*
 * Runs a profiler measurement over a device connection and stores the velocity, quality and
 * opposite-direction readings in the measurement's selected section. InitializeTasks subscribes
 * private handlers to events, and RunControllerTasks and RunFinalizationTasks invoke them in a
 * fixed order. During a run, readings arrive through the schema's OnNewMeasurementValues event,
 * which ends the wait step and fills a temporary section. Confirm ends the run and Repeat clears
 * the readings and measures again. The two TaskCompletionSource fields link the event handler and
 * Confirm/Repeat to the steps awaiting them. The temporary section is copied into the real one
 * only at finalization, and only when the run was not cancelled.
 */
using Commander.Core.Base.Progress;
using Commander.Core.Communication.Helpers;
using Commander.Core.Communication.Models;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Lng;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers;
using System;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Constants;

namespace Commander.Core.Profiler.Models
{
	public partial class CommunicationProfilerObject : CommunicationBaseObject
	{
		/// <summary>
		/// Starts true, so Performed reads false until a run has passed its wait step.
		/// </summary>
		private bool _performing = true;
		private bool _performed;
		private bool _valid;
		private ProfilerMeasurementObject _measurement;
		/// <summary>
		/// Holds the readings of the current run; it is replaced on each perform step and copied
		/// into Section only by ProcessValues.
		/// </summary>
		private ProfilerSectionObject _tempsection;
		/// <summary>
		/// Index of the velocity item that receives readings; it stays at its previous value (0 at
		/// first) when all directions are measured or no section is selected.
		/// </summary>
		private int _velocityindex;
		private SchemaObject _schema;
		private bool _warningquality;
		private bool _warningoppositedirection;
		private bool _warningsupplyvoltage;
		/// <summary>
		/// The wait step allows this plus 10, so 130 with the default.
		/// </summary>
		private int _measurementduration = 120;
		/// <summary>
		/// Completed by DoNewMeasurementValues; a new instance is made for each wait step.
		/// </summary>
		private TaskCompletionSource<bool> waittaskcompletionsource;
		/// <summary>
		/// Completed by Confirm with true or by Repeat with false; a new instance is made for each
		/// confirm step.
		/// </summary>
		private TaskCompletionSource<bool> confirmtaskcompletionsource;

		#region Properties

		public bool Performing
		{
			get
			{
				return _performing;
			}

			set
			{
				if (_performing != value)
				{
					_performing = value;
					// Performed depends on _performing, so both notifications are raised.
					RaisePropertyChanged(() => Performed);
					RaisePropertyChanged(() => Performing);
				}
			}
		}

		public bool Performed
		{
			get
			{
				// True only after a reading arrived and the wait step ended, e.g. _performed true
				// and _performing false; RunMeasurementTasks sets Performing back to true when it
				// repeats, which hides Performed again without resetting _performed.
				return _performed && !_performing;
			}

			set
			{
				if (_performed != value)
				{
					_performed = value;
					RaisePropertyChanged(() => Performed);
					RaisePropertyChanged(() => Performing);
				}
			}
		}

		public bool Valid
		{
			get
			{
				return _valid;
			}

			set
			{
				if (_valid != value)
				{
					_valid = value;
					RaisePropertyChanged(() => Valid);
				}
			}
		}

		public ProfilerMeasurementObject Measurement
		{
			get
			{
				return _measurement;
			}
			set
			{
				_measurement = value;
				RaisePropertyChanged(() => Measurement);
			}
		}

		public ProfilerSectionObject Section
		{
			get
			{
				// This returns null if Measurement is not set or either list has no selected item.
				// Callers test the result for null.
				return Measurement?.PassagesList.SelectedItem?.SectionsList.SelectedItem;
			}
		}

		public SchemaObject Schema
		{
			get
			{
				return _schema;
			}
			set
			{
				_schema = value;
				RaisePropertyChanged(() => Schema);
			}
		}

		public Schema.Helper.Measurement.MeasurementItem ItemVelocity
		{
			get
			{
				if (_schema != null)
				{
					return _schema.MeasurementList.ItemByIDCorrected((byte)Core.Schema.Helper.Measurement.MeasurementItemID.Velocity);
				}

				return null;
			}
		}

		public Schema.Helper.Measurement.MeasurementItem ItemQuality
		{
			get
			{
				if (_schema != null)
				{
					return _schema.MeasurementList.ItemByIDCorrected((byte)Core.Schema.Helper.Measurement.MeasurementItemID.Quality);
				}

				return null;
			}
		}

		public Schema.Helper.Measurement.MeasurementItem ItemOppositeDirection
		{
			get
			{
				if (_schema != null)
				{
					return _schema.MeasurementList.ItemByIDCorrected((byte)Core.Schema.Helper.Measurement.MeasurementItemID.OppositeDirection);
				}

				return null;
			}
		}

		public Schema.Helper.Measurement.MeasurementItem ItemSupplyVoltage
		{
			get
			{
				if (_schema != null)
				{
					return _schema.MeasurementList.ItemByIDCorrected((byte)Core.Schema.Helper.Measurement.MeasurementItemID.SupplyVoltage);
				}

				return null;
			}
		}

		/// <summary>
		/// NaN means no schema or no velocity item; NaN also marks a reading cleared by Repeat.
		/// </summary>
		public double ValueVelocity
		{
			get
			{
				if (ItemVelocity != null)
				{
					return ItemVelocity.BaseValue;
				}

				return double.NaN;
			}
		}

		public double ValueQuality
		{
			get
			{
				if (ItemQuality != null)
				{
					double v = ItemQuality.BaseValue;

					// The getter updates the warning as a side effect, so the flag changes only
					// when the value is read, as DoNewMeasurementValues does. A NaN value compares
					// false and clears the warning.
					WarningQuality = v < Config.ProfilerWarningQuality;

					return v;
				}

				return double.NaN;
			}
		}

		public double ValueOppositeDirection
		{
			get
			{
				if (ItemOppositeDirection != null)
				{
					double v = ItemOppositeDirection.BaseValue;

					// Warns when the value exceeds its limit, unlike quality and supply voltage,
					// which warn below theirs.
					WarningOppositeDirection = v > Config.ProfilerWarningOppositeDirection;

					return v;
				}

				return double.NaN;
			}
		}

		public double ValueSupplyVoltage
		{
			get
			{
				if (ItemSupplyVoltage != null)
				{
					double v = ItemSupplyVoltage.BaseValue;

					WarningSupplyVoltage = v < Config.ProfilerWarningSupplyVoltage;

					return v;
				}

				return double.NaN;
			}
		}
		public bool WarningQuality
		{
			get
			{
				return _warningquality;
			}

			set
			{
				if (_warningquality != value)
				{
					_warningquality = value;
					RaisePropertyChanged(() => WarningQuality);
				}
			}
		}

		public bool WarningOppositeDirection
		{
			get
			{
				return _warningoppositedirection;
			}

			set
			{
				if (_warningoppositedirection != value)
				{
					_warningoppositedirection = value;
					RaisePropertyChanged(() => WarningOppositeDirection);
				}
			}
		}

		public bool WarningSupplyVoltage
		{
			get
			{
				return _warningsupplyvoltage;
			}

			set
			{
				if (_warningsupplyvoltage != value)
				{
					_warningsupplyvoltage = value;
					RaisePropertyChanged(() => WarningSupplyVoltage);
				}
			}
		}

		#endregion
		#region Delegates

		public override void Dispose()
		{
			if (_schema != null)
			{
				// Detaches the handler that CommandPerformTask attached, so the schema event no
				// longer calls into this object or keeps it referenced.
				_schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
			}

			base.Dispose();
		}

		public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
		{
			progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressInitEvents") });

			bool retVal = true;
			// Counts the progress steps: 1 here, 5 for the connection handlers and 7 for the job
			// handlers, so a PerformCommand job reports 13.
			int incMaxValue = 1;

			InitCommunicationObjectsEvent += InitCommunicationObjects;

			OpenConnectionTaskEvent += OpenConnectionTask;

			RouteDeviceTaskEvent += RouteDeviceTask;
			UnrouteDeviceTaskEvent += UnrouteDeviceTask;
			CloseConnectionTaskEvent += CloseConnectionTask;
			incMaxValue += 5;

			// Only the PerformCommand job is supported; any other job records an error, cancels
			// the run and reports 6 steps.
			if (Job == CommunicationJobs.PerformCommand)
			{
				CheckProtocolAddressEvent += CheckProtocolAddress;
				CheckCommandEvent += CheckCommand;
				GetSchemaItemsEvent += GetSchemaItems;
				CommandPerformTaskEvent += CommandPerformTask;
				CommandWaitTaskEvent += CommandWaitTask;
				CommandConfirmTaskEvent += CommandConfirmTask;
				ProcessValuesEvent += ProcessValues;
				incMaxValue += 7;
			}
			else
			{
				AddError(CommunicationErrors.ErrorUnknowJob);
				CancellationTokenSource.Cancel();
				retVal = false;
			}

			progress.Report(new ProtocolProgress()
			{
				IncMaxValue = incMaxValue,
				IncValue = 1
			});

			return retVal;
		}

		private event ControllerEvent InitCommunicationObjectsEvent;
		private event ControllerEvent CheckProtocolAddressEvent;
		private event ControllerEvent CheckCommandEvent;
		private event ControllerEvent GetSchemaItemsEvent;
		private event ControllerEvent ProcessValuesEvent;

		public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			try
			{
				// The results of these handlers are ignored; a failing handler records an error,
				// and the handlers that follow stop at their Abort() check.
				InitCommunicationObjectsEvent?.Invoke(progress);
				CheckCommandEvent?.Invoke(progress);
				GetSchemaItemsEvent?.Invoke(progress);

				if (OpenConnectionTaskEvent != null)
				{
					// When opening fails, the unroute and close handlers are removed so
					// finalization does not release a connection that was never made.
					if (!await OpenConnectionTaskEvent.Invoke(cancellationToken, progress))
					{
						UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
						CloseConnectionTaskEvent -= CloseConnectionTask;
						CancellationTokenSource.Cancel();
					}
				}

				if (RouteDeviceTaskEvent != null)
				{
					await RouteDeviceTaskEvent.Invoke(cancellationToken, progress);
				}

				// The protocol address is checked only after the device has been routed.
				CheckProtocolAddressEvent?.Invoke(progress);

				// Values are only measured here; they are stored later, during finalization.
				await RunMeasurementTasks(cancellationToken, progress);
			}
			catch (Exception e)
			{
				// Recorded as the base controller does, so that finalization and the caller see
				// the failure; only a plain cancellation is not an error.
				if (e.GetType() != typeof(OperationCanceledException))
				{
					AddError(CommunicationErrors.Unknown);
				}
			}
		}

		private bool CheckCommand(IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			// Any command other than this one string is rejected.
			if ((Command != "$mt"))
			{
				AddError(CommunicationErrors.ErrorCheckCommand);
				return false;
			}

			IncProgress(progress);

			return true;
		}

		private bool GetSchemaItems(IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			// The measurement stores the velocity of the device's schema; without the schema or
			// its velocity item nothing could reach the section, so the job stops here.
			if (_schema == null || ItemVelocity == null)
			{
				AddError(CommunicationErrors.ErrorGenerateSchema);
				CancellationTokenSource.Cancel();
				return false;
			}

			IncProgress(progress);

			return true;
		}

		private bool ProcessValues(IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			// No section selected means nothing is stored, yet the step still reports progress and
			// success.
			if (Section != null)
			{
				if (Config.ProfilerVelocityMeasureAll)
				{
					// Copies every velocity item by index from the temporary section, so the
					// section needs at least as many items as the temporary one.
					for (int idx = 0; idx < _tempsection.VelocitiesList.VelocityCount; idx++)
					{
						Section.VelocitiesList.VelocityItems[idx].CopyFrom(_tempsection.VelocitiesList.VelocityItems[idx]);
					}
				}
				else
				{
					// Copies only the temporary item at the section's current selected index into
					// the selected item.
					Section.VelocitiesList.SelectedItem.CopyFrom(_tempsection.VelocitiesList.VelocityItems[Section.VelocitiesList.SelectedIndex]);
				}
			}

			IncProgress(progress);

			return true;
		}

		private event ControllerTaskEvent OpenConnectionTaskEvent;
		private event ControllerTaskEvent CloseConnectionTaskEvent;
		private event ControllerTaskEvent RouteDeviceTaskEvent;
		private event ControllerTaskEvent UnrouteDeviceTaskEvent;
		private event ControllerTaskEvent CommandPerformTaskEvent;
		private event ControllerTaskEvent CommandWaitTaskEvent;
		private event ControllerTaskEvent CommandConfirmTaskEvent;

		private async Task<bool> OpenConnectionTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			// The base connection code reads these identifiers, so they are copied from the schema
			// before OpenConnectionTaskBase runs.
			SystemID = _schema.SystemID;
			DeviceTypeID = _schema.DeviceTypeID;
			SetupID = _schema.SetupID;
			ConfigID = _schema.ConfigID;
			SoftwareVersion = _schema.SoftwareVersionID;
			Device = _schema.Device;

			return await OpenConnectionTaskBase(cancellationToken, progress);
		}

		private async Task<bool> CommandPerformTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressPerformCommand") });

			await SendWakeUpTask(cancellationToken, progress);

			// Below this system ID the device is switched to normal mode first; if that fails the
			// perform step ends with false.
			if (SystemID < 36000)
			{
				if (!await SwitchOnNormalModeTask(DeviceList.SelectedDevice, cancellationToken, progress))
				{
					return false;
				}
			}

			// A new temporary section for every run, so a repeated measurement starts without the
			// previous readings.
			_tempsection = new ProfilerSectionObject(_measurement);

			//nur bei der ausgewählten Richtung
			if (Section != null && !Config.ProfilerVelocityMeasureAll)
			{
				_velocityindex = Section.VelocitiesList.SelectedIndex;
			}

			//Update Measurements
			_schema.MeasurementList.OnNewMeasurementValues -= DoNewMeasurementValues;
			// Removing the handler first keeps it attached once, even when Repeat makes this step
			// run again.
			_schema.MeasurementList.OnNewMeasurementValues += DoNewMeasurementValues;

			if (!await PerformCommandTaskBase(cancellationToken, progress))
			{
				return false;
			}

			IncProgress(progress);

			return true;
		}

		private async Task<bool> CommandWaitTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressWaitingForMeasurement") });

			bool retVal = false;

			using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				// Created before the command completes the wait, so DoNewMeasurementValues can end
				// it; TrySetResult there ignores later events once it is done.
				waittaskcompletionsource = new TaskCompletionSource<bool>();
				Task<bool> responsetask = waittaskcompletionsource.Task;
				int tl = _measurementduration + 10;

				// Whichever finishes first wins: a reading (true), or the timeout task after tl,
				// 130 with the default duration.
				if (await Task.WhenAny(responsetask, Core.Base.Progress.TaskProgress.TimeOutTask(tl, cts.Token, progress)) == responsetask)
				{
					await responsetask;
					retVal = responsetask.Result;
					Performed = true;
				}
				else
				{
					// A timeout is recorded as an info only when no error flag is set, so an
					// earlier error is not hidden.
					if (!Infos.HasFlag(CommunicationInfos.Error))
					{
						AddInfo(CommunicationInfos.TimeoutCancel);
					}

					retVal = false;
				}

				// Cancelling the linked source stops the timeout task once the wait is over.
				cts.Cancel();
			}

			IncProgress(progress);

			return retVal;
		}

		private async Task<bool> CommandConfirmTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}

			progress.Report(new ProtocolProgress { Info = LngMng.GetString("ProgressWaitingForConfirmation") });

			bool retVal = false;

			using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				confirmtaskcompletionsource = new TaskCompletionSource<bool>();
				Task<bool> confirmtask = confirmtaskcompletionsource.Task;
				// Waits up to 120 for Confirm or Repeat; a timeout also returns false.
				int tl = 120;

				if (await Task.WhenAny(confirmtask, Core.Base.Progress.TaskProgress.TimeOutTask(tl, cts.Token, progress)) == confirmtask)
				{
					await confirmtask;
					retVal = confirmtask.Result;
				}
				else
				{
					if (!Infos.HasFlag(CommunicationInfos.Error))
					{
						AddInfo(CommunicationInfos.TimeoutCancel);
					}

					retVal = false;
				}

				cts.Cancel();
			}

			IncProgress(progress);

			return retVal;
		}

		public async Task RunMeasurementTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			Performing = true;

			try
			{
				if (CommandPerformTaskEvent != null)
				{
					await CommandPerformTaskEvent.Invoke(cancellationToken, progress);
				}

				if (CommandWaitTaskEvent != null)
				{
					await CommandWaitTaskEvent.Invoke(cancellationToken, progress);

					// Cleared only after the wait step, which lets Performed become true.
					Performing = false;
				}

				if (CommandConfirmTaskEvent != null)
				{
					// A false result (Repeat or timeout) starts the whole measurement again
					// through a nested call unless Abort() reports true; Confirm ends the loop.
					if (!await CommandConfirmTaskEvent.Invoke(cancellationToken, progress) && !Abort())
					{
						await RunMeasurementTasks(cancellationToken, progress);
					}
				}
			}
			catch (Exception e)
			{
				// Only a plain OperationCanceledException is not recorded as an error.
				if (e.GetType() != typeof(OperationCanceledException))
				{
					AddError(CommunicationErrors.Unknown);
				}
			}
		}

		public override async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			// Release steps use CancellationToken.None so they run even after the run was
			// cancelled.
			CancelButtonEnabled = false;

			// Results are only stored when the run was not cancelled. The connection is
			// released in either case.
			if (!cancellationToken.IsCancellationRequested)
			{
				ProcessValuesEvent?.Invoke(progress);
			}

			if (UnrouteDeviceTaskEvent != null)
			{
				if (await UnrouteDeviceTaskEvent.Invoke(CancellationToken.None, progress))
				{
					// Removed once it succeeds, so a later finalization does not unroute again; a
					// failed unroute stays subscribed.
					UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
				}
			}

			if (CloseConnectionTaskEvent != null)
			{
				if (await CloseConnectionTaskEvent.Invoke(CancellationToken.None, progress))
				{
					CloseConnectionTaskEvent -= CloseConnectionTask;
				}
			}
		}
		#endregion

		public void Confirm()
		{
			// Completes the confirm step with true, which ends the measurement loop.
			confirmtaskcompletionsource.TrySetResult(true);
		}

		public void Repeat()
		{
			if (ItemVelocity != null)
			{
				ItemVelocity.BaseValue = double.NaN;
			}

			if (ItemQuality != null)
			{
				ItemQuality.BaseValue = double.NaN;
			}

			if (ItemOppositeDirection != null)
			{
				ItemOppositeDirection.BaseValue = double.NaN;
			}

			if (ItemSupplyVoltage != null)
			{
				ItemSupplyVoltage.BaseValue = double.NaN;
			}

			// Clears the reading stored for the measured direction before the next run.
			_tempsection.VelocitiesList.VelocityItems[_velocityindex].Clear();

			// These reads also reset the warning flags, because the values are now NaN.
			RaisePropertyChanged(() => ValueVelocity);
			RaisePropertyChanged(() => ValueQuality);
			RaisePropertyChanged(() => ValueOppositeDirection);
			RaisePropertyChanged(() => ValueSupplyVoltage);

			Valid = false;

			// Completing with false makes RunMeasurementTasks measure again.
			confirmtaskcompletionsource.TrySetResult(false);
		}

		private void DoNewMeasurementValues(object sender, EventArgs e)
		{
			// Ends the wait step on the first event of a run.
			waittaskcompletionsource.TrySetResult(true);

			RaisePropertyChanged(() => ItemVelocity);
			RaisePropertyChanged(() => ItemQuality);
			RaisePropertyChanged(() => ItemOppositeDirection);
			RaisePropertyChanged(() => ItemSupplyVoltage);

			RaisePropertyChanged(() => ValueVelocity);
			RaisePropertyChanged(() => ValueQuality);
			RaisePropertyChanged(() => ValueOppositeDirection);
			RaisePropertyChanged(() => ValueSupplyVoltage);

			// Stores a reading only when velocity is a number and passes CheckValue; otherwise
			// Valid keeps its value and the temporary item is not changed. Supply voltage is shown
			// but not stored.
			if (_tempsection != null && !double.IsNaN(ValueVelocity) && Core.Base.Helpers.Measurement.MeasurementHelper.CheckValue(ValueVelocity))
			{
				_tempsection.VelocitiesList.VelocityItems[_velocityindex].DateTime = DateTime.Now;
				_tempsection.VelocitiesList.VelocityItems[_velocityindex].Velocity = ValueVelocity;
				_tempsection.VelocitiesList.VelocityItems[_velocityindex].Quality = ValueQuality;
				_tempsection.VelocitiesList.VelocityItems[_velocityindex].OppositeDirection = ValueOppositeDirection;

				Valid = true;
			}
		}
	}
}
