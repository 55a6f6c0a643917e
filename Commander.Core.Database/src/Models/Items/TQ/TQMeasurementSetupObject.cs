/*
 * Models one TQ measurement setup as a bindable object that ties together a station, a calibration
 * setup, per-sensor base-value and constant-rate entries, uncertainty parameters, chart axis
 * ranges and a picture. Most setters skip equal values, mark the setup modified and raise a
 * notification. Some also push values into the shared ConfigSession, reload defaults from
 * ConfigObject or trigger discharge recalculation on the copied measurement. Modified is an
 * aggregate that reads true if this object's own flag or any child's flag is set. CopyFrom fills
 * the object from another instance by writing backing fields directly, bypassing those side
 * effects, and ends by clearing the own flag.
 */
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Image;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Converters.TQ;
using Commander.Core.Database.Helper.Picture;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Helper.TQ.CalibrationSetup;
using Commander.Core.Database.Helper.TQ.Lists;
using Commander.Core.Database.Models.Items.Database;
using Commander.Core.Lng;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQMeasurementSetupObject : MvxNotifyPropertyChanged
    {
        #region Interface

        private Guid _id;
        public Guid ID
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => ID);
            }
        }

        /// <summary>
        /// The setter writes the field without raising a notification or marking the setup
        /// modified.
        /// </summary>
        public String Version
        {
            get => _version;
            set { _version = value; }
        }
        public String _version = "2.1.1";

        #region CreationTime

        private DateTime _creationtime;
        public DateTime CreationTime
        {
            get => _creationtime;
            set
            {
                _creationtime = value;
                RaisePropertyChanged(() => CreationTime);
            }
        }
        #endregion

        #region TQMeasurementMode

        private TQMeasurementModes _tqmeasurementmode;
        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set
            {
                // Only a real change runs the rest. The mode is mirrored into the session, then
                // tracer amount, injection rate and uncertainty defaults are reloaded from
                // ConfigObject, so switching modes overwrites values typed for those fields.
                if (_tqmeasurementmode != value)
                {
                    _tqmeasurementmode = value;
                    ConfigSession.TQMeasurementMode = _tqmeasurementmode;
                    Modified = true;
                    RaisePropertyChanged(() => TQMeasurementMode);

                    // Desalination shares the conductivity defaults, and any unlisted mode falls
                    // back to them too. These assignments go through the property setters, so each
                    // can mark the setup modified and trigger discharge recalculation under the
                    // conditions checked there.
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                        case TQMeasurementModes.Desalination:
                            TracerInputAmount = Config.MeasurementConductivityTracerAmount;
                            TracerInjectionRate = Config.MeasurementConductivityInjectionRate;
                            break;
                        case TQMeasurementModes.Fluorescence:
                            TracerInputAmount = Config.MeasurementFluorescenceTracerAmount;
                            TracerInjectionRate = Config.MeasurementFluorescenceInjectionRate;
                            break;
                        default:
                            TracerInputAmount = Config.MeasurementConductivityTracerAmount;
                            TracerInjectionRate = Config.MeasurementConductivityInjectionRate;
                            break;
                    }

                    // UncertaintyTracerAmount and ResolutionProbe go to this setup's own
                    // UncertaintyParam, which is created here with the new mode if it did not
                    // exist yet. The flask, pipette, operator and calibration-solution values go
                    // to the calibration setup's parameters instead.
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                        case TQMeasurementModes.Desalination:
                            UncertaintyParam.UncertaintyTracerAmount = Config.UncertaintyConductivityUncertaintyTracerAmount;
                            CalibrationSetup.UncertaintyParam.ToleranceFlask = Config.UncertaintyConductivityToleranceFlask;
                            CalibrationSetup.UncertaintyParam.TolerancePipette = Config.UncertaintyConductivityTolerancePipette;
                            CalibrationSetup.UncertaintyParam.UncertaintyOperator = Config.UncertaintyConductivityUncertaintyOperator;
                            CalibrationSetup.UncertaintyParam.UncertaintyCalibrationSolution = Config.UncertaintyConductivityUncertaintyCalibrationSolution;
                            UncertaintyParam.ResolutionProbe = Config.UncertaintyConductivityResolutionProbe;
                            break;
                        case TQMeasurementModes.Fluorescence:
                            UncertaintyParam.UncertaintyTracerAmount = Config.UncertaintyFluorescenceUncertaintyTracerAmount;
                            CalibrationSetup.UncertaintyParam.ToleranceFlask = Config.UncertaintyFluorescenceToleranceFlask;
                            CalibrationSetup.UncertaintyParam.TolerancePipette = Config.UncertaintyFluorescenceTolerancePipette;
                            CalibrationSetup.UncertaintyParam.UncertaintyOperator = Config.UncertaintyFluorescenceUncertaintyOperator;
                            CalibrationSetup.UncertaintyParam.UncertaintyCalibrationSolution = Config.UncertaintyFluorescenceUncertaintyCalibrationSolution;
                            UncertaintyParam.ResolutionProbe = Config.UncertaintyFluorescenceResolutionProbe;
                            break;
                        default:
                            UncertaintyParam.UncertaintyTracerAmount = Config.UncertaintyConductivityUncertaintyTracerAmount;
                            CalibrationSetup.UncertaintyParam.ToleranceFlask = Config.UncertaintyConductivityToleranceFlask;
                            CalibrationSetup.UncertaintyParam.TolerancePipette = Config.UncertaintyConductivityTolerancePipette;
                            CalibrationSetup.UncertaintyParam.UncertaintyOperator = Config.UncertaintyConductivityUncertaintyOperator;
                            CalibrationSetup.UncertaintyParam.UncertaintyCalibrationSolution = Config.UncertaintyConductivityUncertaintyCalibrationSolution;
                            UncertaintyParam.ResolutionProbe = Config.UncertaintyConductivityResolutionProbe;
                            break;
                    }
                }
            }
        }
        #endregion

        #region InjectionMode

        internal TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;

        /// <summary>
        /// Gets or sets TQInjectionMode 
        /// which is taken from the session, if ModuleTracerConstantRate is absent
        /// </summary>
        public TQInjectionModes InjectionMode
        {
            get
            {
                // With ModuleTracerConstantRate off, the session's mode wins and the stored field
                // is ignored. SelectedInjectionMode and CopyFrom's offset check read the field
                // instead.
                return ConfigSession.Instance.ModuleTracerConstantRate
                  ? _injectionmode
                  : ConfigSession.Instance.InjectionMode;
            }
            set
            {
                // The comparison is against the field, not the getter. Assigning the value the
                // getter already shows can therefore still count as a change when that value comes
                // from the session.
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    ConfigSession.InjectionMode = _injectionmode;
                    Modified = true;
                    RaisePropertyChanged(() => InjectionMode);
                    // Switching to constant rate replaces a NaN offset with 0 in every
                    // constant-rate entry. For example, an entry with Offset NaN ends with Offset
                    // 0, while an offset of 1.5 is kept.
                    if (_injectionmode == TQInjectionModes.ConstantRate)
                    {
                        foreach (var item in ConstantRateList)
                        {
                            if (Double.IsNaN(item.Value.Offset))
                            {
                                item.Value.Offset = 0;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Mode-to-label pairs taken from TQInjectionModesList.Instance, used as the selection list
        /// for binding.
        /// </summary>
        public Dictionary<TQInjectionModes, String> InjectionModesComboList
        {
            get
            {
                return TQInjectionModesList.Instance;
            }
        }

        public KeyValuePair<TQInjectionModes, String> SelectedInjectionMode
        {
            get
            {
                // Returns the list entry whose key matches the stored field. If the list lacks
                // that mode, a pair is built with a label from TQInjectionModeValueConverter, so a
                // binding still receives a value.
                foreach (KeyValuePair<TQInjectionModes, String> item in InjectionModesComboList)
                {
                    if (item.Key == _injectionmode)
                    {
                        return item;
                    }
                }
                var converter = new TQInjectionModeValueConverter();
                return new KeyValuePair<TQInjectionModes, string>(_injectionmode, (String)converter.Convert(_injectionmode, null, null, null));

            }
            set
            {
                // InjectionMode is set first so CalibrationSetup receives the updated field. The
                // setter's session write, modified flag and offset reset all run before the copy.
                InjectionMode = value.Key;
                CalibrationSetup.InjectionMode = _injectionmode;
            }
        }

        #region Observer

        private String _observer = "";

        public String Observer
        {
            get => _observer;
            set
            {
                if (_observer != value)
                {
                    _observer = value;
                    Modified = true;
                    RaisePropertyChanged(() => Observer);
                }
            }
        }
        #endregion

        #region WaterLevel

        private Double _waterlevel = Double.NaN;

        public Double WaterLevel
        {
            get => _waterlevel;
            set
            {
                if (!ValueHelper.DoubleEqual(_waterlevel, value))
                {
                    _waterlevel = value;
                    Modified = true;
                    RaisePropertyChanged(() => WaterLevel);
                }
            }
        }
        #endregion

        #region TracerInputAmount

        private double _tracerinputamount;
        public double TracerInputAmount
        {
            get => _tracerinputamount;
            set
            {
                if (!ValueHelper.DoubleEqual(_tracerinputamount, value))
                {
                    _tracerinputamount = value;
                    Modified = true;
                    RaisePropertyChanged(() => TracerInputAmount);
                    // Recalculation runs only when not loading, in data program mode, and while
                    // the session's data type is TQ measurement. CopiedMeasurement may be null, in
                    // which case nothing is recalculated.
                    if (!_loading &&
                        Config.ProgramMode == ProgramMode.Data &&
                        ConfigSession.DataType == DataTypes.TQMeasurement)
                    {
                        DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement?.CalculateDischarges();
                    }

                }
            }
        }
        #endregion

        #region TracerInjectionRate
        private double _tracerinjectionrate;
        public double TracerInjectionRate
        {
            get => _tracerinjectionrate;
            set
            {
                if (!ValueHelper.DoubleEqual(_tracerinjectionrate, value))
                {
                    _tracerinjectionrate = value;
                    Modified = true;
                    RaisePropertyChanged(() => TracerInjectionRate);
                    // Same recalculation condition as TracerInputAmount.
                    if (!_loading &&
                        Config.ProgramMode == ProgramMode.Data &&
                        ConfigSession.DataType == DataTypes.TQMeasurement)
                    {
                        DatabaseListModel.Instance.TQMeasurementsList.CopiedMeasurement?.CalculateDischarges();
                    }
                }
            }
        }
        #endregion

        #region TracerSubstance

        private String _tracersubstance = "";

        public String TracerSubstance
        {
            get
            {
                // An empty substance is filled on read with a default for the current mode: "NaCl"
                // for Conductivity, "Fluorescein" for Fluorescence. Other modes, including
                // Desalination, keep the empty string. The filled default is stored without
                // marking the setup modified or raising a notification.
                if (String.IsNullOrEmpty(_tracersubstance))
                {
                    switch (_tqmeasurementmode)
                    {
                        case TQMeasurementModes.Conductivity:
                            _tracersubstance = "NaCl";
                            break;
                        case TQMeasurementModes.Fluorescence:
                            _tracersubstance = "Fluorescein";
                            break;
                    }
                }

                return _tracersubstance;
            }
            set
            {
                if (_tracersubstance != value)
                {
                    _tracersubstance = value;
                    Modified = true;
                    RaisePropertyChanged(() => TracerSubstance);
                }
            }
        }
        #endregion

        #region DissolutionDistance

        /// <summary>
        /// Starts as NaN, so a distance never entered stays distinct from 0.
        /// </summary>
        private double _dissolutiondistance = Double.NaN;
        public Double DissolutionDistance
        {
            get => _dissolutiondistance;
            set
            {
                if (!ValueHelper.DoubleEqual(_dissolutiondistance, value))
                {
                    _dissolutiondistance = value;
                    Modified = true;
                    RaisePropertyChanged(() => DissolutionDistance);
                }
            }
        }
        #endregion

        #region InputSite

        private String _inputsite = "";

        public String InputSite
        {
            get => _inputsite;
            set
            {
                if (_inputsite != value)
                {
                    _inputsite = value;
                    Modified = true;
                    RaisePropertyChanged(() => InputSite);
                }
            }
        }
        #endregion

        #region Comment

        private String _comment = "";

        public String Comment
        {
            get => _comment;
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    Modified = true;
                    RaisePropertyChanged(() => Comment);
                }
            }
        }
        #endregion

        #region MasurementInterval

        private Double _measurementinterval = 1;
        public Double MeasurementInterval
        {
            get => _measurementinterval;
            set
            {
                if (!ValueHelper.DoubleEqual(_measurementinterval, value))
                {
                    _measurementinterval = value;
                    Modified = true;
                    RaisePropertyChanged(() => MeasurementInterval);
                }
            }
        }
        #endregion

        #region Picture

        private String _picture = String.Empty;
        /// <summary>
        /// Raw field value, without the folder resolution that Picture performs.
        /// </summary>
        public String PictureBase
        {
            get => _picture;
        }
        public String Picture
        {
            get
            {
                // A relative file name is resolved against the picture folder of the station built
                // from Station and stored back, so PictureBase also returns the rooted path from
                // then on. An empty path is returned unchanged. For example "a.jpg" becomes that
                // folder joined with "a.jpg".
                if (!String.IsNullOrEmpty(_picture))
                {
                    if (!Path.IsPathRooted(_picture))
                    {
                        _picture = Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(Station)), _picture);
                    }
                }

                return _picture;
            }

            set
            {
                if (_picture != value)
                {
                    _picture = value;
                    Modified = true;
                    RaisePropertyChanged(() => Picture);
                }
            }
        }
        #endregion

        #region Station

        private DatabaseStationObject _station;

        public DatabaseStationObject Station
        {
            get
            {
                // Lazily creates an empty station, so Picture, OnPictureResult and Modified get an
                // object here.
                if (_station == null)
                {
                    _station = new DatabaseStationObject();
                }

                return _station;
            }
            set
            {
                // The new station is also handed to CalibrationSetup so both objects refer to the
                // same station. Assigning the same instance again still marks the setup modified.
                _station = value;
                CalibrationSetup.Station = _station;
                Modified = true;
                RaisePropertyChanged(() => Station);
            }
        }
        #endregion

        #region CalibrationSetup

        private TQCalibrationSetupObject _calibrationsetup;

        public TQCalibrationSetupObject CalibrationSetup
        {
            get
            {
                // Lazily created, so Sensors, SelectedInjectionMode and the mode setter can write
                // into it without a null check.
                if (_calibrationsetup == null)
                {
                    _calibrationsetup = new TQCalibrationSetupObject();
                }

                return _calibrationsetup;
            }
            set
            {
                // Replacing the calibration setup does not reassign Station to it. Sensors is then
                // read from the new setup.
                _calibrationsetup = value;
                Modified = true;
                RaisePropertyChanged(() => CalibrationSetup);
            }
        }
        #endregion

        #region Sensors

        /// <summary>
        /// Per-sensor entries keyed by SensorID. The Sensors setter rebuilds both dictionaries with
        /// one fresh entry per sensor, and the entries' Modified flags feed the aggregate Modified.
        /// </summary>
        public Dictionary<String, TQBaseValueObject> BaseValueList = new Dictionary<string, TQBaseValueObject>();
        public Dictionary<String, TQConstantRateObject> ConstantRateList = new Dictionary<string, TQConstantRateObject>();

        public ObservableCollection<TQSensorObject> Sensors
        {
            get
            {
                // The collection belongs to CalibrationSetup; this property only forwards it.
                return CalibrationSetup.Sensors;
            }
            set
            {
                // Reading CalibrationSetup here creates it if needed, which is why the loop below
                // can add to _calibrationsetup directly. All earlier base-value and constant-rate
                // entries are discarded on every assignment.
                CalibrationSetup.Sensors.Clear();
                BaseValueList.Clear();
                ConstantRateList.Clear();
                foreach (var item in value)
                {
                    _calibrationsetup.Sensors.Add(item);
                    // A SensorID repeated in value makes Dictionary.Add throw, after the sensors
                    // before it have been added.
                    BaseValueList.Add(item.SensorID, new TQBaseValueObject());
                    ConstantRateList.Add(item.SensorID, new TQConstantRateObject());
                }
                // Both dictionaries are replaced by new instances built from sequences ordered by
                // SensorID. Any reference held to the old dictionaries no longer follows this
                // object.
                BaseValueList = BaseValueList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
                ConstantRateList = ConstantRateList.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
                // Marks the setup modified but raises no notification for Sensors.
                Modified = true;
            }
        }

        public Boolean DataReloadFlag
        {
            get
            {
                // True when there are no sensors or at least one uses a TQAmpV2 amplifier. False
                // only when every sensor has another amplifier type.
                if (Sensors.Count == 0)
                {
                    return true;
                }

                foreach (var item in Sensors)
                {
                    if (item.AmplifierType == TQAmplifierTypes.TQAmpV2)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        #endregion

        #region UncertaintyParam

        private TQUncertaintyParamMeasurementObject _uncertaintyparam;

        public TQUncertaintyParamMeasurementObject UncertaintyParam
        {
            get
            {
                if (_uncertaintyparam == null)
                {
                    // Created with the measurement mode in effect at first access. A later mode
                    // change does not recreate it; the TQMeasurementMode setter only updates two
                    // of its values.
                    _uncertaintyparam = new TQUncertaintyParamMeasurementObject(_tqmeasurementmode);
                }

                return _uncertaintyparam;
            }
            set
            {
                _uncertaintyparam = value;
                Modified = true;
                RaisePropertyChanged(() => UncertaintyParam);
            }
        }
        #endregion

        #region TimeAxisScale

        private double _timeaxisminimum = Double.NaN;

        public double TimeAxisMinimum
        {
            get => _timeaxisminimum;
            set
            {
                // Plain != is used here, and NaN != NaN is true. Assigning NaN while the field
                // already holds NaN therefore still marks the setup modified and raises a
                // notification. The same holds for the other three axis bounds.
                if (_timeaxisminimum != value)
                {
                    _timeaxisminimum = value;
                    Modified = true;
                    RaisePropertyChanged(() => TimeAxisMinimum);
                }
            }
        }


        private double _timeaxismaximum = Double.NaN;

        public double TimeAxisMaximum
        {
            get => _timeaxismaximum;
            set
            {
                if (_timeaxismaximum != value)
                {
                    _timeaxismaximum = value;
                    Modified = true;
                    RaisePropertyChanged(() => TimeAxisMaximum);
                }
            }
        }
        #endregion

        #region ValueAxisScale

        private double _valueaxisminimum = Double.NaN;
        public double ValueAxisMinimum
        {
            get => _valueaxisminimum;
            set
            {
                if (_valueaxisminimum != value)
                {
                    _valueaxisminimum = value;
                    Modified = true;
                    RaisePropertyChanged(() => ValueAxisMinimum);
                }
            }
        }


        private double _valueaxismaximum = Double.NaN;

        public double ValueAxisMaximum
        {
            get => _valueaxismaximum;
            set
            {
                if (_valueaxismaximum != value)
                {
                    _valueaxismaximum = value;
                    Modified = true;
                    RaisePropertyChanged(() => ValueAxisMaximum);
                }
            }
        }
        #endregion

        #region CalibrationSetupExists

        private Boolean _calibrationsetupexists;

        public Boolean CalibrationSetupExists
        {
            get
            {
                // Not part of the modified state. CopyFrom sets it from
                // TQCalibrationSetupAsyncHelper.CheckIDExists.
                return _calibrationsetupexists;
            }
            set
            {
                if (_calibrationsetupexists != value)
                {
                    _calibrationsetupexists = value;
                    RaisePropertyChanged(() => CalibrationSetupExists);
                }
            }
        }
        #endregion

        #region Language
        private readonly LanguageMng LngMng = LanguageMng.Instance;

        /// <summary>
        /// Indexer for language management.
        /// </summary>
        /// <param name="index"></param>
        /// <returns>Language string</returns>
        public String this[String index]
        {
            get
            {
                // Looks up the text for a language key, so bindings can use this object's indexer
                // for labels.
                return LngMng.GetString(index);
            }
        }
        #endregion

        #region Config

        /// <summary>
        /// Cached session instance. Writes such as ConfigSession.InjectionMode and
        /// ConfigSession.TQMeasurementMode go through it.
        /// </summary>
        private readonly ConfigSession ConfigSession = ConfigSession.Instance;

        public ConfigObject Config
        {
            get => ConfigObject.Instance;
        }
        #endregion

        #region Modified

        private Boolean _modified;

        /// <summary>
        /// Set the public modified flag
        /// </summary>
        public Boolean Modified
        {
            get
            {
                // Checked in this order: own flag, Station, CalibrationSetup, each base-value
                // entry, each constant-rate entry, UncertaintyParam. The first true ends the scan.
                // Reaching the lazily created parts creates them if they were still null.
                if (_modified)
                {
                    return true;
                }

                if (Station.Modified)
                {
                    return true;
                }

                if (CalibrationSetup.Modified)
                {
                    return true;
                }
                foreach (var item in BaseValueList)
                {
                    if (item.Value.Modified)
                    {
                        return true;
                    }
                }
                foreach (var item in ConstantRateList)
                {
                    if (item.Value.Modified)
                    {
                        return true;
                    }
                }

                if (UncertaintyParam.Modified)
                {
                    return true;
                }

                return false;
            }
            set
            {
                // The setter touches only this object's flag, so setting false leaves the result
                // true while any child is still modified. A real change raises a notification and
                // broadcasts MEDIATOR_DATA_UPDATE_MODIFIED with no payload.
                if (_modified != value)
                {
                    _modified = value;
                    RaisePropertyChanged(() => Modified);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_MODIFIED, null);
                }
            }
        }
        #endregion

        #region Loading

        private Boolean _loading;

        public Boolean Loading
        {
            // While true, tracer amount and injection rate changes skip discharge recalculation.
            // CopyFrom does not need it because it writes fields directly.
            get => _loading;
            set
            {
                _loading = value;
                RaisePropertyChanged(() => Loading);
            }
        }
        #endregion
        #endregion
        public void CalculateCalibration()
        {
            CalibrationSetup.CalculateCalibration();
        }

        /// <summary>
        /// Update picture from camera call
        /// </summary>
        public void PictureTake()
        {
            // Resolves the picture service from the IoC container on each call. The numeric
            // arguments are passed through unchanged, and the outcome arrives in OnPictureResult.
            var pictureservice = Mvx.IoCProvider.Resolve<IPictureService>();
            pictureservice.PictureTake(500, 90, OnPictureResult);
        }

        /// <summary>
        /// Update picture from storage call
        /// </summary>
        public void PictureChoose()
        {
            var pictureservice = Mvx.IoCProvider.Resolve<IPictureService>();
            // Same as PictureTake, starting from the configured pictures import directory.
            pictureservice.PictureChoose(ConfigObject.Instance.PicturesImportDirectory, 500, 90, OnPictureResult);
        }

        /// <summary>
        /// Result of picture callback.
        /// </summary>
        /// <param name="stream"></param>
        private void OnPictureResult(Boolean result, Stream stream, String filename)
        {
            // A false result leaves Picture as it was. Otherwise the name is rewritten by
            // PictureHelpers.DataFilename for this setup's station and the stream is written
            // there. Picture is set only when FileHelper.CreatePicture returns 0.
            if (result)
            {
                filename = PictureHelpers.DataFilename(Station, filename, true);
                if (FileHelper.CreatePicture(filename, stream) == 0)
                {
                    Picture = filename;
                }
            }
        }


        public IMvxCommand PictureOpenCommand
        {
            get
            {
                // Builds a new command on every read.
                return new MvxCommand(() => PictureOpen());
            }
        }

        private void PictureOpen()
        {
            // Opens the stored path as is, which is rooted only if Picture was read after it was
            // set.
            if (!String.IsNullOrEmpty(_picture))
            {
                ImageHelper.OpenImage(_picture);
            }
        }

        public void CopyFrom(TQMeasurementSetupObject reference)
        {
            // A null reference leaves the object unchanged. Values are written to backing fields,
            // not properties, so no setter side effects run: no session writes, no default
            // reloads, no discharge recalculation and no per-property notifications.
            if (reference != null)
            {
                _id = reference.ID;
                _version = reference.Version;
                _creationtime = reference.CreationTime;

                _measurementinterval = reference.MeasurementInterval;
                _observer = reference.Observer;
                _tracerinputamount = reference.TracerInputAmount;
                _tracerinjectionrate = reference.TracerInjectionRate;
                _waterlevel = reference.WaterLevel;
                _tqmeasurementmode = reference.TQMeasurementMode;
                // These read the reference's getters. InjectionMode may come from the session,
                // TracerSubstance may be a mode default, and Picture is the rooted path.
                _injectionmode = reference.InjectionMode;
                _tracersubstance = reference.TracerSubstance;
                _dissolutiondistance = reference.DissolutionDistance;
                _inputsite = reference.InputSite;
                _comment = reference.Comment;
                _picture = reference.Picture;

                // Takes the reference's station data including its folder, then reloads the
                // station's picture list.
                Station.CopyFromWithStationFolder(reference.Station);
                Station.GetPictureList();

                CalibrationSetup.CopyFrom(reference.CalibrationSetup);

                UncertaintyParam.CopyFrom(reference.UncertaintyParam);

                // Fresh entry objects are made for each key, so the two setups do not share
                // base-value or constant-rate entries.
                BaseValueList = new Dictionary<string, TQBaseValueObject>();
                foreach (var item in reference.BaseValueList)
                {
                    TQBaseValueObject baseValue = new TQBaseValueObject();
                    baseValue.CopyFrom(item.Value);
                    BaseValueList.Add(item.Key, baseValue);
                }

                ConstantRateList = new Dictionary<string, TQConstantRateObject>();
                foreach (var item in reference.ConstantRateList)
                {
                    TQConstantRateObject constantRate = new TQConstantRateObject();
                    constantRate.CopyFrom(item.Value);
                    // Uses _injectionmode already copied above and applies the same NaN-to-0
                    // offset rule as the InjectionMode setter.
                    if (_injectionmode == TQInjectionModes.ConstantRate)
                    {
                        if (Double.IsNaN(constantRate.Offset))
                        {
                            constantRate.Offset = 0;
                        }
                    }
                    ConstantRateList.Add(item.Key, constantRate);
                }

                _timeaxisminimum = reference.TimeAxisMinimum;
                _timeaxismaximum = reference.TimeAxisMaximum;

                _valueaxisminimum = reference.ValueAxisMinimum;
                _valueaxismaximum = reference.ValueAxisMaximum;

                // Recomputed from the copied calibration setup rather than taken from the
                // reference.
                _calibrationsetupexists = TQCalibrationSetupAsyncHelper.CheckIDExists(CalibrationSetup);
                // Clears only the own flag, so Modified still reads true if a copied child reports
                // itself modified.
                Modified = false;
            }
        }

        public void UpdateValues()
        {
            // Re-announces the numeric fields so bindings refresh after direct field writes such
            // as CopyFrom, then asks the calibration setup and uncertainty parameters to do the
            // same. Text fields, modes and axis bounds are not re-announced here.
            RaisePropertyChanged(() => MeasurementInterval);
            RaisePropertyChanged(() => TracerInputAmount);
            RaisePropertyChanged(() => TracerInjectionRate);
            RaisePropertyChanged(() => WaterLevel);
            RaisePropertyChanged(() => DissolutionDistance);
            CalibrationSetup.UpdateValues();
            UncertaintyParam.UpdateValues();
        }

        public Boolean CheckPicturePresent()
        {
            // True for any non-empty stored path; whether the file exists is not checked.
            if (!String.IsNullOrEmpty(_picture))
            {
                return true;
            }

            return false;
        }

    }
}
