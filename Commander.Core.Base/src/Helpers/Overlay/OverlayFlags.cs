/*
 * Holds bindable flag state for the device-scan and parameter-load overlays, plus setup flags for
 * logger and radar sections. Setters of the scan and load flags raise change notifications for
 * their whole group, for the computed ParameterLoaded and for the Flags self-reference, then send
 * the device-color update message through the Mediator. Marking parameters as loaded from the
 * device or from a file clears the other source, SchemaModified and every setup flag, so each load
 * starts with no recorded modifications. The setup flags notify only for themselves. Clear resets
 * every field directly and raises one notification covering all properties.
 */
using Commander.Core.Base.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Mediators;
using MvvmCross.ViewModels;
using System;

namespace Commander.Core.Base.Helpers.Overlay
{
    /// <summary>
    /// Relies on the MvvmCross base for RaisePropertyChanged and RaiseAllPropertiesChanged, which
    /// reach views bound to these properties.
    /// </summary>
    public class OverlayFlags : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields are written directly in a few places (Clear and the cross-resets between
        /// the two load sources) so that those places skip a setter's side effects.
        /// </summary>
        private bool _devicescanned;
        private bool _devicescannedwaitoverlay;
        private bool _parameterloadedfromdevice;
        private bool _parameterloadedfromfile;
        private bool _paramloadedwaitoverlay;
        private bool _schemamodified;

        /// <summary>
        /// Logger section flags; a load from the device or from a file sets each of them back to
        /// false through its setter.
        /// </summary>
        private bool _setuploggercommon;
        private bool _setuploggermeasurement;
        private bool _setuploggermessages;
        private bool _setuploggermodem;
        private bool _setuploggerdatatransmission;
        private bool _setuploggercamera;

        /// <summary>
        /// Radar section flags; they are reset on load in the same way as the logger flags.
        /// </summary>
        private bool _setupradarcommon;
        private bool _setupradarunits;
        private bool _setupradarvelocity;
        private bool _setupradarlevel;
        private bool _setupradardischargetable;

        public bool DeviceScanned
        {
            get
            {
                return _devicescanned;
            }
            set
            {
                if (_devicescanned != value)
                {
                    _devicescanned = value;
                }
                // The equality check above guards only the assignment. DeviceScannedUpdate runs on
                // every set, so assigning the current value still raises notifications and sends
                // the mediator message.
                DeviceScannedUpdate();
            }
        }
        public bool DeviceScannedWaitOverlay
        {
            get
            {
                return _devicescannedwaitoverlay;
            }
            set
            {
                if (_devicescannedwaitoverlay != value)
                {
                    _devicescannedwaitoverlay = value;
                }
                DeviceScannedUpdate();
            }
        }

        /// <summary>
        /// Both scan properties are raised together because either setter can change what the
        /// overlay shows. Flags is raised too because it returns this object, so bindings that use
        /// the whole object re-evaluate. The mediator message is sent with a null payload.
        /// </summary>
        private void DeviceScannedUpdate()
        {
            RaisePropertyChanged(() => DeviceScanned);
            RaisePropertyChanged(() => DeviceScannedWaitOverlay);
            RaisePropertyChanged(() => Flags);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_UPDATEDEVICECOLOR, null);
        }

        /* combined flag for overlay */
        public bool ParameterLoaded
        {
            // Example: after a file load with the wait flag still true, this gives (false || true)
            // && !true = false. Once ParameterLoadedWaitOverlay is set to false, it gives true.
            get
            {
                // flag - indication (upload or file load with consecutive check ok)
                // AND
                // flag - wait for overlay to be removed
                return (ParameterLoadedFromDevice ||
                        ParameterLoadedFromFile) &&
                       !_paramloadedwaitoverlay;
            }
        }

        public bool ParameterLoadedFromDevice
        {
            get
            {
                return _parameterloadedfromdevice;
            }
            set
            {
                // Unlike ParameterLoadedFromFile, nothing at all happens when the assigned value
                // equals the current one: no reset and no notification.
                if (_parameterloadedfromdevice != value)
                {
                    _parameterloadedfromdevice = value;

                    // The file flag is cleared through its field, so its setter's reset logic does
                    // not run again. ParamLoadedUpdate below still raises its notification.
                    // SchemaModified and the setup flags go through their setters, so each raises
                    // its own change, and SchemaModified also sends the mediator message if it was
                    // true.
                    if (_parameterloadedfromdevice)
                    {
                        _parameterloadedfromfile = false;
                        SchemaModified = false;
                        SetupLoggerCommon = false;
                        SetupLoggerMeasurement = false;
                        SetupLoggerMessages = false;
                        SetupLoggerModem = false;
                        SetupLoggerDataTransmission = false;
                        SetupLoggerCamera = false;
                        SetupRadarCommon = false;
                        SetupRadarUnits = false;
                        SetupRadarVelocity = false;
                        SetupRadarLevel = false;
                        SetupRadarDischargeTable = false;
                    }

                    ParamLoadedUpdate();
                }
            }
        }
        public bool ParameterLoadedFromFile
        {
            get
            {
                return _parameterloadedfromfile;
            }
            set
            {
                // There is no equality check here, so assigning true while it is already true
                // clears SchemaModified and all setup flags again and repeats every notification.
                _parameterloadedfromfile = value;

                if (_parameterloadedfromfile)
                {
                    // The device flag is cleared through its field so the device setter's own
                    // resets and notifications are not triggered. It is still announced by
                    // ParamLoadedUpdate.
                    _parameterloadedfromdevice = false;
                    SchemaModified = false;
                    SetupLoggerCommon = false;
                    SetupLoggerMeasurement = false;
                    SetupLoggerMessages = false;
                    SetupLoggerModem = false;
                    SetupLoggerDataTransmission = false;
                    SetupLoggerCamera = false;
                    SetupRadarCommon = false;
                    SetupRadarUnits = false;
                    SetupRadarVelocity = false;
                    SetupRadarLevel = false;
                    SetupRadarDischargeTable = false;
                }

                ParamLoadedUpdate();
            }
        }
        public bool ParameterLoadedWaitOverlay
        {
            get
            {
                return _paramloadedwaitoverlay;
            }
            set
            {
                if (_paramloadedwaitoverlay != value)
                {
                    _paramloadedwaitoverlay = value;
                }

                // As with the scan pair, this runs even when the value did not change.
                ParamLoadedUpdate();
            }
        }

