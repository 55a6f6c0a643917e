/*
 * Holds the option flags of one measurement table sensor entry, parsed from and written back to a
 * space-separated text of add-on ids. Every add-on enum value is a key, and its tuple holds a set
 * flag and, for a few add-ons, a value. Set clears all flags and walks the enum values in the
 * order Enum.GetValues gives. It cuts each matched entry out of the text and keeps what is left as
 * _remaining. Get rebuilds the text from the set flags in key order and appends that leftover. The
 * typed properties read and write single flags or groups of flags that exclude each other, and
 * their setters raise Modified on change.
 */
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists
{
    /// <summary>
    /// Item1 says whether the add-on is present. Item2 holds the parsed value for the valued
    /// add-ons MA, SC, VL, SX, PT and ID, and null for plain flags. Its type depends on whether Set
    /// or a property setter wrote it, so readers convert it through ValueHelper or ToString.
    /// </summary>
    public class MeasurementTableSensorAddOnList : SortedDictionary<MeasurementTableSensorAddOns, Tuple<bool, object>>
    {
        /// <summary>
        /// Text from the last Set that matched no add-on id; Get appends it unchanged at the end,
        /// so unknown options survive a round trip.
        /// </summary>
        private string _remaining = "";
        /// <summary>
        /// Cache of the part after the dot in the ID entry, filled as a side effect of reading
        /// SensorID; 65535 (ushort.MaxValue) means no subsensor. Set does not update it, so read
        /// SensorID before relying on Subsensor.
        /// </summary>
        private ushort _subsensor = 65535;
        /// <summary>
        /// Power constant kept while PT is not active, so FunctionConstant can be set before
        /// FunctionType becomes Power; NaN means none.
        /// </summary>
        private double _functionconstant = double.NaN;

        /// <summary>
        /// Raised only by the property setters and only when a value actually changes; Set, Reset
        /// and ClearSDI12Commands leave it alone, and nothing in this class lowers it.
        /// </summary>
        private bool _modified = false;
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                _modified = value;
            }
        }
        /// <summary>
        /// 255 stands for no SX entry, both when reading and when writing. The text value is one
        /// higher than the stored value: Set turns "SX5" into 4 and Get writes 4 back as "SX5", so
        /// StorageInterval = 4 also yields "SX5".
        /// </summary>
        public byte StorageInterval
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.SX].Item1)
                    return ValueHelper.ObjectToByte(this[MeasurementTableSensorAddOns.SX].Item2, 255);
                return 255;
            }
            set
            {
                // The comparison goes through the getter, so a stored SX value is compared after
                // ObjectToByte conversion, whichever type Set or this setter left in the tuple.
                if (StorageInterval != value)
                {
                    _modified = true;
                    if (value == 255)
                        this[MeasurementTableSensorAddOns.SX] = new Tuple<bool, object>(false, null);
                    else
                        this[MeasurementTableSensorAddOns.SX] = new Tuple<bool, object>(true, value);
                }
            }
        }
        /// <summary>
        /// Only the ST flag is stored: its presence means LessThan and its absence GreaterThan, so
        /// setting any value other than LessThan removes the flag.
        /// </summary>
        public MeasurementTableParameterLimitViolations LimitViolation
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.ST].Item1)
                    return MeasurementTableParameterLimitViolations.LessThan;
                return MeasurementTableParameterLimitViolations.GreaterThan;
            }
            set
            {
                if (LimitViolation != value)
                {
                    _modified = true;
                    switch (value)
                    {
                        case MeasurementTableParameterLimitViolations.LessThan:
                            this[MeasurementTableSensorAddOns.ST] = new Tuple<bool, object>(true, null);
                            break;

                        default:
                            this[MeasurementTableSensorAddOns.ST] = new Tuple<bool, object>(false, null);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// NR and the plain flags below follow one pattern: the getter reads Item1, and the setter
        /// rewrites the tuple with a null value only when the flag changes, which is also when
        /// Modified is raised.
        /// </summary>
        public bool NoSumReset
        {
            get
            {
                return this[MeasurementTableSensorAddOns.NR].Item1;
            }
            set
            {
                if (NoSumReset != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.NR] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool MonthlyReset
        {
            get
            {
                return this[MeasurementTableSensorAddOns.MR].Item1;
            }
            set
            {
                if (MonthlyReset != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.MR] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool ThresholdReset
        {
            get
            {
                return this[MeasurementTableSensorAddOns.TR].Item1;
            }
            set
            {
                if (ThresholdReset != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.TR] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool DoubleData
        {
            get
            {
                return this[MeasurementTableSensorAddOns.DD].Item1;
            }
            set
            {
                if (DoubleData != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.DD] = new Tuple<bool, object>(value, null);
                }
            }
        }
        /// <summary>
        /// The four time-base flags exclude each other. If parsed text sets more than one, the
        /// first in the order PS, PM, PH, PD wins, and None means none is set.
        /// </summary>
        public MeasurementTableTimeBaseTypes TimeBase
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.PS].Item1)
                    return MeasurementTableTimeBaseTypes.Second;
                if (this[MeasurementTableSensorAddOns.PM].Item1)
                    return MeasurementTableTimeBaseTypes.Minute;
                if (this[MeasurementTableSensorAddOns.PH].Item1)
                    return MeasurementTableTimeBaseTypes.Hour;
                if (this[MeasurementTableSensorAddOns.PD].Item1)
                    return MeasurementTableTimeBaseTypes.Day;
                return MeasurementTableTimeBaseTypes.None;
            }
            set
            {
                if (TimeBase != value)
                {
                    _modified = true;
                    // All four flags are cleared first so at most one stays set; None, or any
                    // value without a case, leaves them all cleared.
                    ClearTimeBase();
                    switch (value)
                    {
                        case MeasurementTableTimeBaseTypes.Second:
                            this[MeasurementTableSensorAddOns.PS] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableTimeBaseTypes.Minute:
                            this[MeasurementTableSensorAddOns.PM] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableTimeBaseTypes.Hour:
                            this[MeasurementTableSensorAddOns.PH] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableTimeBaseTypes.Day:
                            this[MeasurementTableSensorAddOns.PD] = new Tuple<bool, object>(true, null);
                            break;
                    }
                }
            }
        }
        public bool SwitchedDirection
        {
            get
            {
                return this[MeasurementTableSensorAddOns.SW].Item1;
            }
            set
            {
                if (SwitchedDirection != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.SW] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool Asynchronous
        {
            get
            {
                return this[MeasurementTableSensorAddOns.AS].Item1;
            }
            set
            {
                if (Asynchronous != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.AS] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool Synchronous
        {
            get
            {
                return this[MeasurementTableSensorAddOns.SY].Item1;
            }
            set
            {
                if (Synchronous != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.SY] = new Tuple<bool, object>(value, null);
                }
            }
        }
        /// <summary>
        /// 1 is the default and means no MA entry; any other value is stored as a byte and written
        /// by Get as, for example, "MA4".
        /// </summary>
        public byte MovingAverage
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.MA].Item1)
                    return ValueHelper.ObjectToByte(this[MeasurementTableSensorAddOns.MA].Item2, 1);
                return 1;
            }
            set
            {
                if (MovingAverage != value)
                {
                    _modified = true;
                    if (value == 1)
                        this[MeasurementTableSensorAddOns.MA] = new Tuple<bool, object>(false, null);
                    else
                        this[MeasurementTableSensorAddOns.MA] = new Tuple<bool, object>(true, value);
                }
            }
        }
        /// <summary>
        /// The ID entry is text such as "12" or "12.3". Reading it splits at the dot, returns 12
        /// and stores 3 in the subsensor cache; without a dot the cache becomes 65535. A missing
        /// entry returns 65535, which is also the fallback passed to StringToWord for each part.
        /// </summary>
        public ushort SensorID
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.ID].Item1)
                {
                    string idtext = this[MeasurementTableSensorAddOns.ID].Item2.ToString();
                    if (idtext.Contains("."))
                    {
                        // Split yields every part, but only the first two are read, so "12.3.4"
                        // reads as sensor 12, subsensor 3.
                        string[] idparts = idtext.Split(new string[] { "." }, StringSplitOptions.None);
                        _subsensor = ValueHelper.StringToWord(idparts[1], ushort.MaxValue);
                        return ValueHelper.StringToWord(idparts[0], ushort.MaxValue);
                    }
                    else
                    {
                        _subsensor = ushort.MaxValue;
                        return ValueHelper.StringToWord(idtext, ushort.MaxValue);
                    }
                }
                return ushort.MaxValue;
            }
            set
            {
                // The change check runs the getter, which refreshes the subsensor cache just
                // before it is reset below.
                if (SensorID != value)
                {
                    _modified = true;
                    // Writing a sensor ID drops any subsensor: setting 7 on "12.3" stores "7", and
                    // the cache becomes 65535.
                    _subsensor = ushort.MaxValue;
                    if (value == ushort.MaxValue)
                        this[MeasurementTableSensorAddOns.ID] = new Tuple<bool, object>(false, null);
                    else
                        this[MeasurementTableSensorAddOns.ID] = new Tuple<bool, object>(true, value.ToString());
                }
            }
        }
        /// <summary>
        /// Returns only the cache, and the change check in the setter compares against it too, so
        /// both depend on the last SensorID read or Subsensor write.
        /// </summary>
        public ushort Subsensor
        {
            get
            {
                return _subsensor;
            }
            set
            {
                if (Subsensor != value)
                {
                    _modified = true;
                    _subsensor = value;
                    // SensorID is read after _subsensor is set. Its getter overwrites _subsensor
                    // from the old entry, so _subsensor is set again and the entry is rebuilt
                    // from value. If no sensor ID is set, only the cache changes.
                    ushort sensorid = SensorID;
                    _subsensor = value;
                    // With an ID present, the entry is rebuilt. For sensor 12, value 3 stores
                    // "12.3", and value 65535 stores the bare number 12, which SensorID reads back
                    // through ToString.
                    if (sensorid != ushort.MaxValue)
                    {
                        if (value == ushort.MaxValue)
                            this[MeasurementTableSensorAddOns.ID] = new Tuple<bool, object>(true, sensorid);
                        else
                            this[MeasurementTableSensorAddOns.ID] = new Tuple<bool, object>(true, sensorid.ToString() + "." + value.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// The ten function flags exclude each other. The getter checks them in a fixed order and
        /// reports Copy when none is set, so Copy has no flag of its own.
        /// </summary>
        public MeasurementTableFunctionTypes FunctionType
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.Dplus].Item1)
                    return MeasurementTableFunctionTypes.Addition;
                if (this[MeasurementTableSensorAddOns.Dminus].Item1)
                    return MeasurementTableFunctionTypes.Subtraction;
                if (this[MeasurementTableSensorAddOns.Dmult].Item1)
                    return MeasurementTableFunctionTypes.Multiplication;
                if (this[MeasurementTableSensorAddOns.Ddiv].Item1)
                    return MeasurementTableFunctionTypes.Division;
                if (this[MeasurementTableSensorAddOns.Dminmax].Item1)
                    return MeasurementTableFunctionTypes.MaxMin;
                if (this[MeasurementTableSensorAddOns.PT].Item1)
                    return MeasurementTableFunctionTypes.Power;
                if (this[MeasurementTableSensorAddOns.EX].Item1)
                    return MeasurementTableFunctionTypes.Exponential;
                if (this[MeasurementTableSensorAddOns.VA].Item1)
                    return MeasurementTableFunctionTypes.LookupTableA;
                if (this[MeasurementTableSensorAddOns.VB].Item1)
                    return MeasurementTableFunctionTypes.LookupTableB;
                if (this[MeasurementTableSensorAddOns.GS].Item1)
                    return MeasurementTableFunctionTypes.LimitStatus;
                return MeasurementTableFunctionTypes.Copy;
            }
            set
            {
                if (FunctionType != value)
                {
                    _modified = true;
                    // Clearing all ten first keeps at most one set; Copy has no case and leaves
                    // them all cleared.
                    ClearFunctionTypes();
                    switch (value)
                    {
                        case MeasurementTableFunctionTypes.Addition:
                            this[MeasurementTableSensorAddOns.Dplus] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.Subtraction:
                            this[MeasurementTableSensorAddOns.Dminus] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.Multiplication:
                            this[MeasurementTableSensorAddOns.Dmult] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.Division:
                            this[MeasurementTableSensorAddOns.Ddiv] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.MaxMin:
                            this[MeasurementTableSensorAddOns.Dminmax] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.Power:
                            // Power carries the constant cached in _functionconstant, which may be
                            // NaN; in that case Get writes no PT entry even though the flag is
                            // set.
                            this[MeasurementTableSensorAddOns.PT] = new Tuple<bool, object>(true, _functionconstant);
                            break;

                        case MeasurementTableFunctionTypes.Exponential:
                            this[MeasurementTableSensorAddOns.EX] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.LookupTableA:
                            this[MeasurementTableSensorAddOns.VA] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.LookupTableB:
                            this[MeasurementTableSensorAddOns.VB] = new Tuple<bool, object>(true, null);
                            break;

                        case MeasurementTableFunctionTypes.LimitStatus:
                            this[MeasurementTableSensorAddOns.GS] = new Tuple<bool, object>(true, null);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// While PT is set, the constant lives in the PT tuple; otherwise the cached value is
        /// returned, which stays NaN until one is assigned.
        /// </summary>
        public double FunctionConstant
        {
            get
            {
                if (this[MeasurementTableSensorAddOns.PT].Item1)
                    return ValueHelper.ObjectToFloat(this[MeasurementTableSensorAddOns.PT].Item2);
                return _functionconstant;
            }
            set
            {
                // NaN never equals itself, so assigning NaN always passes this check.
                if (FunctionConstant != value)
                {
                    // With PT inactive, only the cache changes and Modified is left as it is,
                    // since the text output stays the same until FunctionType becomes Power.
                    if (this[MeasurementTableSensorAddOns.PT].Item1)
                    {
                        _modified = true;
                        _functionconstant = value;
                        this[MeasurementTableSensorAddOns.PT] = new Tuple<bool, object>(true, _functionconstant);
                    }
                    else
                        _functionconstant = value;
                }
            }
        }
        /// <summary>
        /// The command flags are the keys of MeasurementTableSDI12ComandsList.Instance. The first
        /// one set, in that list's key order, is returned, and _M when none is set.
        /// </summary>
        public MeasurementTableSensorAddOns SDI12Command
        {
            get
            {
                foreach (MeasurementTableSensorAddOns _addon in MeasurementTableSDI12ComandsList.Instance.Keys)
                {
                    if (this[_addon].Item1)
                        return _addon;
                }
                return MeasurementTableSensorAddOns._M;
            }
            set
            {
                if (SDI12Command != value)
                {
                    _modified = true;
                    // Clearing the whole group keeps at most one command set. Setting _M while
                    // none is set changes nothing, because the getter already reports _M.
                    ClearSDI12Commands();
                    this[value] = new Tuple<bool, object>(true, null);
                }
            }
        }
        public bool TriggerData
        {
            get
            {
                return this[MeasurementTableSensorAddOns.TD].Item1;
            }
            set
            {
                if (TriggerData != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.TD] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool TriggerFake
        {
            get
            {
                return this[MeasurementTableSensorAddOns.TF].Item1;
            }
            set
            {
                if (TriggerFake != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.TF] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool PushValue
        {
            get
            {
                return this[MeasurementTableSensorAddOns.PV].Item1;
            }
            set
            {
                if (PushValue != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.PV] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool SyncAsynchronous
        {
            get
            {
                return this[MeasurementTableSensorAddOns.SA].Item1;
            }
            set
            {
                if (SyncAsynchronous != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.SA] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool SpeedUp
        {
            get
            {
                return this[MeasurementTableSensorAddOns.SU].Item1;
            }
            set
            {
                if (SpeedUp != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.SU] = new Tuple<bool, object>(value, null);
                }
            }
        }
        public bool ValueKeep
        {
            get
            {
                return this[MeasurementTableSensorAddOns.VK].Item1;
            }
            set
            {
                if (ValueKeep != value)
                {
                    _modified = true;
                    this[MeasurementTableSensorAddOns.VK] = new Tuple<bool, object>(value, null);
                }
            }
        }
        /// <summary>
        /// Adds a cleared tuple for every enum value, so the indexer reads in the properties never
        /// meet a missing key.
        /// </summary>
        public MeasurementTableSensorAddOnList()
        {
            foreach (MeasurementTableSensorAddOns _item in Enum.GetValues(typeof(MeasurementTableSensorAddOns)))
            {
                Add(_item, new Tuple<bool, object>(false, null));
            }
        }
        /// <summary>
        /// Resets each flag rather than removing keys, since removing them would make the indexer
        /// reads in the properties fail.
        /// </summary>
        private void Clear()
        {
            foreach (MeasurementTableSensorAddOns _item in Enum.GetValues(typeof(MeasurementTableSensorAddOns)))
            {
                Reset(_item);
            }
        }
        /// <summary>
        /// Parses add-on text such as "MA4 SX5 ID12.3 PS". Each entry found is cut out of the text
        /// so no later id reads it again, and the loop stops early once the text is empty.
        /// </summary>
        public void Set(string addon)
        {
            // Clear resets only the flags, so _remaining is emptied here and set again only when
            // unknown text is left over.
            Clear();
            _remaining = "";
            string entry;
            foreach (MeasurementTableSensorAddOns _item in Enum.GetValues(typeof(MeasurementTableSensorAddOns)))
            {
                switch (_item)
                {
                    // Valued add-ons with a byte after the id. A value that fails byte.TryParse,
                    // such as an empty one or one over 255, leaves the flag off, but the entry is
                    // still removed from the text.
                    case MeasurementTableSensorAddOns.MA:
                    case MeasurementTableSensorAddOns.SC:
                    case MeasurementTableSensorAddOns.VL:
                        entry = GetEntry(addon, _item);
                        if (!string.IsNullOrEmpty(entry))
                        {
                            byte number;
                            if (byte.TryParse(GetEntryValue(entry, _item), out number))
                                this[_item] = new Tuple<bool, object>(true, number);
                            // String.Replace removes every copy of the entry, not just the first.
                            addon = addon.Replace(entry, "").Trim();
                        }
                        break;

                    case MeasurementTableSensorAddOns.SX:
                        entry = GetEntry(addon, _item);
                        if (!string.IsNullOrEmpty(entry))
                        {
                            byte number;
                            if (byte.TryParse(GetEntryValue(entry, _item), out number))
                                this[_item] = new Tuple<bool, object>(true, number - 1);
                            addon = addon.Replace(entry, "").Trim();
                        }
                        break;

                    case MeasurementTableSensorAddOns.PT:
                        entry = GetEntry(addon, _item);
                        if (!string.IsNullOrEmpty(entry))
                        {
                            // A value for which DecimalStringToFloat returns NaN leaves PT unset,
                            // but the entry is still dropped from the text.
                            double number = ValueHelper.DecimalStringToFloat(GetEntryValue(entry, _item));
                            if (!double.IsNaN(number))
                                this[_item] = new Tuple<bool, object>(true, number);
                            addon = addon.Replace(entry, "").Trim();
                        }
                        break;

                    case MeasurementTableSensorAddOns.ID:
                        entry = GetEntry(addon, _item);
                        if (!string.IsNullOrEmpty(entry))
                        {
                            // ID keeps its value as text so the dotted subsensor form survives; an
                            // empty value leaves the flag off.
                            string idvalue = GetEntryValue(entry, _item);
                            if (!string.IsNullOrEmpty(idvalue))
                                this[_item] = new Tuple<bool, object>(true, idvalue);
                            addon = addon.Replace(entry, "").Trim();
                        }
                        break;

                    default:
                        entry = GetEntry(addon, _item);
                        if (!string.IsNullOrEmpty(entry))
                        {
                            // Plain flags must match the whole entry. In "PS3 PM" the id PS finds
                            // "PS3 ", which is not "PS", so PS stays off.
                            if (entry.Trim().Equals(EnumToID(_item)))
                            {
                                this[_item] = new Tuple<bool, object>(true, null);
                                addon = addon.Replace(entry, "").Trim();
                            }
                            else
                            {
                                // For these six add-ons a partial match stays in the text for
                                // later ids and for CorrectRemaining. For every other id it is
                                // removed here, so "PS3" is dropped rather than kept as leftover.
                                switch (_item)
                                {
                                    case MeasurementTableSensorAddOns._C:
                                    case MeasurementTableSensorAddOns.CC:
                                    case MeasurementTableSensorAddOns._M:
                                    case MeasurementTableSensorAddOns.MC:
                                    case MeasurementTableSensorAddOns._R:
                                    case MeasurementTableSensorAddOns.RC:
                                        break;

                                    default:
                                        addon = addon.Replace(entry, "").Trim();
                                        break;
                                }
                            }
                        }
                        break;
                }
                if (string.IsNullOrEmpty(addon))
                    break;
            }
            // Whitespace-only leftover is ignored; anything else goes through CorrectRemaining
            // before it is kept.
            if (!string.IsNullOrWhiteSpace(addon))
                _remaining = CorrectRemaining(addon);
        }
        /// <summary>
        /// Builds the text in the dictionary's key order, which follows the enum values and not the
        /// order of the parsed text, so Set followed by Get can reorder entries. Leftover text,
        /// when there is any, comes last.
        /// </summary>
        public string Get()
        {
            string result = "";
            foreach (KeyValuePair<MeasurementTableSensorAddOns, Tuple<bool, object>> _entry in this)
            {
                if (_entry.Value.Item1)
                {
                    switch (_entry.Key)
                    {
                        case MeasurementTableSensorAddOns.MA:
                        case MeasurementTableSensorAddOns.SC:
                        case MeasurementTableSensorAddOns.VL:
                            // ObjectToInt returning int.MinValue counts as no usable value, and
                            // the add-on is then left out of the text.
                            int number = ValueHelper.ObjectToInt(_entry.Value.Item2);
                            if (number > int.MinValue)
                                result = AddEntry(result, EnumToID(_entry.Key) + number.ToString());
                            break;

                        case MeasurementTableSensorAddOns.SX:
                            number = ValueHelper.ObjectToInt(_entry.Value.Item2);
                            if (number > int.MinValue)
                                result = AddEntry(result, EnumToID(_entry.Key) + (number + 1).ToString());
                            break;

                        case MeasurementTableSensorAddOns.PT:
                            double floatnumber = ValueHelper.ObjectToFloat(_entry.Value.Item2);
                            // A NaN constant leaves PT out of the text although its flag is set.
                            if (!double.IsNaN(floatnumber))
                                result = AddEntry(result, EnumToID(_entry.Key) + ValueHelper.FloatToString(floatnumber, 8, true));
                            break;

                        case MeasurementTableSensorAddOns.ID:
                            // The ID value is written through ToString, so a string "12.3" and a
                            // ushort 12 both come out as plain digits.
                            result = AddEntry(result, EnumToID(_entry.Key) + _entry.Value.Item2.ToString());
                            break;

                        default:
                            result = AddEntry(result, EnumToID(_entry.Key));
                            break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(_remaining))
                result = AddEntry(result, _remaining);
            return result.Trim();
        }
        /// <summary>
        /// Turns one add-on off and drops its value without raising Modified.
        /// </summary>
        public void Reset(MeasurementTableSensorAddOns addon)
        {
            this[addon] = new Tuple<bool, object>(false, null);
        }
        /// <summary>
        /// Finds the first occurrence of the id anywhere in the text, also inside a longer token,
        /// and returns from there up to and including the next space, or to the end. For "MA4 SX5",
        /// MA gives "MA4 " and SX gives "SX5"; null means the id does not occur.
        /// </summary>
        private string GetEntry(string addon, MeasurementTableSensorAddOns item)
        {
            string id = EnumToID(item);
            int start = addon.IndexOf(id);
            if (start < 0)
                return null;
            int end = addon.IndexOf(" ", start);
            if (end > start)
                return addon.Substring(start, end - start + 1);
            return addon.Remove(0, start);
        }
        /// <summary>
        /// Removes every copy of the id and trims, so "MA4 " yields "4" and "ID12.3" yields "12.3".
        /// </summary>
        private string GetEntryValue(string entry, MeasurementTableSensorAddOns item)
        {
            string id = EnumToID(item);
            return entry.Replace(id, "").Trim();
        }
        /// <summary>
        /// Joins entries with one space and puts none before the first.
        /// </summary>
        private string AddEntry(string addon, string entry)
        {
            if (!string.IsNullOrEmpty(addon))
                addon += " ";
            addon += entry;
            return addon;
        }
        /// <summary>
        /// The five D add-ons have short symbol ids. Every other add-on uses its enum name as its
        /// id, so renaming an enum member changes the text format that Set reads and Get writes.
        /// </summary>
        private static string EnumToID(MeasurementTableSensorAddOns item)
        {
            switch (item)
            {
                case MeasurementTableSensorAddOns.Dplus:
                    return "D+";

                case MeasurementTableSensorAddOns.Dmult:
                    return "D*";

                case MeasurementTableSensorAddOns.Dminus:
                    return "D-";

                case MeasurementTableSensorAddOns.Ddiv:
                    return "D/";

                case MeasurementTableSensorAddOns.Dminmax:
                    return "DM";

                default:
                    return item.ToString();
            }
        }
        /// <summary>
        /// Strips every entry containing a known id from the leftover and repeats while a pass
        /// still removes something. The result is empty or holds only text in which no id occurs.
        /// Recursion ends because each repeated pass starts from a shorter text.
        /// </summary>
        private string CorrectRemaining(string inaddon)
        {
            string text = inaddon;
            foreach (MeasurementTableSensorAddOns _item in Enum.GetValues(typeof(MeasurementTableSensorAddOns)))
            {
                string entry = GetEntry(text, _item);
                if (!string.IsNullOrEmpty(entry))
                {
                    text = text.Replace(entry, "").Trim();
                    if (string.IsNullOrEmpty(text))
                        break;
                }
            }
            if (!string.IsNullOrEmpty(text) && text != inaddon)
                text = CorrectRemaining(text);
            return text.Trim();
        }
        /// <summary>
        /// Clears the ten flags FunctionType reads, PT among them. A constant that came from Set
        /// lives only in the PT tuple and is gone after this, so setting Power again uses
        /// _functionconstant.
        /// </summary>
        private void ClearFunctionTypes()
        {
            Reset(MeasurementTableSensorAddOns.Dplus);
            Reset(MeasurementTableSensorAddOns.Dminus);
            Reset(MeasurementTableSensorAddOns.Dmult);
            Reset(MeasurementTableSensorAddOns.Ddiv);
            Reset(MeasurementTableSensorAddOns.Dminmax);
            Reset(MeasurementTableSensorAddOns.PT);
            Reset(MeasurementTableSensorAddOns.EX);
            Reset(MeasurementTableSensorAddOns.VA);
            Reset(MeasurementTableSensorAddOns.VB);
            Reset(MeasurementTableSensorAddOns.GS);
        }
        /// <summary>
        /// Clears the four flags TimeBase reads.
        /// </summary>
        private void ClearTimeBase()
        {
            Reset(MeasurementTableSensorAddOns.PS);
            Reset(MeasurementTableSensorAddOns.PM);
            Reset(MeasurementTableSensorAddOns.PH);
            Reset(MeasurementTableSensorAddOns.PD);
        }
        /// <summary>
        /// Public, so callers can clear the command group without choosing a new one; SDI12Command
        /// then reports _M.
        /// </summary>
        public void ClearSDI12Commands()
        {
            foreach (MeasurementTableSensorAddOns _addon in MeasurementTableSDI12ComandsList.Instance.Keys)
            {
                Reset(_addon);
            }
        }
    }
}
