using System;

using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.File;

using Commander.Core.Base.Helpers.Unit;
using System.IO;
using Commander.Core.Base.Helpers.Database;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Base.Model.Config
{
    /// <summary>
    /// Object for managing the settings, extends MvxNotifyPropertyChanged
    /// </summary>
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region Profiler

        #region ProfilerMeasurementColumns

        /// <summary>
        /// Gets or sets if the value should be displayed as water in the view list 
        /// </summary>
        public Boolean ProfilerMeasurementColumnWater
        {
            get
            {
                return _profilermeasurementcolumnwater;
            }

            set
            {
                // The guard keeps a repeated assignment of the same value from raising a change
                // and from triggering a list filter refresh; the other column setters in this
                // class follow the same pattern.
                if (_profilermeasurementcolumnwater != value)
                {
                    _profilermeasurementcolumnwater = value;
                    RaisePropertyChanged(() => ProfilerMeasurementColumnWater);

                    // After the property change is raised, the mediator asks the profiler
                    // measurement list to rebuild its filter, so a column toggle takes effect in
                    // the list right away.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerMeasurement);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as site in the view list 
        /// </summary>
        public Boolean ProfilerMeasurementColumnSite
        {
            get
            {
                return _profilermeasurementcolumnsite;
            }

            set
            {
                if (_profilermeasurementcolumnsite != value)
                {
                    _profilermeasurementcolumnsite = value;
                    RaisePropertyChanged(() => ProfilerMeasurementColumnSite);

                    // Same filter refresh as the water column, aimed at the profiler measurement
                    // list.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerMeasurement);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as discharge in the view list 
        /// </summary>
        public Boolean ProfilerMeasurementColumnDischarge
        {
            get
            {
                return _profilermeasurementcolumndischarge;
            }

            set
            {
                if (_profilermeasurementcolumndischarge != value)
                {
                    _profilermeasurementcolumndischarge = value;
                    // Only the property change is raised here; unlike the water and site columns,
                    // this setter sends no filter update through the mediator.
                    RaisePropertyChanged(() => ProfilerMeasurementColumnDischarge);
                }
            }
        }

        #endregion

        #region ProfilerProfileColumns

        /// <summary>
        /// Gets or sets if the value should be displayed as datetime in the view list 
        /// </summary>
        public Boolean ProfilerProfileColumnDateTime
        {
            get
            {
                return _profilerprofilecolumndatetime;
            }

            set
            {
                if (_profilerprofilecolumndatetime != value)
                {
                    _profilerprofilecolumndatetime = value;
                    RaisePropertyChanged(() => ProfilerProfileColumnDateTime);

                    // Profile column toggles refresh the filter of the profiler profile list, not
                    // the measurement list.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerProfile);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as location in the view list 
        /// </summary>
        public Boolean ProfilerProfileColumnLocation
        {
            get
            {
                return _profilerprofilecolumnlocation;
            }

            set
            {
                if (_profilerprofilecolumnlocation != value)
                {
                    _profilerprofilecolumnlocation = value;
                    RaisePropertyChanged(() => ProfilerProfileColumnLocation);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerProfile);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as water in the view list 
        /// </summary>
        public Boolean ProfilerProfileColumnWater
        {
            get
            {
                return _profilerprofilecolumnwater;
            }

            set
            {
                if (_profilerprofilecolumnwater != value)
                {
                    _profilerprofilecolumnwater = value;
                    RaisePropertyChanged(() => ProfilerProfileColumnWater);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerProfile);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as site in the view list 
        /// </summary>
        public Boolean ProfilerProfileColumnSite
        {
            get
            {
                return _profilerprofilecolumnsite;
            }

            set
            {
                if (_profilerprofilecolumnsite != value)
                {
                    _profilerprofilecolumnsite = value;
                    RaisePropertyChanged(() => ProfilerProfileColumnSite);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.ProfilerProfile);
                }
            }
        }

        #endregion
        #region ProfilerStationColumns

        /// <summary>
        /// Gets or sets if the value should be displayed as location in the view list 
        /// </summary>
        public Boolean ProfilerStationColumnLocation
        {
            get
            {
                return _profilerstationcolumnlocation;
            }

            set
            {
                if (_profilerstationcolumnlocation != value)
                {
                    _profilerstationcolumnlocation = value;
                    RaisePropertyChanged(() => ProfilerStationColumnLocation);

                    // Station column toggles go to the station list filter, using
                    // DataTypes.Station rather than a profiler data type.
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as water in the view list 
        /// </summary>
        public Boolean ProfilerStationColumnWater
        {
            get
            {
                return _profilerstationcolumnwater;
            }

            set
            {
                if (_profilerstationcolumnwater != value)
                {
                    _profilerstationcolumnwater = value;
                    RaisePropertyChanged(() => ProfilerStationColumnWater);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as site in the view list 
        /// </summary>
        public Boolean ProfilerStationColumnSite
        {
            get
            {
                return _profilerstationcolumnsite;
            }

            set
            {
                if (_profilerstationcolumnsite != value)
                {
                    _profilerstationcolumnsite = value;
                    RaisePropertyChanged(() => ProfilerStationColumnSite);

                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_DATA_UPDATE_FILTER, DataTypes.Station);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as active state in the view list 
        /// </summary>
        public Boolean ProfilerStationMeasurementColumnActive
        {
            get
            {
                // The column shows only when the rating curve database setting and the session's
                // rating curve module activation are both on, whatever value was stored. The
                // stored flag stays independent, so it comes back as soon as both conditions hold
                // again.
                return (DatabaseRatingCurve && ConfigSession.Instance.ModuleRatingCurveActivations && _profilerstationmeasurementcolumnactive);
            }

            set
            {
                // The comparison uses the stored field, not the combined getter, so a change can
                // be raised while the getter still returns false because the rating curve
                // conditions are off.
                if (_profilerstationmeasurementcolumnactive != value)
                {
                    _profilerstationmeasurementcolumnactive = value;
                    RaisePropertyChanged(() => ProfilerStationMeasurementColumnActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as datetime in the view list 
        /// </summary>
        public Boolean ProfilerStationMeasurementColumnDateTime
        {
            get
            {
                return _profilerstationmeasurementcolumndatetime;
            }

            set
            {
                if (_profilerstationmeasurementcolumndatetime != value)
                {
                    _profilerstationmeasurementcolumndatetime = value;
                    RaisePropertyChanged(() => ProfilerStationMeasurementColumnDateTime);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as waterlevel in the view list 
        /// </summary>
        public Boolean ProfilerStationMeasurementColumnWaterLevel
        {
            get
            {
                return _profilerstationmeasurementcolumnwaterlevel;
            }

            set
            {
                if (_profilerstationmeasurementcolumnwaterlevel != value)
                {
                    _profilerstationmeasurementcolumnwaterlevel = value;
                    RaisePropertyChanged(() => ProfilerStationMeasurementColumnWaterLevel);
                }
            }
        }

        /// <summary>
        /// Gets or sets if the value should be displayed as discharge in the view list 
        /// </summary>
        public Boolean ProfilerStationMeasurementColumnDischarge
        {
            get
            {
                return _profilerstationmeasurementcolumndischarge;
            }

            set
            {
                if (_profilerstationmeasurementcolumndischarge != value)
                {
                    _profilerstationmeasurementcolumndischarge = value;
                    RaisePropertyChanged(() => ProfilerStationMeasurementColumnDischarge);
                }
            }
        }

        #endregion

        #region ProfilerTransectColumns

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnActive
        {
            get
            {
                return _profilertransectcolumnactive;
            }

            set
            {
                if (_profilertransectcolumnactive != value)
                {
                    _profilertransectcolumnactive = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnActive);
                }
            }
        }

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnDirection
        {
            get
            {
                return _profilertransectcolumndirection;
            }

            set
            {
                if (_profilertransectcolumndirection != value)
                {
                    _profilertransectcolumndirection = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnDirection);
                }
            }
        }

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnDischarge
        {
            get
            {
                return _profilertransectcolumndischarge;
            }

            set
            {
                if (_profilertransectcolumndischarge != value)
                {
                    _profilertransectcolumndischarge = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnDischarge);
                }
            }
        }

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnArea
        {
            get
            {
                return _profilertransectcolumnarea;
            }

            set
            {
                if (_profilertransectcolumnarea != value)
                {
                    _profilertransectcolumnarea = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnArea);
                }
            }
        }

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnTimeStart
        {
            get
            {
                return _profilertransectcolumntimestart;
            }

            set
            {
                if (_profilertransectcolumntimestart != value)
                {
                    _profilertransectcolumntimestart = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnTimeStart);
                }
            }
        }

        /// <summary>
        /// Gets or sets wether some value should be displayed as separate column
        /// </summary>
        public Boolean ProfilerTransectColumnLevelStart
        {
            get
            {
                return _profilertransectcolumnlevelstart;
            }

            set
            {
                if (_profilertransectcolumnlevelstart != value)
                {
                    _profilertransectcolumnlevelstart = value;
                    RaisePropertyChanged(() => ProfilerTransectColumnLevelStart);
                }
            }
        }

        #endregion

        #region ProfilerSectionColumns
        /// <summary>
        /// Get or sets if the value should be displayed as active state in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnActive
        {
            get
            {
                return _profilersectioncolumnactive;
            }

            set
            {
                if (_profilersectioncolumnactive != value)
                {
                    _profilersectioncolumnactive = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnActive);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as position in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnPosition
        {
            get
            {
                return _profilersectioncolumnposition;
            }

            set
            {
                if (_profilersectioncolumnposition != value)
                {
                    _profilersectioncolumnposition = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnPosition);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as multivelocity in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnMultiVelocity
        {
            get
            {
                return _profilersectioncolumnmultivelocity;
            }

            set
            {
                if (_profilersectioncolumnmultivelocity != value)
                {
                    _profilersectioncolumnmultivelocity = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnMultiVelocity);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as level in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnLevel
        {
            get
            {
                return _profilersectioncolumnlevel;
            }

            set
            {
                if (_profilersectioncolumnlevel != value)
                {
                    _profilersectioncolumnlevel = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnLevel);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as depth in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnDepth
        {
            get
            {
                return _profilersectioncolumndepth;
            }

            set
            {
                if (_profilersectioncolumndepth != value)
                {
                    _profilersectioncolumndepth = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnDepth);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as width in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnWidth
        {
            get
            {
                return _profilersectioncolumnwidth;
            }

            set
            {
                if (_profilersectioncolumnwidth != value)
                {
                    _profilersectioncolumnwidth = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnWidth);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as area in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnArea
        {
            get
            {
                return _profilersectioncolumnarea;
            }

            set
            {
                if (_profilersectioncolumnarea != value)
                {
                    _profilersectioncolumnarea = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnArea);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as kfactor in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnKFactor
        {
            get
            {
                return _profilersectioncolumnkfactor;
            }

            set
            {
                if (_profilersectioncolumnkfactor != value)
                {
                    _profilersectioncolumnkfactor = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnKFactor);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as discharge in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnDischarge
        {
            get
            {
                return _profilersectioncolumndischarge;
            }

            set
            {
                if (_profilersectioncolumndischarge != value)
                {
                    _profilersectioncolumndischarge = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnDischarge);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as quality in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnQuality
        {
            get
            {
                return _profilersectioncolumnquality;
            }

            set
            {
                if (_profilersectioncolumnquality != value)
                {
                    _profilersectioncolumnquality = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnQuality);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as opposite direction in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnOppositeDirection
        {
            get
            {
                return _profilersectioncolumnoppositedirection;
            }

            set
            {
                if (_profilersectioncolumnoppositedirection != value)
                {
                    _profilersectioncolumnoppositedirection = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnOppositeDirection);
                }
            }
        }

        /// <summary>
        /// Get or sets if the value should be displayed as time in the view list 
        /// </summary>
        public Boolean ProfilerSectionColumnTime
        {
            get
            {
                return _profilersectioncolumntime;
            }

            set
            {
                if (_profilersectioncolumntime != value)
                {
                    _profilersectioncolumntime = value;
                    RaisePropertyChanged(() => ProfilerSectionColumnTime);
                }
            }
        }
        #endregion

        #region ProfilerSettingsRadio

        /// <summary>
        /// Gets or sets the radio baudrate
        /// </summary>
        public Int32 ProfilerRadioBaudRate
        {
            get
            {
                return _profilerradiobaudrate;
            }

            set
            {
                if (_profilerradiobaudrate != value)
                {
                    _profilerradiobaudrate = value;
                    RaisePropertyChanged(() => ProfilerRadioBaudRate);
                }
            }
        }
        #endregion

        #region ProfilerSettingsUSB

        /// <summary>
        /// Gets or sets the usb baudrate
        /// </summary>
        public Int32 ProfilerUsbBaudRate
        {
            get
            {
                return _profilerusbbaudrate;
            }

            set
            {
                if (_profilerusbbaudrate != value)
                {
                    _profilerusbbaudrate = value;
                    RaisePropertyChanged(() => ProfilerUsbBaudRate);
                }
            }
        }

        #endregion

        #region ProfilerRadioPortFilter

        /// <summary>
        /// Gets wich radioport should be filtered, for usage with and wihtout radiomodules
        /// </summary>
        public Boolean ProfilerRadioPortFilter
        {
            get
            {
                // This property has no setter, so the value can only be set from inside this
                // class.
                return _profilerradioportfilter;
            }
        }

        #endregion

        #endregion
        #region Hardware

        #region RadioPort

        /// <summary>
        /// Gets or sets the radioport port
        /// </summary>
        public Byte RadioPort
        {
            get
            {
                // Stored as a Byte, so the port number is limited to the range 0 to 255.
                return _radioport;
            }

            set
            {
                if (_radioport != value)
                {
                    _radioport = value;
                    RaisePropertyChanged(() => RadioPort);
                }
            }
        }

        #endregion

        #region RadioBaudRate

        /// <summary>
        /// Gets or sets the radioport baudrate
        /// </summary>
        public Int32 RadioBaudRate
        {
            get
            {
                return _radiobaudrate;
            }

            set
            {
                if (_radiobaudrate != value)
                {
                    _radiobaudrate = value;
                    RaisePropertyChanged(() => RadioBaudRate);
                }
            }
        }

        #endregion

        #region RadioConfigAccessType

        /// <summary>
        /// Gets or sets the radioconfigaccesstype 
        /// </summary>
        public Int32 RadioConfigAccessType
        {
            get
            {
                return _radioconfigaccesstype;
            }

            set
            {
                if (_radioconfigaccesstype != value)
                {
                    _radioconfigaccesstype = value;
                    RaisePropertyChanged(() => RadioConfigAccessType);
                }
            }
        }

        #endregion

        #region RadioRegion

        /// <summary>
        /// Gets or sets the radio region
        /// </summary>
        public Byte RadioRegion
        {
            get
            {
                return _radioregion;
            }

            set
            {
                if (_radioregion != value)
                {
                    _radioregion = value;
                    RaisePropertyChanged(() => RadioRegion);
                }
            }
        }

        #endregion
        #region Path

        /// <summary>
        /// Gets or sets the javapath
        /// </summary>
        public String JavaPath
        {
            get
            {
                return _javapath;
            }

            set
            {
                if (_javapath != value)
                {
                    // An empty or null path is always accepted, which clears the setting. A
                    // non-empty path is stored only when the folder exists; any other value is
                    // dropped, the old path stays in place and no change is raised.
                    if (String.IsNullOrEmpty(value) ||
                       FileHelper.FolderExists(value))
                    {
                        _javapath = value;
                        RaisePropertyChanged(() => JavaPath);
                    }
                }
            }
        }

        #endregion

        #endregion 
        #region General

        #region AutoConnect

        /// <summary>
        /// Gets or sets the autoconnect - After startup
        /// </summary>
        public bool AutoConnect
        {
            get
            {
                return _autoconnect;
            }

            set
            {
                // There is no equality guard here, so every assignment raises a change, even when
                // the value is the same.
                _autoconnect = value;
                RaisePropertyChanged(() => AutoConnect);
            }
        }

        #endregion

        #region StartupScanTime

        /// <summary>
        /// Gets or sets the startupscantime between ConfigConstants.CONFIG_MIN_STARTUP_SCANTIME to ConfigConstants.CONFIG_MAX_STARTUP_SCANTIME
        /// </summary>
        public Int32 StartupScanTime
        {
            get
            {
                return _startupscantime;
            }

            set
            {
                // Out-of-range values are clamped rather than rejected. For example, with a range
                // of 5 to 60, setting 2 stores 5 and setting 90 stores 60.
                if (value < ConfigConstants.CONFIG_MIN_STARTUP_SCANTIME)
                {
                    value = ConfigConstants.CONFIG_MIN_STARTUP_SCANTIME;
                }
                else if (value > ConfigConstants.CONFIG_MAX_STARTUP_SCANTIME)
                {
                    value = ConfigConstants.CONFIG_MAX_STARTUP_SCANTIME;
                }

                // A change is raised on every assignment, including when clamping leaves the
                // stored value unchanged.
                _startupscantime = value;
                RaisePropertyChanged(() => StartupScanTime);
            }
        }

        #endregion

        #region ValueRequestInterval

        /// <summary>
        /// Gets or sets the valuerequestinterval between ConfigConstants.CONFIG_MIN_VALUE_REQUEST_INTERVAL to ConfigConstants.CONFIG_MAX_VALUE_REQUEST_INTERVAL
        /// </summary>
        public Int32 ValueRequestInterval
        {
            get
            {
                return _valuerequestinterval;
            }

            set
            {
                // Clamped like StartupScanTime; a value below the minimum becomes the minimum and
                // a value above the maximum becomes the maximum, never an error.
                if (value < ConfigConstants.CONFIG_MIN_VALUE_REQUEST_INTERVAL)
                {
                    value = ConfigConstants.CONFIG_MIN_VALUE_REQUEST_INTERVAL;
                }
                else if (value > ConfigConstants.CONFIG_MAX_VALUE_REQUEST_INTERVAL)
                {
                    value = ConfigConstants.CONFIG_MAX_VALUE_REQUEST_INTERVAL;
                }

                _valuerequestinterval = value;
                RaisePropertyChanged(() => ValueRequestInterval);
            }
        }

        #endregion


        #endregion

        #region Connection

        #region BluetoothPin

        /// <summary>
        /// Gets or sets the bluetoothpin
        /// </summary>
        public String BluetoothPin
        {
            get
            {
                return _bluetoothpin;
            }

            set
            {
                // The pin is stored as given, with no format or length check, and a change is
                // raised on every assignment.
                _bluetoothpin = value;
                RaisePropertyChanged(() => BluetoothPin);
            }
        }

        /// <summary>
        /// Gets or sets the bluetoothlepin
        /// </summary>
        public String BluetoothLEPin
        {
            get
            {
                return _bluetoothlepin;
            }

            set
            {
                _bluetoothlepin = value;
                RaisePropertyChanged(() => BluetoothLEPin);
            }
        }

        #endregion

        #region RadarGunAddress

        /// <summary>
        /// Gets or sets the socket address of the radar gun
        /// </summary>
        public String RadarGunAddress
        {
            get
            {
                return _radargunaddress;
            }

            set
            {
                _radargunaddress = value;
                RaisePropertyChanged(() => RadarGunAddress);
            }
        }

        #endregion

        #endregion

        #region TQ

        #region Hardware

        #region TQSettingsRadio

        /// <summary>
        /// Gets or sets the radio baudrate
        /// </summary>
        public Int32 TQRadioBaudRate
        {
            get
            {
                return _tqradiobaudrate;
            }

            set
            {
                if (_tqradiobaudrate != value)
                {
                    _tqradiobaudrate = value;
                    RaisePropertyChanged(() => TQRadioBaudRate);
                }
            }
        }
        #endregion

        #region TQSettingsUSB

        /// <summary>
        /// Gets or sets the usb baudrate
        /// </summary>
        public Int32 TQUsbBaudRate
        {
            get
            {
                return _tqusbbaudrate;
            }

            set
            {
                if (_tqusbbaudrate != value)
                {
                    _tqusbbaudrate = value;
                    RaisePropertyChanged(() => TQUsbBaudRate);
                }
            }
        }

        #endregion

        #region TQRadioPortFilter

        /// <summary>
        /// Gets wich radioport should be filtered, for usage with and wihtout radiomodules
        /// </summary>
        public Boolean TQRadioPortFilter
        {
            get
            {
                // Read-only from outside, like the profiler radio port filter.
                return _tqradioportfilter;
            }
        }

        #endregion

        #endregion

        #region Format and Units

        #region UnitTypeTQDistanceLevel

        /// <summary>
        /// Gets or sets the unittqdistance
        /// </summary>
        public UnitTypes UnitTypeTQDistanceLevel
        {
            get
            {
                return _unittypetqdistancelevel;
            }

            set
            {
                _unittypetqdistancelevel = value;
                // The unit list singleton is notified by a string name, which must match the name
                // the list listens for. The derived unit text is raised afterwards so that
                // bindings pick up the new unit text.
                UnitTQDistanceLevelList.Instance.RaisePropertyChanged("UnitTypeTQDistanceLevel");
                RaisePropertyChanged(() => UnitTQDistanceLevel);
            }
        }

        /// <summary>
        /// Gets the unittqdistance
        /// </summary>
        public String UnitTQDistanceLevel
        {
            get
            {
                // The text comes from the unit list singleton, not from the stored unit type, so
                // it only reflects the new type once that list has reacted to the notification
                // above.
                return UnitTQDistanceLevelList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQDistanceDissolution

        /// <summary>
        /// Gets or sets the unittqdistance
        /// </summary>
        public UnitTypes UnitTypeTQDistanceDissolution
        {
            get
            {
                return _unittypetqdistancedissolution;
            }

            set
            {
                _unittypetqdistancedissolution = value;
                UnitTQDistanceDissolutionList.Instance.RaisePropertyChanged("UnitTypeTQDistanceDissolution");
                RaisePropertyChanged(() => UnitTQDistanceDissolution);
            }
        }

        /// <summary>
        /// Gets the unittqdistance
        /// </summary>
        public String UnitTQDistanceDissolution
        {
            get
            {
                return UnitTQDistanceDissolutionList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQDischarge

        /// <summary>
        /// Gets or sets the unittqdischarge
        /// </summary>
        public UnitTypes UnitTypeTQDischarge
        {
            get
            {
                return _unittypetqdischarge;
            }

            set
            {
                _unittypetqdischarge = value;
                // Only the discharge unit list is notified here; this object raises no change of
                // its own for this property.
                UnitDischargeList.Instance.RaisePropertyChanged("UnitTypeTQDischarge");
            }
        }

        #endregion

        #region UnitTypeTQVolume

        /// <summary>
        /// Gets or sets the unittqvolume
        /// </summary>
        public UnitTypes UnitTypeTQVolume
        {
            get
            {
                return _unittypetqvolume;
            }

            set
            {
                _unittypetqvolume = value;
                UnitVolumeList.Instance.RaisePropertyChanged("UnitTypeTQVolume");
                // The change raised here is UnitVolume, which is declared outside this part of the
                // class.
                RaisePropertyChanged(() => UnitVolume);
            }
        }

        #endregion

        #region UnitTypeTQConcentrationConductivity

        /// <summary>
        /// Gets or sets the unittqconcentrationconductivity
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationConductivity
        {
            get
            {
                return _unittypetqconcentrationconductivity;
            }

            set
            {
                _unittypetqconcentrationconductivity = value;
                UnitTQConcentrationConductivityList.Instance.RaisePropertyChanged("UnitTypeTQConcentrationConductivity");
                RaisePropertyChanged(() => UnitTQConcentrationConductivity);
            }
        }

        /// <summary>
        /// Gets the unittqconcentrationconductivity
        /// </summary>
        public String UnitTQConcentrationConductivity
        {
            get
            {
                return UnitTQConcentrationConductivityList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQConcentrationAdditionConductivity

        /// <summary>
        /// Gets or sets the unittqconcentrationadditionconductivity
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationAdditionConductivity
        {
            get
            {
                return _unittqconcentrationadditionconductivity;
            }

            set
            {
                _unittqconcentrationadditionconductivity = value;
                UnitTQConcentrationAdditionConductivityList.Instance.RaisePropertyChanged("UnitTypeTQConcentrationAdditionConductivity");
                // This setter raises a change for the type property itself, not for the derived
                // UnitTQConcentrationAdditionConductivity text.
                RaisePropertyChanged(() => UnitTypeTQConcentrationAdditionConductivity);
            }
        }


        /// <summary>
        /// Gets the unittqconcentrationadditionconductivity
        /// </summary>
        public String UnitTQConcentrationAdditionConductivity
        {
            get
            {
                return UnitTQConcentrationAdditionConductivityList.Instance.Unit;
            }
        }



        #endregion

        #region UnitTypeTQConcentrationFluorescence

        /// <summary>
        /// Gets or sets the unittqconcentrationfluorescence
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationFluorescence
        {
            get
            {
                return _unittypetqconcentrationfluorescence;
            }

            set
            {
                _unittypetqconcentrationfluorescence = value;
                UnitTQConcentrationFluorescenceList.Instance.RaisePropertyChanged("UnitTypeTQConcentrationFluorescence");
                RaisePropertyChanged(() => UnitTQConcentrationFluorescence);
            }
        }

        /// <summary>
        /// Gets the unittqconcentrationfluorescence
        /// </summary>
        public String UnitTQConcentrationFluorescence
        {
            get
            {
                return UnitTQConcentrationFluorescenceList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQConcentrationAdditionFluorescence

        /// <summary>
        /// Gets or sets the unittqconcentrationadditionfluorescence
        /// </summary>
        public UnitTypes UnitTypeTQConcentrationAdditionFluorescence
        {
            get
            {
                return _unittqconcentrationadditionfluorescence;
            }

            set
            {
                _unittqconcentrationadditionfluorescence = value;
                UnitTQConcentrationAdditionFluorescenceList.Instance.RaisePropertyChanged("UnitTypeTQConcentrationAdditionFluorescence");
                // As with the conductivity addition unit, the change raised here is for the type
                // property, not for the derived text property.
                RaisePropertyChanged(() => UnitTypeTQConcentrationAdditionFluorescence);
            }
        }

        /// <summary>
        /// Gets the unittqconcentrationadditionfluorescence
        /// </summary>
        public String UnitTQConcentrationAdditionFluorescence
        {
            get
            {
                return UnitTQConcentrationAdditionFluorescenceList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQMassConductivity

        /// <summary>
        /// Gets or sets the unittqmassconductivity
        /// </summary>
        public UnitTypes UnitTypeTQMassConductivity
        {
            get
            {
                return _unittypetqmassconductivity;
            }

            set
            {
                _unittypetqmassconductivity = value;
                UnitTQMassConductivityList.Instance.RaisePropertyChanged("UnitTypeTQMassConductivity");
                RaisePropertyChanged(() => UnitTQMassConductivity);
            }
        }

        /// <summary>
        /// Gets the unittqmassconductivity
        /// </summary>
        public String UnitTQMassConductivity
        {
            get
            {
                return UnitTQMassConductivityList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQMassFluorescence

        /// <summary>
        /// Gets or sets the unittqmassfluorescence
        /// </summary>
        public UnitTypes UnitTypeTQMassFluorescence
        {
            get
            {
                return _unittypetqmassfluorescence;
            }

            set
            {
                _unittypetqmassfluorescence = value;
                UnitTQMassFluorescenceList.Instance.RaisePropertyChanged("UnitTypeTQMassFluorescence");
                RaisePropertyChanged(() => UnitTQMassFluorescence);
            }
        }

        /// <summary>
        /// Gets the unittqmassfluorescence
        /// </summary>
        public String UnitTQMassFluorescence
        {
            get
            {
                return UnitTQMassFluorescenceList.Instance.Unit;
            }
        }

        #endregion

        #region UnitTypeTQConductivity

        /// <summary>
        /// Gets or sets the unittqconductivity
        /// </summary>
        public UnitTypes UnitTypeTQConductivity
        {
            get
            {
                return _unittypetqconductivity;
            }

            set
            {
                _unittypetqconductivity = value;
                UnitConductivityList.Instance.RaisePropertyChanged("UnitTypeTQConductivity");
                // UnitConductivity is raised here; UnitTQAreaConductivity reads the same list but
                // gets no notice from this setter.
                RaisePropertyChanged(() => UnitConductivity);
            }
        }

        #endregion

        #region UnitTypeTQVoltage

        /// <summary>
        /// Gets or sets the unittqvoltage
        /// </summary>
        public UnitTypes UnitTypeTQVoltage
        {
            get
            {
                return _unittypetqvoltage;
            }

            set
            {
                _unittypetqvoltage = value;
                UnitVoltageList.Instance.RaisePropertyChanged("UnitTypeTQVoltage");
                RaisePropertyChanged(() => UnitVoltage);
            }
        }

        #endregion

        #region UnitTypeTQTime

        /// <summary>
        /// Gets or sets the unittqtime
        /// </summary>
        public UnitTypes UnitTypeTQTime
        {
            get
            {
                return _unittypetqtime;
            }

            set
            {
                _unittypetqtime = value;
                UnitTimeList.Instance.RaisePropertyChanged("UnitTypeTQTime");
                RaisePropertyChanged(() => UnitTime);
            }
        }

        #endregion

        #region UnitTypeTQTemperature
        /// <summary>
        /// Gets or sets the unittqtemperature
        /// </summary>
        public UnitTypes UnitTypeTQTemperature
        {
            get
            {
                return _unittypetqtemperature;
            }

            set
            {
                _unittypetqtemperature = value;
                // Only the temperature unit list is notified; this object raises no change of its
                // own.
                UnitTemperatureList.Instance.RaisePropertyChanged("UnitTypeTQTemperature");
            }
        }
        #endregion

        #region UnitTQAreaConductivity

        /// <summary>
        /// Gets the unit and format
        /// </summary>
        public String UnitTQAreaConductivity
        {
            get
            {
                // The area unit is the conductivity unit multiplied by seconds. For example, a
                // list unit "X" gives "X∙s". It changes whenever the conductivity unit changes,
                // but no change is raised for it.
                return UnitConductivityList.Instance.Unit + "∙s";
            }
        }

        #endregion

        #region UnitTQAreaFluorescence

        /// <summary>
        /// Gets the unit and format
        /// </summary>
        public String UnitTQAreaFluorescence
        {
            get
            {
                // The fluorescence area is based on the voltage unit, not on a fluorescence unit.
                // For example, a voltage unit "V" gives "V∙s".
                return UnitVoltageList.Instance.Unit + "∙s";
            }
        }

        #endregion

        #region UnitTypeTQInjectionRate

        /// <summary>
        /// Gets or sets the unittqinjectionrate
        /// </summary>
        public UnitTypes UnitTypeTQInjectionRate
        {
            get
            {
                return _unittypetqinjectionrate;
            }

            set
            {
                _unittypetqinjectionrate = value;
                UnitTQInjectionRateList.Instance.RaisePropertyChanged("UnitTypeTQInjectionRate");
                // This setter raises a change for the type property, not for the
                // UnitTQInjectionRate text.
                RaisePropertyChanged(() => UnitTypeTQInjectionRate);
            }
        }

        /// <summary>
        /// Gets the unittqinjectionrate
        /// </summary>
        public String UnitTQInjectionRate
        {
            get
            {
                return UnitTQInjectionRateList.Instance.Unit;
            }
        }

        #endregion

        #endregion

        #region Default Values

        #region Measurement

        #region MeasurementInjectionMode

        /// <summary>
        /// Gets or sets the measurement injection mode
        /// </summary>
        public TQInjectionModes MeasurementInjectionMode
        {
            get
            {
                return _measurementinjectionmode;
            }

            set
            {
                // There is no equality guard here, so every assignment raises a change.
                _measurementinjectionmode = value;
                RaisePropertyChanged(() => MeasurementInjectionMode);
            }
        }

        #endregion

        #region MeasurementConductivityTracerAmount

        /// <summary>
        /// Gets or sets the measurement conductivity tracer amount
        /// </summary>
        public Double MeasurementConductivityTracerAmount
        {
            get
            {
                return _measurementconductivitytraceramount;
            }

            set
            {
                // The amount is stored without any range check, so zero or negative values are
                // kept as given.
                _measurementconductivitytraceramount = value;
                RaisePropertyChanged(() => MeasurementConductivityTracerAmount);
            }
        }

        #endregion

        #endregion
        #endregion
        #endregion
    }
}
