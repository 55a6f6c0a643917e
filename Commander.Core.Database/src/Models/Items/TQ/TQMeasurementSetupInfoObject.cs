/*
 * Holds a bindable summary of a TQ measurement setup: station info, measurement and injection
 * modes, amplifier types, water level and a picture path. Each setter raises a change notification
 * for its own property. Two values are worked out on read. The injection mode comes from the
 * shared ConfigSession. The picture path is resolved against the station's picture folder. So what
 * they return depends on state outside this object.
 */
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Helper.MelvatoData;
using Commander.Core.Database.Models.Items.Database;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;

namespace Commander.Core.Database.Models.Items.TQ
{
    public class TQMeasurementSetupInfoObject:MvxNotifyPropertyChanged
    {
        /// <summary>
        /// The setter raises a notification even when the same instance is assigned again. The
        /// backing field starts as a fresh DatabaseStationInfoObject, so Picture has a station to
        /// resolve against until a caller assigns null.
        /// </summary>
        public DatabaseStationInfoObject StationInfo
        {
            get => _stationinfo;
            set
            {
                _stationinfo = value;
                RaisePropertyChanged(() => StationInfo);
            }
        }
        private DatabaseStationInfoObject _stationinfo = new DatabaseStationInfoObject();

        public TQMeasurementModes TQMeasurementMode
        {
            get => _tqmeasurementmode;
            set
            {
                _tqmeasurementmode = value;
                RaisePropertyChanged(() => TQMeasurementMode);
            }
        }
        private TQMeasurementModes _tqmeasurementmode;

        /// <summary>
        /// Gets or sets TQInjectionMode 
        /// which is taken from the session, if ModuleTracerConstantRate is absent
        /// </summary>
        public TQInjectionModes InjectionMode
        {
            // When ModuleTracerConstantRate is off, the stored value is ignored and the session's
            // mode is returned. A value set here only shows once that flag is on.
            get
            {
                return ConfigSession.Instance.ModuleTracerConstantRate
                  ? _injectionmode
                  : ConfigSession.Instance.InjectionMode;
            }
            set
            {
                if (_injectionmode != value)
                {
                    _injectionmode = value;
                    RaisePropertyChanged(() => InjectionMode);
                }
            }
        }
        private TQInjectionModes _injectionmode = TQInjectionModes.SlugInjection;

        public List<TQAmplifierTypes> AmplifierTypes
        {
            get => _amplifiertypes;
            set
            {
                _amplifiertypes = value;
                RaisePropertyChanged(() => AmplifierTypes);
            }
        }
        private List<TQAmplifierTypes> _amplifiertypes = new List<TQAmplifierTypes>();

        public double WaterLevel
        {
            get => _waterlevel;
            set
            {
                _waterlevel = value;
                RaisePropertyChanged(() => WaterLevel);
            }
        }
        /// <summary>
        /// Starts as NaN rather than 0, so a level that was never set can be told apart from a real
        /// 0.
        /// </summary>
        private double _waterlevel = Double.NaN;

        /// <summary>
        /// Returns the stored path without the folder resolution that Picture performs. Once
        /// Picture has been read, a relative name has already been replaced by its rooted form here
        /// too.
        /// </summary>
        public String PictureBase
        {
            get => _picture;
        }

        public String Picture
        {
            get
            {
                // A relative file name is joined with the picture folder of the station built from
                // StationInfo and written back to the field. For example "pic.jpg" becomes that
                // folder joined with "pic.jpg", and an empty path is returned as is. This rewrite
                // raises no change notification.
                if (!String.IsNullOrEmpty(_picture))
                {
                    if (!System.IO.Path.IsPathRooted(_picture))
                    {
                        _picture = System.IO.Path.Combine(MelvatoDataHelpers.PictureFolder(MelvatoDataHelpers.Station(StationInfo)), _picture);
                    }
                }

                return _picture;
            }

            set
            {
                if (_picture != value)
                {
                    _picture = value;
                    RaisePropertyChanged(() => Picture);
                }
            }
        }
        private String _picture = String.Empty;

    }
}
