/*
 * Extends the analog sensor-database input with four supply and reference switches, an extended 12
 * V/14 V supply choice and an external supply switch. Each property setter compares before
 * storing, so a notification is raised only when the value actually changes. UpdateSensor runs the
 * whole analog update first, then walks the same device type's analog setup parameter list a
 * second time and applies the supply-related entries by index. Most supply values are only raised
 * toward AlwaysOn or On, never switched back off, while the signal type is always replaced.
 */
namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    using Commander.Core.Base.Helpers.Device;
    using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
    using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
    using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Constants;
    using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
    using Commander.Core.Schema.Models;

    /// <summary>
    /// Multi-analog input: adds the supply, reference and external supply settings and the signal
    /// type on top of the analog defaults.
    /// </summary>
    public class SensorDatabaseInputMAEObject : SensorDatabaseInputAnalogObject
    {
        /// <summary>
        /// No initializer is given, so this and the other supply fields start at the enum's default
        /// value; only the extended supply has an explicit start.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupplySW2;
        /// <summary>
        /// The compare-then-set guard means UpdateSensor can assign the same value repeatedly
        /// without extra change notifications.
        /// </summary>
        public AnalogSettingsParameterSensorSupplies SensorSupplySW2 {
            get
            {
                return _sensorsupplySW2;
            }
            set
            {
                if (_sensorsupplySW2 != value)
                {
                    _sensorsupplySW2 = value;
                    RaisePropertyChanged(() => SensorSupplySW2);
                }
            }
        }
        private AnalogSettingsParameterSensorSupplies _sensorsupply12v14v;
        public AnalogSettingsParameterSensorSupplies SensorSupply12V14V
        {
            get
            {
                return _sensorsupply12v14v;
            }
            set
            {
                if (_sensorsupply12v14v != value)
                {
                    _sensorsupply12v14v = value;
                    RaisePropertyChanged(() => SensorSupply12V14V);
                }
            }
        }
        private AnalogSettingsParameterSensorSupplies _sensorsupply5v;
        public AnalogSettingsParameterSensorSupplies SensorSupply5V
        {
            get
            {
                return _sensorsupply5v;
            }
            set
            {
                if (_sensorsupply5v != value)
                {
                    _sensorsupply5v = value;
                    RaisePropertyChanged(() => SensorSupply5V);
                }
            }
        }
        private AnalogSettingsParameterSensorSupplies _sensorreference2_5v;
        public AnalogSettingsParameterSensorSupplies SensorReference2_5V
        {
            get
            {
                return _sensorreference2_5v;
            }
            set
            {
                if (_sensorreference2_5v != value)
                {
                    _sensorreference2_5v = value;
                    RaisePropertyChanged(() => SensorReference2_5V);
                }
            }
        }
        /// <summary>
        /// Starts at U12V; the database value for this supply is only applied while the setting is
        /// Off.
        /// </summary>
        private AnalogSettingsParameterExtendedSupplies _supply12vor14v = AnalogSettingsParameterExtendedSupplies.U12V;
        public AnalogSettingsParameterExtendedSupplies Supply12VOr14V
        {
            get
            {
                return _supply12vor14v;
            }
            set
            {
                if (_supply12vor14v != value)
                {
                    _supply12vor14v = value;
                    RaisePropertyChanged(() => Supply12VOr14V);
                }
            }
        }
        private CommonSettingsParameterOnOff _sensorsupplyexternal;
        public CommonSettingsParameterOnOff SensorSupplyExternal
        {
            get
            {
                return _sensorsupplyexternal;
            }
            set
            {
                if (_sensorsupplyexternal != value)
                {
                    _sensorsupplyexternal = value;
                    RaisePropertyChanged(() => SensorSupplyExternal);
                }
            }
        }

        /// <summary>
        /// Nothing is added here: the analog base constructor already sets SensorType to AIN, and
        /// every supply keeps its initial field value.
        /// </summary>
        public SensorDatabaseInputMAEObject(SchemaObject schema)
            : base(schema)
        {
        }

        /// <summary>
        /// Runs the analog update first, then applies the supply defaults of the same device type.
        /// </summary>
        public override void UpdateSensor()
        {
            // The analog pass must run first because it applies warm-up, rate, filter, shunt,
            // subsensors and measurements. This pass handles only the supply and signal-type
            // indexes, which the analog switch ignores.
            base.UpdateSensor();
            if (Sensor != null)
            {
                // This is the same switched device type ID as the analog pass, so both passes read
                // the same settings entry.
                byte devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);

                if (Sensor.AnalogSettings.ContainsKey(devicetypeid))
                {
                    // Entries apply in list order, so a repeated index is checked again against
                    // the updated value. For example, Off then AlwaysOn for sw2 ends at AlwaysOn,
                    // and AlwaysOn then Off also ends at AlwaysOn.
                    foreach (var p in Sensor.AnalogSettings[devicetypeid].AnalogSetup.ParamList)
                    {
                        switch (p.Index)
                        {
                            case "mrl-sensor-supply-sw2":
                                // The raw parameter text is converted by the shared analog helper
                                // together with the schema before any guard is checked.
                                AnalogSettingsParameterSensorSupplies sensorsupplysw2 = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(p.Value, Schema);
                                // A supply already AlwaysOn is kept; only Off or On from the
                                // database are applied, other values are ignored.
                                if ((SensorSupplySW2 != AnalogSettingsParameterSensorSupplies.AlwaysOn) && ((sensorsupplysw2 == AnalogSettingsParameterSensorSupplies.Off) || (sensorsupplysw2 == AnalogSettingsParameterSensorSupplies.AlwaysOn)))
                                    SensorSupplySW2 = sensorsupplysw2;
                                break;
                            case "mrl-sensor-supply-12v-14v":
                                // This uses the same guard as sw2. A current Off with a database
                                // AlwaysOn becomes AlwaysOn, while a current AlwaysOn with a
                                // database Off stays AlwaysOn.
                                AnalogSettingsParameterSensorSupplies sensorsupply12v14v = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(p.Value, Schema);
                                if ((SensorSupply12V14V != AnalogSettingsParameterSensorSupplies.AlwaysOn) && ((sensorsupply12v14v == AnalogSettingsParameterSensorSupplies.Off) || (sensorsupply12v14v == AnalogSettingsParameterSensorSupplies.AlwaysOn)))
                                    SensorSupply12V14V = sensorsupply12v14v;
                                break;
                            case "mrl-5v-sensor-supply":
                                // The conversion runs for every device type, but the guard below
                                // compares the unswitched Schema.DeviceTypeID, not devicetypeid,
                                // against the DEV_BYTE_MAE constant.
                                AnalogSettingsParameterSensorSupplies sensorsupply5v = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(p.Value, Schema);
                                // The 5 V supply is only taken from the database when the schema's
                                // device type ID is 66.
                                if ((Schema.DeviceTypeID == DeviceConstants.DEV_BYTE_MAE) && (SensorSupply5V != AnalogSettingsParameterSensorSupplies.AlwaysOn) && ((sensorsupply5v == AnalogSettingsParameterSensorSupplies.Off) || (sensorsupply5v == AnalogSettingsParameterSensorSupplies.AlwaysOn)))
                                    SensorSupply5V = sensorsupply5v;
                                break;
                            case "mrl-12v-or-14v":
                                // Because the field starts at U12V, a newly built object never
                                // takes this database value. It only does so after the setting has
                                // been changed to Off elsewhere.
                                AnalogSettingsParameterExtendedSupplies supply12vor14v = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.ExtendedSupply(p.Value, Schema);
                                // In effect only an Off setting is replaced; a supply already set
                                // to U12V, U14V or any other value keeps it.
                                if ((Supply12VOr14V != AnalogSettingsParameterExtendedSupplies.U12V) && (Supply12VOr14V != AnalogSettingsParameterExtendedSupplies.U14V) && (Supply12VOr14V == AnalogSettingsParameterExtendedSupplies.Off))
                                    Supply12VOr14V = supply12vor14v;
                                break;
                            case "mrl-sensor-reference-2.5v":
                                // The 2.5 V reference follows the same rule as the switched
                                // supplies: AlwaysOn is kept, and only Off or AlwaysOn from the
                                // database is applied.
                                AnalogSettingsParameterSensorSupplies sensorreference2_5V = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(p.Value, Schema);
                                if ((SensorReference2_5V != AnalogSettingsParameterSensorSupplies.AlwaysOn) && ((sensorreference2_5V == AnalogSettingsParameterSensorSupplies.Off) || (sensorreference2_5V == AnalogSettingsParameterSensorSupplies.AlwaysOn)))
                                    SensorReference2_5V = sensorreference2_5V;
                                break;
                            case "mrl-external-sensor-supply":
                                // This value goes through the common-settings OnOff helper rather
                                // than the analog supply helper, so it uses the two-state enum.
                                CommonSettingsParameterOnOff sensorsupplyexternal = Helper.Parameter.CommonSettings.CommonSettingsParameterHelpers.OnOff(p.Value, Schema);
                                // The external supply is only taken over while it is Off, so a
                                // switched-on supply stays on.
                                if ((SensorSupplyExternal == CommonSettingsParameterOnOff.Off))
                                    SensorSupplyExternal = sensorsupplyexternal;
                                break;
                            // AnalogType is assigned through its setter, so a database value equal
                            // to the current type raises no notification.
                            case "mrl-ain-signal-type":
                                // The signal type is always overwritten by the database value,
                                // unlike the supplies.
                                AnalogType = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.AnalogType(p.Value, Schema);
                                break;
                        }

                    }

                }
            }
            // This runs even when Sensor is null, so the view is refreshed after a cleared
            // selection as well as after both update passes.
            RaiseAllPropertiesChanged();
        }
    }
}
