/*
 * Edits a schema's logger parameters for the setup assistant. UpdateParameter copies each
 * parameter section of the schema into its own editor object, and UpdateSchema later writes back
 * only the sections whose editors report changes. The schema's overlay mode and the current Step
 * decide which extra editors exist and whether CommandsActive is set. In radar mode a radar child
 * schema is taken from UpdateSchemas, and its velocity settings are edited here next to the
 * logger's own settings. The editor fields start as null, so UpdateParameter has to run with
 * create set before anything reads them.
 */
using System;
using System.Linq.Expressions;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.AdditionalTimeSettings;
using Commander.Core.Schema.Helper.Parameter.StorageIntervalTable;
using Commander.Core.Schema.Helper.Parameter.CameraSettings;
using Commander.Core.Schema.Helper.Parameter.OutputSettings;
using Commander.Core.Schema.Helper.Parameter.InputSettings;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using MvvmCross.Commands;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Schema.Helper.Schema.Constants;
using Melvato.Core.Common.Helpers.Mediators;
using Commander.Core.Base.Helpers.Mediators;
using System.Collections.Generic;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.SetupAssistant.StepItems
{
	public class SetupAssistantStepLoggerItem : SetupAssistantStepBaseItem
	{

		private CommonSettingsObject _commonsettings = null;
		public CommonSettingsObject CommonSettings
		{
			get { return _commonsettings; }
		}

		private AdditionalTimeSettingsObject _additionaltimesettings = null;
		public AdditionalTimeSettingsObject AdditionalTimeSettings
		{
			get { return _additionaltimesettings; }
		}

		private StorageIntervalTableListObject _storageintervaltablelist = null;
		public StorageIntervalTableListObject StorageIntervalTableList
		{
			get { return _storageintervaltablelist; }
		}

		private CameraSettingsObject _camerasettings = null;
		public CameraSettingsObject CameraSettings
		{
			get { return _camerasettings; }
		}

		private OutputSettingsObject _outputsettings = null;
		public OutputSettingsObject OutputSettings
		{
			get { return _outputsettings; }
		}

		private InputSettingsObject _inputsettings = null;
		public InputSettingsObject InputSettings
		{
			get { return _inputsettings; }
		}

		/// <summary>
		/// Created only in radar overlay mode, with a radar child schema, on the LoggerTimeSettings
		/// step; otherwise it stays null.
		/// </summary>
		private RadarVelocityObject _radarvelocity = null;

		private bool _commandsactive = false;
		public bool CommandsActive
		{
			get { return _commandsactive; }
			set
			{
				// Raises a change only when the value actually changes, so setting the same value
				// again does not notify bindings.
				if (_commandsactive != value)
				{
					_commandsactive = value;
					RaisePropertyChanged(() => CommandsActive);
				}
			}
		}

		/// <summary>
		/// Holds the overlay mode found by the last UpdateParameter call; the MeasurementInterval
		/// setter uses it to decide whether to clamp.
		/// </summary>
		private int _overlaymode = 0;
		/// <summary>
		/// The radar child schema found in UpdateSchemas; if several match, the last one in the
		/// list wins.
		/// </summary>
		private SchemaObject _subschema = null;

		/// <summary>
		/// Set to true when the radar input and velocity editors are loaded.
		/// </summary>
		public bool _measurementintervalreplacement = false;
		public bool MeasurementIntervalReplacement
		{
			get { return _measurementintervalreplacement; }
			set
			{
				if (_measurementintervalreplacement != value)
				{
					_measurementintervalreplacement = value;
					RaisePropertyChanged(() => MeasurementIntervalReplacement);
				}
			}
		}

		// RB0198 "MeasurementInterval" special because of overlay mode setup
		public string MeasurementInterval
		{
			// Reads and writes through to the common settings editor, so changes land in its
			// Modified state.
			get { return _commonsettings.MeasurementInterval; }
			set
			{
				if (_commonsettings.MeasurementInterval != value)
				{
					_commonsettings.MeasurementInterval = value;
					// In radar mode the interval is raised to at least the radar measurement
					// duration plus 10 seconds, and then to at least the trigger timeout. For
					// example, 20 s with a duration of 15 becomes 25 s, and with a timeout of 30
					// it becomes 30 s. This needs the input and velocity editors to have been
					// loaded.
					if (_overlaymode == (int)SchemaConstants.OverlayMode.Radar)
					{
						TimeSpan span = ValueHelper.TimeSpanRoundToSeconds(ValueHelper.MelvatoTimeToTimeSpan(_commonsettings.MeasurementInterval));
						
						int velocityduration = _radarvelocity.MeasurementDuration;
						// The second check compares against the span that may already have been
						// raised, so the result is at least the larger of the two limits. A value
						// that already meets both limits is kept as entered.
						if (span.TotalSeconds < velocityduration + 10) 
						{
							span = new TimeSpan(0, 0, velocityduration + 10);
							_commonsettings.MeasurementInterval = ValueHelper.TimeSpanToMelvatoTime(span);
						}
						
						int triggertimeout = _inputsettings.TriggerTimeout;
						if(span.TotalSeconds < triggertimeout)
						{
							span = new TimeSpan(0, 0, triggertimeout);
							_commonsettings.MeasurementInterval = ValueHelper.TimeSpanToMelvatoTime(span);
						}
					}
					// Raised once after clamping, so bindings show the corrected value rather than
					// the one typed.
					RaisePropertyChanged(() => MeasurementInterval);
				}
			}
		}

		public SchemaListObject SchemaList
		{
			get { return SchemaListObject.Instance; }
		}

		public override bool GetModified()
		{
			// Input and radar editors are checked first because they may be null. The other five
			// sections are created together in UpdateParameter and are read without null checks.
			if (_inputsettings != null && _inputsettings.Modified)
			{
				return _inputsettings.Modified;
			}
			else if(_radarvelocity != null && _radarvelocity.Modified)
			{
				return _radarvelocity.Modified;
			}
			else
			{
				return
					_commonsettings.Modified ||
					_additionaltimesettings.Modified ||
					_storageintervaltablelist.Modified ||
					_camerasettings.Modified ||
					_outputsettings.Modified;
			}
		}

		public SetupAssistantStepLoggerItem(SchemaObject schema, SchemaObject baseschema)
			: base(schema, baseschema)
		{
		}

		public SetupAssistantStepLoggerItem(SchemaObject schema, SchemaObject baseschema, List<SchemaObject> updateschemas)
			: base(schema, baseschema, updateschemas)
		{
		}

		/// <summary>
		/// Each read returns a new command instance.
		/// </summary>
		public MvxCommand LoadCameraImagesCommand
		{
			get
			{
				return
					new MvxCommand(
						() =>
						{
							LoadCameraImages();
						});
			}
		}

		private void LoadCameraImages()
		{
			// Only sends the start message with no payload; the loading itself is done by
			// whichever colleague listens for it.
			Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTLOADCAMERAIMAGES, null);
		}

		/// <summary>
		/// With create set, fresh editors are built; otherwise the existing ones are refilled from
		/// the schema. The input and radar editors are created on demand either way.
		/// </summary>
		public override void UpdateParameter(SchemaObject schema, bool create)
		{
			if (create) { _commonsettings = new CommonSettingsObject(schema); }
			_commonsettings.CopyParameterToEditor(schema.Parameter.CommonSettings);

			if (create) { _additionaltimesettings = new AdditionalTimeSettingsObject(schema); }
			_additionaltimesettings.CopyParameterToEditor(schema.Parameter.AdditionalTimeSettings);

			if (create) { _storageintervaltablelist = new StorageIntervalTableListObject(schema); }
			_storageintervaltablelist.CopyParameterToEditor(schema.Parameter.StorageIntervalTableList);

			if (create) { _camerasettings = new CameraSettingsObject(schema); }
			_camerasettings.CopyParameterToEditor(schema.Parameter.CameraSettings);

			if (create) { _outputsettings = new OutputSettingsObject(schema); }
			_outputsettings.CopyParameterToEditor(schema.Parameter.OutputSettings);

			// RB0449
			_overlaymode = SchemaHelper.OverlayMode(schema);

			switch (_overlaymode)
			{
				case (int)SchemaConstants.OverlayMode.Radar:
					{
						// Scans the update schemas for the radar device type to find the child
						// schema that holds the radar velocity settings.
						if (UpdateSchemas != null && UpdateSchemas.Count > 0)
						{
							// find child schema

							foreach (SchemaObject schemaobject in UpdateSchemas)
							{
								if (schemaobject.DeviceTypeID == (int)SchemaConstants.KnownDeviceTypeID.RBG0042_Radar)
								{
									_subschema = schemaobject;
								}
							}
						}
						if (_subschema != null)
						{ 
							// Which editors load depends on the step: time settings loads input
							// and radar velocity, and output only enables commands.
							if (Step == SetupAssistantSteps.LoggerTimeSettings)
							{
								if (_inputsettings == null) { _inputsettings = new InputSettingsObject(schema); }
								_inputsettings.CopyParameterToEditor(schema.Parameter.InputSettings);
								// RB0198
								if (_radarvelocity == null) { _radarvelocity = new RadarVelocityObject(_subschema); }
								_radarvelocity.CopyParameterToEditor(_subschema.Parameter.RadarVelocity);
								MeasurementIntervalReplacement = true;
							}
							else if(Step == SetupAssistantSteps.LoggerOutput)
							{
								CommandsActive = true;
							}
						}
						break;
					}
				// Both piezo modes enable commands on the output step and load no input editor.
				case (int)SchemaConstants.OverlayMode.PiezoSensor:
				case (int)SchemaConstants.OverlayMode.DoublePiezoSensor:
					{
						if (Step == SetupAssistantSteps.LoggerOutput)
						{
							CommandsActive = true;
						}
						break;
					}
				default:
					{
						// Any other overlay mode loads the input editor on the time settings step
						// only.
						if (Step == SetupAssistantSteps.LoggerTimeSettings)
						{
							if (_inputsettings == null) { _inputsettings = new InputSettingsObject(schema); }
							_inputsettings.CopyParameterToEditor(schema.Parameter.InputSettings);
						}
						break;
					}
			}
		}

		public override void UpdateSchema(SchemaObject schema)
		{
			// Nothing is written back unless the item reports a modification. Each changed section
			// is copied from its editor and then applied through its own UpdateSchema call.
			if (Modified)
			{
				if (_commonsettings.Modified) 
				{ 
					schema.Parameter.CommonSettings.CopyParameterFromEditor(_commonsettings);
					schema.Parameter.CommonSettings.UpdateSchema(schema);
				}
				if (_additionaltimesettings.Modified) 
				{
					schema.Parameter.AdditionalTimeSettings.CopyParameterFromEditor(_additionaltimesettings);
					schema.Parameter.AdditionalTimeSettings.UpdateSchema(schema);
				}
				if (_storageintervaltablelist.Modified) 
				{ 
					schema.Parameter.StorageIntervalTableList.CopyParameterFromEditor(_storageintervaltablelist);
					schema.Parameter.StorageIntervalTableList.UpdateSchema(schema);
				}
				if (_camerasettings.Modified) 
				{ 
					schema.Parameter.CameraSettings.CopyParameterFromEditor(_camerasettings);
					schema.Parameter.CameraSettings.UpdateSchema(schema);
				}
				if (_outputsettings.Modified) 
				{ 
					schema.Parameter.OutputSettings.CopyParameterFromEditor(_outputsettings);
					schema.Parameter.OutputSettings.UpdateSchema(schema);
				}
				if (_inputsettings != null && _inputsettings.Modified) 
				{ 
					schema.Parameter.InputSettings.CopyParameterFromEditor(_inputsettings);
					schema.Parameter.InputSettings.UpdateSchema(schema);
				}

				// RB0198
				if (_radarvelocity != null && _radarvelocity.Modified)
				{ 
					// Radar velocity changes go into the child schema, not the schema passed in,
					// because that is where UpdateParameter read them from.
					_subschema.Parameter.RadarVelocity.CopyParameterFromEditor(_radarvelocity);
					_subschema.Parameter.RadarVelocity.UpdateSchema(_subschema);
				}

				// Runs last, after every changed section has been copied into the schema.
				base.UpdateSchema(schema);

			}
		}

	}
}
