/*
 * Answers measurement-table queries for one sensor entry from four settings dictionaries keyed by
 * byte device type ID. Every public getter goes through one of two private lookups. These first
 * map the ID with SensorDatabaseHelper.SwitchDeviceTypeID, then pick the analog, SBP or SDI12
 * dictionary by sensor type, and then go down to a measurement or to one of its params by a fixed
 * string key. The getters turn a found param's text into a typed value with ValueHelper or
 * MeasurementTableParameterHelpers, and replace a null lookup with a fixed default. The
 * dictionaries must be filled before any query, since the lookups only read them.
 */
using System.Collections.Generic;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Settings;
using Commander.Core.Schema.Helper.SensorDatabase.Settings.Param;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.SensorDatabase
{
    /// <summary>
    /// Full sensor entry; the measurement-table getters return fixed defaults when the device type,
    /// measurement or param is absent, so callers never get null.
    /// </summary>
    public class SensorDatabaseObject : SensorDatabaseInfoObject
    {
        /// <summary>
        /// ushort.MaxValue marks no measurement selected.
        /// </summary>
        public ushort MeasurementID { get; set; } = ushort.MaxValue;

        /// <summary>
        /// Created once and never reassigned; entries are added through AnalogSettings. Keys must
        /// be mapped device type IDs, because every lookup here runs SwitchDeviceTypeID on its
        /// argument before ContainsKey. An entry stored under an ID that the mapping changes is
        /// never found.
        /// </summary>
        private readonly Dictionary<byte, SensorDatabaseSettingsAnalog> _analogsettings =
            new Dictionary<byte, SensorDatabaseSettingsAnalog>();

        /// <summary>
        /// Hands out the field itself, so callers fill or edit the analog settings in place; there
        /// is no setter to replace the dictionary.
        /// </summary>
        public Dictionary<byte, SensorDatabaseSettingsAnalog> AnalogSettings => _analogsettings;

        /// <summary>
        /// Read only by the SBP branches of the lookups; its entries may carry a null
        /// MeasurementTable, which those branches check for.
        /// </summary>
        private readonly Dictionary<byte, SensorDatabaseSettingsSBP> _sbpsettings =
            new Dictionary<byte, SensorDatabaseSettingsSBP>();

        public Dictionary<byte, SensorDatabaseSettingsSBP> SBPSettings => _sbpsettings;

        /// <summary>
        /// Read by the SDI12 branches, which, like the analog ones, use MeasurementTable without a
        /// null check.
        /// </summary>
        private readonly Dictionary<byte, SensorDatabaseSettingsSDI12> _sdi12settings =
            new Dictionary<byte, SensorDatabaseSettingsSDI12>();

        public Dictionary<byte, SensorDatabaseSettingsSDI12> SDI12Settings => _sdi12settings;

        private readonly Dictionary<byte, SensorDatabaseSettingsExternalProtocol> _externalprotocolsettings =
            new Dictionary<byte, SensorDatabaseSettingsExternalProtocol>();

        public Dictionary<byte, SensorDatabaseSettingsExternalProtocol> ExternalProtocolSettings => _externalprotocolsettings;

        /// <summary>
        /// Returns None when the entry has no MRL7_Analog_N input type.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogTypeMRLAn3NType
        {
            get
            {
                // Checked before the indexer because a Dictionary indexer throws
                // KeyNotFoundException on a missing key; the same ContainsKey-then-index pattern
                // guards every lookup in this class.
                if (AnalogTypes.InputTypes.ContainsKey(SensorDatabaseInputTypes.MRL7_Analog_N))
                {
                    return AnalogTypes.InputTypes[SensorDatabaseInputTypes.MRL7_Analog_N];
                }
                return AnalogSettingsParameterAnalogTypes.None;
            }
        }

        /// <summary>
        /// Same as AnalogTypeMRLAn3NType but for the MRL7_Analog_D input type; None when that key
        /// is absent.
        /// </summary>
        public AnalogSettingsParameterAnalogTypes AnalogTypeMRLAn4DType
        {
            get
            {
                if (AnalogTypes.InputTypes.ContainsKey(SensorDatabaseInputTypes.MRL7_Analog_D))
                {
                    return AnalogTypes.InputTypes[SensorDatabaseInputTypes.MRL7_Analog_D];
                }
                return AnalogSettingsParameterAnalogTypes.None;
            }
        }

        /// <summary>
        /// Looks up a whole measurement; returns null when the device type or measurement ID is
        /// absent, or for any sensor type with no case here.
        /// </summary>
        private SensorDatabaseParamMeasurement GetMeasurementTableMeasurement(MeasurementTableParameterSensorTypes sensortype,
            byte devicetypeid, ushort measurementid)
        {
            // The device type ID is mapped through SwitchDeviceTypeID before any lookup, so keys
            // in the settings dictionaries use the mapped IDs.
            devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(devicetypeid);

            switch (sensortype)
            {
                // AIN, WIND and COUNT all read the analog settings.
                case MeasurementTableParameterSensorTypes.AIN:
                case MeasurementTableParameterSensorTypes.WIND:
                case MeasurementTableParameterSensorTypes.COUNT:
                    // Two guards, device type and then measurement ID; failing either one breaks
                    // out of the switch to the null return.
                    if (AnalogSettings.ContainsKey(devicetypeid))
                    {
                        if (AnalogSettings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                        {
                            // Returns the stored measurement object, which MeasurementUnitList and
                            // the minimum, maximum and range getters read.
                            return AnalogSettings[devicetypeid].MeasurementTable.Measurements[measurementid];
                        }
                    }
                    break;

                case MeasurementTableParameterSensorTypes.SBP:
                    if (SBPSettings.ContainsKey(devicetypeid))
                    {
                        // The && short-circuits, so Measurements is read only when the SBP entry
                        // has a measurement table; a null table gives null, the same as a missing
                        // key.
                        if (SBPSettings[devicetypeid].MeasurementTable != null &&
                            SBPSettings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                        {
                            return SBPSettings[devicetypeid].MeasurementTable.Measurements[measurementid];
                        }
                    }
                    break;

                case MeasurementTableParameterSensorTypes.SDI12:
                    if (SDI12Settings.ContainsKey(devicetypeid))
                    {
                        if (SDI12Settings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                        {
                            return SDI12Settings[devicetypeid].MeasurementTable.Measurements[measurementid];
                        }
                    }
                    break;
            }

            // Reached for a missing key at any level and for any sensor type other than AIN, WIND,
            // COUNT, SBP or SDI12; the public getters turn this null into their defaults.
            return null;
        }

        /// <summary>
        /// Like GetMeasurementTableMeasurement but goes one level further to a single param by its
        /// string key; null when any level is missing.
        /// </summary>
        private SensorDatabaseSchemaParam GetMeasurementTableParam(MeasurementTableParameterSensorTypes sensortype,
            byte devicetypeid, ushort measurementid, string index)
        {
            // The byte parameter is a copy, so this reassignment does not reach the caller;
            // MeasurementFunction and MeasurementDecimalPlaces therefore still hold the unmapped
            // ID afterwards.
            devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(devicetypeid);

            switch (sensortype)
            {
                case MeasurementTableParameterSensorTypes.AIN:
                case MeasurementTableParameterSensorTypes.WIND:
                case MeasurementTableParameterSensorTypes.COUNT:
                    if (AnalogSettings.ContainsKey(devicetypeid))
                    {
                        if (AnalogSettings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                        {
                            // The key is one of the fixed generic-measurement-table strings passed
                            // by the public getters; a measurement that exists but lacks that key
                            // still yields null.
                            if (AnalogSettings[devicetypeid].MeasurementTable.Measurements[measurementid].Params.ContainsKey(
                                index))
                            {
                                return AnalogSettings[devicetypeid].MeasurementTable.Measurements[measurementid].Params[
                                    index];
                            }
                        }
                    }
                    break;

                case MeasurementTableParameterSensorTypes.SBP:
                    if (SBPSettings.ContainsKey(devicetypeid))
                    {
                        // Only the SBP branch allows a null MeasurementTable; the others
                        // dereference it directly.
                        if (SBPSettings[devicetypeid].MeasurementTable != null)
                        {
                            if (SBPSettings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                            {
                                if (SBPSettings[devicetypeid].MeasurementTable.Measurements[measurementid].Params
                                    .ContainsKey(index))
                                {
                                    return SBPSettings[devicetypeid].MeasurementTable.Measurements[measurementid]
                                        .Params[index];
                                }
                            }
                        }
                    }
                    break;

                case MeasurementTableParameterSensorTypes.SDI12:
                    if (SDI12Settings.ContainsKey(devicetypeid))
                    {
                        if (SDI12Settings[devicetypeid].MeasurementTable.Measurements.ContainsKey(measurementid))
                        {
                            if (SDI12Settings[devicetypeid].MeasurementTable.Measurements[measurementid].Params.ContainsKey(
                                index))
                            {
                                return SDI12Settings[devicetypeid].MeasurementTable.Measurements[measurementid].Params[
                                    index];
                            }
                        }
                    }
                    break;
            }

            return null;
        }

        /// <summary>
        /// A value that does not parse becomes 255 before mapping; the unmapped device type ID is
        /// passed on, not the switched one.
        /// </summary>
        public MeasurementTableParameterFunctions MeasurementFunction(MeasurementTableParameterSensorTypes sensortype,
            byte devicetypeid, ushort measurementid)
        {
            // A stored value such as "4" reaches the helper as byte 4; text that StrToByte cannot
            // convert arrives as 255, and Function then decides what that byte means for the given
            // device type.
            var function = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-function");
            if (function != null)
            {
                return
                    MeasurementTableParameterHelpers.Function(
                        ValueHelper.StrToByte(function.Value, 255),
                        devicetypeid);
            }

            // No stored function means Off.
            return MeasurementTableParameterFunctions.Off;
        }

        public string MeasurementLabel(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            // Returns the identifier text unconverted; a missing param gives an empty string
            // rather than null.
            var label = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-identifier");
            if (label != null)
            {
                return label.Value;
            }

            return "";
        }

        public string MeasurementUnit(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            // The unit text is returned as stored and is not parsed into a unit type; a missing
            // param gives an empty string.
            var unit = GetMeasurementTableParam(sensortype, devicetypeid, measurementid, "generic-measurement-table-unit");
            if (unit != null)
            {
                return unit.Value;
            }

            return "";
        }

        /// <summary>
        /// Unparsable text becomes 255; a missing param yields Source.
        /// </summary>
        public MeasurementTableParameterDecimalPlaces MeasurementDecimalPlaces(
            MeasurementTableParameterSensorTypes sensortype, byte devicetypeid, ushort measurementid)
        {
            var decimalplaces = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-decimals");
            if (decimalplaces != null)
            {
                // Same parse as MeasurementFunction: for example, "2" becomes byte 2 and text that
                // cannot be converted becomes 255, before DecimalPlaces maps it with the unmapped
                // device type ID.
                return
                    MeasurementTableParameterHelpers.DecimalPlaces(
                        ValueHelper.StrToByte(decimalplaces.Value, 255),
                        devicetypeid);
            }

            return MeasurementTableParameterDecimalPlaces.Source;
        }

        /// <summary>
        /// A new empty UnitList when nothing is found, so callers can enumerate without a null
        /// check.
        /// </summary>
        public UnitList MeasurementUnitList(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            // Uses the whole-measurement lookup because the unit list belongs to the measurement,
            // not to a string param.
            var measurement = GetMeasurementTableMeasurement(sensortype, devicetypeid, measurementid);
            if (measurement != null)
            {
                return measurement.UnitList;
            }

            // A new list on each call that is stored nowhere, so anything a caller adds to it is
            // lost.
            return new UnitList();
        }

        /// <summary>
        /// Missing scale defaults to 1, the neutral factor.
        /// </summary>
        public double MeasurementScale(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var labelscale = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-scale");

            // Only a missing param gives the neutral 1; a stored scale of "0" parses to 0 and is
            // returned as it is.
            if (labelscale != null)
            {
                return ValueHelper.DecimalStringToFloat(labelscale.Value);
            }

            return 1;
        }

        /// <summary>
        /// Missing offset defaults to 0, the neutral offset.
        /// </summary>
        public double MeasurementOffset(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var labeloffset = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-offset");

            // Parsed with the same DecimalStringToFloat call as the scale, so both values follow
            // one text format.
            if (labeloffset != null)
            {
                return ValueHelper.DecimalStringToFloat(labeloffset.Value);
            }

            return 0;
        }

        /// <summary>
        /// Missing or unparsable sensor numbers both give 0.
        /// </summary>
        public byte MeasurementSensorNumber(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var labelsensornumber = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-s-num");

            // A stored "0", a missing param and text StrToByte cannot convert all give 0, so
            // callers cannot tell these cases apart.
            if (labelsensornumber != null)
            {
                return ValueHelper.StrToByte(labelsensornumber.Value, 0);
            }

            return 0;
        }

        public byte MeasurementSensorMeasurement(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var labelmeasurement = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-s-mea");

            // Same rules as MeasurementSensorNumber, but read from the s-mea key instead of s-num.
            if (labelmeasurement != null)
            {
                return ValueHelper.StrToByte(labelmeasurement.Value, 0);
            }

            return 0;
        }

        public string MeasurementAddOns(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var labeladdons = GetMeasurementTableParam(sensortype, devicetypeid, measurementid,
                "generic-measurement-table-s-add");
            // The add-on text is passed through raw; an empty string when the param is missing.
            if (labeladdons != null)
            {
                return labeladdons.Value;
            }
            return "";
        }

        /// <summary>
        /// Missing or NaN minimum gives 0; NaN marks an unset limit.
        /// </summary>
        public double MeasurementMinimum(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var measurement = GetMeasurementTableMeasurement(sensortype, devicetypeid, measurementid);
            // The && short-circuits, so Minimum is read only when a measurement was found.
            // Example: a Minimum of -40 returns -40, and a Minimum of NaN returns 0.
            if (measurement != null && !double.IsNaN(measurement.Minimum))
            {
                return measurement.Minimum;
            }

            return 0;
        }

        /// <summary>
        /// Missing or NaN maximum gives 100, so the default limits are 0 to 100.
        /// </summary>
        public double MeasurementMaximum(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var measurement = GetMeasurementTableMeasurement(sensortype, devicetypeid, measurementid);
            // Checked independently of MeasurementMinimum: a stored minimum of 150 with a NaN
            // maximum gives 150 and 100.
            if (measurement != null && !double.IsNaN(measurement.Maximum))
            {
                return measurement.Maximum;
            }

            return 100;
        }

        /// <summary>
        /// Missing or NaN range also gives 100.
        /// </summary>
        public double MeasurementRange(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid,
            ushort measurementid)
        {
            var measurement = GetMeasurementTableMeasurement(sensortype, devicetypeid, measurementid);
            // Range is read as stored and is not derived from the limits: a minimum of 0, a
            // maximum of 50 and a NaN range give 100, not 50.
            if (measurement != null && !double.IsNaN(measurement.Range))
            {
                return measurement.Range;
            }

            return 100;
        }

        /// <summary>
        /// Only analog-backed sensor types have a calculation type; others give None.
        /// </summary>
        public SensorDatabaseCalculationTypes CalculationType(MeasurementTableParameterSensorTypes sensortype,
            byte devicetypeid)
        {
            // Mapped before ContainsKey, as in the measurement lookups, so the analog keys must be
            // mapped IDs here too.
            devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(devicetypeid);

            // The sensor type test comes first, so SBP and SDI12 requests return None without
            // reading AnalogSettings, even when an analog entry exists for that ID.
            if ((sensortype == MeasurementTableParameterSensorTypes.COUNT ||
                 sensortype == MeasurementTableParameterSensorTypes.WIND ||
                 sensortype == MeasurementTableParameterSensorTypes.AIN) && AnalogSettings.ContainsKey(devicetypeid))
            {
                return AnalogSettings[devicetypeid].AnalogSetup.CalculationType;
            }

            return SensorDatabaseCalculationTypes.None;
        }

        /// <summary>
        /// Missing analog settings give a shunt of 100.
        /// </summary>
        public double Shunt(MeasurementTableParameterSensorTypes sensortype, byte devicetypeid)
        {
            devicetypeid = SensorDatabaseHelper.SwitchDeviceTypeID(devicetypeid);

            // Same gate as CalculationType; an SBP or SDI12 request, or an ID with no analog
            // entry, returns the default 100, not 0.
            if ((sensortype == MeasurementTableParameterSensorTypes.COUNT ||
                 sensortype == MeasurementTableParameterSensorTypes.WIND ||
                 sensortype == MeasurementTableParameterSensorTypes.AIN) && AnalogSettings.ContainsKey(devicetypeid))
            {
                return AnalogSettings[devicetypeid].AnalogSetup.Shunt;
            }

            return 100;
        }
    }
}
