/*
 * Drives one job that shows a live date and time, waits for the user to confirm it, writes it to
 * the selected device and reads it back. InitializeTasks subscribes the step handlers to private
 * events, and RunControllerTasks raises them in a fixed order, skipping any event left without a
 * handler; RunFinalizationTasks then unroutes and closes the connection. A background ticker
 * started by InitDateTime advances SystemTime each second, and also the stored DateTime once it is
 * confirmed. The DateTime getter, the NTP time zone setter and InitDateTime share the offset
 * fields, so the shown time follows the chosen zone until confirmation freezes it into the stored
 * value that the write step sends.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Progress;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Connections.Helper.Constants;
using Commander.Core.Lng;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Stations.Models;
using Commander.Core.Protocol.Models.Constants;

namespace Commander.Core.Communication.Models
{
	public class CommunicationDateTimeObject : CommunicationBaseObject
	{
		/// <summary>
		/// Set only after the user confirms; from then on the DateTime getter returns the stored
		/// value instead of one computed from SystemTime.
		/// </summary>
		private bool _datetimeconfirmed;

		/// <summary>
		/// Time zone in seconds as read from the device schema item, or -999999 when that value
		/// does not parse; compared against NTPTimezone to decide whether a zone write is needed.
		/// </summary>
		private int _devicentptimezone;

		/// <summary>
		/// True once the device zone matched a key in the combo list; together with the set and
		/// active flags it is required for the zone to be written.
		/// </summary>
		private bool _ntptimezonefound;

		private bool _setntptimezone;

		private bool _ntptimezoneactive;

		/// <summary>
		/// Zone choices keyed by offset in seconds, loaded once in the constructor.
		/// </summary>
		private readonly Dictionary<int, string> _ntptimezonescomboitems;

		/// <summary>
		/// Starts at construction time and is then advanced one second per tick by DateTimeTask
		/// rather than being read again from the clock.
		/// </summary>
		private DateTime _systemtime = DateTime.Now;

		private bool _usesystemtime = true;

		private bool _correctdaylightsavingtime = true;

		/// <summary>
		/// Local UTC offset, reduced by one hour in InitDateTime when daylight saving correction
		/// applies.
		/// </summary>
		private TimeSpan _localtimezoneoffset = TimeSpan.Zero;

		/// <summary>
		/// Difference between the chosen NTP zone and the local offset, added to SystemTime to show
		/// the time in the chosen zone.
		/// </summary>
		private TimeSpan _timezoneoffset = TimeSpan.Zero;

		/// <summary>
		/// Seconds east of UTC; the limits below default to plus or minus 12 hours and are replaced
		/// by the schema item's range in InitDateTime.
		/// </summary>
		private int _ntptimezone = 3600;

		private int _ntptimezone_minimum = -43200;

		private int _ntptimezone_maximum = 43200;

		private SchemaObject _schema;

		private StationDevice _stationdevice;

		/// <summary>
		/// Controls the ticker's lifetime; it is linked to the job token, so cancelling the job
		/// also stops the ticker.
		/// </summary>
		private CancellationTokenSource _datetimetaskcts;

		/// <summary>
		/// Before confirmation, with the system time selected, the value is SystemTime shifted by
		/// the zone offset, minus one more hour when the local clock is in daylight saving time and
		/// correction is on. Example: local UTC+2 in summer gives a corrected local offset of +1 h,
		/// and NTP zone 3600 makes the offset 0, so the shown value is SystemTime minus one hour.
		/// Otherwise the stored device or confirmed value is returned.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				if (_datetimeconfirmed)
				{
					return _datetime;
				}
				if (_usesystemtime)
				{
					DateTime dateTime = DateTime.Now;
					if (dateTime.IsDaylightSavingTime() && _correctdaylightsavingtime)
					{
						dateTime = SystemTime;
						dateTime = dateTime.Add(_timezoneoffset);
						return dateTime.AddHours(-1.0);
					}
					dateTime = SystemTime;
					return dateTime.Add(_timezoneoffset);
				}
				return _datetime;
			}
			set
			{
				// The value is always stored, but change notification is raised here only after
				// confirmation; before that, callers raise it themselves, as UseSystemTime and
				// InitDateTime do.
				_datetime = value;
				if (_datetimeconfirmed)
				{
					RaisePropertyChanged(() => DateTime);
				}
			}
		}

		public DateTime SystemTime
		{
			get
			{
				return _systemtime;
			}
			set
			{
				_systemtime = value;
				RaisePropertyChanged(() => SystemTime);
			}
		}

		public bool UseSystemTime
		{
			get
			{
				return _usesystemtime;
			}
			set
			{
				_usesystemtime = value;
				// Switching to the device time copies the selected device's clock into the stored
				// value, which the getter then returns.
				if (!_usesystemtime)
				{
					DateTime = _devicelist.SelectedDevice.DateTime;
				}
				RaisePropertyChanged(() => DateTime);
				RaisePropertyChanged(() => UseSystemTime);
			}
		}

		public bool CorrectDaylightSavingTime
		{
			get
			{
				return _correctdaylightsavingtime;
			}
			set
			{
				_correctdaylightsavingtime = value;
				// DateTime is notified as well because its getter depends on this flag.
				RaisePropertyChanged(() => DateTime);
				RaisePropertyChanged(() => CorrectDaylightSavingTime);
			}
		}

		public bool NTPTimezoneFound
		{
			get
			{
				return _ntptimezonefound;
			}
			set
			{
				_ntptimezonefound = value;
				RaisePropertyChanged(() => NTPTimezoneFound);
			}
		}

		/// <summary>
		/// Write-only; while it is false, SendDateTimeTask never writes the time zone.
		/// </summary>
		public bool SetNtpTimeZone
		{
			set
			{
				_setntptimezone = value;
			}
		}

		public bool NTPTimezoneActive
		{
			get
			{
				return _ntptimezoneactive;
			}
			set
			{
				_ntptimezoneactive = value;
				RaisePropertyChanged(() => NTPTimezoneActive);
			}
		}

		public int NTPTimezone
		{
			get
			{
				return _ntptimezone;
			}
			// Out-of-range values are clamped, so 50000 becomes 43200 with the default maximum.
			// The shown offset is then recomputed as the clamped seconds minus the local offset.
			set
			{
				if (value < _ntptimezone_minimum)
				{
					value = _ntptimezone_minimum;
				}
				else if (value > _ntptimezone_maximum)
				{
					value = _ntptimezone_maximum;
				}
				_ntptimezone = value;
				_timezoneoffset = ValueHelper.SecondsToTimeSpan(_ntptimezone) - _localtimezoneoffset;
				RaisePropertyChanged(() => NTPTimezone);
				// The selection is derived from NTPTimezone, so it is notified too.
				RaisePropertyChanged(() => SelectedNTPTimeZone);
			}
		}

		public Dictionary<int, string> NTPTimeZonesComboItems
		{
			get
			{
				return _ntptimezonescomboitems;
			}
		}

		public KeyValuePair<int, string> SelectedNTPTimeZone
		{
			// Returns the combo entry whose key equals the current zone; a zone missing from the
			// list yields a pair with that key and an empty label.
			get
			{
				foreach (KeyValuePair<int, string> item in _ntptimezonescomboitems)
				{
					if (item.Key == _ntptimezone)
					{
						return item;
					}
				}
				return new KeyValuePair<int, string>(_ntptimezone, "");
			}
			set
			{
				// Routed through NTPTimezone so that the clamp and the offset update also apply to
				// combo selections.
				NTPTimezone = value.Key;
			}
		}

		public SchemaObject Schema
		{
			set
			{
				_schema = value;
			}
		}

		public StationDevice StationDevice
		{
			get
			{
				return _stationdevice;
			}
			set
			{
				_stationdevice = value;
			}
		}

		/// <summary>
		/// Optional steps of the job: RunControllerTasks raises each one only when a handler is
		/// subscribed.
		/// </summary>
		private event ControllerEvent InitCommunicationObjectsEvent;

		private event ControllerEvent CheckDeviceHasTimeSettingEvent;

		private event ControllerEvent InitDateTimeEvent;

		private event ControllerEvent CheckDeviceInfoEvent;

		public CommunicationDateTimeObject()
		{
			// The zone list must be loaded before InitDateTime and SelectedNTPTimeZone search it.
			_ntptimezonescomboitems = Commander.Core.Base.Helpers.TimeZones.TimeZonesXml.OpenFile();
		}

		/// <summary>
		/// Subscribes the step handlers and reports the total number of progress units. With the
		/// SendDateTime job that is 1 + 9 + 2 = 12, one of which is consumed immediately. Any other
		/// job adds an error, cancels the job token and returns false, leaving the select, send and
		/// load steps unsubscribed.
		/// </summary>
		public override bool InitializeTasks(IProgress<ProtocolProgress> progress)
		{
			progress.Report(new ProtocolProgress
			{
				Info = LngMng.GetString("ProgressInitEvents")
			});
			_keeprouted = true;
			bool result = true;
			int incMaxValue = 1;
			InitDateTimeEvent += InitDateTime;
			InitCommunicationObjectsEvent += InitCommunicationObjects;
			CheckDeviceHasTimeSettingEvent += CheckDeviceHasTimeSetting;
			OpenConnectionTaskEvent += OpenConnectionTask;
			RouteDeviceTaskEvent += RouteDeviceTask;
			UnrouteDeviceTaskEvent += UnrouteDeviceTask;
			GetDeviceInfoTaskEvent += GetDeviceInfoTask;
			CheckDeviceInfoEvent += CheckDeviceInfo;
			CloseConnectionTaskEvent += CloseConnectionTask;
			incMaxValue += 9;
			if (Job == CommunicationJobs.SendDateTime)
			{
				SelectDateTimeTaskEvent += SelectDateTimeTask;
				SendDateTimeTaskEvent += SendDateTimeTask;
				LoadDateTimeTaskEvent += LoadDateTimeTask;
				incMaxValue += 2;
			}
			else
			{
				AddError(CommunicationErrors.ErrorUnknowJob);
				cancellationtokensource.Cancel();
				result = false;
			}
			progress.Report(new ProtocolProgress
			{
				IncMaxValue = incMaxValue,
				IncValue = 1
			});
			return result;
		}

		/// <summary>
		/// Raises the steps in this order: set up objects, Bluetooth permission, time setting
		/// check, load date and time, wait for confirmation, open, route, device info, check info,
		/// write, read back. Later steps are still raised after a failure; the handlers shown here
		/// first check Abort() and then return false.
		/// </summary>
		public override async Task RunControllerTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (InitCommunicationObjectsEvent != null)
			{
				InitCommunicationObjectsEvent(progress);
			}
			if (CheckPermissionBluetoothTaskEvent != null && !CheckPermissionBluetoothTaskEvent(progress))
			{
				// When permission is refused, closing is unsubscribed so that finalization does
				// not try to close a connection that was never opened.
				CloseConnectionTaskEvent -= CloseConnectionTask;
				cancellationtokensource.Cancel();
			}
			if (CheckDeviceHasTimeSettingEvent != null)
			{
				CheckDeviceHasTimeSettingEvent(progress);
			}
			if (InitDateTimeEvent != null)
			{
				InitDateTimeEvent(progress);
			}
			if (SelectDateTimeTaskEvent != null)
			{
				await SelectDateTimeTaskEvent(cancellationToken, progress);
			}
			if (OpenConnectionTaskEvent != null && !(await OpenConnectionTaskEvent(cancellationToken, progress)))
			{
				// A failed open removes unroute and close from finalization for the same reason.
				UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
				CloseConnectionTaskEvent -= CloseConnectionTask;
				cancellationtokensource.Cancel();
			}
			if (RouteDeviceTaskEvent != null)
			{
				await RouteDeviceTaskEvent(cancellationToken, progress);
			}
			if (GetDeviceInfoTaskEvent != null)
			{
				// Device info is read for the selected device, and CheckDeviceInfo then compares
				// the ids read against the schema.
				await GetDeviceInfoTaskEvent(_devicelist.SelectedDevice, cancellationToken, progress);
			}
			if (CheckDeviceInfoEvent != null)
			{
				CheckDeviceInfoEvent(progress);
			}
			if (SendDateTimeTaskEvent != null)
			{
				await SendDateTimeTaskEvent(cancellationToken, progress);
			}
			if (LoadDateTimeTaskEvent != null)
			{
				await LoadDateTimeTaskEvent(cancellationToken, progress);
			}
		}

		/// <summary>
		/// Stops the ticker first. Then, only when the job was not cancelled, it unroutes and
		/// closes, removing each handler after it succeeds so that it is not run a second time.
		/// </summary>
		public override async Task RunFinalizationTasks(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (_datetimetaskcts != null)
			{
				_datetimetaskcts.Cancel();
			}
			CancelButtonEnabled = false;
			if (!cancellationToken.IsCancellationRequested)
			{
				if (UnrouteDeviceTaskEvent != null && (await UnrouteDeviceTaskEvent(cancellationToken, progress)))
				{
					UnrouteDeviceTaskEvent -= UnrouteDeviceTask;
				}
				if (CloseConnectionTaskEvent != null && (await CloseConnectionTaskEvent(cancellationToken, progress)))
				{
					CloseConnectionTaskEvent -= CloseConnectionTask;
				}
			}
		}

		/// <summary>
		/// Adds the Bluetooth permission step, with one extra progress unit, only for a Bluetooth
		/// connection and only when base setup succeeded.
		/// </summary>
		public override bool InitCommunicationObjects(IProgress<ProtocolProgress> progress)
		{
			bool result = base.InitCommunicationObjects(progress);
			if (result && _connection != null && _connection.Type == ConnectionType.Bluetooth)
			{
				CheckPermissionBluetoothTaskEvent += CheckPermissionBluetoothTask;
				progress.Report(new ProtocolProgress
				{
					IncMaxValue = 1
				});
			}
			return result;
		}

		private async Task<bool> OpenConnectionTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			// With a connection already open, the identification values are taken from the loaded
			// schema before the shared open logic runs.
			if (Commander.Core.Connection.ConnectionObject.Instance.IsConnected)
			{
				SystemID = _schema.SystemID;
				DeviceTypeID = _schema.DeviceTypeID;
				SetupID = _schema.SetupID;
				ConfigID = _schema.ConfigID;
				SoftwareVersion = _schema.SoftwareVersionID;
				HardwareVersion = _schema.HardwareVersionID;
				Device = _schema.Device;
			}
			return await OpenConnectionTaskBase(cancellationToken, progress);
		}

		/// <summary>
		/// Loads the device time, starts the ticker and derives the default NTP zone from the local
		/// clock. If the schema holds an integer zone item, it then takes that item's range and the
		/// device zone. Example: local UTC+1 outside daylight saving gives NTPTimezone 3600 and an
		/// offset of 0. When the zone item exists, UseSystemTime ends up true only if the device
		/// zone appears in the combo list; setting it to false reloads the device time.
		/// </summary>
		private bool InitDateTime(IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}
			DateTime = _devicelist.SelectedDevice.DateTime;
			// Raised explicitly because the setter only notifies after confirmation.
			RaisePropertyChanged(() => DateTime);
			// Started without being awaited. It stops when the job is cancelled or finalized.
			if (_datetimetaskcts != null)
			{
				// Cancels a ticker left from an earlier run so that only the new ticker keeps
				// advancing the fields.
				_datetimetaskcts.Cancel();
			}
			_datetimetaskcts = CancellationTokenSource.CreateLinkedTokenSource(cancellationtokensource.Token);
			Task.Factory.StartNew(() => DateTimeTask());
			TimeZoneInfo local = TimeZoneInfo.Local;
			_localtimezoneoffset = local.GetUtcOffset(DateTime.Now);
			// In daylight saving time with correction on, one hour is taken off the local offset,
			// so +2 h becomes +1 h.
			if (DateTime.Now.IsDaylightSavingTime() && CorrectDaylightSavingTime)
			{
				_timezoneoffset = new TimeSpan(-1, 0, 0);
				_localtimezoneoffset = _localtimezoneoffset.Add(_timezoneoffset);
			}
			// Set before the schema limits are read, so this value is clamped by the default or
			// earlier limits.
			NTPTimezone = ValueHelper.TimeSpanToSeconds(_localtimezoneoffset);
			SchemaItem schemaItem = SchemaHelper.ItemOfIndex(_schema.MainMenu, "mrl-time-zone");
			if (schemaItem != null && schemaItem is SchemaItemInteger)
			{
				NTPTimezoneActive = true;
				_ntptimezone_minimum = ValueHelper.StringToInt((schemaItem as SchemaItemInteger).Minimum, -43200);
				_ntptimezone_maximum = ValueHelper.StringToInt((schemaItem as SchemaItemInteger).Maximum, 43200);
				_devicentptimezone = ValueHelper.StringToInt(schemaItem.Value, -999999);
				// A match sets the zone to the device's value; without a match, the local default
				// and NTPTimezoneFound stay unchanged.
				foreach (KeyValuePair<int, string> nTPTimeZonesComboItem in NTPTimeZonesComboItems)
				{
					if (nTPTimeZonesComboItem.Key == _devicentptimezone)
					{
						NTPTimezone = _devicentptimezone;
						NTPTimezoneFound = true;
					}
				}
				UseSystemTime = NTPTimezoneFound;
			}
			IncProgress(progress);
			return true;
		}

		/// <summary>
		/// Fails with a version error when the base checks fail without adding their own error, or
		/// when the schema's device type, setup or configuration id differs from the value read
		/// from the device. An empty protocol response fails without adding an error.
		/// </summary>
		private bool CheckDeviceInfo(IProgress<ProtocolProgress> progress)
		{
			if (!CheckDeviceInfoBase(progress))
			{
				if (!HasError())
				{
					AddError(CommunicationErrors.ErrorCheckVersions);
				}
				return false;
			}
			if (string.IsNullOrEmpty(_protocol.Response))
			{
				return false;
			}
			if (_schema.DeviceTypeID != DeviceTypeID)
			{
				AddError(CommunicationErrors.ErrorCheckVersions);
				return false;
			}
			if (_schema.SetupID != SetupID)
			{
				AddError(CommunicationErrors.ErrorCheckVersions);
				return false;
			}
			if (_schema.ConfigID != ConfigID)
			{
				AddError(CommunicationErrors.ErrorCheckVersions);
				return false;
			}
			return true;
		}

		internal virtual bool CheckDeviceHasTimeSetting(IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}
			// Passes when no device list or selected device exists; only a selected device whose
			// type lacks a time setting stops the job.
			if (_devicelist != null && _devicelist.SelectedDevice != null && !DeviceHelper.DeviceHasTimeSetting(_devicelist.SelectedDevice.DeviceTypeID))
			{
				AddError(CommunicationErrors.ErrorDeviceNoLogger);
				return false;
			}
			IncProgress(progress);
			return true;
		}

		/// <summary>
		/// Runs until the job is cancelled or finalized, advancing the shown times by one second each second.
		/// Without confirmation and with the device time selected, the shown value is left
		/// unchanged.
		/// </summary>
		private async Task DateTimeTask()
		{
			CancellationToken token = _datetimetaskcts.Token;
			while (!token.IsCancellationRequested)
			{
				// The delay is not given the token, so a cancelled ticker stops at the next check,
				// up to one second later.
				await Task.Delay(TimeSpan.FromSeconds(1.0));
				if (token.IsCancellationRequested)
				{
					break;
				}
				SystemTime = _systemtime.AddSeconds(1.0);
				if (_datetimeconfirmed)
				{
					DateTime = _datetime.AddSeconds(1.0);
				}
				else
				{
					if (!_usesystemtime)
					{
						continue;
					}
					// Without confirmation, the stored value follows SystemTime, although the
					// getter still computes its own shifted value.
					DateTime = _systemtime;
				}
				await RaisePropertyChanged(() => DateTime);
			}
		}

		public void ConfirmDateTime()
		{
			// Completes the wait in SelectDateTimeTask with true; because TrySetResult is used,
			// repeated or late calls have no effect once the task is done.
			confirmationtaskcompletionsource.TrySetResult(true);
		}

		private event ControllerTaskEvent OpenConnectionTaskEvent;

		private event ControllerTaskEvent CloseConnectionTaskEvent;

		private event ControllerEvent CheckPermissionBluetoothTaskEvent;

		private event ControllerTaskEvent RouteDeviceTaskEvent;

		private event ControllerTaskEvent UnrouteDeviceTaskEvent;

		private event ControllerDeviceTaskEvent GetDeviceInfoTaskEvent;

		private event ControllerTaskEvent SelectDateTimeTaskEvent;

		private event ControllerTaskEvent SendDateTimeTaskEvent;

		private event ControllerTaskEvent LoadDateTimeTaskEvent;

		/// <summary>
		/// Sets ConfirmationMode and waits up to 60 seconds for ConfirmDateTime. Whichever finishes
		/// first, the confirmation or the timeout task, decides the result, and a timeout adds an
		/// error.
		/// </summary>
		private async Task<bool> SelectDateTimeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}
			progress.Report(new ProtocolProgress
			{
				Info = LngMng.GetString("ProgressSelectDateTime")
			});
			bool result = false;
			ConfirmationMode = true;
			try
			{
				using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
				{
					double num = 60.0;
					cts.CancelAfter(TimeSpan.FromSeconds(num));
					// A new completion source is created for each run, so ConfirmDateTime
					// completes only the current wait.
					confirmationtaskcompletionsource = new TaskCompletionSource<bool>();
					Task<bool> responsetask = confirmationtaskcompletionsource.Task;
					if (await Task.WhenAny(responsetask, TaskProgress.TimeOutTask(num, cts.Token, progress)) == responsetask)
					{
						await responsetask;
						result = responsetask.Result;
					}
					else
					{
						AddError(CommunicationErrors.ErrorConfirmationTimedOut);
						result = false;
					}
					// Cancelling the linked source ends the timeout task when the confirmation
					// arrived first.
					cts.Cancel();
				}
			}
			finally
			{
				// ConfirmationMode is cleared even when the wait throws.
				ConfirmationMode = false;
			}
			if (result)
			{
				// The computed value is stored before the flag is set; in the other order, the
				// getter would return the old stored value and the shown time would jump.
				DateTime = DateTime;
				_datetimeconfirmed = true;
			}
			IncProgress(progress);
			return result;
		}

		/// <summary>
		/// Wakes the device, then writes the date and the time as path=value commands to the schema
		/// items flagged for sync date and sync time. It also writes the NTP zone when that is
		/// enabled, active, found on the device and different from the device's value. Each write
		/// is retried up to three times and its response parsed: device error bits accumulate by
		/// OR, while the code error keeps only the last response's value.
		/// </summary>
		private async Task<bool> SendDateTimeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}
			progress.Report(new ProtocolProgress
			{
				Info = LngMng.GetString("ProgressSendCommandList")
			});
			await SendWakeUpTask(cancellationToken, progress);
			SchemaItem dateitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.SYNC_DATE);
			string datecommand;
			if (dateitem != null && dateitem.ItemType == ItemTypeConstants.DATE)
			{
				datecommand = dateitem.Path + "=" + ValueHelper.DateTimeToMelvatoDate(DateTime);
			}
			else
			{
				AddError(CommunicationErrors.ErrorCheckCommand);
				return false;
			}
			SchemaItem timeitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.SYNC_TIME);
			string timecommand;
			if (timeitem != null && timeitem.ItemType == ItemTypeConstants.TIME)
			{
				timecommand = timeitem.Path + "=" + ValueHelper.DateTimeToMelvatoTime(DateTime);
			}
			else
			{
				AddError(CommunicationErrors.ErrorCheckCommand);
				return false;
			}
			string ntptimezonecommand = "";
			if (_setntptimezone && _ntptimezoneactive && _ntptimezonefound && NTPTimezone != _devicentptimezone)
			{
				SchemaItem schemaItem = SchemaHelper.ItemOfIndex(_schema.MainMenu, "mrl-time-zone");
				if (schemaItem != null && schemaItem is SchemaItemInteger)
				{
					// Example: NTPTimezone 7200 against a device value of 3600 sends the item path
					// followed by '=' and the zone seconds as text.
					ntptimezonecommand = schemaItem.Path + "=" + ValueHelper.IntToString(NTPTimezone, 3600.ToString());
				}
				else
				{
					AddError(CommunicationErrors.ErrorCheckCommand);
					return false;
				}
			}
			string trigger = ";";
			if (!(await SendStringTriggeredTask(retries: 3, device: _devicelist.SelectedDevice, request: datecommand, trigger: trigger, type: ProtocolTypes.MelvatoProtocol, message: ProtocolMessages.Write, waittime: _waittimenormal, cancellationToken: cancellationToken, progress: progress)))
			{
				return false;
			}
			Tuple<ushort, ushort> tuple = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, null);
			DeviceError |= tuple.Item1;
			CodeError = tuple.Item2;
			if (!(await SendStringTriggeredTask(retries: 3, device: _devicelist.SelectedDevice, request: timecommand, trigger: trigger, type: ProtocolTypes.MelvatoProtocol, message: ProtocolMessages.Write, waittime: _waittimenormal, cancellationToken: cancellationToken, progress: progress)))
			{
				return false;
			}
			Tuple<ushort, ushort> tuple2 = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, null);
			DeviceError |= tuple2.Item1;
			CodeError = tuple2.Item2;
			if (_setntptimezone && _ntptimezoneactive && _ntptimezonefound && NTPTimezone != _devicentptimezone)
			{
				// The schema's modified state is remembered so that flags set only by parsing this
				// zone write can be cleared afterwards, while earlier edits keep theirs.
				bool schemamodified = _schema.Modified;
				if (!(await SendStringTriggeredTask(retries: 3, device: _devicelist.SelectedDevice, request: ntptimezonecommand, trigger: trigger, type: ProtocolTypes.MelvatoProtocol, message: ProtocolMessages.Write, waittime: _waittimenormal, cancellationToken: cancellationToken, progress: progress)))
				{
					return false;
				}
				Tuple<ushort, ushort> tuple3 = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, null);
				DeviceError |= tuple3.Item1;
				CodeError = tuple3.Item2;
				// Normal mode is switched on after the zone write; a failure here ends the step
				// before the device time is updated.
				if (!(await SwitchOnNormalModeTask(_devicelist.SelectedDevice, cancellationToken, progress)))
				{
					return false;
				}
				if (!schemamodified && _schema.Modified)
				{
					SchemaHelper.UpdateModifies(_schema.MainMenu, modified: false);
				}
			}
			// The selected device's time is rebuilt from the values held by the date and time
			// items after the writes, joined with a space.
			_devicelist.SelectedDevice.DateTime = ValueHelper.MelvatoDateTimeToDateTime(dateitem.Value + " " + timeitem.Value);
			IncProgress(progress);
			return true;
		}

		/// <summary>
		/// Reads back the same two items, using only their paths and the Read message, and parses
		/// each response into the schema and error fields the same way the write step does. A
		/// missing or mistyped item adds a command error.
		/// </summary>
		private async Task<bool> LoadDateTimeTask(CancellationToken cancellationToken, IProgress<ProtocolProgress> progress)
		{
			if (Abort())
			{
				return false;
			}
			progress.Report(new ProtocolProgress
			{
				Info = LngMng.GetString("ProgressSendCommandList")
			});
			SchemaItem dateitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.SYNC_DATE);
			string datecommand;
			if (dateitem != null && dateitem.ItemType == ItemTypeConstants.DATE)
			{
				datecommand = dateitem.Path;
			}
			else
			{
				AddError(CommunicationErrors.ErrorCheckCommand);
				return false;
			}
			SchemaItem timeitem = SchemaHelper.ItemOfAttribute(_schema.MainMenu, AttributeConstants.SYNC_TIME);
			string timecommand;
			if (timeitem != null && timeitem.ItemType == ItemTypeConstants.TIME)
			{
				timecommand = timeitem.Path;
			}
			else
			{
				AddError(CommunicationErrors.ErrorCheckCommand);
				return false;
			}
			string trigger = ";";
			if (!(await SendStringTriggeredTask(retries: 3, device: _devicelist.SelectedDevice, request: datecommand, trigger: trigger, type: ProtocolTypes.MelvatoProtocol, message: ProtocolMessages.Read, waittime: _waittimenormal, cancellationToken: cancellationToken, progress: progress)))
			{
				return false;
			}
			Tuple<ushort, ushort> tuple = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, null);
			DeviceError |= tuple.Item1;
			CodeError = tuple.Item2;
			if (!(await SendStringTriggeredTask(retries: 3, device: _devicelist.SelectedDevice, request: timecommand, trigger: trigger, type: ProtocolTypes.MelvatoProtocol, message: ProtocolMessages.Read, waittime: _waittimenormal, cancellationToken: cancellationToken, progress: progress)))
			{
				return false;
			}
			Tuple<ushort, ushort> tuple2 = SchemaTextHelper.TxtBlockValue(_protocol.Response, _schema, null);
			DeviceError |= tuple2.Item1;
			CodeError = tuple2.Item2;
			IncProgress(progress);
			return true;
		}
	}
}
