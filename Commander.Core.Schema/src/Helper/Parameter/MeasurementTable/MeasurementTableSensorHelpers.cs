/*
 * Moves sensor settings between measurement-table rows and sensor-database input objects, in both
 * directions, and folds each chosen sensor's needs into the analog settings that all rows of a
 * measurement table list share. The analog path works as a round trip. UpdateAnalogInputItem fills
 * an input object from a table row and the list's shared settings. UpdateAnalogTableItem writes
 * the edited input back to the row and then calls UpdateAnalogAnalogSettings to merge the sensor's
 * holdback time, ADC settings, analog types and supply switches into the shared settings. Wind,
 * counter, Melvato, SDI12 and RECYCM rows use simpler copy methods. The counter and SDI12 sections
 * also filter and remap the dictionaries of selectable measurements and commands. Each copy method
 * clears SensorAddOn before rebuilding it through UpdateSensorAddOn, so earlier add-on text does
 * not pile up across repeated updates.
 */
using Commander.Core.Base.Helpers.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
    /// <summary>
    /// Holds only static methods and no state of its own; every change lands on the table row,
    /// input object or MeasurementTableListObject passed in, so callers own all state and the order
    /// in which the methods run.
    /// </summary>
    public class MeasurementTableSensorHelpers
    {
        #region ANALOG

        /// <summary>
        /// Loads an analog input object from a table row before it is edited, the reverse direction
        /// of UpdateAnalogTableItem. Unit, scale and offset come from the row, while holdback time
        /// and ADC settings come from the list-wide analog settings.
        /// </summary>
        public static void UpdateAnalogInputItem(SensorDatabaseInputAnalogObject inputitem, MeasurementTableObject tableitem,
            MeasurementTableListObject measurementtablelist)
        {
            // With subsensors, the row's SubsensorID doubles as the selected measurement;
            // UpdateAnalogTableItem writes MeasurementID back into SubsensorID, so the two fields
            // mirror each other across a round trip.
            if (inputitem.HasSubsensors)
            {
                inputitem.MeasurementID = tableitem.SubsensorID;
            }
            else
            {
                // A sensor without subsensors always gets measurement 1 here, whatever the row
                // holds, because the row's SubsensorID is then the value 65535 that
                // UpdateAnalogTableItem stores.
                inputitem.MeasurementID = 1;
            }
            inputitem.Unit = tableitem.Unit;
            inputitem.Scale = tableitem.Scale;
            inputitem.Offset = tableitem.Offset;

            // Raises the input's holdback time to at least the shared value and never lowers it.
            // Example: input 100 and shared 250 gives 250 on the input, while input 300 and shared
            // 250 keeps 300. UpdateHoldbackTime applies the same maximum rule in the other
            // direction.
            if (inputitem.HoldbackTime < measurementtablelist.AnalogSettings.HoldbackTime)
            {
                inputitem.HoldbackTime = measurementtablelist.AnalogSettings.HoldbackTime;
            }
            // ADC rate and filter are copied over unconditionally, so the input always shows the
            // list-wide values rather than whatever the input object held before.
            inputitem.ADCRate = measurementtablelist.AnalogSettings.ADCRate;
            inputitem.ADCFilter = measurementtablelist.AnalogSettings.ADCFilter;
        }

        /// <summary>
        /// Writes an edited analog input back into its table row, then merges the sensor's
        /// requirements into the shared analog settings. The row is fully updated before the
        /// settings merge, and the merge reads only the input object and the list.
        /// </summary>
        public static void UpdateAnalogTableItem(MeasurementTableObject tableitem, SensorDatabaseInputAnalogObject inputitem,
            MeasurementTableParameterSensorMeasurements analoginput,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            // Clears the old add-on text first, so the UpdateSensorAddOn call below returns only
            // the input's add-ons, normalised, instead of appending them to the previous
            // selection's text.
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;

            if (inputitem.HasSubsensors)
            {
                tableitem.SubsensorID = inputitem.MeasurementID;
            }
            else
            {
                // Without subsensors the row gets 65535, the same value the wind, counter,
                // Melvato, SDI12 and RECYCM copies store. InitSensor also refuses to adopt a
                // SensorID of 65535.
                tableitem.SubsensorID = 65535;
            }

            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;

            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);

            // Passes analoginput so UpdateAnalogTypes knows which AnalogType slot of the shared
            // settings this row occupies.
            UpdateAnalogAnalogSettings(analoginput, inputitem, schema, measurementtablelist);
        }

        /// <summary>
        /// Preselects the row's sensor in the input object, but only if neither argument is null,
        /// the row's SensorID is not 65535, and the ID is a key of the input's SensorInfoList. In
        /// every other case the input keeps its current SensorID and nothing is reported back.
        /// </summary>
        public static void InitSensor(MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem)
        {
            if (inputitem != null && tableitem != null)
            {
                UInt16 sensorID = tableitem.SensorID;
                if (sensorID != 65535)
                {
                    // Guards against a row that names a sensor this input object does not know, so
                    // the input is never pointed at an ID missing from its own SensorInfoList.
                    if (inputitem.SensorInfoList.ContainsKey(sensorID))
                    {
                        inputitem.SensorID = sensorID;
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that passes an empty compare list, so only the measurements already
        /// reserved in the schema are excluded when a replacement is chosen.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements InitMeasurementInput(
            MeasurementTableParameterSensorTypes sensortype, MeasurementTableParameterSensorMeasurements input, Dictionary<MeasurementTableParameterSensorMeasurements, string> inputlist,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            return InitMeasurementInput(sensortype, input, new List<MeasurementTableParameterSensorMeasurements>(), inputlist, schema, measurementtablelist);
        }

        /// <summary>
        /// Returns input unchanged when it is a key of inputlist or when inputlist is empty.
        /// Otherwise it returns the first key, in the dictionary's enumeration order, that is
        /// neither reserved in the schema nor in compareinputlist. If every key is excluded, it
        /// returns the first key anyway, so a non-empty list always yields one of its own keys.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements InitMeasurementInput(
            MeasurementTableParameterSensorTypes sensortype, MeasurementTableParameterSensorMeasurements input, List<MeasurementTableParameterSensorMeasurements> compareinputlist,
            Dictionary<MeasurementTableParameterSensorMeasurements, string> inputlist,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            if (!inputlist.ContainsKey(input))
            {
                if (inputlist.Count > 0)
                {
                    Boolean valid = false;
                    // The reserved set is read from the schema's measurement table list for this
                    // sensor type, relative to FirstIndex() of the list passed in, rather than
                    // from inputlist. A key can therefore be offered in inputlist and still be
                    // skipped here because another row already uses it.
                    List<MeasurementTableParameterSensorMeasurements> reservedinputs = schema.Parameter.MeasurementTableList.SensorMeasurementsList(sensortype, measurementtablelist.FirstIndex());

                    foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, string> input_item in inputlist)
                    {
                        // Both exclusion tests must fail for a key to be taken. Example: keys A, B
                        // and C, with A reserved and B in compareinputlist, gives C; if C were
                        // reserved too, the fallback below gives A.
                        if (reservedinputs.Contains(input_item.Key) == false)
                        {
                            if (compareinputlist.Contains(input_item.Key) == false)
                            {
                                input = input_item.Key;
                                valid = true;
                                break;
                            }
                        }
                    }

                    if (!valid)
                    {
                        // The fallback may return a measurement that is reserved or already in
                        // use. Callers that need uniqueness must check the result themselves.
                        input = inputlist.First().Key;
                    }
                }
                else
                {
                    // An empty dictionary leaves nothing to choose from, so the caller gets back
                    // its own value even though that value is not in inputlist.
                    return input;
                }
            }
            return input;
        }

        /// <summary>
        /// Merges one analog sensor's needs into the list-wide analog settings, in four fixed
        /// steps: holdback time, ADC settings, analog type and then supply switches. If
        /// baseinput.Sensor is null, no step runs and the shared settings stay as they were.
        /// </summary>
        public static void UpdateAnalogAnalogSettings(MeasurementTableParameterSensorMeasurements analoginput, SensorDatabaseInputAnalogObject baseinput,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            if (baseinput.Sensor != null)
            {
                UpdateHoldbackTime(baseinput, measurementtablelist);
                UpdateADCConversionAndFilter(baseinput, measurementtablelist);
                UpdateAnalogTypes(analoginput, baseinput, measurementtablelist);
                UpdateSupplySwitches(baseinput, schema, measurementtablelist);
            }
        }

        /// <summary>
        /// Wind sensors only affect the shared supply switches; holdback time, ADC settings and
        /// analog types are left alone for them.
        /// </summary>
        public static void UpdateWindAnalogSettings(SensorDatabaseBaseInputObject baseinput,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            UpdateSupplySwitches(baseinput, schema, measurementtablelist);
        }

        /// <summary>
        /// Counter sensors, like wind sensors, only merge their supply-switch needs into the shared
        /// analog settings.
        /// </summary>
        public static void UpdateCounterAnalogSettings(SensorDatabaseBaseInputObject baseinput,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            UpdateSupplySwitches(baseinput, schema, measurementtablelist);
        }

        /// <summary>
        /// Keeps the shared holdback time at the largest value any merged sensor asked for, so
        /// adding a sensor with a shorter time never shortens it for the sensors already in the
        /// table.
        /// </summary>
        private static void UpdateHoldbackTime(SensorDatabaseInputAnalogObject baseinput, MeasurementTableListObject measurementtablelist)
        {
            if (measurementtablelist.AnalogSettings.HoldbackTime < baseinput.HoldbackTime)
            {
                measurementtablelist.AnalogSettings.HoldbackTime = baseinput.HoldbackTime;
            }
        }

        /// <summary>
        /// Unlike the holdback time, this is last-writer-wins: the most recently merged analog
        /// sensor sets the ADC rate and filter for the whole list.
        /// </summary>
        private static void UpdateADCConversionAndFilter(SensorDatabaseInputAnalogObject baseinput, MeasurementTableListObject measurementtablelist)
        {
            measurementtablelist.AnalogSettings.ADCRate = baseinput.ADCRate;
            measurementtablelist.AnalogSettings.ADCFilter = baseinput.ADCFilter;
        }

        /// <summary>
        /// Writes the sensor's analog type into the shared slot that belongs to this row's
        /// measurement. Measurements with no case here leave all type slots unchanged.
        /// </summary>
        private static void UpdateAnalogTypes(MeasurementTableParameterSensorMeasurements analoginput, SensorDatabaseInputAnalogObject baseinput, MeasurementTableListObject measurementtablelist)
        {
            // The MRL cast is tested first and the MAE cast only in the else branch, so an object
            // that passes the MRL test never reaches the MAE slots.
            SensorDatabaseInputMRLObject mrlInput = baseinput as SensorDatabaseInputMRLObject;
            if (mrlInput != null)
            {
                switch (analoginput)
                {
                    // For MRL inputs, only the Analog3N and Analog4D measurements have a type
                    // slot, each filled from its own MRL-specific property.
                    case MeasurementTableParameterSensorMeasurements.Analog3N: measurementtablelist.AnalogSettings.An3NType = mrlInput.AnalogTypeMRLAn3NType; break;
                    case MeasurementTableParameterSensorMeasurements.Analog4D: measurementtablelist.AnalogSettings.An4DType = mrlInput.AnalogTypeMRLAn4DType; break;
                }
            }
            else
            {
                SensorDatabaseInputMAEObject maeInput = baseinput as SensorDatabaseInputMAEObject;
                if (maeInput != null)
                {
                    switch (analoginput)
                    {
                        // For MAE inputs, the same AnalogType value goes into whichever of the
                        // eight slots matches the row's measurement. Example: a row on Analog5Type
                        // sets AnalogType5 and leaves the other seven untouched.
                        case MeasurementTableParameterSensorMeasurements.Analog1Type: measurementtablelist.AnalogSettings.AnalogType1 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog2Type: measurementtablelist.AnalogSettings.AnalogType2 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog3Type: measurementtablelist.AnalogSettings.AnalogType3 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog4Type: measurementtablelist.AnalogSettings.AnalogType4 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog5Type: measurementtablelist.AnalogSettings.AnalogType5 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog6Type: measurementtablelist.AnalogSettings.AnalogType6 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog7Type: measurementtablelist.AnalogSettings.AnalogType7 = maeInput.AnalogType; break;
                        case MeasurementTableParameterSensorMeasurements.Analog8Type: measurementtablelist.AnalogSettings.AnalogType8 = maeInput.AnalogType; break;
                    }
                }
            }
        }

        /// <summary>
        /// Merges the sensor's supply and switch requests into the shared settings so that a supply
        /// stays available once any sensor needs it. The MRL fields are read for MRL inputs and the
        /// MAE fields for MAE inputs; any other input type changes nothing.
        /// </summary>
        private static void UpdateSupplySwitches(SensorDatabaseBaseInputObject baseinput, SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            SensorDatabaseInputMRLObject mrlInput = baseinput as SensorDatabaseInputMRLObject;
            if (mrlInput != null)
            {
                // The 5V and 12V supply merge depends on the device type in the schema: the MRL7
                // and MRL8 cases below adjust those two supplies, and other device IDs leave them
                // untouched.
                switch (schema.DeviceTypeID)
                {
                    case DeviceConstants.DEV_BYTE_MRL6:
                        switch (measurementtablelist.AnalogSettings.SensorSupply5V12V)
                        {
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn_5V: break;
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn_12V: break;
                        }
                        break;
                    case DeviceConstants.DEV_BYTE_MRL7:
                    case DeviceConstants.DEV_BYTE_MRL8:
                        // AlwaysOn is sticky: once the shared 5V supply is AlwaysOn, no later
                        // sensor can change it. Below that level, only an Off or AlwaysOn request
                        // from the sensor is copied; any other requested value leaves the shared
                        // setting as it is.
                        if (measurementtablelist.AnalogSettings.SensorSupply5V != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                        {
                            switch (mrlInput.SensorSupply5V)
                            {
                                case AnalogSettingsParameterSensorSupplies.Off:
                                case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                    measurementtablelist.AnalogSettings.SensorSupply5V = mrlInput.SensorSupply5V;
                                    break;
                            }
                        }
                        // Same sticky rule for the 12V supply, checked on its own, so a sensor can
                        // turn on one supply without touching the other.
                        if (measurementtablelist.AnalogSettings.SensorSupply12V != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                        {
                            switch (mrlInput.SensorSupply12V)
                            {
                                case AnalogSettingsParameterSensorSupplies.Off:
                                case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                    measurementtablelist.AnalogSettings.SensorSupply12V = mrlInput.SensorSupply12V;
                                    break;
                            }
                        }
                        break;
                }
                // Combines the shared extended supply with the sensor's request as a union of the
                // voltage and current options. Example: shared U2_5V plus a sensor asking for
                // I0_5mA becomes U2_5V_I0_5mA, and the combined value is never reduced again.
                switch (measurementtablelist.AnalogSettings.ExtendedSupply)
                {
                    case AnalogSettingsParameterExtendedSupplies.U2_5V:
                        // A sensor asking for Off, or for a value with no case here, leaves the
                        // shared U2_5V in place, so a later sensor cannot remove a supply an
                        // earlier one needed.
                        switch (mrlInput.ExtendedSupply)
                        {
                            case AnalogSettingsParameterExtendedSupplies.U2_5V: measurementtablelist.AnalogSettings.ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V; break;
                            case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                            case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA: measurementtablelist.AnalogSettings.ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA; break;
                        }
                        break;
                    case AnalogSettingsParameterExtendedSupplies.I0_5mA:
                        switch (mrlInput.ExtendedSupply)
                        {
                            case AnalogSettingsParameterExtendedSupplies.U2_5V:
                            case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA: measurementtablelist.AnalogSettings.ExtendedSupply = AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA; break;
                            case AnalogSettingsParameterExtendedSupplies.I0_5mA: measurementtablelist.AnalogSettings.ExtendedSupply = AnalogSettingsParameterExtendedSupplies.I0_5mA; break;
                        }
                        break;
                    // From Off the sensor's request is adopted as it is, including Off itself,
                    // which starts the union for later merges.
                    case AnalogSettingsParameterExtendedSupplies.Off: measurementtablelist.AnalogSettings.ExtendedSupply = mrlInput.ExtendedSupply; break;
                    case AnalogSettingsParameterExtendedSupplies.U2_5V_I0_5mA: break;
                }
                // The switch usage is taken from the sensor only while the shared value is still
                // Off, so the first sensor that sets it wins and later ones cannot change it.
                if (measurementtablelist.AnalogSettings.SwitchUsage == AnalogSettingsParameterSwitchUsages.Off) measurementtablelist.AnalogSettings.SwitchUsage = mrlInput.SwitchUsage;
            }
            else
            {
                SensorDatabaseInputMAEObject maeInput = baseinput as SensorDatabaseInputMAEObject;
                if (maeInput != null)
                {
                    // MAE inputs use the same sticky AlwaysOn rule for each of their four supply
                    // lines, each checked on its own: only an Off or AlwaysOn request is copied,
                    // and only while the shared line is not already AlwaysOn.
                    if (measurementtablelist.AnalogSettings.SensorSupplySW2 != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                    {
                        switch (maeInput.SensorSupplySW2)
                        {
                            case AnalogSettingsParameterSensorSupplies.Off:
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                measurementtablelist.AnalogSettings.SensorSupplySW2 = maeInput.SensorSupplySW2;
                                break;
                        }
                    }
                    if (measurementtablelist.AnalogSettings.SensorSupply12V14V != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                    {
                        switch (maeInput.SensorSupply12V14V)
                        {
                            case AnalogSettingsParameterSensorSupplies.Off:
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                measurementtablelist.AnalogSettings.SensorSupply12V14V = maeInput.SensorSupply12V14V;
                                break;
                        }
                    }
                    if (measurementtablelist.AnalogSettings.SensorSupply5V != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                    {
                        switch (maeInput.SensorSupply5V)
                        {
                            case AnalogSettingsParameterSensorSupplies.Off:
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                measurementtablelist.AnalogSettings.SensorSupply5V = maeInput.SensorSupply5V;
                                break;
                        }
                    }
                    if (measurementtablelist.AnalogSettings.SensorReference2_5V != AnalogSettingsParameterSensorSupplies.AlwaysOn)
                    {
                        switch (maeInput.SensorReference2_5V)
                        {
                            case AnalogSettingsParameterSensorSupplies.Off:
                            case AnalogSettingsParameterSensorSupplies.AlwaysOn:
                                measurementtablelist.AnalogSettings.SensorReference2_5V = maeInput.SensorReference2_5V;
                                break;
                        }
                    }
                    // The 12V-or-14V choice is adopted from the sensor only while the shared value
                    // is Off; once it is U12V or U14V it stays, even if a later sensor asks for
                    // the other voltage.
                    switch (measurementtablelist.AnalogSettings.Supply12VOr14V)
                    {
                        case AnalogSettingsParameterExtendedSupplies.Off: measurementtablelist.AnalogSettings.Supply12VOr14V = maeInput.Supply12VOr14V; break;
                        case AnalogSettingsParameterExtendedSupplies.U12V: break;
                        case AnalogSettingsParameterExtendedSupplies.U14V: break;
                    }
                    // The external supply follows the same first-setter rule: the sensor's value
                    // is copied only while the shared setting is still Off.
                    if (measurementtablelist.AnalogSettings.SensorSupplyExternal == CommonSettings.Constants.CommonSettingsParameterOnOff.Off) measurementtablelist.AnalogSettings.SensorSupplyExternal = maeInput.SensorSupplyExternal;
                }
            }
        }

        #endregion

        #region WIND

        /// <summary>
        /// Copies a wind sensor's selection into its table row. Unlike the analog path, SubsensorID
        /// is always set to 65535, and the row's measurement type is derived from the selected
        /// measurement's parameter type.
        /// </summary>
        public static void UpdateWindTableItem(MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;
            tableitem.SubsensorID = 65535;
            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;

            // Only the WindSpeed and WindDirection parameter types set SensorMeasurementType; any
            // other type leaves the row's previous measurement type in place.
            switch (inputitem.SelectedMeasurement.ParamType)
            {
                case SensorDatabaseParamTypes.WindSpeed: tableitem.SensorMeasurementType = MeasurementTableParameterSensorMeasurements.WindSpeed; break;
                case SensorDatabaseParamTypes.WindDirection: tableitem.SensorMeasurementType = MeasurementTableParameterSensorMeasurements.WindDirection; break;
            }

            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);

            // Runs after the row is filled, merging only the supply switches, since wind sensors
            // take no part in the holdback or ADC merge.
            UpdateWindAnalogSettings(inputitem, schema, measurementtablelist);
        }
        #endregion

        #region COUNTER

        /// <summary>
        /// Narrows the selectable counter types by scanning the schema's table for counter rows. At
        /// the first row whose measurement resolves to Counter2a, Counter2ab is removed from the
        /// dictionary, and the reverse for Counter2ab; the method then returns without looking at
        /// later rows.
        /// </summary>
        public static void InitCounterTypeList(Dictionary<MeasurementTableParameterSensorMeasurements, string> countertypelist,
            SchemaObject schema)
        {
            foreach (MeasurementTableObject tableitem in schema.Parameter.MeasurementTableList.MeasurementTableItems)
            {
                if (tableitem.SensorType == MeasurementTableParameterSensorTypes.COUNT)
                {
                    // The stored byte is passed through SensorMeasurement together with the COUNT
                    // type and the schema, so the comparison is made against the enum value that
                    // byte stands for in this schema.
                    switch (MeasurementTableParameterHelpers.SensorMeasurement(tableitem.SensorMeasurement, MeasurementTableParameterSensorTypes.COUNT, schema))
                    {
                        // Remove on a key that is not present simply returns false, so calling
                        // this on a dictionary that was already narrowed does no harm.
                        case MeasurementTableParameterSensorMeasurements.Counter2a: countertypelist.Remove(MeasurementTableParameterSensorMeasurements.Counter2ab); return;
                        case MeasurementTableParameterSensorMeasurements.Counter2ab: countertypelist.Remove(MeasurementTableParameterSensorMeasurements.Counter2a); return;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps countertype if it is still in the dictionary, otherwise falls back to the first
        /// key in enumeration order, or to None when the dictionary is empty. Callers usually run
        /// this after InitCounterTypeList has removed one of the Counter2 variants.
        /// </summary>
        public static MeasurementTableParameterSensorMeasurements InitCounterType(MeasurementTableParameterSensorMeasurements countertype, Dictionary<MeasurementTableParameterSensorMeasurements, string> countertypelist)
        {
            if (!countertypelist.ContainsKey(countertype))
            {
                if (countertypelist.Count > 0)
                {
                    return countertypelist.First().Key;
                }
                else
                {
                    return MeasurementTableParameterSensorMeasurements.None;
                }
            }
            return countertype;
        }

        /// <summary>
        /// Copies a counter sensor's selection into its table row using the same field set as the
        /// other non-analog copies, with SubsensorID fixed at 65535, and then merges the sensor's
        /// supply-switch needs into the shared settings.
        /// </summary>
        public static void UpdateCounterTableItem(MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem,
            SchemaObject schema, MeasurementTableListObject measurementtablelist)
        {
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;
            tableitem.SubsensorID = 65535;
            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;

            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);

            UpdateCounterAnalogSettings(inputitem, schema, measurementtablelist);
        }

        /// <summary>
        /// Limits the counter measurements offered to what the sensor's database entry supports. If
        /// the sensor byte is not found, the caller's own dictionary object is returned unfiltered;
        /// otherwise a new dictionary holds only the allowed keys, in their original order.
        /// </summary>
        public static Dictionary<MeasurementTableParameterSensorMeasurements, String> GetFilteredCounterInputList(Dictionary<MeasurementTableParameterSensorMeasurements, String> counterinputlist, UInt16 sensorbyte)
        {
            SensorDatabaseObject sensorDatabaseSensor = SensorDatabaseListObject.Instance.GetSensor(sensorbyte);
            if (sensorDatabaseSensor == null)
            {
                return counterinputlist;
            }

            Dictionary<MeasurementTableParameterSensorMeasurements, String> list = new Dictionary<MeasurementTableParameterSensorMeasurements, string>();

            foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, String> counterinput in counterinputlist)
            {
                // The input-type check depends only on the sensor, not on the loop item, so it has
                // the same outcome for every entry. A sensor with Counter keeps Counter1,
                // Counter2, Counter2a and Counter2ab, and one with neither Counter nor
                // CounterEncoder yields an empty dictionary.
                if (sensorDatabaseSensor.AnalogTypes.InputTypes.ContainsKey(SensorDatabaseInputTypes.Counter))
                {
                    switch (counterinput.Key)
                    {
                        case MeasurementTableParameterSensorMeasurements.Counter2:
                        case MeasurementTableParameterSensorMeasurements.Counter2a:
                        case MeasurementTableParameterSensorMeasurements.Counter2ab:
                        case MeasurementTableParameterSensorMeasurements.Counter1: list.Add(counterinput.Key, counterinput.Value); break;
                    }
                }
                // A sensor listing both Counter and CounterEncoder has Counter2ab already added
                // above, so it is added here only when not yet present.
                if (sensorDatabaseSensor.AnalogTypes.InputTypes.ContainsKey(SensorDatabaseInputTypes.CounterEncoder))
                {
                    // A sensor with CounterEncoder but not Counter keeps only Counter2ab out of
                    // all the counter measurements.
                    if (counterinput.Key == MeasurementTableParameterSensorMeasurements.Counter2ab && !list.ContainsKey(counterinput.Key))
                    {
                        list.Add(counterinput.Key, counterinput.Value);
                    }
                }
            }

            return list;
        }

        #endregion

        #region MELVATO

        /// <summary>
        /// Copies a Melvato input into its row, including the measurement, which is taken from the
        /// selected measurement's ID with an explicit cast to byte.
        /// </summary>
        public static void UpdateMelvatoTableItem(MeasurementTableObject tableitem, SensorDatabaseInputMelvatoObject inputitem)
        {
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;
            tableitem.SubsensorID = 65535;
            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;
            // The ID is narrowed to byte for the row's SensorMeasurement field; in C#'s default
            // unchecked context, an ID above 255 keeps only its low eight bits.
            tableitem.SensorMeasurement = (byte)inputitem.SelectedMeasurement.ID;

            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);
        }

        #endregion

        #region SDI12

        /// <summary>
        /// Copies an SDI12 input into its row, taking the measurement from the selected
        /// measurement's own SensorMeasurement field rather than from an ID.
        /// </summary>
        public static void UpdateSDI12TableItem(MeasurementTableObject tableitem, SensorDatabaseInputSDI12Object inputitem)
        {
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;
            tableitem.SubsensorID = 65535;
            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;
            tableitem.SensorMeasurement = inputitem.SelectedMeasurement.SensorMeasurement;

            // The SDI12 add-on text is built here in the same way as for the other sensor kinds.
            // SwitchSDI12Command and SDI12CRC below handle the command keys themselves.
            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);
        }

        /// <summary>
        /// Builds a new dictionary for the command list. With the CRC flag false it keeps only the
        /// plain _C, _M and _R commands, and with it true only the CC, MC and RC commands. Keys
        /// outside these two families are dropped in both cases, and entries keep their original
        /// order.
        /// </summary>
        public static Dictionary<MeasurementTableSensorAddOns, String> GetFilteredSDI12CommandComboItems(Dictionary<MeasurementTableSensorAddOns, String> sdi12commandcomboitems, Boolean sdi12crc)
        {
            Dictionary<MeasurementTableSensorAddOns, String> list = new Dictionary<MeasurementTableSensorAddOns, string>();
            foreach (KeyValuePair<MeasurementTableSensorAddOns, String> item in sdi12commandcomboitems)
            {
                switch (item.Key)
                {
                    // Each plain command has a CRC twin further down. The same key never passes
                    // both tests, so for one flag value exactly one of each pair can be kept.
                    case MeasurementTableSensorAddOns._C: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C0: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C1: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C2: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C3: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C4: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C5: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C6: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C7: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C8: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._C9: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M0: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M1: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M2: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M3: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M4: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M5: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M6: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M7: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M8: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._M9: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R0: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R1: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R2: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R3: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R4: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R5: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R6: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R7: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R8: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns._R9: if (sdi12crc == false) list.Add(item.Key, item.Value); break;
                    // The CRC family mirrors the plain family above key for key, so the two
                    // filtered lists are always the same length when the input holds both families
                    // in full.
                    case MeasurementTableSensorAddOns.CC: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC0: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC1: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC2: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC3: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC4: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC5: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC6: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC7: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC8: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.CC9: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC0: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC1: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC2: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC3: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC4: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC5: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC6: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC7: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC8: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.MC9: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC0: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC1: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC2: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC3: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC4: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC5: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC6: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC7: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC8: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                    case MeasurementTableSensorAddOns.RC9: if (sdi12crc == true) list.Add(item.Key, item.Value); break;
                }
            }
            return list;
        }

        /// <summary>
        /// Maps a command to its twin in the family the flag selects, keeping the variant index.
        /// Example: MC3 with the flag false becomes _M3, and _M3 with it true becomes MC3. A
        /// command already in the target family, or one listed in neither switch, is returned
        /// unchanged.
        /// </summary>
        public static MeasurementTableSensorAddOns SwitchSDI12Command(Boolean sdi12crc, MeasurementTableSensorAddOns sdi12command)
        {
            if (sdi12crc == false)
            {
                switch (sdi12command)
                {
                    case MeasurementTableSensorAddOns.CC: sdi12command = MeasurementTableSensorAddOns._C; break;
                    case MeasurementTableSensorAddOns.CC0: sdi12command = MeasurementTableSensorAddOns._C0; break;
                    case MeasurementTableSensorAddOns.CC1: sdi12command = MeasurementTableSensorAddOns._C1; break;
                    case MeasurementTableSensorAddOns.CC2: sdi12command = MeasurementTableSensorAddOns._C2; break;
                    case MeasurementTableSensorAddOns.CC3: sdi12command = MeasurementTableSensorAddOns._C3; break;
                    case MeasurementTableSensorAddOns.CC4: sdi12command = MeasurementTableSensorAddOns._C4; break;
                    case MeasurementTableSensorAddOns.CC5: sdi12command = MeasurementTableSensorAddOns._C5; break;
                    case MeasurementTableSensorAddOns.CC6: sdi12command = MeasurementTableSensorAddOns._C6; break;
                    case MeasurementTableSensorAddOns.CC7: sdi12command = MeasurementTableSensorAddOns._C7; break;
                    case MeasurementTableSensorAddOns.CC8: sdi12command = MeasurementTableSensorAddOns._C8; break;
                    case MeasurementTableSensorAddOns.CC9: sdi12command = MeasurementTableSensorAddOns._C9; break;
                    case MeasurementTableSensorAddOns.MC: sdi12command = MeasurementTableSensorAddOns._M; break;
                    case MeasurementTableSensorAddOns.MC0: sdi12command = MeasurementTableSensorAddOns._M0; break;
                    case MeasurementTableSensorAddOns.MC1: sdi12command = MeasurementTableSensorAddOns._M1; break;
                    case MeasurementTableSensorAddOns.MC2: sdi12command = MeasurementTableSensorAddOns._M2; break;
                    case MeasurementTableSensorAddOns.MC3: sdi12command = MeasurementTableSensorAddOns._M3; break;
                    case MeasurementTableSensorAddOns.MC4: sdi12command = MeasurementTableSensorAddOns._M4; break;
                    case MeasurementTableSensorAddOns.MC5: sdi12command = MeasurementTableSensorAddOns._M5; break;
                    case MeasurementTableSensorAddOns.MC6: sdi12command = MeasurementTableSensorAddOns._M6; break;
                    case MeasurementTableSensorAddOns.MC7: sdi12command = MeasurementTableSensorAddOns._M7; break;
                    case MeasurementTableSensorAddOns.MC8: sdi12command = MeasurementTableSensorAddOns._M8; break;
                    case MeasurementTableSensorAddOns.MC9: sdi12command = MeasurementTableSensorAddOns._M9; break;
                    case MeasurementTableSensorAddOns.RC: sdi12command = MeasurementTableSensorAddOns._R; break;
                    case MeasurementTableSensorAddOns.RC0: sdi12command = MeasurementTableSensorAddOns._R0; break;
                    case MeasurementTableSensorAddOns.RC1: sdi12command = MeasurementTableSensorAddOns._R1; break;
                    case MeasurementTableSensorAddOns.RC2: sdi12command = MeasurementTableSensorAddOns._R2; break;
                    case MeasurementTableSensorAddOns.RC3: sdi12command = MeasurementTableSensorAddOns._R3; break;
                    case MeasurementTableSensorAddOns.RC4: sdi12command = MeasurementTableSensorAddOns._R4; break;
                    case MeasurementTableSensorAddOns.RC5: sdi12command = MeasurementTableSensorAddOns._R5; break;
                    case MeasurementTableSensorAddOns.RC6: sdi12command = MeasurementTableSensorAddOns._R6; break;
                    case MeasurementTableSensorAddOns.RC7: sdi12command = MeasurementTableSensorAddOns._R7; break;
                    case MeasurementTableSensorAddOns.RC8: sdi12command = MeasurementTableSensorAddOns._R8; break;
                    case MeasurementTableSensorAddOns.RC9: sdi12command = MeasurementTableSensorAddOns._R9; break;
                }
            }
            else
            {
                // The flag is true here, so each plain command is turned into its CRC twin.
                // Converting one command back and forth gives the starting command again.
                switch (sdi12command)
                {
                    case MeasurementTableSensorAddOns._C: sdi12command = MeasurementTableSensorAddOns.CC; break;
                    case MeasurementTableSensorAddOns._C0: sdi12command = MeasurementTableSensorAddOns.CC0; break;
                    case MeasurementTableSensorAddOns._C1: sdi12command = MeasurementTableSensorAddOns.CC1; break;
                    case MeasurementTableSensorAddOns._C2: sdi12command = MeasurementTableSensorAddOns.CC2; break;
                    case MeasurementTableSensorAddOns._C3: sdi12command = MeasurementTableSensorAddOns.CC3; break;
                    case MeasurementTableSensorAddOns._C4: sdi12command = MeasurementTableSensorAddOns.CC4; break;
                    case MeasurementTableSensorAddOns._C5: sdi12command = MeasurementTableSensorAddOns.CC5; break;
                    case MeasurementTableSensorAddOns._C6: sdi12command = MeasurementTableSensorAddOns.CC6; break;
                    case MeasurementTableSensorAddOns._C7: sdi12command = MeasurementTableSensorAddOns.CC7; break;
                    case MeasurementTableSensorAddOns._C8: sdi12command = MeasurementTableSensorAddOns.CC8; break;
                    case MeasurementTableSensorAddOns._C9: sdi12command = MeasurementTableSensorAddOns.CC9; break;
                    case MeasurementTableSensorAddOns._M: sdi12command = MeasurementTableSensorAddOns.MC; break;
                    case MeasurementTableSensorAddOns._M0: sdi12command = MeasurementTableSensorAddOns.MC0; break;
                    case MeasurementTableSensorAddOns._M1: sdi12command = MeasurementTableSensorAddOns.MC1; break;
                    case MeasurementTableSensorAddOns._M2: sdi12command = MeasurementTableSensorAddOns.MC2; break;
                    case MeasurementTableSensorAddOns._M3: sdi12command = MeasurementTableSensorAddOns.MC3; break;
                    case MeasurementTableSensorAddOns._M4: sdi12command = MeasurementTableSensorAddOns.MC4; break;
                    case MeasurementTableSensorAddOns._M5: sdi12command = MeasurementTableSensorAddOns.MC5; break;
                    case MeasurementTableSensorAddOns._M6: sdi12command = MeasurementTableSensorAddOns.MC6; break;
                    case MeasurementTableSensorAddOns._M7: sdi12command = MeasurementTableSensorAddOns.MC7; break;
                    case MeasurementTableSensorAddOns._M8: sdi12command = MeasurementTableSensorAddOns.MC8; break;
                    case MeasurementTableSensorAddOns._M9: sdi12command = MeasurementTableSensorAddOns.MC9; break;
                    case MeasurementTableSensorAddOns._R: sdi12command = MeasurementTableSensorAddOns.RC; break;
                    case MeasurementTableSensorAddOns._R0: sdi12command = MeasurementTableSensorAddOns.RC0; break;
                    case MeasurementTableSensorAddOns._R1: sdi12command = MeasurementTableSensorAddOns.RC1; break;
                    case MeasurementTableSensorAddOns._R2: sdi12command = MeasurementTableSensorAddOns.RC2; break;
                    case MeasurementTableSensorAddOns._R3: sdi12command = MeasurementTableSensorAddOns.RC3; break;
                    case MeasurementTableSensorAddOns._R4: sdi12command = MeasurementTableSensorAddOns.RC4; break;
                    case MeasurementTableSensorAddOns._R5: sdi12command = MeasurementTableSensorAddOns.RC5; break;
                    case MeasurementTableSensorAddOns._R6: sdi12command = MeasurementTableSensorAddOns.RC6; break;
                    case MeasurementTableSensorAddOns._R7: sdi12command = MeasurementTableSensorAddOns.RC7; break;
                    case MeasurementTableSensorAddOns._R8: sdi12command = MeasurementTableSensorAddOns.RC8; break;
                    case MeasurementTableSensorAddOns._R9: sdi12command = MeasurementTableSensorAddOns.RC9; break;
                }
            }
            return sdi12command;
        }

        /// <summary>
        /// Reports whether a command is one of the CRC variants, the 33 keys from CC to RC9. Every
        /// other value, plain commands included, gives false. Used with SwitchSDI12Command, it lets
        /// a caller read the flag back from a stored command.
        /// </summary>
        public static Boolean SDI12CRC(MeasurementTableSensorAddOns sdi12command)
        {
            switch (sdi12command)
            {
                case MeasurementTableSensorAddOns.CC: return true;
                case MeasurementTableSensorAddOns.CC0: return true;
                case MeasurementTableSensorAddOns.CC1: return true;
                case MeasurementTableSensorAddOns.CC2: return true;
                case MeasurementTableSensorAddOns.CC3: return true;
                case MeasurementTableSensorAddOns.CC4: return true;
                case MeasurementTableSensorAddOns.CC5: return true;
                case MeasurementTableSensorAddOns.CC6: return true;
                case MeasurementTableSensorAddOns.CC7: return true;
                case MeasurementTableSensorAddOns.CC8: return true;
                case MeasurementTableSensorAddOns.CC9: return true;
                case MeasurementTableSensorAddOns.MC: return true;
                case MeasurementTableSensorAddOns.MC0: return true;
                case MeasurementTableSensorAddOns.MC1: return true;
                case MeasurementTableSensorAddOns.MC2: return true;
                case MeasurementTableSensorAddOns.MC3: return true;
                case MeasurementTableSensorAddOns.MC4: return true;
                case MeasurementTableSensorAddOns.MC5: return true;
                case MeasurementTableSensorAddOns.MC6: return true;
                case MeasurementTableSensorAddOns.MC7: return true;
                case MeasurementTableSensorAddOns.MC8: return true;
                case MeasurementTableSensorAddOns.MC9: return true;
                case MeasurementTableSensorAddOns.RC: return true;
                case MeasurementTableSensorAddOns.RC0: return true;
                case MeasurementTableSensorAddOns.RC1: return true;
                case MeasurementTableSensorAddOns.RC2: return true;
                case MeasurementTableSensorAddOns.RC3: return true;
                case MeasurementTableSensorAddOns.RC4: return true;
                case MeasurementTableSensorAddOns.RC5: return true;
                case MeasurementTableSensorAddOns.RC6: return true;
                case MeasurementTableSensorAddOns.RC7: return true;
                case MeasurementTableSensorAddOns.RC8: return true;
                case MeasurementTableSensorAddOns.RC9: return true;
            }
            return false;
        }

        #endregion

        #region RECYCM

        /// <summary>
        /// Copies a RECYCM input into its row. Like the other non-analog copies, SubsensorID is set
        /// to 65535, but no measurement type is set and no shared analog settings are touched.
        /// </summary>
        public static void UpdateRECYCMTableItem(MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem)
        {
            tableitem.SensorAddOn = "";

            tableitem.SensorID = inputitem.SensorID;
            tableitem.SubsensorID = 65535;
            tableitem.Function = inputitem.Function;
            tableitem.Label = inputitem.Label;
            tableitem.Unit = inputitem.Unit;
            tableitem.DecimalPlaces = inputitem.DecimalPlaces;
            tableitem.Scale = inputitem.Scale;
            tableitem.Offset = inputitem.Offset;

            tableitem.SensorAddOn = UpdateSensorAddOn(tableitem, inputitem);
        }

        #endregion

        #region GENERAL

        /// <summary>
        /// Joins the row's current add-on text and the input's add-ons with one space, trims the
        /// ends and collapses runs of spaces. Since every caller clears SensorAddOn first, the
        /// result is the input's add-ons normalised. Example: "  A   B " becomes "A   B" after
        /// Trim, then "A  B" and then "A B" on the two passes of the loop below.
        /// </summary>
        private static string UpdateSensorAddOn(MeasurementTableObject tableitem, SensorDatabaseBaseInputObject inputitem)
        {
            // In C#, concatenating a null string gives the same result as concatenating an empty
            // one, so a null AddOns produces an empty result after Trim rather than an exception.
            String sensoraddon = tableitem.SensorAddOn + " " + inputitem.AddOns;
            sensoraddon = sensoraddon.Trim();
            // One Replace pass halves each run of spaces but does not always reduce it to one, so
            // the loop repeats until no double space remains. Only the space character is
            // collapsed; tabs and other whitespace inside the text are kept.
            while (sensoraddon.Contains("  "))
            {
                sensoraddon = sensoraddon.Replace("  ", " ");
            }
            return sensoraddon;
        }

        #endregion
    }
}
