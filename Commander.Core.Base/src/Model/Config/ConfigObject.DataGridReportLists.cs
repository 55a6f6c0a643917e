/*
 * Holds the part of the configuration singleton that stores boolean column-visibility flags for
 * several data grids, report and export options, proxy and device settings, and selection wrappers
 * over two spectrum option lists. Most column setters write the backing field only when the value
 * differs and then raise PropertyChanged. Many of them also broadcast MEDIATOR_DATA_UPDATE_FILTER
 * with a DataTypes value, so that listeners for that grid type can react. A few getters combine
 * the stored flag with module switches from ConfigSession or with DatabaseRatingCurve, so a
 * property can read false while its field holds true. Instance creates the singleton lazily on the
 * first read when none has been assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Xml.Serialization;

using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Models;

using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Base.Helpers.Spectrum.Lists;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers;

namespace Commander.Core.Base.Model.Config
{
    /// <summary>
    /// This singleton class represent the config file of the application.
    /// </summary>
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {

        #region Properties

        //
        // Database
        //
        public bool TQCalibrationSetupColumnTemperature
        {
            get { return _tqcalibrationsetupcolumntemperature; }
            set
            {
                // The equality check means assigning the current value again raises neither
                // PropertyChanged nor the mediator message, so a binding that writes back an
                // unchanged value does not trigger a filter update.
                if (_tqcalibrationsetupcolumntemperature != value)
                {
                    _tqcalibrationsetupcolumntemperature = value;
                    RaisePropertyChanged(() => TQCalibrationSetupColumnTemperature);
                    // The broadcast runs after the field is written and PropertyChanged is raised,
                    // so a colleague that reads this property in its handler already sees the new
                    // value. The DataTypes argument tells listeners which grid the changed column
                    // belongs to.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQCalibrationSetup);
                }
            }
        }

        /// <summary>
        /// Date-time, location, water, site, measurement-mode, injection-mode and sensor columns of
        /// this grid all notify DataTypes.TQSensorCalibration with the same guarded pattern.
        /// </summary>
        public bool TQSensorCalibrationColumnDateTime
        {
            get { return _tqsensorcalibrationcolumndatetime; }
            set
            {
                if (_tqsensorcalibrationcolumndatetime != value)
                {
                    _tqsensorcalibrationcolumndatetime = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnDateTime);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnLocation
        {
            get { return _tqsensorcalibrationcolumnlocation; }
            set
            {
                if(_tqsensorcalibrationcolumnlocation != value)
                {
                    _tqsensorcalibrationcolumnlocation = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnLocation);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnWater
        {
            get { return _tqsensorcalibrationcolumnwater; }
            set
            {
                if (_tqsensorcalibrationcolumnwater != value)
                {
                    _tqsensorcalibrationcolumnwater = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnWater);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnSite
        {
            get { return _tqsensorcalibrationcolumnsite; }
            set
            {
                if (_tqsensorcalibrationcolumnsite != value)
                {
                    _tqsensorcalibrationcolumnsite = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnSite);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnTQMeasurementMode
        {
            get { return _tqsensorcalibrationcolumntqmeasurementmode; }
            set
            {
                if (_tqsensorcalibrationcolumntqmeasurementmode != value)
                {
                    _tqsensorcalibrationcolumntqmeasurementmode = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnTQMeasurementMode);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnInjectionMode
        {
            get
            {
                // Whenever ConfigSession reports ModuleTracerConstantRate as off, the column reads
                // as hidden no matter what is stored. The setter still writes the field, so the
                // stored choice shows again once the module is on. Only the setter raises
                // PropertyChanged, so a change of the module flag alone does not notify bound
                // views.
                if (!ConfigSession.Instance.ModuleTracerConstantRate)
                {
                    return false;
                }
                else
                {
                    return _tqsensorcalibrationcolumninjectionmode;
                }
            }
            set
            {
                // The guard compares against the raw field, not the gated getter. With the module
                // off, the getter returns false, but assigning true still changes the field and
                // sends the filter message.
                if (_tqsensorcalibrationcolumninjectionmode != value)
                {
                    _tqsensorcalibrationcolumninjectionmode = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnInjectionMode);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        public bool TQSensorCalibrationColumnSensor
        {
            get { return _tqsensorcalibrationcolumnsensor; }
            set
            {
                if (_tqsensorcalibrationcolumnsensor != value)
                {
                    _tqsensorcalibrationcolumnsensor = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnSensor);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensorCalibration);
                }
            }
        }

        /// <summary>
        /// Coefficient, base value and temperature columns only raise PropertyChanged. Unlike the
        /// other columns of this grid, changing them sends no MEDIATOR_DATA_UPDATE_FILTER message.
        /// </summary>
        public bool TQSensorCalibrationColumnCoefficient
        {
            get { return _tqsensorcalibrationcolumncoefficient; }
            set
            {
                if (_tqsensorcalibrationcolumncoefficient != value)
                {
                    _tqsensorcalibrationcolumncoefficient = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnCoefficient);
                }
            }
        }

        public bool TQSensorCalibrationColumnBaseValue
        {
            get { return _tqsensorcalibrationcolumnbasevalue; }
            set
            {
                if (_tqsensorcalibrationcolumnbasevalue != value)
                {
                    _tqsensorcalibrationcolumnbasevalue = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnBaseValue);
                }
            }
        }

        public bool TQSensorCalibrationColumnTemperature
        {
            get { return _tqsensorcalibrationcolumntemperature; }
            set
            {
                if (_tqsensorcalibrationcolumntemperature != value)
                {
                    _tqsensorcalibrationcolumntemperature = value;
                    RaisePropertyChanged(() => TQSensorCalibrationColumnTemperature);
                }
            }
        }

        /// <summary>
        /// The three station columns broadcast DataTypes.Station when they change.
        /// </summary>
        public bool TQStationColumnLocation
        {
            get { return _tqstationcolumnlocation; }
            set
            {
                if (_tqstationcolumnlocation != value)
                {
                    _tqstationcolumnlocation = value;
                    RaisePropertyChanged(() => TQStationColumnLocation);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        public bool TQStationColumnWater
        {
            get { return _tqstationcolumnwater; }
            set
            {
                if (_tqstationcolumnwater != value)
                {
                    _tqstationcolumnwater = value;
                    RaisePropertyChanged(() => TQStationColumnWater);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        public bool TQStationColumnSite
        {
            get { return _tqstationcolumnsite; }
            set
            {
                if (_tqstationcolumnsite != value)
                {
                    _tqstationcolumnsite = value;
                    RaisePropertyChanged(() => TQStationColumnSite);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        public bool TQStationMeasurementColumnActive
        {
            get
            {
                // All three conditions must hold, and they are checked left to right with
                // short-circuiting. For example, with DatabaseRatingCurve true,
                // ModuleRatingCurveActivations false and the field true, the getter returns false.
                return this.DatabaseRatingCurve && ConfigSession.Instance.ModuleRatingCurveActivations && _tqstationmeasurementcolumnactive;
            }
            set
            {
                // Only the stored flag is compared and written here. The database and module
                // conditions are not checked, so the field can change while the visible value
                // stays false.
                if (_tqstationmeasurementcolumnactive != value)
                {
                    _tqstationmeasurementcolumnactive = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnActive);
                }
            }
        }

        /// <summary>
        /// None of the station measurement columns send a mediator message; they only raise
        /// PropertyChanged.
        /// </summary>
        public bool TQStationMeasurementColumnDateTime
        {
            get { return _tqstationmeasurementcolumndatetime; }
            set
            {
                if (_tqstationmeasurementcolumndatetime != value)
                {
                    _tqstationmeasurementcolumndatetime = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnDateTime);
                }
            }
        }

        public bool TQStationMeasurementColumnOrigin
        {
            get { return _tqstationmeasurementcolumnorigin; }
            set
            {
                if (_tqstationmeasurementcolumnorigin != value)
                {
                    _tqstationmeasurementcolumnorigin = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnOrigin);
                }
            }
        }

        public bool TQStationMeasurementColumnWaterLevel
        {
            get { return _tqstationmeasurementcolumnwaterlevel; }
            set
            {
                if (_tqstationmeasurementcolumnwaterlevel != value)
                {
                    _tqstationmeasurementcolumnwaterlevel = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnWaterLevel);
                }
            }
        }

        public bool TQStationMeasurementColumnDischarge
        {
            get { return _tqstationmeasurementcolumndischarge; }
            set
            {
                if (_tqstationmeasurementcolumndischarge != value)
                {
                    _tqstationmeasurementcolumndischarge = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnDischarge);
                }
            }
        }

        public bool TQStationMeasurementColumnTQMeasurementMode
        {
            get { return _tqstationmeasurementcolumntqmeasurementmode; }
            set
            {
                if (_tqstationmeasurementcolumntqmeasurementmode != value)
                {
                    _tqstationmeasurementcolumntqmeasurementmode = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnTQMeasurementMode);
                }
            }
        }

        public bool TQStationMeasurementColumnInjectionMode
        {
            get
            {
                // Uses the same ModuleTracerConstantRate gate as the sensor calibration
                // injection-mode column. The stored flag is kept while the module is off.
                if (!ConfigSession.Instance.ModuleTracerConstantRate)
                {
                    return false;
                }
                else
                {
                    return _tqstationmeasurementcolumninjectionmode;
                }
            }
            set
            {
                if (_tqstationmeasurementcolumninjectionmode != value)
                {
                    _tqstationmeasurementcolumninjectionmode = value;
                    RaisePropertyChanged(() => TQStationMeasurementColumnInjectionMode);
                }
            }
        }

        /// <summary>
        /// The sensor grid columns (label, measurement mode, amplifier type, address) each
        /// broadcast DataTypes.TQSensor when their value changes.
        /// </summary>
        public bool TQSensorColumnLabel
        {
            get { return _tqsensorcolumnlabel; }
            set
            {
                if (_tqsensorcolumnlabel != value)
                {
                    _tqsensorcolumnlabel = value;
                    RaisePropertyChanged(() => TQSensorColumnLabel);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensor);
                }
            }
        }

        public bool TQSensorColumnTQMeasurementMode
        {
            get { return _tqsensorcolumntqmeasurementmode; }
            set
            {
                if (_tqsensorcolumntqmeasurementmode != value)
                {
                    _tqsensorcolumntqmeasurementmode = value;
                    RaisePropertyChanged(() => TQSensorColumnTQMeasurementMode);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensor);
                }
            }
        }

        public bool TQSensorColumnAmplifierType
        {
            get { return _tqsensorcolumnamplifiertype; }
            set
            {
                if (_tqsensorcolumnamplifiertype != value)
                {
                    _tqsensorcolumnamplifiertype = value;
                    RaisePropertyChanged(() => TQSensorColumnAmplifierType);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensor);
                }
            }
        }

        public bool TQSensorColumnAddress
        {
            get { return _tqsensorcolumnaddress; }
            set
            {
                if (_tqsensorcolumnaddress != value)
                {
                    _tqsensorcolumnaddress = value;
                    RaisePropertyChanged(() => TQSensorColumnAddress);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.TQSensor);
                }
            }
        }

        /// <summary>
        /// These two battery values are read-only here. Their fields are assigned elsewhere in the
        /// class, and no change notification is raised for them.
        /// </summary>
        public double MessageBatteryTQAmpClassic { get { return _messagebatterytqampclassic; } }

        public double MessageBatteryTQAmpV2 { get { return _messagebatterytqampv2; } }

        // Report
        public int PlotLineThickness
        {
            get { return _plotlinethickness; }
            set
            {
                // Unlike the guarded column setters, this setter raises PropertyChanged on every
                // assignment, even when the value is the same. No range check is applied, so zero
                // or negative thicknesses are stored as given.
                _plotlinethickness = value;
                RaisePropertyChanged(() => PlotLineThickness);
            }
        }
        public bool PlotArea
        {
            // The plot-area and report-page flags are plain field wrappers with no notification.
            // Views bound to them do not refresh when code changes them.
            set { _plotarea = value; }
            get { return _plotarea; }
        }
        public bool ReportPicturesPage
        {
            set { _reportpicturespage = value; }
            get { return _reportpicturespage; }
        }
        public bool ReportCalibrationPage
        {
            set { _reportcalibrationpage = value; }
            get { return _reportcalibrationpage; }
        }
        public bool ReportProminentPointsPage
        {
            set { _reportprominentpointspage = value; }
            get { return _reportprominentpointspage; }
        }
        public bool ReportPageUncertainty
        {
            set { _reportpageuncertainty = value; }
            get { return _reportpageuncertainty; }
        }

        // Fendeza
        public string FendezaDeviceNumber
        {
            get
            {
                // The three Fendeza properties read and write fields named with the _biber prefix.
                // They raise no PropertyChanged and do not validate the device number or path, so
                // null or empty strings are kept as they are.
                return _biberdevicenumber;
            }
            set
            {
                _biberdevicenumber = value;
            }
        }
        public bool FendezaAutomatic
        {
            get
            {
                return _biberautomatic;
            }
            set
            {
                _biberautomatic = value;
            }
        }
        public string FendezaAutomaticPath
        {
            get
            {
                return _biberautomaticpath;
            }
            set
            {
                _biberautomaticpath = value;
            }
        }

        public string CsvColumnSeparator
        {
            get
            {
                // Both CSV separators are stored as free strings without checks. Nothing here
                // stops the column and decimal separators from being equal, empty or null.
                return _csvcolumnseparator;
            }
            set
            {
                _csvcolumnseparator = value;
            }
        }

        public string CsvDecimalSeparator
        {
            get
            {
                return _csvdecimalseparator;
            }
            set
            {
                _csvdecimalseparator = value;
            }
        }

        public bool PossibleImportTQDatabase
        {
            get { return _possibleimporttqdatabase; }
            set
            {
                // This setter notifies on every assignment, while ShowImportTQDatabase below
                // notifies only when its value actually changes.
                _possibleimporttqdatabase = value;
                RaisePropertyChanged(() => PossibleImportTQDatabase);
            }
        }

        public bool ShowImportTQDatabase
        {
            get { return _showimporttqdatabase; }
            set
            {
                if (_showimporttqdatabase != value)
                {
                    _showimporttqdatabase = value;
                    RaisePropertyChanged(() => ShowImportTQDatabase);
                }
            }
        }

        public Melvato.Core.Common.Helpers.Web.Constants.ProxyTypes ProxyType
        {
            get
            {
                // ProxyType has no field in this class. Reads and writes go straight to
                // CommonObject.Instance, and no PropertyChanged is raised from here when it
                // changes.
                return CommonObject.Instance.ProxyType;
            }
            set
            {
                CommonObject.Instance.ProxyType = value;
            }
        }

        //
        // List
        //
        public Dictionary<SpectrumDisplayMode, string> SpectrumDisplayList
        {
            // Each read returns whatever SpectrumDisplayModeList.Instance yields, so this property
            // holds no list of its own.
            get { return SpectrumDisplayModeList.Instance; }
        }

        public KeyValuePair<SpectrumDisplayMode, string> SelectedSpectrumDisplayMode
        {
            get
            {
                // The getter searches the list linearly for the entry whose key equals the stored
                // mode. When one is found, it returns that entry, including the list's own display
                // text.
                foreach (KeyValuePair<SpectrumDisplayMode, string> vk in this.SpectrumDisplayList)
                {
                    if (vk.Key == this._spectrumdisplaymode)
                    {
                        return vk;
                    }
                }
                // When the stored mode has no entry in the list, a pair is built whose text comes
                // from SpectrumDisplayModeValueConverter. Null is passed for target type,
                // parameter and culture, and the result is cast to string.
                SpectrumDisplayModeValueConverter sdmvc = new SpectrumDisplayModeValueConverter();
                return new KeyValuePair<SpectrumDisplayMode, string>(this._spectrumdisplaymode, (string)sdmvc.Convert(this._spectrumdisplaymode, null, null, null));
            }
            set
            {
                // Only the key of the incoming pair is used, and its text is ignored. The
                // assignment goes through the SpectrumDisplayMode property rather than the field,
                // so any logic in that setter still runs.
                this.SpectrumDisplayMode = value.Key;
            }
        }


        public Dictionary<SpectrumXAxisType, string> USHSpectrumXAxisList
        {
            get { return SpectrumUSHSpectrumXAxisList.Instance; }
        }

        public KeyValuePair<SpectrumXAxisType, string> SelectedUSHSpectrumXAxis
        {
            get
            {
                // The lookup works the same way as SelectedSpectrumDisplayMode, but it searches
                // the x-axis list for the stored _spectrumushxaxistype.
                foreach (KeyValuePair<SpectrumXAxisType, string> vk in this.USHSpectrumXAxisList)
                {
                    if (vk.Key == this._spectrumushxaxistype)
                    {
                        return vk;
                    }
                }
                // When no entry matches, the returned pair carries the stored axis type with an
                // empty label. Unlike the display-mode fallback, no converter is used here.
                return new KeyValuePair<SpectrumXAxisType, string>(this._spectrumushxaxistype, "");
            }
            set
            {
                // As with the display mode, only the key is kept, and it is written through
                // SpectrumUSHXAxisType rather than the field.
                this.SpectrumUSHXAxisType = value.Key;
            }

        }
        #endregion

        public static ConfigObject Instance
        {
            get
            {
                // The first read creates a default ConfigObject when no instance has been set, and
                // later reads return that same object.
                if (instance == null)
                {
                    instance = new ConfigObject();
                }
                return instance;
            }
            set
            {
                // The setter replaces the shared instance outright. Assigning null makes the next
                // read of Instance create a fresh default object.
                instance = value;
            }
        }
    }
}
