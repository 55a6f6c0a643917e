/*
 * Holds the state of one schema page: its schema, the matching device, live radar readings, a
 * measurement countdown and commands for spectrum paging and measuring. When the radar gun module
 * is enabled at construction, the page subscribes to its schema's measurement list. A measurement
 * start clears the readings and starts the countdown. New measurement values then fill the
 * readings again. Changing the viewing direction writes back into the schema's radar parameters
 * and broadcasts the change through the mediator.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Connection;
using Commander.Core.Connection.Helper.Constants;
using Commander.Core.Connections.Models;
using Commander.Core.Data.Models;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Events;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Helpers.Error;

namespace Commander.Core.Schema.ViewModels
{
    /// <summary>
    /// Klasse für SchemaPageViewmodel
    /// 
    /// Hier sind die ViewModels für verschiedenen Seiten von Schema zusammengefasst.
    /// Für das Settings Schema sind dies: SchemaInfo, SchemaCommands, SchemaTerminal.
    /// Jedes Kapitel behandelt dabei eine dieser Einheiten.
    /// </summary>
    public class SchemaPageViewModel : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Schemaobjekt der Seite.
        /// </summary>
        private SchemaObject _schema;
        /// <summary>
        /// The setter only swaps the reference and notifies. Event subscriptions made in the
        /// constructor stay on the schema passed there.
        /// </summary>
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

        /// <summary>
        /// Finds the device whose ID equals the schema's ID, using the device source that fits the
        /// current connection mode. For example, in connection mode with flattened devices whose
        /// IDs are A and B and a schema ID of B, the getter returns device B. If no device has that
        /// ID, the selected device is returned instead.
        /// </summary>
        public StationDevice Device
        {
            get
            {
                switch (ConnectionObject.Instance.ConnectionMode)
                {
                    case ConnectionMode.Connection:
                        {
                            foreach (StationDevice item in ConnectionDeviceList.Instance.FlattenDevices)
                            {
                                if (item.ID.Equals(_schema.ID))
                                {
                                    return item;
                                }
                            }
                            return ConnectionDeviceList.Instance.SelectedDevice;
                        }
                    // In station mode the search uses only the selected station's device list.
                    // With no station selected, it falls through to null.
                    case ConnectionMode.Station:
                        {
                            if (StationsListObject.Instance.SelectedStation != null)
                            {
                                foreach (StationDevice item in StationsListObject.Instance.SelectedStation.DeviceList.FlattenDevices)
                                {
                                    if (item.ID.Equals(_schema.ID))
                                    {
                                        return item;
                                    }
                                }
                                return StationsListObject.Instance.SelectedStation.DeviceList.SelectedDevice;
                            }
                            break;
                        }
                }
                // Reached for any other connection mode, and in station mode when no station is
                // selected.
                return null;
            }
        }


        public ProfileModel Profile
        {
            get
            {
                return ProfileModel.Instance;
            }
        }


        /// <summary>
        /// Created once in the constructor. It has no setter, so bindings always see the same
        /// instance.
        /// </summary>
        public DataPlotModel PlotModel
        {
            get
            {
                return _plotmodel;
            }
        }

        /// <summary>
        /// NaN marks that no reading has arrived yet. OnResetRadarValues sets it back to NaN at
        /// each measurement start.
        /// </summary>
        private double _velocity = Double.NaN;
        /// <summary>
        /// Messwert des letzten blickRichtungCH.
        /// </summary>
        public double Velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                _velocity = value;
                RaisePropertyChanged(() => Velocity);
            }
        }


        /// <summary>
        /// Fixed at two decimals for displaying Velocity.
        /// </summary>
        public int VelocityDecimalPlace
        {
            get
            {
                return 2;
            }
        }

        private double _quality = Double.NaN;
        /// <summary>
        /// Messwert der letzten SignalStärkeCH.
        /// </summary>
        public double Quality
        {
            get
            {
                return _quality;
            }
            set
            {
                _quality = value;
                RaisePropertyChanged(() => Quality);
            }
        }

        private double _oppositedirection = Double.NaN;
        /// <summary>
        /// Messwert des letzten GegenFahrtrichtungCH.
        /// </summary>
        public double OppositeDirection
        {
            get
            {
                return _oppositedirection;
            }
            set
            {
                _oppositedirection = value;
                RaisePropertyChanged(() => OppositeDirection);
            }
        }

        private double _supplyvoltage = Double.NaN;
        /// <summary>
        /// Messwert des letzten SpannungsVersorgungCH.
        /// </summary>
        public double SupplyVoltage
        {
            get
            {
                return _supplyvoltage;
            }
            set
            {
                _supplyvoltage = value;
                RaisePropertyChanged(() => SupplyVoltage);
            }
        }

        /// <summary>
        /// Counts the seconds elapsed in the current measurement. It is driven only by
        /// OnStartCountdown.
        /// </summary>
        private int _timewaited;
        /// <summary>
        /// Nach dem Timeout warten
        /// </summary>
        public int Timewaited
        {
            get
            {
                return _timewaited;
            }
            set
            {
                _timewaited = value;
                RaisePropertyChanged(() => Timewaited);
            }
        }

        /// <summary>
        /// Messdauer
        /// </summary>
        public int Measurementduration
        {
            get
            {
                // Without a main menu the duration is -1. With -1, the countdown loop does not
                // run.
                if (Schema.MainMenu != null)
                {
                    return ValueHelper.StringToInt(SchemaHelper.ItemOfIndex(Schema.MainMenu, "rq-discharge-measurement-duration").Value, -1);
                }
                return -1;
            }
        }

        /// <summary>
        /// Ruft das Radarorientierungsobjekt ab
        /// </summary>
        private RadarVelocityObject _radarvelocity;
        public RadarVelocityObject RadarVelocity
        {
            get
            {
                // The schema's own radar object, which each parameter load builds anew; null until
                // a radar's parameters are loaded.
                return _schema.Parameter.RadarVelocity;
            }
        }

        /// <summary>
        /// Aktuell eingestellte Betrachtungsrichtung im Auswerteprogramm (aufkommend/entfernend).
        /// </summary>
        public RadarVelocityParameterViewingDirection ViewingDirection
        {
            get
            {
                // Reading this before the radar's parameters are loaded fails, because
                // RadarVelocity is still null.
                return RadarVelocity.ViewingDirection;
            }
            // Nothing happens unless the value differs, so setting the same direction sends no
            // mediator message.
            set
            {
                if (RadarVelocity.ViewingDirection != value)
                {
                    RadarVelocity.ViewingDirection = value;
                    // The schema is updated before the modified-parameters message goes out, and
                    // the property notification comes last.
                    RadarVelocity.UpdateSchema(_schema);
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_SENDPARAMDEVICEMODIFIED, null);
                    RaisePropertyChanged(() => ViewingDirection);
                }
            }
        }


        /// <summary>
        /// Indexer für Sprache.
        /// </summary>
        /// <value>The <see cref="SchemaPageViewModel" />.</value>
        /// <param name="index">Index.</param>
        public string this[string index]
        {
            // Looks up the localized text for a key through the shared language manager. This lets
            // the view bind text as page[key].
            get
            {
                return LngMng.GetString(index);
            }
        }

        /// <summary>
        /// Konfigurationsdatei.
        /// </summary>
        public ConfigObject Config
        {
            get
            {
                return ConfigObject.Instance;
            }
        }

        #region Konstruktor 
        /// <summary>
        /// Sprachverwaltung.
        /// </summary>
        private readonly LanguageMng LngMng = LanguageMng.Instance;
        /// <summary>
        /// Subscriptions depend on the radar gun setting at construction time. Pages created while
        /// the module is off never receive measurement events.
        /// </summary>
        public SchemaPageViewModel(SchemaObject schema)
        {
            _schema = schema;
            _plotmodel = new DataPlotModel();
            if (ConfigSession.Instance.ModuleRadarGun)
            {
                _schema.MeasurementList.OnNewMeasurementValues += OnNewRadarGunValues;
                _schema.MeasurementList.OnIsMeasuring += OnResetRadarValues;
                // Both handlers are attached to the same event: the reset first, then the
                // countdown.
                _schema.MeasurementList.OnIsMeasuring += OnStartCountdown;
            }
        }
        #endregion

       /// <summary>
       /// Runs as async void from the event, so each measurement start begins its own loop.
       /// Timewaited is reset to 0 before counting.
       /// </summary>
       private async void OnStartCountdown(object sender,IsMeasuringEventArgs e)
       {
            if (DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID))
            {
                Timewaited = 0;
                // Measurementduration is re-read on every pass. With a duration of 5, Timewaited
                // shows 1 through 5 in one-second steps, and the loop ends after about five
                // seconds. A duration of 0 or -1 leaves it at 0.
                for (int i = 0; i < Measurementduration; i++)
                {
                    Timewaited++;
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
            }
       }


        /// <summary>
        /// Updatevalues im Schemaobject.
        /// </summary>
        private void OnNewRadarGunValues(object sender, MeasurementEventArgs e)
        {
            // Readings are only taken for radar device types and only when the sender is a
            // measurement list.
            if (DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID))
            {
                SchemaMeasurementListObject measurementlist = sender as SchemaMeasurementListObject;
                if (measurementlist != null)
                {
                    // Radarwerte
                    byte index;
                    // Each channel number goes through CorrectedIndex before lookup. A channel
                    // missing from the items keeps its previous value instead of being cleared.
                    index = measurementlist.CorrectedIndex(3);
                    if (measurementlist.BaseMeasurementItems.ContainsKey(index))
                    {
                        Velocity = measurementlist.BaseMeasurementItems[index].BaseValue;
                    }
                    index = measurementlist.CorrectedIndex(4);
                    if (measurementlist.BaseMeasurementItems.ContainsKey(index))
                    {
                        Quality = measurementlist.BaseMeasurementItems[index].BaseValue;
                    }
                    index = measurementlist.CorrectedIndex(9);
                    if (measurementlist.BaseMeasurementItems.ContainsKey(index))
                    {
                        OppositeDirection = measurementlist.BaseMeasurementItems[index].BaseValue;
                    }
                    index = measurementlist.CorrectedIndex(10);
                    if (measurementlist.BaseMeasurementItems.ContainsKey(index))
                    {
                        SupplyVoltage = measurementlist.BaseMeasurementItems[index].BaseValue;
                    }
                    // The viewing direction is re-raised after every batch of values, so the view
                    // rereads it from the schema's current radar parameter object.
                    _radarvelocity = _schema.Parameter.RadarVelocity;
                    RaisePropertyChanged(() => ViewingDirection);
                }
            }
        }


        /// <summary>
        /// Clearvalues im Schemaobject.
        /// </summary>
        private void OnResetRadarValues(object sender, IsMeasuringEventArgs e)
        {
            // Clears all four readings to NaN for radar devices, so the view shows no stale values
            // while a new measurement runs.
            if (DeviceHelper.DeviceIsRadar(_schema.DeviceTypeID))
            {
                Velocity = Double.NaN;
                Quality = Double.NaN;
                OppositeDirection = Double.NaN;
                SupplyVoltage = Double.NaN;
            }
        }


        private readonly DataPlotModel _plotmodel;

        
        /// <summary>
        /// Each read of this or the other spectrum commands builds a new command. Each one passes
        /// the page's current schema to the matching SchemaCommands call.
        /// </summary>
        public MvxCommand SpectrumBackwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumBackward(Schema);
                });
            }
        }


        public MvxCommand SpectrumForwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumForward(Schema);
                });
            }
        }


        public MvxCommand SpectrumSkipBackwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumSkipBackward(Schema);
                });
            }
        }


        public MvxCommand SpectrumSkipForwardCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    SchemaCommands.SpectrumSkipForward(Schema);
                });
            }
        }


        /// <summary>
        /// Starts a measurement by sending the perform-measurement message with true as its
        /// argument.
        /// </summary>
        public MvxCommand StartMeasurementCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_PERFORMMEASUREMENT, true);
                });
            }
        }


        /// <summary>
        /// Loads the plot data only when the data file opens with ERR_OK. On any other result, the
        /// plot keeps its earlier contents.
        /// </summary>
        public void Open(string filename)
        {
            if (DataFileObject.Instance.Open(filename) == ErrorConstants.ERR_OK)
            {
                PlotModel.LoadData();
            }
        }
    }
}
