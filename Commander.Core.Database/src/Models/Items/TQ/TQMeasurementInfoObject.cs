/*
 * Describes one TQ measurement for data binding. It holds an identity, a creation time and a copy
 * flag, plus a setup-info object from which the mode, injection, amplifier and station values are
 * read on each access. Discharge mean and water level start as NaN. Changing StationListActive
 * first notifies bindings and then raises OnStationListActiveChanging. Load fills this same
 * instance from an XML file through XmlTQMeasurementLoad.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using MvvmCross.ViewModels;

using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Database.Models.Items.Database;

using Commander.Core.Database.Helper.TQ.Measurement.Xml;

using Commander.Core.Base.Model.Config;

namespace Commander.Core.Database.Models.Items.TQ
{
	public class TQMeasurementInfoObject : DatabaseBaseObject
	{
		private Guid _id;

		public Guid ID
		{
			get { return _id; }
			set
			{
				_id = value;
				RaisePropertyChanged(() => ID);
			}
		}


		private DateTime _creationtime;

		public DateTime CreationTime
		{
			get { return _creationtime; }
			set
			{
				_creationtime = value;
				RaisePropertyChanged(() => CreationTime);
			}
		}


		private bool _copy;

		public bool Copy
		{
			get { return _copy; }
			set
			{
				_copy = value;
				RaisePropertyChanged(() => Copy);
			}
		}


		private TQMeasurementSetupInfoObject _measurementsetupinfo = new TQMeasurementSetupInfoObject();

		public TQMeasurementSetupInfoObject MeasurementSetupInfo
		{
			get { return _measurementsetupinfo; }
			set
			{
				_measurementsetupinfo = value;
				RaisePropertyChanged(() => MeasurementSetupInfo);
			}
		}


		
		/// <summary>
		/// These read-only pass-throughs raise no change notification of their own. They reflect
		/// whatever MeasurementSetupInfo holds at the time of the read.
		/// </summary>
		public TQMeasurementModes TQMeasurementMode
		{
			get { return MeasurementSetupInfo.TQMeasurementMode; }
		}

		public TQInjectionModes InjectionMode
		{
			get { return MeasurementSetupInfo.InjectionMode; }
		}

		public List<TQAmplifierTypes> AmplifierTypes
		{
			get { return MeasurementSetupInfo.AmplifierTypes; }
		}

		public TQAmplifierTypes AmplifierType
		{
			get 
			{ 
				// A single amplifier type is reported only when the list has exactly one entry.
				// For example, an empty list or a list of two types both yield None.
				if (AmplifierTypes.Count < 1)
					return TQAmplifierTypes.None;
				else if (AmplifierTypes.Count > 1)
					return TQAmplifierTypes.None;
				else
					return AmplifierTypes[0];
			}
		}
		public string StationID
		{
			get
			{
				// This reads through StationInfo, so it relies on the setup object carrying a
				// station object.
				return MeasurementSetupInfo.StationInfo.StationID;
			}
		}
		public string Location
		{
			get
			{
				return MeasurementSetupInfo.StationInfo.Location;
			}
		}
		public string Water
		{
			get
			{
				return MeasurementSetupInfo.StationInfo.Water;
			}
		}
		public string Site
		{
			get
			{
				return MeasurementSetupInfo.StationInfo.Site;
			}
		}




		private double _dischargemean = double.NaN;

		public double DischargeMean
		{
			get { return _dischargemean; }
			set
			{
				// Infinite values, whether positive or negative, are stored as NaN, the same value
				// used for "no mean yet". Finite values and NaN are stored as given.
				if (double.IsInfinity(value))
				{
					this._dischargemean = double.NaN;
				}
				else
				{
					this._dischargemean = value;
				}
				RaisePropertyChanged(() => DischargeMean);
			}
		}

		private double _waterlevel = double.NaN;

		public double WaterLevel
		{
			get { return _waterlevel; }
			set
			{
				this._waterlevel = value;
				RaisePropertyChanged(() => WaterLevel);
			}
		}

		public TQMeasurementInfoObject()
		{
			// This tags the object with its kind in the base class's DataType field.
			this.DataType = DataTypes.TQMeasurement;
		}

		private bool _stationlistactive = true;

		public bool StationListActive
		{
			get { return _stationlistactive; }
			set
			{
				if (_stationlistactive != value)
				{
					_stationlistactive = value;
					RaisePropertyChanged(() => StationListActive);
					// Fires only on an actual change, after bindings have been told. Subscribers
					// therefore already see the new value.
					OnStationListActiveChanging?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		public ConfigSession ConfigSession
		{
			get { return ConfigSession.Instance; }
		}

		public delegate void StationListActiveChangingEvent(object sender, EventArgs e);
		public event StationListActiveChangingEvent OnStationListActiveChanging;

		public int Load(string filename)
		{
			// Passes this instance as the target, so its fields are overwritten in place. The
			// loader's int result is returned unchanged.
			return XmlTQMeasurementLoad.LoadMeasurementInfoXmlFile(filename, this, true);
		}
	}
}
