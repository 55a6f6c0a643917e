/*
 * Drives the screen where a tracer calibration is recorded row by row, one row per volume
 * addition. The last row is the pending one: confirming fills it with current sensor readings or
 * device commands and then appends the next row, and rows can also be deleted or skipped.
 * Initialize builds one sensor calibration per measurement sensor, subscribes each to its
 * connected sensor's value event and seeds the plot; Back and DoNext remove those subscriptions
 * again. ViewAppeared and ViewDisappeared register and unregister mediator handlers, so messages
 * from elsewhere reach the same confirm, delete, skip, next and save-enabled paths that commands
 * and keyboard shortcuts use. The flag _flagcalibrationstarted chooses between a start and an
 * addition command for TQ853 amplifiers.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Database.Models.Items.TQ;
using Commander.Core.Tracer.Helpers.Communication;
using Commander.Core.Tracer.Helpers.Communication.Constants;
using Commander.Core.Tracer.Helpers.MeasurementSensor;
using Commander.Core.Tracer.Helpers.MeasurementSensor.Parameter;
using Commander.Core.Tracer.Models.Plots;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;

namespace Commander.Core.Tracer.ViewModels
{
	public class TracerMeasurementCalibrationListViewModel : TracerMeasurementBaseViewModel
	{
		#region Construction

		/// <summary>
		/// Created in Initialize and redrawn from CalibrationSetup after every row change; the view
		/// reaches it through CalibrationPlotModel.
		/// </summary>
		private CalibrationPerformPlotModel _calibrationplotmodel = null;
		/// <summary>
		/// Stays false until the first TQ853 confirm gets 0 back from the progress dialog. While it
		/// is false, confirming sends a start-calibration command; once it is true, confirming
		/// sends an addition command instead. Initialize resets it.
		/// </summary>
		private bool _flagcalibrationstarted = false;

		public CalibrationPerformPlotModel CalibrationPlotModel => _calibrationplotmodel;

		/// <summary>
		/// Speichern möglich?
		/// </summary>
		public bool SaveEnabled
		{
			get
			{
				// Saving needs the first sensor calibration to hold at least the configured
				// minimum number of values, e.g. a minimum of 3 with NbNumberValues 2 gives false.
				// Only index 0 is looked at; the other sensors' counts are not consulted.
				if (CalibrationSetup.SensorCalibrations[0].NbNumberValues >= this.Config.CalibrationMinimumAdditionsNumber)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Mediator handler for the save-enabled message; the argument is ignored and only the
		/// binding is refreshed.
		/// </summary>
		public void RaiseSaveEnabled(object arg)
		{
			this.RaisePropertyChanged(() => SaveEnabled);
		}

		public TracerMeasurementCalibrationListViewModel(IMvxNavigationService navigationservice)
			: base(navigationservice)
		{
		}

		#endregion

		#region MvxViewModel
		
		/// <summary>
		/// Initialize.
		/// </summary>
		public override async Task Initialize()
		{
			//base
			await base.Initialize();

			// Emptying both lists first makes each entry to this screen build the sensor
			// calibrations anew instead of appending to ones left from an earlier pass.
			this.CalibrationSetup.SensorsList.Clear();
			this.CalibrationSetup.SensorCalibrationsList.Clear();
			
			//calibration setup set items
			foreach (TQSensorObject s in this.Measurement.Sensors)
			{
				// Copies the ID of the connected sensor with the same SensorID onto the
				// measurement's sensor, because later lookups in MeasurementSensorObjects use
				// Sensor.ID, while event and row lookups use SensorID. Without a match the ID
				// stays as it was; with several matches the last one wins.
				foreach (var m in this.Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
				{
					if (m.Sensor.SensorID.Equals(s.SensorID))
					{
						s.ID = m.Sensor.ID;
					}
				}

				// Each sensor gets its own calibration object sharing the setup's station and
				// parameters, and it starts with a single volume, the initial volume, which
				// becomes the first row.
				TQSensorCalibrationObject scal = new TQSensorCalibrationObject()
				{
					Sensor = s,
					Station = this.CalibrationSetup.Station,
					CalibrationParam = this.CalibrationSetup.CalibrationParam
				};
				scal.AddVolume(this.CalibrationSetup.CalibrationParam.InitialVolume);

				this.CalibrationSetup.AddSensorCalibration(scal);
			}
			// Builds CalibrationItemsList from the sensor calibrations, so the row list is only
			// filled after this call.
			this.CalibrationSetup.CalculateCalibration();

			if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 0)
			{
				// Selecting the last row puts the list into the state that Confirm and Skip act
				// on.
				this.CalibrationSetup.CalibrationItemsList.SelectedItem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Last();
			}

			//plot model
			this._calibrationplotmodel = new CalibrationPerformPlotModel()
			{
				TQMeasurementMode = this.Measurement.MeasurementSetup.TQMeasurementMode
			};
			this._calibrationplotmodel.UpdatePlot(this.CalibrationSetup);

			// Aufnahme der Events für das Entgegennehmen der neuen Sensorwerte (Measurement View)
			foreach (var m in this.Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
			{
				// Only sensors that received a calibration above are wired, keyed by SensorID, and
				// each handler is that sensor's calibration object, so incoming values go straight
				// into it. The same key check in Back and DoNext removes exactly these handlers.
				if (this.CalibrationSetup.SensorCalibrationsList.ContainsKey(m.Sensor.SensorID))
				{
					m.OnNewSensorValuesEvent += this.CalibrationSetup.SensorCalibrationsList[m.Sensor.SensorID].OnNewSensorValues;
				}
			}

			// neue Kalibrierung ist untersagt
			this._flagcalibrationstarted = false;
			// The session flag is cleared together with the local flag, so editing is not offered
			// while this screen is set up.
			this.ConfigSession.TQCalibrationEdit = false;

			await RaisePropertyChanged(() => SaveEnabled);
		}

		/// <summary>
		/// View appeared.
		/// </summary>
		public override void ViewAppeared()
		{
			base.ViewAppeared();

			//mediators
			Mediator.Register(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, this.UpdatePlot);
			// Each handler registered here is removed in ViewDisappeared with the same method
			// group; a registration without its matching removal would run on every later message.
			Mediator.Register(MediatorConstants.MEDIATOR_TRACER_CONFIRM, this.CalibLineConfirm);
			Mediator.Register(MediatorConstants.MEDIATOR_TRACER_DELETE, this.CalibLineDelete);
			Mediator.Register(MediatorConstants.MEDIATOR_TRACER_SKIP, this.CalibLineSkip);
			Mediator.Register(MediatorConstants.MEDIATOR_TRACER_NEXT, this.CallNext);
			Mediator.Register(MediatorConstants.MEDIATOR_TRACER_SAVE_ENABLED, this.RaiseSaveEnabled);

			// Redraws once on appearance, because plot-update messages sent while the view was
			// hidden had no registered handler.
			this.UpdatePlot(null);
		}

		/// <summary>
		/// View Disappeared.
		/// </summary>
		public override void ViewDisappeared()
		{
			//mediators
			Mediator.Unregister(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_PLOT, this.UpdatePlot);
			Mediator.Unregister(MediatorConstants.MEDIATOR_TRACER_CONFIRM, this.CalibLineConfirm);
			Mediator.Unregister(MediatorConstants.MEDIATOR_TRACER_DELETE, this.CalibLineDelete);
			Mediator.Unregister(MediatorConstants.MEDIATOR_TRACER_SKIP, this.CalibLineSkip);
			Mediator.Unregister(MediatorConstants.MEDIATOR_TRACER_NEXT, this.CallNext);
			Mediator.Unregister(MediatorConstants.MEDIATOR_TRACER_SAVE_ENABLED, this.RaiseSaveEnabled);

			base.ViewDisappeared();
		}
		#endregion

		#region Commands

		/// <summary>
		/// Zurück.
		/// </summary>
		internal override async Task Back()
		{
			// Asks only when more than the initial row exists, that is when at least one addition
			// row would be lost; with a single row it goes back without asking. Answering no
			// returns before anything is unsubscribed or cleared.
			if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 1)
			{
				var confirmation = await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(this.LngMng.GetString("QstCalibrationProcessCancel"),
					this.LngMng.GetString("MsgTitleConfirmation"), this.LngMng.GetString("ButtonYes"), this.LngMng.GetString("ButtonNo"));
				if (!confirmation)
				{
					return;
				}
			}

			// Löschen der Events für das Entgegennehmen der neuen Sensorwerte
			foreach (var m in this.Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
			{
				if (this.CalibrationSetup.SensorCalibrationsList.ContainsKey(m.Sensor.SensorID))
				{
					m.OnNewSensorValuesEvent -= this.CalibrationSetup.SensorCalibrationsList[m.Sensor.SensorID].OnNewSensorValues;
				}
			}
			
			//calibration setup clear lists
			this.CalibrationSetup.SensorsList.Clear();
			// The lists are cleared only after unsubscribing, because the loop above finds the
			// handlers through SensorCalibrationsList; clearing first would leave them attached to
			// the sensors.
			this.CalibrationSetup.SensorCalibrationsList.Clear();

			await this.NavigationService.Navigate<TracerMeasurementCalibrationParamViewModel>();
		}

		/// <summary>
		/// Mediator handler; the returned task is not awaited, so the confirmation dialog continues
		/// after this method has returned.
		/// </summary>
		public void CallNext(object arg)
		{
			Next();
		}

		internal override async Task Next()
		{
			// When too few values exist nothing happens, and no message is shown.
			if (this.SaveEnabled)
			{
				if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(this.LngMng.GetString("QstCalibrationProcessFinish"),
					this.LngMng.GetString("MsgTitleConfirmation"), this.LngMng.GetString("ButtonYes"), this.LngMng.GetString("ButtonNo")))
				{
					await DoNext();
				}
			}
		}
		/// <summary>
		/// Completes the calibration. It unsubscribes the value events, drops the pending last row
		/// and saves the setup and each sensor calibration. It then reads the saved files back into
		/// DataList, reloads the measurement's setup, sends a stop command to TQ853 amplifiers and
		/// returns to the calibration list.
		/// </summary>
		private async Task DoNext()
		{
			// Löschen der Events für das Entgegennehmen der neuen Sensorwerte
			foreach (var m in this.Dialog.MeasurementSensorList.ConnectedMeasurementSensors)
			{
				if (this.CalibrationSetup.SensorCalibrationsList.ContainsKey(m.Sensor.SensorID))
				{
					m.OnNewSensorValuesEvent -= this.CalibrationSetup.SensorCalibrationsList[m.Sensor.SensorID].OnNewSensorValues;
				}
			}

			//letzte Kalibrierungsmessung löschen
			foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
			{
				// The last row is the one appended by the latest Skip and holds no measured value
				// yet, so it is removed for each sensor before saving. The index passed is that
				// row's position, e.g. 4 volumes give index 3.
				sensorcalibration.RemoveListItems(sensorcalibration.Volumes.Count - 1);
			}
			// Recalculates without the removed row so the saved results match the stored values.
			this.CalibrationSetup.CalculateCalibration();

			this.CalibrationSetup.Save();

			//update sample info list
			TQCalibrationSetupInfoObject tqcalibrationsetupinfo = new TQCalibrationSetupInfoObject();
			// The info and setup objects are read back from the file just written, and these fresh
			// copies, not the edited object, are added to DataList.
			tqcalibrationsetupinfo.Load(this.CalibrationSetup.FileName);

			TQCalibrationSetupObject tqcalibrationsetup = new TQCalibrationSetupObject();
			tqcalibrationsetup.Load(this.CalibrationSetup.FileName);

			this.DataList.TQCalibrationSetupsList.AddCalibrationSetup(tqcalibrationsetupinfo, tqcalibrationsetup);

			//update sample info list
			foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
			{
				// Each sensor calibration is saved before its file is read back into new info and
				// data objects for DataList.
				sensorcalibration.Save();

				TQSensorCalibrationInfoObject tqsensorcalibrationinfo = new TQSensorCalibrationInfoObject();
				tqsensorcalibrationinfo.Load(sensorcalibration.FileName);

				TQSensorCalibrationObject tqsensorcalibration = new TQSensorCalibrationObject();
				tqsensorcalibration.Load(sensorcalibration.FileName);

				this.DataList.TQSensorCalibrationsList.AddSensorCalibration(tqsensorcalibrationinfo, tqsensorcalibration);
			}

			//calibration setup load new data
			this.Measurement.MeasurementSetup.CalibrationSetup = null;
			this.Measurement.MeasurementSetup.CalibrationSetup.Load(this.CalibrationSetup.FileName);

			//stop messung für alle sensoren
			TracerCommandsTaskList tasks = new TracerCommandsTaskList();
			// One token source is shared by all stop tasks and handed to the progress dialog, so
			// cancelling there reaches every queued command.
			CancellationTokenSource cancellationtokensource = new CancellationTokenSource();
			foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
			{
				if (this.Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensorcalibration.Sensor.ID))
				{
					MeasurementSensorObject measurementsensor = this.Dialog.MeasurementSensorList.MeasurementSensorObjects[sensorcalibration.Sensor.ID];
					// Only TQ853 amplifiers receive a stop command; TQ700 and any other type get
					// none.
					switch (measurementsensor.AmplifierType)
					{
						default:
							break;
						case TQAmplifierTypes.TQ700:
							break;
						case TQAmplifierTypes.TQ853:
							IStreamWrapper streamwrapper = this.Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
							// Sensors without an open connection are skipped without a message.
							if (streamwrapper != null)
							{
								// The task is created unstarted and runs only when whoever
								// consumes the task list starts it.
								Task<int> task = new Task<int>(() => { return TracerCommunicationCommands.StopCalibration(measurementsensor, sensorcalibration, streamwrapper, cancellationtokensource).Result; });

								// Parallel tasks go into the shared parallel group and serial
								// tasks are added under the sensor's port; any other request mode
								// drops the task.
								switch (measurementsensor.RequestMode)
								{
									default:
										break;
									case TQRequestModes.Parallel:
										tasks.AddParallelTask(task);
										break;
									case TQRequestModes.Serial:
										tasks.AddSerialTask(measurementsensor.Port, task);
										break;
								}
							}
							break;
					}
				}
			}
			// The progress dialog is shown only when at least one command was queued.
			if (tasks.Count > 0)
			{
				//Kalibrierung stoppen - nested Dialog
				ValueReference<int> reference = await this.NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(
					new MeasurementSensorNestedParameter
					{
						Tasks = tasks,
						Mode = ConnectDialogModes.Progress,
						Header = this.LngMng.GetString("ProgressConfirmCalibration"),
						CancellationTokenSource = cancellationtokensource
					});

				// A result of 0 counts as success; null or any other value leaves the flag
				// unchanged.
				if (reference != null && reference.Value == 0)
				{
					this._flagcalibrationstarted = true;
				}
			}

			//zurück zur Kalibrierungsliste
			this.CalibrationSetup = null;
			await this.NavigationService.Navigate<TracerMeasurementCalibrationViewModel>();
		}

		public void CalibLineConfirm(object obj)
		{
			this.CalibrationLineConfirm();
		}
		/// <summary>
		/// Each read of this property creates a new command object.
		/// </summary>
		public IMvxAsyncCommand CalibrationLineConfirmCommand => new MvxAsyncCommand(() => this.CalibrationLineConfirm());
		private async Task CalibrationLineConfirm()
		{
			// The minimum-increase check needs an earlier measured row. With N rows, index N-2 is
			// the last confirmed row and N-1 the pending one, so 3 rows compare live readings
			// against row 1. With a single row the first reading is taken without any check.
			if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 1)
			{
				TQCalibrationItems tqcalibrationitem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems[this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count - 2];
				foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
				{
					if (this.Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensorcalibration.Sensor.ID))
					{
						MeasurementSensorObject measurementsensor = this.Dialog.MeasurementSensorList.MeasurementSensorObjects[sensorcalibration.Sensor.ID];
						// Sensors missing from the previous row are not checked.
						if (tqcalibrationitem.ItemsList.ContainsKey(sensorcalibration.Sensor.SensorID))
						{
							TQCalibrationItem tqcalibrationitemsensor = tqcalibrationitem.ItemsList[sensorcalibration.Sensor.SensorID];

							// The increase is the live sensor value minus the value recorded in
							// the previous row, e.g. 152.0 - 140.0 = 12.0.
							double increase = (double)(measurementsensor.ValueFloat - tqcalibrationitemsensor.ValueFloat);
							// With double.MinValue as the default, measurement modes without a
							// configured threshold always pass the check.
							double increasemin = double.MinValue;

							// Constant-rate injection has its own thresholds; slug injection and
							// every other injection mode share the general ones.
							switch (this.Measurement.MeasurementSetup.InjectionMode)
							{
								case TQInjectionModes.ConstantRate:
									switch (this.Measurement.MeasurementSetup.TQMeasurementMode)
									{
										default:
											break;
										case TQMeasurementModes.Conductivity:
											increasemin = this.Config.CalibrationConductivityMinimumIncreaseConstantRate;
											break;
										case TQMeasurementModes.Fluorescence:
											increasemin = this.Config.CalibrationFluorescenceMinimumIncreaseConstantRate;
											break;
									}
									break;
								default:
								case TQInjectionModes.SlugInjection:
									switch (this.Measurement.MeasurementSetup.TQMeasurementMode)
									{
										default:
											break;
										case TQMeasurementModes.Conductivity:
											increasemin = this.Config.CalibrationConductivityMinimumIncrease;
											break;
										case TQMeasurementModes.Fluorescence:
											increasemin = this.Config.CalibrationFluorescenceMinimumIncrease;
											break;
									}
									break;
							}

							// The first sensor below its threshold aborts the whole confirm, so no
							// values are written and no row is added. The alert is shown only on
							// Windows; on other platforms the method returns silently.
							if (increase < increasemin)
							{
								//Rückmeldung - message alert nur bei WindowsProgram

								if (this.Config.ProgramPlatform == Melvato.Core.Common.Helpers.Program.ProgramPlatform.Windows)
								{
									Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
										this.LngMng.GetString("MsgCalibrationNoMinimumIncrease"),
										null, this.LngMng.GetString("MsgTitleWarning"), this.LngMng.GetString("ButtonOk"));
								}
								return;
							}
						}
					}
				}
			}

			//letzte Zeile gewählt
			if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 0)
			{
				// Forces the last row to be selected, because the values below always go into the
				// last entries, whichever row was selected before.
				this.CalibrationSetup.CalibrationItemsList.SelectedItem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Last();
			}

			TracerCommandsTaskList tasks = new TracerCommandsTaskList();
			// One token source covers all start or addition tasks and is handed to the progress
			// dialog.
			CancellationTokenSource cancellationtokensource = new CancellationTokenSource();

			foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
			{
				if (this.Dialog.MeasurementSensorList.MeasurementSensorObjects.ContainsKey(sensorcalibration.Sensor.ID))
				{
					MeasurementSensorObject measurementsensor = this.Dialog.MeasurementSensorList.MeasurementSensorObjects[sensorcalibration.Sensor.ID];
					//add calibration values from sensor into calibrationsetup database object - setup will be saved in next async task
					switch (measurementsensor.AmplifierType)
					{
						default:
							break;
						case TQAmplifierTypes.TQ700:
							// TQ700 values are taken locally: the live reading and temperature
							// overwrite the last entry of Values and Temperatures, which belong to
							// the pending row.
							sensorcalibration.Values[sensorcalibration.Values.Count - 1] = measurementsensor.ValueFloat;
							sensorcalibration.Temperatures[sensorcalibration.Temperatures.Count - 1] = measurementsensor.TemperatureFloat;
							break;
						case TQAmplifierTypes.TQ853:
							IStreamWrapper streamwrapper = this.Dialog.SensorManager.GetConnection(measurementsensor.Identifier);
							if (streamwrapper != null)
							{
								Task<int> task = null;
								// The first successful confirm after Initialize starts the
								// calibration on the device; later confirms send an addition
								// instead.
								if (!this._flagcalibrationstarted)
								{
									//starten der Kalibrierung
									task = new Task<int>(() => { return TracerCommunicationCommands.StartCalibration(measurementsensor, sensorcalibration, streamwrapper, cancellationtokensource).Result; });
								}
								else
								{
									//addieren - zwischen Kalibrationen
									task = new Task<int>(() => { return TracerCommunicationCommands.PerformCalibrationAddition(measurementsensor, sensorcalibration, streamwrapper, cancellationtokensource).Result; });
								}

								switch (measurementsensor.RequestMode)
								{
									default:
										break;
									case TQRequestModes.Parallel:
										tasks.AddParallelTask(task);
										break;
									case TQRequestModes.Serial:
										tasks.AddSerialTask(measurementsensor.Port, task);
										break;
								}
							}
							break;
					}
				}
			}

			if (tasks.Count > 0)
			{
				//Messung starten - nested Dialog mit Abbruchmöglichkeit
				ValueReference<int> reference = await this.NavigationService.Navigate<TracerDialogConnectViewModel, MeasurementSensorNestedParameter, ValueReference<int>>(
					new MeasurementSensorNestedParameter
					{
						Tasks = tasks,
						Mode = ConnectDialogModes.Progress,
						Header = this.LngMng.GetString("ProgressConfirmCalibration"),
						CancellationTokenSource = cancellationtokensource
					});

				if (reference == null)
				{
					// A null dialog result is mapped to 99 so that it falls into the error branch
					// below.
					reference = new ValueReference<int>(99);
				}

				if (reference.Value == 0)
				{
					if (!this._flagcalibrationstarted)
					{
						// On success the flag becomes true, so later confirms send additions.
						this._flagcalibrationstarted = true;
					}
				}
				else
				{
					//Rückmeldung - message alert
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(
						this.LngMng.GetString("MsgCalibrationCalibrationAdditionError"),
						null, this.LngMng.GetString("MsgTitleWarning"), this.LngMng.GetString("ButtonOk"));
					// On failure the row is not advanced, so the user can confirm the same row
					// again.
					return;
				}
			}

			// Advances by appending the next addition row through the same path as the Skip
			// command; Skip needs the last row to be selected, which the step above ensures.
			this.CalibrationLineSkip();
		}

		public void CalibLineDelete(object obj)
		{
			this.CalibrationLineDelete();
		}
		public IMvxCommand CalibrationLineDeleteCommand => new MvxCommand(() => this.CalibrationLineDelete());
		private void CalibrationLineDelete()
		{
			// The pending last row cannot be deleted, and nothing happens without a selection.
			if (this.CalibrationSetup.CalibrationItemsList.SelectedItem != null && !this.CalibrationSetup.CalibrationItemsList.SelectedItemIsLast)
			{
				int itemindex = this.CalibrationSetup.CalibrationItemsList.CalibrationItems.IndexOf(this.CalibrationSetup.CalibrationItemsList.SelectedItem);

				//gelöschte Zeile war erste Zeile
				if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count == 3)
				{
					//erste Zeile löschen = folgende Zeile wird erneut als erste gelten - Start bei Null
					foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
					{
						//region - "wieder überall bei Eins starten"
						//Volumen für die letzte Add-Zeile
						sensorcalibration.Volumes[sensorcalibration.Volumes.Count - 1] = sensorcalibration.Volumes[0] + this.CalibrationSetup.CalibrationParam.AdditionVolume;
						// With exactly three rows, whichever of rows 0 or 1 is deleted, the
						// pending last row is renumbered as the first addition: its volume becomes
						// the first volume plus one addition volume and its addition number
						// becomes 1. E.g. initial 100, addition 10, volumes 100,110,120: the last
						// becomes 110, and deleting row 1 leaves 100,110.
						sensorcalibration.Additions[sensorcalibration.Additions.Count - 1] = 1;
						//endregion
					}
				}
				//vorletzte Zeile löschen
				else if (itemindex == this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count - 2)
				{
					//region - Additionsnummer für die letzte Add-Zeile berechnen (wie letztes Element MINUS AddVolume)
					double checkvalue = this.CalibrationSetup.SensorCalibrations[0].Volumes[this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count - 2];
					// When the second-to-last row is deleted, its volume moves onto the pending
					// row so the volumes stay contiguous, and number is its addition count rounded
					// to the nearest integer. E.g. initial 100, addition 10, volumes
					// 100,110,120,130 and row 2 deleted: checkvalue 120, number (120-100)/10 = 2,
					// and after removal the volumes read 100,110,120.
					int number = Convert.ToInt32((checkvalue - this.CalibrationSetup.CalibrationParam.InitialVolume) / this.CalibrationSetup.CalibrationParam.AdditionVolume);
					foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
					{
						//add flag ...
						if (sensorcalibration.Volumes.Count == this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count)
						{
							//letztes Volumen löschen, damit addiert wird
							sensorcalibration.Volumes[sensorcalibration.Volumes.Count - 1] = checkvalue;
							// Only sensors whose volume list length equals the row count are
							// adjusted.
							sensorcalibration.Additions[sensorcalibration.Additions.Count - 1] = number;
						}
					}
					//endregion
				}

				foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
				{
					// Every sensor loses the entry at the same index, which keeps their rows
					// aligned.
					sensorcalibration.RemoveListItems(itemindex);
				}
				this.CalibrationSetup.CalculateCalibration();

				//Zeile wieder auswählen oder Zeile letztes Element
				if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > itemindex)
				{
					// Reselects the row that moved into the deleted position, or the last row if
					// the deleted one was at the end.
					this.CalibrationSetup.CalibrationItemsList.SelectedItem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems[itemindex];
				}
				else if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 0)
				{
					this.CalibrationSetup.CalibrationItemsList.SelectedItem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Last();
				}

				this._calibrationplotmodel.UpdatePlot(this.CalibrationSetup);

				this.RaisePropertyChanged(() => SaveEnabled);
				this.CalibrationSetup.RaiseAllPropertiesChanged();

				// Tells other colleagues that the calibration rows changed.
				Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_CALIBRATION);
			}
		}

		public void CalibLineSkip(object obj)
		{
			this.CalibrationLineSkip();
		}
		public IMvxCommand CalibrationLineSkipCommand => new MvxCommand(() => this.CalibrationLineSkip());
		private void CalibrationLineSkip()
		{
			//letzte Zeile wird überflogen
			if (this.CalibrationSetup.CalibrationItemsList.SelectedItemIsLast)
			{
				// Only acts when the last row is selected; otherwise it just refreshes bindings
				// and notifies colleagues below.
				if (this.CalibrationSetup.SensorCalibrations.Count > 0)
				{
					//Volumen muss für alle gleich sein
					//letztes Volumen + AddVolume
					double volume = this.CalibrationSetup.SensorCalibrations[0].Volumes.Last() + this.CalibrationSetup.CalibrationParam.AdditionVolume;
					// The new volume comes from the first sensor and is applied to all of them,
					// e.g. last volume 120, addition 10, initial 100: volume 130 and number
					// (130-100)/10 = 3.
					int number = Convert.ToInt32((volume - this.CalibrationSetup.CalibrationParam.InitialVolume) / this.CalibrationSetup.CalibrationParam.AdditionVolume);


					foreach (TQSensorCalibrationObject sensorcalibration in this.CalibrationSetup.SensorCalibrations)
					{
						sensorcalibration.AddVolume(volume);
						// Volume and addition number are appended together for each sensor, so
						// both lists grow in step.
						sensorcalibration.AddAddition(number);
					}
					this.CalibrationSetup.CalculateCalibration();

					//letzte eingefügte Zeile ...
					if (this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Count > 0)
					{
						this.CalibrationSetup.CalibrationItemsList.SelectedItem = this.CalibrationSetup.CalibrationItemsList.CalibrationItems.Last();
					}
				}

				this._calibrationplotmodel.UpdatePlot(this.CalibrationSetup);
				this.RaisePropertyChanged(() => SaveEnabled);
			}

			this.CalibrationSetup.RaiseAllPropertiesChanged();

			Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_TQ_MEASUREMENT_UPDATE_CALIBRATION);
		}

		/// <summary>
		/// Assistenten starten.
		/// </summary>
		public IMvxCommand CalibrationAssistantCommand => new MvxCommand(() => this.CalibrationAssistant());
		private void CalibrationAssistant()
		{
			//wenn nur erstes Item - ungleich Null ist der Assistent implementiert
			//Assistent Kalibrierung starten - schreibt gleich in das Datenbankobjekt ...
			if (this.CalibrationSetup.SensorCalibrations[0].Additions.Count == 1)
			{
				this.NavigationService.Navigate<TracerDialogCalibrationViewModel, ValueReference<AssistantJobs>>(new ValueReference<AssistantJobs>(AssistantJobs.TracerCalibration));
			}
			else
			{
				//Meldung Abbruch, wenn bereits Items vorhanden sind
				Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(this.LngMng.GetString("AssistantErrorCalibrationAdditionsNotEmpty"),
					null, this.LngMng.GetString("AssistantErrorTitleCalibrationAdditionsNotEmpty"), this.LngMng.GetString("ButtonOk"));
			}
		}
		#endregion

		#region Shortcuts implementation
		internal override void OnShortcut(object args)
		{
			// Shortcut columns 1 to 4 map to confirm, delete, skip and assistant; other strings go
			// to the base class, and non-string arguments are ignored. The confirm task is not
			// awaited.
			if (args is string shortcut)
			{
				if (shortcut == Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_1)
				{
					CalibrationLineConfirm();
				}
				else if (shortcut == Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_2)
				{
					CalibrationLineDelete();
				}
				else if (shortcut == Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_3)
				{
					CalibrationLineSkip();
				}
				else if (shortcut == Base.Helpers.Shortcuts.ShortcutConstants.SHORTCUT_DIALOG_COLUMN_4)
				{
					CalibrationAssistant();
				}
				else
				{
					base.OnShortcut(args);
				}
			}
		}
		#endregion

		#region Private
		/// <summary>
		/// Mediator target for plot updates and the redraw in ViewAppeared; the argument is
		/// ignored.
		/// </summary>
		private void UpdatePlot(object args)
		{
			this._calibrationplotmodel.UpdatePlot(this.CalibrationSetup);
		}
		#endregion
	}
}
