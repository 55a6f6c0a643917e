/*
 * Holds the supply, switch and An3/An4 type settings of one input, and each setter raises a change
 * notification only when the value really differs. UpdateSensor first runs the base update, then
 * folds the sensor's stored analog setup entries for this device type into those settings, and
 * finally copies the sensor's own An3/An4 types over them. Most merge rules keep or raise the
 * current value instead of replacing it, so running the merge again with another sensor does not
 * lower an AlwaysOn supply or a combined extended supply. GetFilteredSensorInfoList takes the base
 * class's filtered sensor list and, for counter inputs on DEV_BYTE_MRL7, narrows it through the
 * shared SensorDatabaseListObject singleton using CounterInputType.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Schema.Helper.SensorDatabase.Input
{
    /// <summary>
    /// Input model for analog, counter and wind inputs on device types 64, 65 and 67, adding the
    /// supply, switch and An3/An4 type settings of that logger family.
    /// </summary>
    public class SensorDatabaseInputMRLObject : SensorDatabaseInputAnalogObject
    {
        #region Properties

        private AnalogSettingsParameterAnalogTypes _analogtypemrlan3ntype;
        /// <summary>
        /// Each property here follows the same pattern: assigning the current value again is a
        /// no-op and raises nothing, so bindings are notified only on real changes.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogTypeMRLAn3NType
        {
            get { return _analogtypemrlan3ntype; }
            set
            {
                if (_analogtypemrlan3ntype != value)
                {
                    _analogtypemrlan3ntype = value;
                    RaisePropertyChanged(() => AnalogTypeMRLAn3NType);
                }
            }
        }

        /// <summary>
        /// Whatever the mrl-an4-type entry sets here is replaced at the end of UpdateSensor
        /// whenever a sensor is present.
        /// </summary>
        private AnalogSettingsParameterAnalogTypes _analogtypemrlan4dtype;
        public AnalogSettingsParameterAnalogTypes AnalogTypeMRLAn4DType
        {
            get { return _analogtypemrlan4dtype; }
            set
            {
                if (_analogtypemrlan4dtype != value)
                {
                    _analogtypemrlan4dtype = value;
                    RaisePropertyChanged(() => AnalogTypeMRLAn4DType);
                }
            }
        }

        /// <summary>
        /// UpdateSensor writes this only on DEV_BYTE_MRL7 and DEV_BYTE_MRL8, and only to Switched
        /// or AlwaysOn.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupply5v;
        public AnalogSettingsParameterSensorSupplies SensorSupply5V
        {
            get { return _sensorsupply5v; }
            set
            {
                if (_sensorsupply5v != value)
                {
                    _sensorsupply5v = value;
                    RaisePropertyChanged(() => SensorSupply5V);
                }
            }
        }

        /// <summary>
        /// Unlike the 5 V supply, the 12 V merge in UpdateSensor does not check the device type.
        /// </summary>
        private AnalogSettingsParameterSensorSupplies _sensorsupply12v;
        public AnalogSettingsParameterSensorSupplies SensorSupply12V
        {
            get { return _sensorsupply12v; }
            set
            {
                if (_sensorsupply12v != value)
                {
                    _sensorsupply12v = value;
                    RaisePropertyChanged(() => SensorSupply12V);
                }
            }
        }

        private AnalogSettingsParameterSensorSupplies _sensorsupply5v12v;
        public AnalogSettingsParameterSensorSupplies SensorSupply5V12V
        {
            get { return _sensorsupply5v12v; }
            set
            {
                if (_sensorsupply5v12v != value)
                {
                    _sensorsupply5v12v = value;
                    RaisePropertyChanged(() => SensorSupply5V12V);
                }
            }
        }

        /// <summary>
        /// Holds Off, U2_5V, I0_5mA or their combination U2_5V_I0_5mA, and UpdateSensor only moves
        /// it towards the combination.
        /// </summary>
        private AnalogSettingsParameterExtendedSupplies _extendedsupply;
        public AnalogSettingsParameterExtendedSupplies ExtendedSupply
        {
            get { return _extendedsupply; }
            set
            {
                if (_extendedsupply != value)
                {
                    _extendedsupply = value;
                    RaisePropertyChanged(() => ExtendedSupply);
                }
            }
        }

        /// <summary>
        /// UpdateSensor treats Switch1 as the only replaceable value; any other usage stays once
        /// set.
        /// </summary>
        private AnalogSettingsParameterSwitchUsages _switchusage;
        public AnalogSettingsParameterSwitchUsages SwitchUsage
        {
            get { return _switchusage; }
            set
            {
                if (_switchusage != value)
                {
                    _switchusage = value;
                    RaisePropertyChanged(() => SwitchUsage);
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The schema goes to the base class, and its DeviceTypeID drives every device branch in
        /// this class.
        /// </summary>
        public SensorDatabaseInputMRLObject(SchemaObject schema) : base(schema) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Merges the sensor's stored analog settings for this device type into the current values;
        /// a null sensor only refreshes bindings.
        /// </summary>
        public override void UpdateSensor()
        {
            // The base update runs before the merge below, which reads Sensor and Schema.
            base.UpdateSensor();

            // With no sensor the merge is skipped, but the notification at the end still runs.
            if (Sensor != null)
            {
                //read settings
                byte id = SensorDatabaseHelper.SwitchDeviceTypeID(Schema.DeviceTypeID);
                // Sensors without settings for this device type leave the current supply and
                // switch values as they are.
                if (Sensor.AnalogSettings.ContainsKey(id))
                {
                    // Entries are handled in list order, and any Index string not matched below is
                    // ignored, so unknown settings in the database have no effect.
                    foreach (SensorDatabaseSchemaParam param in Sensor.AnalogSettings[id].AnalogSetup.ParamList)
                    {
                        switch (param.Index)
                        {
                            case "mrl-5v-sensor-supply":
                                {
                                    // The text value is turned into a supply value using the
                                    // schema, before the device type decides whether it is used.
                                    AnalogSettingsParameterSensorSupplies supply = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(param.Value, Schema);
                                    // For device type 64 this entry changes nothing; only 65 and
                                    // 67 take the 5 V supply value.
                                    switch (Schema.DeviceTypeID)
                                    {
                                        case DeviceConstants.DEV_BYTE_MRL6:
                                            switch (SensorSupply5V12V)
                                            {
                                                case AnalogSettingsParameterSensorSupplies.AlwaysOn_5V:
                                                    break;
                                                case AnalogSettingsParameterSensorSupplies.AlwaysOn_12V:
                                                    break;
                                            }
                                            break;
                                        case DeviceConstants.DEV_BYTE_MRL7:
                                        case DeviceConstants.DEV_BYTE_MRL8:
                                            // A supply already AlwaysOn is never lowered, and only
                                            // the pulse generator values are taken, so other
                                            // values in the database leave the current setting
                                            // alone.
                                            if (SensorSupply5V != AnalogSettingsParameterSensorSupplies.AlwaysOn && (supply == AnalogSettingsParameterSensorSupplies.Switched || supply == AnalogSettingsParameterSensorSupplies.AlwaysOn))
                                            {
                                                // Example: current Switched and database AlwaysOn
                                                // gives AlwaysOn; current AlwaysOn and database
                                                // Switched keeps AlwaysOn.
                                                SensorSupply5V = supply;
                                            }
                                            break;
                                    }
                                }
                                break;
                            case "mrl-12v-sensor-supply":
                                {
                                    AnalogSettingsParameterSensorSupplies supply = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SensorSupply(param.Value, Schema);
                                    // Example: current Off and database Switched gives Switched,
                                    // while a database value of Off leaves any current value
                                    // unchanged.
                                    if (SensorSupply12V != AnalogSettingsParameterSensorSupplies.AlwaysOn && (supply == AnalogSettingsParameterSensorSupplies.Switched || supply == AnalogSettingsParameterSensorSupplies.AlwaysOn))
                                    {
                                        SensorSupply12V = supply;
                                    }
                                }
                                break;
                            case "mrl-extended-supply":
                                {
                                    AnalogSettingsParameterExtendedSupplies supply = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.ExtendedSupply(param.Value, Schema);
                                    // Extended supply only grows: Off takes the sensor value,
                                    // U2_5V or I0_5mA combine with the other into U2_5V_I0_5mA,
                                    // and an already combined value never changes.
                                    switch (ExtendedSupply)
                                    {
                                        // From Off the database value is taken as it is, so it can
                                        // jump straight to U2_5V_I0_5mA.
                                        case AnalogSettingsParameterExtendedSupplies.Off:
                                            ExtendedSupply = supply;
                                            break;
                                        case AnalogSettingsParameterExtendedSupplies.U2_5V:
                                            {
                                                // A database value of Off matches no case, so U2_5V
                                                // stays; example: current U2_5V and database I0_5mA
                                                // gives U2_5V_I0_5mA.
                                                switch (supply)
                                                {
                                                    case AnalogSettingsParameterExtendedSupplies.U2_5V:
                                                        ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V;
                                                        break;
                                                    case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                                                    case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA:
                                                        ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA;
                                                        break;
                                                }
                                            }
                                            break;
                                        case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                                            {
                                                // Mirrors the U2_5V branch: a 2.5 V part from the
                                                // database is added to the current 0.5 mA, and an
                                                // Off value from the database changes nothing.
                                                switch (supply)
                                                {
                                                    case AnalogSettingsParameterExtendedSupplies.U2_5V:
                                                    case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA:
                                                        ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA;
                                                        break;
                                                    case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                                                        ExtendedSupply = AnalogSettingsParameterExtendedSupplies.I0_5mA;
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                            case "mrl-switch-usage":
                                {
                                    // The value is parsed even when it will not be used, because
                                    // the Switch1 check comes after it.
                                    AnalogSettingsParameterSwitchUsages usage = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.SwitchUsage(param.Value, Schema);
                                    // Only the Switch1 value is overwritten, so any other switch
                                    // choice made earlier is kept.
                                    if (SwitchUsage == AnalogSettingsParameterSwitchUsages.Switch1)
                                    {
                                        // Example: current Switch1 and database value X gives X; a
                                        // later mrl-switch-usage entry can then replace it only if
                                        // X is itself Switch1.
                                        SwitchUsage = usage;
                                    }
                                }
                                break;
                            case "mrl-an3-type":
                                {
                                    // Later entries with the same index overwrite earlier ones
                                    // here, but the sensor properties copied after the loop decide
                                    // the final value.
                                    AnalogTypeMRLAn3NType = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.An3NType(param.Value, Schema);
                                }
                                break;
                            case "mrl-an4-type":
                                {
                                    AnalogTypeMRLAn4DType = Helper.Parameter.AnalogSettings.AnalogSettingsParameterHelpers.An4DType(param.Value, Schema);
                                }
                                break;
                        }
                    }
                }
                // These run after the loop and replace whatever the mrl-an3-type and mrl-an4-type
                // entries set, so the sensor properties win.
                AnalogTypeMRLAn3NType = Sensor.AnalogTypeMRLAn3NType;
                AnalogTypeMRLAn4DType = Sensor.AnalogTypeMRLAn4DType;
            }

            // Raised on every call, with or without a sensor, so all bound properties refresh even
            // when the merge set nothing through a setter.
            RaiseAllPropertiesChanged();
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Only device type 65 narrows the list further, and only for counter and encoder inputs;
        /// other types keep the base filtering.
        /// </summary>
        internal override Dictionary<ushort, string> GetFilteredSensorInfoList(Dictionary<ushort, string> sensorinfolist)
        {
            // Device-specific narrowing always starts from the base result, never from the raw
            // list, so it can only remove entries.
            Dictionary<ushort, string> filteredsensorinfolist = base.GetFilteredSensorInfoList(sensorinfolist);

            switch (Schema.DeviceTypeID)
            {
                // DEV_BYTE_MRL6 and DEV_BYTE_MRL8 keep the base result unchanged.
                case DeviceConstants.DEV_BYTE_MRL6:
                    break;
                case DeviceConstants.DEV_BYTE_MRL7:
                    // InputType picks whether the counter filter applies, while the filter itself
                    // tests CounterInputType.
                    switch (InputType)
                    {
                        case SensorDatabaseInputTypes.Counter:
                        case SensorDatabaseInputTypes.CounterEncoder:
                            // Analog or wind inputs on DEV_BYTE_MRL7 skip this and fall through to
                            // the base result.
                            return GetFilteredSensorInfoListCounter(filteredsensorinfolist);
                    }
                    break;
                case DeviceConstants.DEV_BYTE_MRL8:
                    break;
            }
            return filteredsensorinfolist;
        }
        /// <summary>
        /// Keeps the 0xFFFF entry unconditionally and any sensor whose analog types accept
        /// CounterInputType; every other key must exist in SensorInfoObjects or the indexer throws.
        /// </summary>
        private Dictionary<ushort, string> GetFilteredSensorInfoListCounter(Dictionary<ushort, string> sensorinfolist)
        {
            // A new dictionary is built, so the list passed in is left unchanged.
            Dictionary<ushort, string> filteredsensorinfolist = new Dictionary<ushort, string>();

            foreach (KeyValuePair<ushort, string> item in sensorinfolist)
            {
                // The SENSOR_NONE entry is kept without a lookup, so it needs no entry in
                // SensorInfoObjects.
                if (item.Key == SensorDatabaseConstants.SENSOR_NONE)
                {
                    filteredsensorinfolist.Add(item.Key, item.Value);
                }
                else if (SensorDatabaseListObject.Instance.SensorInfoObjects[item.Key].AnalogTypes.InputTypes.ContainsKey(CounterInputType))
                {
                    // The keys come from a dictionary and are unique, so Add here cannot hit a
                    // duplicate key.
                    filteredsensorinfolist.Add(item.Key, item.Value);
                }
            }

            // If no sensor accepts CounterInputType, the result holds only the SENSOR_NONE entry,
            // or nothing when the input list had no such entry.
            return filteredsensorinfolist;
        }
        #endregion
    }
}