        /// <summary>
        /// ParameterLoaded has no setter, so this is the only place its change is announced. It is
        /// raised after the three flags it depends on.
        /// </summary>
        private void ParamLoadedUpdate()
        {
            RaisePropertyChanged(() => ParameterLoadedFromDevice);
            RaisePropertyChanged(() => ParameterLoadedFromFile);
            RaisePropertyChanged(() => ParameterLoadedWaitOverlay);
            RaisePropertyChanged(() => ParameterLoaded);
            RaisePropertyChanged(() => Flags);
            Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_UPDATEDEVICECOLOR, null);
        }

        public bool SchemaModified
        {
            get
            {
                return _schemamodified;
            }
            set
            {
                // Unlike the scan and load setters, this notifies and sends the mediator message
                // only when the value actually changes.
                if (_schemamodified != value)
                {
                    _schemamodified = value;

                    RaisePropertyChanged(() => SchemaModified);
                    RaisePropertyChanged(() => Flags);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_OVERLAY_DROID_UPDATEDEVICECOLOR, null);
                }
            }
        }

        /// <summary>
        /// Setup flags have no equality check and raise only their own property. They raise neither
        /// Flags nor any mediator message.
        /// </summary>
        public bool SetupLoggerCommon
        {
            get
            {
                return _setuploggercommon;
            }
            set
            {
                _setuploggercommon = value;

                RaisePropertyChanged(() => SetupLoggerCommon);
            }
        }
        public bool SetupLoggerMeasurement
        {
            get
            {
                return _setuploggermeasurement;
            }
            set
            {
                _setuploggermeasurement = value;

                RaisePropertyChanged(() => SetupLoggerMeasurement);
            }
        }
        public bool SetupLoggerMessages
        {
            get
            {
                return _setuploggermessages;
            }
            set
            {
                _setuploggermessages = value;

                RaisePropertyChanged(() => SetupLoggerMessages);
            }
        }
        public bool SetupLoggerModem
        {
            get
            {
                return _setuploggermodem;
            }
            set
            {
                _setuploggermodem = value;

                RaisePropertyChanged(() => SetupLoggerModem);
            }
        }
        public bool SetupLoggerDataTransmission
        {
            get
            {
                return _setuploggerdatatransmission;
            }
            set
            {
                _setuploggerdatatransmission = value;
                RaisePropertyChanged(() => SetupLoggerDataTransmission);
            }
        }
        public bool SetupLoggerCamera
        {
            get
            {
                return _setuploggercamera;
            }
            set
            {
                _setuploggercamera = value;

                RaisePropertyChanged(() => SetupLoggerCamera);
            }
        }

        /// <summary>
        /// Radar setup flags follow the same notify-only-self pattern as the logger flags.
        /// </summary>
        public bool SetupRadarCommon
        {
            get
            {
                return _setupradarcommon;
            }
            set
            {
                _setupradarcommon = value;

                RaisePropertyChanged(() => SetupRadarCommon);
            }
        }
        public bool SetupRadarUnits
        {
            get
            {
                return _setupradarunits;
            }
            set
            {
                _setupradarunits = value;

                RaisePropertyChanged(() => SetupRadarUnits);
            }
        }
        public bool SetupRadarVelocity
        {
            get
            {
                return _setupradarvelocity;
            }
            set
            {
                _setupradarvelocity = value;

                RaisePropertyChanged(() => SetupRadarVelocity);
            }
        }
        public bool SetupRadarLevel
        {
            get
            {
                return _setupradarlevel;
            }
            set
            {
                _setupradarlevel = value;

                RaisePropertyChanged(() => SetupRadarLevel);
            }
        }
        public bool SetupRadarDischargeTable
        {
            get
            {
                return _setupradardischargetable;
            }
            set
            {
                _setupradardischargetable = value;

                RaisePropertyChanged(() => SetupRadarDischargeTable);
            }
        }

        /*** functions ***/

        public OverlayFlags Flags { get { return this; } }

        /// <summary>
        /// Starts from the cleared state, which also raises the all-properties notification once.
        /// </summary>
        public OverlayFlags()
        {
            Clear();
        }

        /// <summary>
        /// Fields are written directly, so none of the setters' cross-resets or mediator messages
        /// run. A single RaiseAllPropertiesChanged then stands in for the individual notifications.
        /// </summary>
        public void Clear()
        {
            _devicescanned = false;
            _devicescannedwaitoverlay = false;
            _parameterloadedfromdevice = false;
            _parameterloadedfromfile = false;
            _paramloadedwaitoverlay = false;
            _schemamodified = false;
            _setuploggercommon = false;
            _setuploggermeasurement = false;
            _setuploggermessages = false;
            _setuploggermodem = false;
            _setuploggerdatatransmission = false;
            _setuploggercamera = false;
            _setupradarcommon = false;
            _setupradarunits = false;
            _setupradarvelocity = false;
            _setupradarlevel = false;
            _setupradardischargetable = false;

            RaiseAllPropertiesChanged();
        }
    }
}
