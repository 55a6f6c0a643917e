/*
 * Builds new measurement table rows for a schema and offers unit helpers for them. RowInfoList
 * turns the schema's base measurement table into a position-to-state map; each
 * MeasurementTableItems overload passes that map to GetAddItemPositions to find a free position
 * and returns fresh MeasurementTableObject rows set up for it, with scale 1 and offset 0. An empty
 * list means either that no free row was found or that the requested type has no matching case.
 * The remaining methods find the measurement table item, find a column by index, map a unit text
 * to its unit list, list the sensor numbers configured for a sensor type, and map rate units to
 * their time base and to their volume or distance unit.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.SensorDatabase.Input;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
    /// <summary>
    /// Holds only static methods and no state, so each call gets the schema and the row map it
    /// needs as arguments.
    /// </summary>
    public class MeasurementTableHelpers
    {
        /// <summary>
        /// Asks SchemaHelper for the item under MainMenu that carries the measurement table
        /// attribute. Returns null both when no such item is found and when the item found is not a
        /// SchemaItemTable.
        /// </summary>
        public static SchemaItemTable MeasurementTable(SchemaObject schema)
        {
            SchemaItem nitem = SchemaHelper.ItemOfAttribute(schema.MainMenu, AttributeConstants.MEASUREMENT_TABLE);
            // The type test alone would also reject null; the explicit null check only makes that
            // case visible.
            if (nitem != null && nitem is SchemaItemTable)
            {
                return (nitem as SchemaItemTable);
            }
            return null;
        }

        /// <summary>
        /// Scans ColumnItems in order and returns the first column whose Index equals the given
        /// text by string equality, which is case-sensitive. A null index never matches, and null
        /// comes back when no column matches.
        /// </summary>
        public static SchemaItem ColumnOfIndex(SchemaItemTable table, string index)
        {
            foreach (SchemaColumnItem item in table.ColumnItems)
            {
                if (item.Index.Equals(index))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Keys are the positions 0 to Count-1 of BaseMeasurementTableItems and values are each
        /// row's RowInfo. Because the dictionary is sorted, enumeration yields rows in table order,
        /// which GetAddItemPositions needs to find runs of free rows. For example, rows Set,
        /// NotSet, Hidden give {0: Set, 1: NotSet, 2: Hidden}.
        /// </summary>
        public static SortedDictionary<int, MeasurementTableRowInfo> RowInfoList(SchemaObject schema)
        {
            SortedDictionary<int, MeasurementTableRowInfo> rowinfolist = new SortedDictionary<int, MeasurementTableRowInfo>();
            for (int i = 0; i < schema.Parameter.MeasurementTableList.BaseMeasurementTableItems.Count; i++)
            {
                rowinfolist.Add(i, schema.Parameter.MeasurementTableList.BaseMeasurementTableItems[i].RowInfo);
            }
            return rowinfolist;
        }

        /// <summary>
        /// Shorthand for callers that need only the start position and not the length of the run
        /// that was found.
        /// </summary>
        private static int GetAddItemPositions(SortedDictionary<int, MeasurementTableRowInfo> rowinfolist, byte number)
        {
            int outnumber;
            return GetAddItemPositions(rowinfolist, number, out outnumber);
        }

        /// <summary>
        /// Walks the rows in key order, looking for `number` free rows (NotSet or Hidden) with no
        /// Set row between them. A Set row resets the run; TechnicsSet and TechnicsNotSet rows
        /// neither end nor extend it, so a run can span them. The start of the first run that
        /// reaches `number` is returned. Otherwise the start and length of the run still open after
        /// the last Set row come back. For rows {0: Set, 1: NotSet, 2: Set, 3: NotSet, 4: Hidden}
        /// and number 3, the run at 1 is reset at 2, and the call returns 3 with outnumber 2.
        /// </summary>
        private static int GetAddItemPositions(SortedDictionary<int, MeasurementTableRowInfo> rowinfolist, byte number, out int outnumber)
        {
            // Preset so that an early return reports the full requested count.
            outnumber = number;

            // A start of -1 means no free row has been seen since the last Set row. It is also the
            // value returned when the table ends on a Set row or has no free row.
            int start = -1;
            int positions = 0;
            foreach (KeyValuePair<int, MeasurementTableRowInfo> item in rowinfolist)
            {
                switch (item.Value)
                {
                    case MeasurementTableRowInfo.Set:
                        start = -1;
                        positions = 0;
                        break;
                    case MeasurementTableRowInfo.NotSet:
                    case MeasurementTableRowInfo.Hidden:
                        if (start < 0)
                        {
                            start = item.Key;
                        }
                        positions++;
                        // The count is incremented before the test, so a request of 0 never
                        // matches here and always falls through to the trailing-run result.
                        if (positions == number)
                        {
                            return start;
                        }
                        break;
                    case MeasurementTableRowInfo.TechnicsSet:
                        break;
                    case MeasurementTableRowInfo.TechnicsNotSet:
                        break;
                }
            }

            // Tells the caller how many rows the returned run actually holds, which can be fewer
            // than requested or zero.
            outnumber = positions;
            return start;
        }

        /// <summary>
        /// Builds one calculated-function row. Only itemtype Function produces anything, and
        /// functiontype decides the sensor type and which arguments are used. index1 is always the
        /// sensor number. index2 is read only by the two-operand group and MaxMin, and constant
        /// only by Power.
        /// </summary>
        public static List<MeasurementTableObject> MeasurementTableItems(MeasurementTableItemTypes itemtype, MeasurementTableFunctionTypes functiontype, SchemaObject schema, SortedDictionary<int, MeasurementTableRowInfo> rowinfolist, byte index1, byte index2, double constant)
        {
            List<MeasurementTableObject> list = new List<MeasurementTableObject>();
            MeasurementTableObject item;

            if (itemtype == MeasurementTableItemTypes.Function)
            {
                // With a request of 1, the first NotSet or Hidden row returns at once, so a
                // negative index means the table has no free row at all.
                int index = GetAddItemPositions(rowinfolist, 1);
                if (index < 0)
                {
                    return list;
                }

                // Common defaults are set before the switch. When functiontype matches no case,
                // this object is dropped and the list comes back empty.
                item = new MeasurementTableObject(schema)
                {
                    RowInfo = MeasurementTableRowInfo.Set,
                    Index = index,
                    Function = MeasurementTableParameterFunctions.Actual,
                    Label = "",
                    Unit = "",
                    DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1,
                    Scale = 1,
                    Offset = 0,
                };
                switch (functiontype)
                {
                    case MeasurementTableFunctionTypes.Copy:
                    case MeasurementTableFunctionTypes.LookupTableA:
                    case MeasurementTableFunctionTypes.LookupTableB:
                        // Copy and both lookup tables read a single source through the RECYC
                        // sensor type.
                        item.SensorType = MeasurementTableParameterSensorTypes.RECYC;
                        item.SensorNumber = index1;
                        item.FunctionType = functiontype;
                        list.Add(item);
                        break;
                    case MeasurementTableFunctionTypes.LimitStatus:
                        item.SensorType = MeasurementTableParameterSensorTypes.RECYC;
                        item.SensorNumber = index1;
                        item.FunctionType = functiontype;
                        // LimitStatus uses RECYC like Copy but shows its value with no decimal
                        // places.
                        item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                        list.Add(item);
                        break;
                    case MeasurementTableFunctionTypes.Exponential:
                        // Exponential and Power take RECYCM as their sensor type instead of RECYC.
                        item.SensorType = MeasurementTableParameterSensorTypes.RECYCM;
                        item.SensorNumber = index1;
                        item.FunctionType = functiontype;
                        list.Add(item);
                        break;
                    case MeasurementTableFunctionTypes.Power:
                        item.SensorType = MeasurementTableParameterSensorTypes.RECYCM;
                        item.SensorNumber = index1;
                        // Power is the only function that stores the caller's constant. For every
                        // other function the constant argument is ignored.
                        item.FunctionConstant = constant;
                        item.FunctionType = functiontype;
                        list.Add(item);
                        break;
                    case MeasurementTableFunctionTypes.Addition:
                    case MeasurementTableFunctionTypes.Subtraction:
                    case MeasurementTableFunctionTypes.Multiplication:
                    case MeasurementTableFunctionTypes.Division:
                    case MeasurementTableFunctionTypes.MaxMin:
                        item.SensorType = MeasurementTableParameterSensorTypes.RECYCM;
                        item.SensorNumber = index1;
                        // The two-operand functions and MaxMin are the only cases that store the
                        // second source, index2, in SensorMeasurement.
                        item.SensorMeasurement = index2;
                        item.FunctionType = functiontype;
                        list.Add(item);
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// Builds one row for a built-in reading chosen by sensor type and measurement type.
        /// Analog, Wind and Counter rows use generic defaults with one decimal place. System rows
        /// get a fixed label and precision per measurement. GPS rows default to four decimal
        /// places. Any other item type, or a System or GPS measurement with no case, gives an empty
        /// list even when a free row exists.
        /// </summary>
        public static List<MeasurementTableObject> MeasurementTableItems(MeasurementTableItemTypes itemtype, MeasurementTableParameterSensorTypes sensortype, MeasurementTableParameterSensorMeasurements sensormeasurementtype, SchemaObject schema, SortedDictionary<int, MeasurementTableRowInfo> rowinfolist)
        {
            List<MeasurementTableObject> list = new List<MeasurementTableObject>();

            MeasurementTableObject item;

            // Finds the first free row, as in the other single-row overloads. A negative index
            // means no NotSet or Hidden row is left.
            int index = GetAddItemPositions(rowinfolist, 1);
            if (index < 0)
            {
                return list;
            }

            switch (itemtype)
            {
                case MeasurementTableItemTypes.Analog:
                case MeasurementTableItemTypes.Wind:
                case MeasurementTableItemTypes.Counter:
                    // The three generic item types differ only in the sensortype and
                    // sensormeasurementtype the caller passes through.
                    item = new MeasurementTableObject(schema)
                    {
                        RowInfo = MeasurementTableRowInfo.Set,
                        Index = index,
                        Function = MeasurementTableParameterFunctions.Actual,
                        Label = "",
                        Unit = "",
                        DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1,
                        Scale = 1,
                        Offset = 0,
                        SensorType = sensortype,
                        SensorMeasurementType = sensormeasurementtype,
                    };
                    list.Add(item);
                    break;
                case MeasurementTableItemTypes.System:
                    // Label and DecimalPlaces are left out here because every case below sets both
                    // before adding the row.
                    item = new MeasurementTableObject(schema)
                    {
                        RowInfo = MeasurementTableRowInfo.Set,
                        Index = index,
                        Function = MeasurementTableParameterFunctions.Actual,
                        Unit = "",
                        Scale = 1,
                        Offset = 0,
                        SensorType = sensortype,
                        SensorMeasurementType = sensormeasurementtype,
                    };
                    switch (sensormeasurementtype)
                    {
                        case MeasurementTableParameterSensorMeasurements.SystemKeyA:
                            item.Label = "KeyA";
                            // Key and manual states are whole values, so they are shown with no
                            // decimals.
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemKeyB:
                            item.Label = "KeyB";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemManual:
                            item.Label = "Manual";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemExceptionA:
                            item.Label = "ExcepA";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemExceptionB:
                            item.Label = "ExcepB";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemLight:
                            item.Label = "Light";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemSupV:
                            item.Label = "SupV";
                            // The supply and battery voltage rows are the only System rows given a
                            // unit list and a unit, and they use two decimal places.
                            item.UnitList = UnitVoltageList.Instance;
                            item.Unit = "V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP2;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemBatV:
                            item.Label = "BatV";
                            item.UnitList = UnitVoltageList.Instance;
                            item.Unit = "V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP2;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemSup5V:
                            item.Label = "Sup5V";
                            item.UnitList = UnitVoltageList.Instance;
                            item.Unit = "V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP2;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemCSQ:
                            item.Label = "ModemCSQ";
                            // The modem signal reading keeps one decimal place, while the other
                            // modem rows below are shown as whole values.
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemException:
                            item.Label = "ModemExcep";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemServer:
                            item.Label = "ModemServer";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemServer1:
                            item.Label = "ModemServer1";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemServer2:
                            item.Label = "ModemServer2";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemModemServer3:
                            item.Label = "ModemServer3";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemSwitch:
                            item.Label = "Switch";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemMessage:
                            item.Label = "Message";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemSDFree:
                            // The SD free-space row is shown as a whole value.
                            item.Label = "SDspace";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemStatusA:
                            item.Label = "Status A";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemStatusB:
                            item.Label = "Status B";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.SystemHB:
                            item.Label = "HB";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.System12V14V:
                            item.Label = "12V14V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.System5V:
                            item.Label = "5V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.System2_5V:
                            item.Label = "2.5V";
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                    }
                    break;
                case MeasurementTableItemTypes.GPS:
                    // Four decimal places serve latitude, longitude and altitude. Satellites is
                    // the only GPS case that overrides them.
                    item = new MeasurementTableObject(schema)
                    {
                        RowInfo = MeasurementTableRowInfo.Set,
                        Index = index,
                        Function = MeasurementTableParameterFunctions.Actual,
                        Label = "",
                        Unit = "",
                        DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP4,
                        Scale = 1,
                        Offset = 0,
                        SensorType = sensortype,
                        SensorMeasurementType = sensormeasurementtype,
                    };
                    switch (sensormeasurementtype)
                    {
                        case MeasurementTableParameterSensorMeasurements.GPSLatitude:
                            item.Label = "Latitude";
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.GPSLongitude:
                            item.Label = "Longitude";
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.GPSAltitude:
                            item.Label = "Altitude";
                            list.Add(item);
                            break;
                        case MeasurementTableParameterSensorMeasurements.GPSSatellites:
                            item.Label = "Satellites";
                            // A satellite count is a whole number.
                            item.DecimalPlaces = MeasurementTableParameterDecimalPlaces.None;
                            list.Add(item);
                            break;
                    }
                    break;
            }

            return list;
        }

        /// <summary>
        /// Builds a row that refers to a sensor by number, with measurement 0 and decimal places
        /// taken from the source. Only the Melvato and SDI12 item types produce a row, and
        /// SensorMeasurementType is left unset.
        /// </summary>
        public static List<MeasurementTableObject> MeasurementTableItems(MeasurementTableItemTypes itemtype, MeasurementTableParameterSensorTypes sensortype, byte sensornumber, SchemaObject schema, SortedDictionary<int, MeasurementTableRowInfo> rowinfolist)
        {
            List<MeasurementTableObject> list = new List<MeasurementTableObject>();

            MeasurementTableObject item;

            int index = GetAddItemPositions(rowinfolist, 1);
            if (index < 0)
            {
                return list;
            }

            // SDI12 is also accepted by the overload that takes an explicit measurement. This
            // overload always stores measurement 0.
            if (itemtype == MeasurementTableItemTypes.Melvato || itemtype == MeasurementTableItemTypes.SDI12)
            {
                item = new MeasurementTableObject(schema)
                {
                    RowInfo = MeasurementTableRowInfo.Set,
                    Index = index,
                    Function = MeasurementTableParameterFunctions.Actual,
                    Label = "",
                    Unit = "",
                    DecimalPlaces = MeasurementTableParameterDecimalPlaces.Source,
                    Scale = 1,
                    Offset = 0,
                    SensorType = sensortype,
                    SensorNumber = sensornumber,
                    SensorMeasurement = 0,
                };
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Same as the sensor-number overload, but it stores the caller's measurement number. Only
        /// the SDI12 and EXT item types produce a row.
        /// </summary>
        public static List<MeasurementTableObject> MeasurementTableItems(MeasurementTableItemTypes itemtype, MeasurementTableParameterSensorTypes sensortype, byte sensornumber, byte sensormeasurement, SchemaObject schema, SortedDictionary<int, MeasurementTableRowInfo> rowinfolist)
        {
            List<MeasurementTableObject> list = new List<MeasurementTableObject>();

            MeasurementTableObject item;

            int index = GetAddItemPositions(rowinfolist, 1);
            if (index < 0)
            {
                return list;
            }

            if (itemtype == MeasurementTableItemTypes.SDI12 || itemtype == MeasurementTableItemTypes.EXT)
            {
                item = new MeasurementTableObject(schema)
                {
                    RowInfo = MeasurementTableRowInfo.Set,
                    Index = index,
                    Function = MeasurementTableParameterFunctions.Actual,
                    Label = "",
                    Unit = "",
                    DecimalPlaces = MeasurementTableParameterDecimalPlaces.Source,
                    Scale = 1,
                    Offset = 0,
                    SensorType = sensortype,
                    SensorNumber = sensornumber,
                    SensorMeasurement = sensormeasurement,
                };
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Builds one row per sensor database measurement, placed at consecutive positions from one
        /// run of free rows. sensormeasurementtypes is read at the same index as measurements, but
        /// only for the AIN, WIND, COUNT and SYS types.
        /// </summary>
        public static List<MeasurementTableObject> MeasurementTableItems(List<MeasurementTableParameterSensorMeasurements> sensormeasurementtypes, List<SensorDatabaseInputMeasurement> measurements, SchemaObject schema, SortedDictionary<int, MeasurementTableRowInfo> rowinfolist)
        {
            List<MeasurementTableObject> list = new List<MeasurementTableObject>();

            MeasurementTableObject item;

            int realpositions;
            // The count is narrowed to byte, so it is taken modulo 256. When no run that long
            // exists, realpositions becomes the length of the trailing run, and only that many
            // measurements are placed.
            int index = GetAddItemPositions(rowinfolist, (byte)measurements.Count, out realpositions);
            // A negative index means the table ends on a Set row or has no free rows, so nothing
            // is placed.
            if (index < 0)
            {
                return list;
            }

            // Example: 4 measurements with a trailing run of 2 starting at position 10 give rows
            // at 10 and 11 for measurements 0 and 1, and the other two are not added.
            for (int i = 0; i < realpositions; i++)
            {
                SensorDatabaseInputMeasurement measurement = measurements[i];
                // A sensor type with no case still uses up its offset i, so the next row keeps
                // index + i and leaves that position unfilled.
                switch (measurement.SensorType)
                {
                    case MeasurementTableParameterSensorTypes.AIN:
                    case MeasurementTableParameterSensorTypes.WIND:
                    case MeasurementTableParameterSensorTypes.COUNT:
                    case MeasurementTableParameterSensorTypes.SYS:
                        // Built-in sensor types take their measurement type from the parallel list
                        // and use one decimal place.
                        item = new MeasurementTableObject(schema)
                        {
                            RowInfo = MeasurementTableRowInfo.Set,
                            Index = index + i,
                            Function = MeasurementTableParameterFunctions.Actual,
                            Label = "",
                            Unit = "",
                            DecimalPlaces = MeasurementTableParameterDecimalPlaces.DP1,
                            Scale = 1,
                            Offset = 0,
                            SensorType = measurement.SensorType,
                            SensorMeasurementType = sensormeasurementtypes[i],
                        };
                        list.Add(item);
                        break;
                    case MeasurementTableParameterSensorTypes.SBP:
                    case MeasurementTableParameterSensorTypes.SDI12:
                    case MeasurementTableParameterSensorTypes.RECYC:
                    case MeasurementTableParameterSensorTypes.RECYCM:
                        // Bus, SDI-12 and recycled sensor types get source decimals and sensor and
                        // measurement numbers of 0, so these are left to be set later.
                        item = new MeasurementTableObject(schema)
                        {
                            RowInfo = MeasurementTableRowInfo.Set,
                            Index = index + i,
                            Function = MeasurementTableParameterFunctions.Actual,
                            Label = "",
                            Unit = "",
                            DecimalPlaces = MeasurementTableParameterDecimalPlaces.Source,
                            Scale = 1,
                            Offset = 0,
                            SensorType = measurement.SensorType,
                            SensorNumber = 0,
                            SensorMeasurement = 0,
                        };
                        list.Add(item);
                        break;
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the first unit list that recognises the unit text, checked in the order
        /// distance, velocity, discharge, area, temperature, so that order decides which list wins
        /// for a text more than one list knows. Null or empty text, "%", and any unit no list
        /// recognises all return null. Voltage is not among the lists checked.
        /// </summary>
        public static UnitList UnitListFromUnit(string unit)
        {
            if (!string.IsNullOrEmpty(unit))
            {
                // Percent is answered before any list lookup, so it never reaches the unit lists.
                if (unit.Equals("%"))
                {
                    return null;
                }
                if (UnitDistanceList.Instance.TypeFromUnit(unit) != UnitTypes.NONE)
                {
                    return UnitDistanceList.Instance;
                }
                if (UnitVelocityList.Instance.TypeFromUnit(unit) != UnitTypes.NONE)
                {
                    return UnitVelocityList.Instance;
                }
                if (UnitDischargeList.Instance.TypeFromUnit(unit) != UnitTypes.NONE)
                {
                    return UnitDischargeList.Instance;
                }
                if (UnitAreaList.Instance.TypeFromUnit(unit) != UnitTypes.NONE)
                {
                    return UnitAreaList.Instance;
                }
                if (UnitTemperatureList.Instance.TypeFromUnit(unit) != UnitTypes.NONE)
                {
                    return UnitTemperatureList.Instance;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the combo column with the fixed index under MainMenu and reads the configuration
        /// item whose ReferenceAssignement equals sensortype. It returns the numbers from Start to
        /// Start + Count - 1, so Start 3 and Count 4 give 3, 4, 5, 6. The list is empty when the
        /// column is missing, is not an integer combo, or has no matching entry.
        /// </summary>
        public static List<byte> SensorNumberList(SchemaObject schema, byte sensortype)
        {
            List<byte> numbers = new List<byte>();
            SchemaItem citem = SchemaHelper.ItemOfIndex(schema.MainMenu, "generic-measurement-table-s-mea");
            if (citem != null && citem is SchemaColumnItemIntegerCombo)
            {
                foreach (Helper.Lists.ConfigurationItem item in (citem as SchemaColumnItemIntegerCombo).ConfigurationItems)
                {
                    if (item.ReferenceAssignement == sensortype)
                    {
                        for (byte i = item.Start; i < (item.Start + item.Count); i++)
                        {
                            numbers.Add(i);
                        }
                        // Stops at the first matching entry, so any later entry for the same
                        // sensor type is ignored.
                        break;
                    }
                }
            }

            return numbers;
        }

        /// <summary>
        /// Gives the time unit a rate is expressed per: m³/s, l/s and m/s map to Second, l/min to
        /// Minute, m³/h, mph, km/h and US gal/h to Hour, and US gal/day to Day. Any other unit
        /// type, including non-rate units, gives None.
        /// </summary>
        public static MeasurementTableTimeBaseTypes TimeBaseTypeOfUnitType(UnitTypes unittype)
        {
            switch (unittype)
            {
                case UnitTypes.Discharge_m3_per_s:
                case UnitTypes.Discharge_l_per_s:
                case UnitTypes.UnitTypeVelocity_m_per_s:
                    return MeasurementTableTimeBaseTypes.Second;
                case UnitTypes.Discharge_l_per_min:
                    return MeasurementTableTimeBaseTypes.Minute;
                case UnitTypes.Discharge_m3_per_h:
                case UnitTypes.UnitTypeVelocity_mph:
                case UnitTypes.UnitTypeVelocity_km_per_h:
                case UnitTypes.DISCHARGE_GALLON_US_PER_HOUR:
                    return MeasurementTableTimeBaseTypes.Hour;
                case UnitTypes.DISCHARGE_GALLON_US_PER_DAY:
                    return MeasurementTableTimeBaseTypes.Day;
            }
            return MeasurementTableTimeBaseTypes.None;
        }

        /// <summary>
        /// Gives the unit that remains once the time part is removed from a rate: litre rates map
        /// to litres, m³ rates to m³, US gallon rates to US gallons, and velocities to metres,
        /// kilometres or miles. Used together with TimeBaseTypeOfUnitType, Discharge_l_per_min
        /// gives Minute and VolumeL. Unlisted types give NONE.
        /// </summary>
        public static UnitTypes VolumeUnitTypeOfDischargeUnitType(UnitTypes unittype)
        {
            switch (unittype)
            {
                case UnitTypes.Discharge_l_per_s:
                case UnitTypes.Discharge_l_per_min:
                    return UnitTypes.VolumeL;
                case UnitTypes.Discharge_m3_per_h:
                case UnitTypes.Discharge_m3_per_s:
                    return UnitTypes.VolumeM3;
                case UnitTypes.DISCHARGE_GALLON_US_PER_DAY:
                case UnitTypes.DISCHARGE_GALLON_US_PER_HOUR:
                    return UnitTypes.VolumeUsGal;
                case UnitTypes.UnitTypeVelocity_m_per_s:
                    return UnitTypes.Distance_m;
                case UnitTypes.UnitTypeVelocity_km_per_h:
                    return UnitTypes.Distance_km;
                case UnitTypes.UnitTypeVelocity_mph:
                    return UnitTypes.Distance_mi;
            }
            return UnitTypes.NONE;
        }
    }
}
