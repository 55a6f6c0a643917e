/*
 * Holds the editable settings of one measurement-table row and exposes them for data binding. Each
 * setter normalizes its input by truncating, rounding through a float converter or clamping. It
 * then flags the row as Modified and raises change notifications. Setting Modified to true also
 * marks the owning MeasurementTableListObject, and some setters ask that list to refresh all its
 * bindings. Most add-on settings are not stored here but read and written through a
 * MeasurementTableSensorAddOnList, which also renders them as the SensorAddOn string. The
 * Selected* properties map stored values to combo-box pairs, CopyParameter moves a row to and from
 * an edit copy, and CheckMeasurementTable drops add-ons that do not fit the sensor type or
 * function.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Unit.Items;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Lists;
using Commander.Core.Schema.Helper.Parameter.StorageIntervalTable;
using Commander.Core.Schema.Helper.SensorDatabase;
using Commander.Core.Schema.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Commander.Core.Schema.Converters.Parameter.MeasurementTable;
using Commander.Core.Base.Model.Config;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
	public class MeasurementTableObject : MvxNotifyPropertyChanged
	{
		/// <summary>
		/// Used by Scale, Offset and Limit to round a value to what the converter produces as text.
		/// </summary>
		private readonly FloatValueConverter floatconverter = new FloatValueConverter();
		private readonly LanguageMng LngMng = LanguageMng.Instance;
		/// <summary>
		/// Starts at int.MinValue until an index is assigned; SelectedIndex then finds no combo
		/// entry and builds its own label.
		/// </summary>
		private int _index = int.MinValue;
		private MeasurementTableRowInfo _rowinfo = MeasurementTableRowInfo.Hidden;
		public int Index { get { return _index; } set { _index = value; RaisePropertyChanged(() => Index); } }
		public MeasurementTableRowInfo RowInfo
		{
			get { return _rowinfo; }
			set
			{
				if (_rowinfo != value)
				{
					_rowinfo = value;
					RaisePropertyChanged(() => RowInfo);
					RaisePropertyChanged(() => Visibility);
				}
			}
		}
		/// <summary>
		/// True only for NotSet, Set and TechnicsSet; every other row state, including the initial
		/// Hidden, is invisible. RowInfo raises this property whenever it changes.
		/// </summary>
		public bool Visibility
		{
			get
			{
				switch (_rowinfo)
				{
					case MeasurementTableRowInfo.NotSet:
					case MeasurementTableRowInfo.Set:
					case MeasurementTableRowInfo.TechnicsSet: { return true; }
				}
				return false;
			}
		}
		private bool _active = true;
		public bool Active { get { return _active; } set { _active = value; RaisePropertyChanged(() => Active); } }
		private bool _modified = false;
		public bool Modified
		{
			get { return _modified; }
			set
			{
				if (_modified != value)
				{
					_modified = value;
					RaisePropertyChanged(() => Modified);
					// Only a change to true is passed on to the owning list; clearing this flag,
					// as CopyParameterToEditor does, leaves the list's flag as it was.
					if (_modified)
						_measurementtablelist.Modified = _modified;
				}
			}
		}
		private MeasurementTableParameterFunctions _function;
		public MeasurementTableParameterFunctions Function
		{
			get { return _function; }
			set
			{
				if (_function != value)
				{
					_function = value;
					Modified = true;
					RaisePropertyChanged(() => Function);
					// The owning list re-raises all of its properties, so its bindings refresh
					// along with this row's.
					_measurementtablelist.RaiseAllPropertiesChanged();
				}
			}
		}
		private string _label = "";
		/// <summary>
		/// Truncates to MaxLengthLabel before comparing; e.g. with a limit of 4, setting "ABCDE"
		/// stores "ABCD". The value must not be null, since Length is read first.
		/// </summary>
		public string Label { get { return _label; } set { if (value.Length > MaxLengthLabel) { value = value.Substring(0, MaxLengthLabel); } if (_label != value) { _label = value; Modified = true; RaisePropertyChanged(() => Label); } } }
		/// <summary>
		/// The length limits here, in MaxLengthUnit and in MaxLengthSensorAddOn come from the
		/// schema's list, not from the MeasurementTableList reference set on this object.
		/// </summary>
		public int MaxLengthLabel { get { return _schema.Parameter.MeasurementTableList.MaxLengthLabel; } }
		private string _unit = "";
		public string Unit
		{
			get { return _unit; }
			set
			{
				if (value.Length > MaxLengthUnit) { value = value.Substring(0, MaxLengthUnit); }
				if (_unit != value)
				{
					_unit = value;
					Modified = true;
					// Only a non-empty unit with a unit list updates the unit type. On the first
					// assignment, while the type is still 0, the text is kept as typed. After
					// that, the text is replaced by the canonical unit of the derived type. Unlike
					// UnitType, this path changes the type without converting Scale and Offset.
					if (!string.IsNullOrEmpty(_unit))
					{
						if (_unitlist != null)
						{
							UnitTypes newunittype = _unitlist.TypeFromUnit(_unit);
							if (_unittype == 0)
							{
								_unittype = newunittype;
							}
							else
							{
								_unittype = newunittype;
								if (_unit != _unitlist.UnitOfType(_unittype))
								{
									_unit = _unitlist.UnitOfType(_unittype);
								}
							}
						}
						RaisePropertyChanged(() => SelectedUnit);
					}
					RaisePropertyChanged(() => Unit);
				}
			}
		}
		public int MaxLengthUnit { get { return _schema.Parameter.MeasurementTableList.MaxLengthUnit; } }
		/// <summary>
		/// Write-only: a change swaps the unit text and converts Scale and Offset to the new unit.
		/// Both the previous and the new type must be keys of UnitDictionary, or the dictionary
		/// indexer throws.
		/// </summary>
		public UnitTypes UnitType
		{
			set
			{
				if (_unittype != value)
				{
					UnitTypes oldvalue = _unittype;
					_unittype = value;
					Modified = true;
					if (_unitlist != null)
					{
						_unit = _unitlist.UnitOfType(_unittype);
						RaisePropertyChanged(() => Unit);
						double oldfactor;
						// Scale and offset are first expressed relative to the old unit, then
						// re-expressed in the new one. Example: scale 2 and offset 10, old factor
						// 1 and offset 0, new factor 1.8 and offset 32. This gives oldfactor 2 and
						// oldoffset 10, then Scale 3.6 and Offset 10 × 1.8 + 32 = 50.
						oldfactor = _scale / _unitlist.UnitDictionary[oldvalue].Factor;
						double oldoffset;
						oldoffset = (_offset - _unitlist.UnitDictionary[oldvalue].Offset) / _unitlist.UnitDictionary[oldvalue].Factor;
						// Assigned through the public setters, so the results are rounded by the
						// converter, clamped and notified.
						Scale = oldfactor * _unitlist.UnitDictionary[_unittype].Factor;
						Offset = oldoffset * _unitlist.UnitDictionary[_unittype].Factor + _unitlist.UnitDictionary[_unittype].Offset;
					}
					RaisePropertyChanged(() => SelectedUnit);
				}
			}
		}
		private UnitTypes _unittype = 0;
		private UnitList _unitlist = null;
		/// <summary>
		/// Re-derives the unit type from the current unit text without touching the text, Scale or
		/// Offset; nothing is derived when the text is empty or the list is null.
		/// </summary>
		public UnitList UnitList
		{
			get { return _unitlist; }
			set
			{
				if (_unitlist != value)
				{
					_unitlist = value;
					if ((!string.IsNullOrEmpty(_unit))&&(_unitlist!=null))
					{
						UnitTypes newunittype = _unitlist.TypeFromUnit(_unit);
						if (_unittype == 0)
						{
							_unittype = newunittype;
						}
						else
						{
							_unittype = newunittype;
						}
						RaisePropertyChanged(() => SelectedUnit);
					}
				}
			}
		}
		private MeasurementTableParameterDecimalPlaces _decimalplaces = MeasurementTableParameterDecimalPlaces.Source;
		public MeasurementTableParameterDecimalPlaces DecimalPlaces
		{
			get { return _decimalplaces; }
			set
			{
				if (_decimalplaces != value)
				{
					_decimalplaces = value;
					Modified = true;
					RaisePropertyChanged(() => DecimalPlaces);
					_measurementtablelist.RaiseAllPropertiesChanged();
				}
			}
		}
		private double _scale = 1;
		public double Scale
		{
			get { return _scale; }
			set
			{
				// Round-trips through the converter's string form so the stored value equals what
				// the converter shows. The comparison happens after this rounding but before
				// clamping.
				var svalue=(string)floatconverter.Convert(value, null, null, null);
				value=(double)floatconverter.ConvertBack(svalue, null, null, null);
				
				if (_scale != value)
				{
					// Clamped to the range -999999.9 to 9999999.9; Offset and Limit use the same
					// bounds.
					if(value<-999999.9){value=-999999.9;}
					else if(value>9999999.9){value=9999999.9;}
					_scale = value;
					Modified = true;
					RaisePropertyChanged(() => Scale);
				}
			}
		}
		private double _offset;
		public double Offset
		{
			get { return _offset; }
			set
			{
				var svalue=(string)floatconverter.Convert(value, null, null, null);
				value=(double)floatconverter.ConvertBack(svalue, null, null, null);
			
				if (_offset != value)
				{
					if(value<-999999.9){value=-999999.9;}
					else if(value>9999999.9){value=9999999.9;}
					_offset = value;
					Modified = true;
					RaisePropertyChanged(() => Offset);
				}
			}
		}
		private MeasurementTableParameterSensorTypes _sensortype = MeasurementTableParameterSensorTypes.AIN;
		public MeasurementTableParameterSensorTypes SensorType
		{
			get { return _sensortype; } 
			set
			{
				if (_sensortype != value)
				{
					_sensortype = value;
					Modified = true;
					// A new sensor type gets its own measurement choices and SensorMeasurement
					// falls back to 1, so CopyParameter must set SensorType before
					// SensorMeasurement.
					SensorMeasurementComboItems = MeasurementTableParameterHelpers.SensorMeasurementTypeComboItems(_sensortype,_schema.Parameter.MeasurementTableList.SensorMeasurementComboItems,_schema);
					SensorMeasurement = 1;
					RaisePropertyChanged(() => SensorType);
				}
			}
		}
		private byte _sensornumber = 0;
		public byte SensorNumber
		{
			get { return _sensornumber; }
			set
			{
				if (_sensornumber != value)
				{
					_sensornumber = value;
					Modified = true;
					RaisePropertyChanged(() => SensorNumber);
				}
			}
		}
		/// <summary>
		/// SensorNumber is 1-based against row indices: number 3 returns the label of the row whose
		/// Index is 2. Returns an empty string when no row matches, including for number 0.
		/// </summary>
		public string SensorNumberValueLabel
		{
			get
			{
				foreach (MeasurementTableObject sensor in Schema.Parameter.MeasurementTableList.MeasurementTableItems)
				{
					if ((sensor.Index + 1) == SensorNumber)
					{
						return sensor.Label;
					}
				}
				return "";
			}
		}
		private byte _sensormeasurement = 1;
		public byte SensorMeasurement
		{
			get { return _sensormeasurement; }
			set
			{
				if (_sensormeasurement != value)
				{
					_sensormeasurement = value;
					Modified = true;
					RaisePropertyChanged(() => SensorMeasurement);
					RaisePropertyChanged(() => SensorMeasurementType);
				}
			}
		}
		/// <summary>
		/// Converts between the stored byte and the enum through the helper, using the current
		/// sensor type; the setter goes through SensorMeasurement so its notifications fire.
		/// </summary>
		public MeasurementTableParameterSensorMeasurements SensorMeasurementType
		{
			get { return MeasurementTableParameterHelpers.SensorMeasurement(_sensormeasurement ,_sensortype,_schema); }
			set { SensorMeasurement = MeasurementTableParameterHelpers.SensorMeasurement(value,_sensortype,_schema); }
		}
		/// <summary>
		/// Looks up a row by SensorMeasurement in the same 1-based way as SensorNumberValueLabel
		/// and returns an empty string when none matches.
		/// </summary>
		public string SensorMeasurementValueLabel
		{
			get
			{
				foreach (MeasurementTableObject sensor in Schema.Parameter.MeasurementTableList.MeasurementTableItems)
				{
					if ((sensor.Index + 1) == SensorMeasurement)
					{
						return sensor.Label;
					}
				}
				return "";
			}
		}
		private string _sensoraddon="";
		public string SensorAddOn
		{
			// When the add-on list reports Modified, the string is rendered from that list;
			// otherwise the last assigned raw string is returned.
			get
			{
				if (_sensoraddonlist.Modified)
				{ return _sensoraddonlist.Get(); }
				else
				{ return _sensoraddon; }
			}
			set
			{
				// After truncation the value is compared with the getter's result, not the raw
				// field; a new value is both stored raw and parsed into the add-on list.
				if (value.Length > MaxLengthSensorAddOn) { value = value.Substring(0, MaxLengthSensorAddOn); }
				if (SensorAddOn != value)
				{
					_sensoraddon = value;
					_sensoraddonlist.Set(_sensoraddon);
					Modified = true;
					RaisePropertyChanged(() => SensorAddOn);

				}
			}
		}
		public int MaxLengthSensorAddOn { get { return _schema.Parameter.MeasurementTableList.MaxLengthSensorAddOn; } }
		/// <summary>
		/// Starts as NaN. The setter uses Equals rather than != because NaN != NaN is always true,
		/// while Equals treats two NaNs as equal, so assigning NaN again is not a change.
		/// </summary>
		private double _limit=double.NaN;
		public double Limit
		{
			get { return _limit; }
			set
			{
				var svalue = (string)floatconverter.Convert(value, null, null, null);
				value = (double)floatconverter.ConvertBack(svalue, null, null, null);

				if (!_limit.Equals(value))
				{
					if (value < -999999.9) { value = -999999.9; }
					else if (value > 9999999.9) { value = 9999999.9; }
					_limit = value;
					Modified = true;
					RaisePropertyChanged(() => Limit);
				}
			}
		}
		/// <summary>
		/// Packs the message flags into a uint over a BoolIndexArray. The setter replaces the whole
		/// array with one built from the value and wired to ModifiedCallback, so later per-flag
		/// edits report back to this row.
		/// </summary>
		public uint Messages
		{
			get { return _messagesarray.Value; }
			set
			{
				if (Messages != value)
				{
					_messagesarray = ValueHelper.UIntToBoolIndexArray(value, ModifiedCallback);
					Modified = true;
					RaisePropertyChanged(() => Messages);
					RaisePropertyChanged(() => MessagesArray);
				}
			}
		}
		private BoolIndexArray _messagesarray;
		public BoolIndexArray MessagesArray { get { return _messagesarray; } }
		/// <summary>
		/// This property and the ones after it through TriggerFake keep no state here. They read
		/// and write the add-on list, mark the row Modified on change and raise their own
		/// notifications.
		/// </summary>
		public MeasurementTableParameterLimitViolations LimitViolation 
		{
			get { return _sensoraddonlist.LimitViolation; }
			set
			{
				if(_sensoraddonlist.LimitViolation!=value)
				{
					_sensoraddonlist.LimitViolation=value;
					Modified=true;
					RaisePropertyChanged(() => LimitViolation);
				}
			}
		}
		public byte StorageInterval 
		{
			get { return _sensoraddonlist.StorageInterval; }
			set
			{
				if(_sensoraddonlist.StorageInterval!=value)
				{
					_sensoraddonlist.StorageInterval=value;
					Modified=true;
					RaisePropertyChanged(() => StorageInterval);
				}
			}
		}
		public bool NoSumReset 
		{
		  	get { return _sensoraddonlist.NoSumReset; }
			set
			{
				if(_sensoraddonlist.NoSumReset!=value)
				{
					_sensoraddonlist.NoSumReset=value;
					Modified=true;
					RaisePropertyChanged(() => NoSumReset);
				}
			}
		}
		public bool MonthlyReset
		{
		  	get { return _sensoraddonlist.MonthlyReset; }
			set
			{
				if(_sensoraddonlist.MonthlyReset!=value)
				{
					_sensoraddonlist.MonthlyReset=value;
					Modified=true;
					RaisePropertyChanged(() => MonthlyReset);
				}
			}
		}
		public bool ThresholdReset
		{
		  	get { return _sensoraddonlist.ThresholdReset; }
			set
			{
				if(_sensoraddonlist.ThresholdReset!=value)
				{
					_sensoraddonlist.ThresholdReset=value;
					Modified=true;
					RaisePropertyChanged(() => ThresholdReset);
				}
			}
		}
		public bool DoubleData 
		{
		  	get { return _sensoraddonlist.DoubleData; }
			set
			{
				if(_sensoraddonlist.DoubleData!=value)
				{
					_sensoraddonlist.DoubleData=value;
					Modified=true;
					RaisePropertyChanged(() => DoubleData);
				}
			}
		}
		public MeasurementTableTimeBaseTypes TimeBase 
		{
		  	get { return _sensoraddonlist.TimeBase; }
			set
			{
				if(_sensoraddonlist.TimeBase!=value)
				{
					_sensoraddonlist.TimeBase=value;
					Modified=true;
					RaisePropertyChanged(() => TimeBase);
					RaisePropertyChanged(() => SelectedTimeBase);
				}
			}
		}
		public bool SwitchedDirection 
		{
		  	get { return _sensoraddonlist.SwitchedDirection; }
			set
			{
				if(_sensoraddonlist.SwitchedDirection!=value)
				{
					_sensoraddonlist.SwitchedDirection=value;
					Modified=true;
					RaisePropertyChanged(() => SwitchedDirection);
				}
			}
		}
		public bool Asynchronous 
		{
		  	get { return _sensoraddonlist.Asynchronous; }
			set
			{
				if(_sensoraddonlist.Asynchronous!=value)
				{
					_sensoraddonlist.Asynchronous=value;
					Modified=true;
					RaisePropertyChanged(() => Asynchronous);
				}
			}
		}
		public bool Synchronous 
		{
		  	get { return _sensoraddonlist.Synchronous; }
			set
			{
				if(_sensoraddonlist.Synchronous!=value)
				{
					_sensoraddonlist.Synchronous=value;
					Modified=true;
					RaisePropertyChanged(() => Synchronous);
				}
			}
		}
		/// <summary>
		/// A MovingAverage of 1 counts as inactive. Activating from 1 sets 5, activating when
		/// another value is already set keeps that value, and deactivating sets 1. Both
		/// notifications are raised even when nothing changed.
		/// </summary>
		public bool MovingAverageActive
		{
		  	get { return (_sensoraddonlist.MovingAverage!=1); }
			set
			{
				if(value)
				{
					if (_sensoraddonlist.MovingAverage == 1)
					{
						_sensoraddonlist.MovingAverage = 5;
						Modified = true;
					}
				}
				else
				{
					if(_sensoraddonlist.MovingAverage!=1)
					{
						_sensoraddonlist.MovingAverage=1;
						Modified=true;
					}
				}
				RaisePropertyChanged(() => MovingAverage);
				RaisePropertyChanged(() => MovingAverageActive);
			}
		}
		public byte MovingAverage 
		{
		  	get { return _sensoraddonlist.MovingAverage; }
			set
			{
				if(_sensoraddonlist.MovingAverage!=value)
				{
					_sensoraddonlist.MovingAverage=value;
					Modified=true;
					RaisePropertyChanged(() => MovingAverage);
					RaisePropertyChanged(() => MovingAverageActive);
				}
			}
		}
		public ushort SensorID 
		{
		  	get { return _sensoraddonlist.SensorID; }
			set
			{
				if(_sensoraddonlist.SensorID!=value)
				{
					_sensoraddonlist.SensorID=value;
					Modified=true;
					RaisePropertyChanged(() => SensorID);
					// SubsensorID and SubsensorLabel are raised too, because the subsensor label
					// is looked up under the sensor ID.
					RaisePropertyChanged(() => SubsensorID);
					RaisePropertyChanged(() => SubsensorLabel);

				}
			}
		}
		public string SensorLabel
		{
			get
			{
				if(SensorDatabaseListObject.Instance.SensorInfoObjects.ContainsKey(SensorID))
				{
					return SensorDatabaseListObject.Instance.SensorInfoObjects[SensorID].Label;
				}
				return "";
			}
		}
		public ushort SubsensorID 
		{
		  	get { return _sensoraddonlist.Subsensor; }
			set
			{
				if(_sensoraddonlist.Subsensor!=value)
				{
					_sensoraddonlist.Subsensor=value;
					Modified=true;
					RaisePropertyChanged(() => SensorID);
					RaisePropertyChanged(() => SubsensorID);
					RaisePropertyChanged(() => SubsensorLabel);
				}
			}
		}
		/// <summary>
		/// Returns the Param of the subsensor's entry in the sensor's analog settings for this
		/// schema's device type, selected by SwitchDeviceTypeID. The key is checked in
		/// SensorInfoObjects but read from SensorObjects, so both must hold the same sensor IDs.
		/// Empty when the sensor or subsensor is not found.
		/// </summary>
		public string SubsensorLabel
		{
			get
			{
				if(SensorDatabaseListObject.Instance.SensorInfoObjects.ContainsKey(SensorID))
				{
					byte i=SensorDatabaseHelper.SwitchDeviceTypeID(_schema.DeviceTypeID);
					if(SensorDatabaseListObject.Instance.SensorObjects[SensorID].AnalogSettings[i].MeasurementTable.Measurements.ContainsKey(SubsensorID))
					{
						return SensorDatabaseListObject.Instance.SensorObjects[SensorID].AnalogSettings[i].MeasurementTable.Measurements[SubsensorID].Param;
					}
				}
				return "";
			}
		}
		public MeasurementTableFunctionTypes FunctionType 
		{
		  	get { return _sensoraddonlist.FunctionType; }
			set
			{
				if(_sensoraddonlist.FunctionType!=value)
				{
					_sensoraddonlist.FunctionType=value;
					// The sensor type is derived from the current type and the new function type.
					// It is assigned through the SensorType setter, so a real change rebuilds the
					// measurement choices and resets SensorMeasurement to 1.
					SensorType=MeasurementTableParameterHelpers.SensorType(_sensortype,_sensoraddonlist.FunctionType,Schema);
					Modified=true;
					RaisePropertyChanged(() => FunctionType);
				}
			}
		}
		public double FunctionConstant 
		{
		  	get { return _sensoraddonlist.FunctionConstant; }
			set
			{
				if(_sensoraddonlist.FunctionConstant!=value)
				{
					_sensoraddonlist.FunctionConstant=value;
					Modified=true;
					RaisePropertyChanged(() => FunctionConstant);
				}
			}
		}
		public MeasurementTableSensorAddOns SDI12Command 
		{
		  	get { return _sensoraddonlist.SDI12Command; }
			set
			{
				if(_sensoraddonlist.SDI12Command!=value)
				{
					_sensoraddonlist.SDI12Command=value;
					Modified=true;
					RaisePropertyChanged(() => SDI12Command);
				}
			}
		}
		public bool TriggerData 
		{
		  	get { return _sensoraddonlist.TriggerData; }
			set
			{
				if(_sensoraddonlist.TriggerData!=value)
				{
					_sensoraddonlist.TriggerData=value;
					Modified=true;
					RaisePropertyChanged(() => TriggerData);
				}
			}
		}
		public bool TriggerFake 
		{
		  	get { return _sensoraddonlist.TriggerFake; }
			set
			{
				if(_sensoraddonlist.TriggerFake!=value)
				{
					_sensoraddonlist.TriggerFake=value;
					Modified=true;
					RaisePropertyChanged(() => TriggerFake);
				}
			}
		}
		/// <summary>
		/// Created once in the constructor and never replaced; backs SensorAddOn and all the
		/// pass-through properties.
		/// </summary>
		private readonly MeasurementTableSensorAddOnList _sensoraddonlist;
		private SchemaObject _schema;
		public SchemaObject Schema { get { return _schema; } set { _schema = value; } }
		private MeasurementTableListObject _measurementtablelist;
		/// <summary>
		/// Write-only; replaces the list that receives Modified and refresh calls, while combo
		/// sources and length limits still come from the schema.
		/// </summary>
		public MeasurementTableListObject MeasurementTableList { set { _measurementtablelist = value; } }
		public SortedDictionary<int, string> IndexComboItems
		{
			get
			{
				return _measurementtablelist.IndexComboItems;
			}
		}
		/// <summary>
		/// Falls back to a two-digit 1-based label when the index is not in the list, e.g. Index 4
		/// gives "05". Setting asks the owning list to swap positions instead of changing Index
		/// here.
		/// </summary>
		public KeyValuePair<int, string> SelectedIndex
		{
			get
			{
				foreach (KeyValuePair<int, string> type_t in IndexComboItems)
				{
					if (type_t.Key == Index)
					{
						return type_t;
					}
				}
				return new KeyValuePair<int, string>(Index, (Index + 1).ToString("D2"));
			}
			set
			{
				_measurementtablelist.SwitchIndex(Index, value.Key);
			}
		}
		public Dictionary<MeasurementTableParameterFunctions, string> FunctionComboItems { get { return _schema.Parameter.MeasurementTableList.FunctionComboItems; } }
		public Dictionary<MeasurementTableParameterFunctions, string> FilteredFunctionComboItems { get { return GetFilteredFunctionComboItems(FunctionComboItems); } }
		/// <summary>
		/// Searches the unfiltered function list. A function missing from it still gets a pair
		/// labeled by the converter, so the binding can show the current value. Decimal places,
		/// sensor type, limit violation and time base use the same lookup-then-converter fallback.
		/// </summary>
		public KeyValuePair<MeasurementTableParameterFunctions, string> SelectedFunction
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableParameterFunctions, string> type_t in FunctionComboItems)
				{
					if (type_t.Key == _function)
					{
						return type_t;
					}
				}
				MeasurementTableParameterFunctionValueConverter FunctionConverter = new MeasurementTableParameterFunctionValueConverter();
				return new KeyValuePair<MeasurementTableParameterFunctions, string>(_function, (string)FunctionConverter.Convert(_function, null, null, null));
			}
			set
			{
				Function = value.Key;
			}
		}
		public Dictionary<UnitTypes, UnitObject> UnitComboList
		{
			get
			{
				if (_unitlist != null)
				{ return _unitlist.UnitDictionary; }
				return new Dictionary<UnitTypes, UnitObject>();
			}
		}
		/// <summary>
		/// With a unit list but an unmatched type, the first entry is returned, which throws on an
		/// empty dictionary. Without a list, a placeholder with key 0, factor 1 and offset 0 is
		/// returned. Setting goes through UnitType, so Scale and Offset are converted.
		/// </summary>
		public KeyValuePair<UnitTypes, UnitObject> SelectedUnit
		{
			get
			{
				foreach (KeyValuePair<UnitTypes, UnitObject> unit_t in UnitComboList)
				{
					if (unit_t.Key == _unittype)
					{
						return unit_t;
					}
				}
				if (_unitlist != null)
				{ return (UnitComboList.First()); }
				return new KeyValuePair<UnitTypes, UnitObject>(0, new UnitObject("", 1, 0));
			}
			set
			{
				UnitType = value.Key;
			}
		}
		public Dictionary<MeasurementTableParameterDecimalPlaces, string> DecimalPlacesComboItems { get { return _schema.Parameter.MeasurementTableList.DecimalPlacesComboItems; } }
		public KeyValuePair<MeasurementTableParameterDecimalPlaces, string> SelectedDecimalPlaces
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableParameterDecimalPlaces, string> type_t in DecimalPlacesComboItems)
				{
					if (type_t.Key == _decimalplaces)
					{
						return type_t;
					}
				}
				MeasurementTableParameterDecimalPlacesValueConverter DecimalPlacesConverter = new MeasurementTableParameterDecimalPlacesValueConverter();
				return new KeyValuePair<MeasurementTableParameterDecimalPlaces, string>(_decimalplaces, (string)DecimalPlacesConverter.Convert(_decimalplaces, null, null, null));
			}
			set
			{
				DecimalPlaces = value.Key;
			}
		}
		public Dictionary<MeasurementTableParameterSensorTypes, string> SensorTypeComboItems { get { return _schema.Parameter.MeasurementTableList.SensorTypeComboItems; } }
		public KeyValuePair<MeasurementTableParameterSensorTypes, string> SelectedSensorType
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableParameterSensorTypes, string> type_t in SensorTypeComboItems)
				{
					if (type_t.Key == _sensortype)
					{
						return type_t;
					}
				}
				MeasurementTableParameterSensorTypeValueConverter SensorTypeConverter = new MeasurementTableParameterSensorTypeValueConverter();
				return new KeyValuePair<MeasurementTableParameterSensorTypes, string>(_sensortype, (string)SensorTypeConverter.Convert(_sensortype, null, null, null));
			}
			set
			{
				SensorType = value.Key;
			}
		}
		/// <summary>
		/// Rebuilt by SensorType whenever the sensor type changes; each entry pairs the stored
		/// measurement byte with its label.
		/// </summary>
		private Dictionary<MeasurementTableParameterSensorMeasurements, Tuple<byte, string>> _sensormeasurementcomboitems;
		public Dictionary<MeasurementTableParameterSensorMeasurements, Tuple<byte, string>> SensorMeasurementComboItems
		{
			get { return _sensormeasurementcomboitems; }
			set
			{
				_sensormeasurementcomboitems = value;
				RaisePropertyChanged(() => SensorMeasurementComboItems);
			}
		}
		/// <summary>
		/// Matches on the byte in Item1 rather than on the key; with no match it returns None with
		/// a null tuple. Setting maps the key back to a byte through SensorMeasurementType.
		/// </summary>
		public KeyValuePair<MeasurementTableParameterSensorMeasurements, Tuple<byte, string>> SelectedSensorMeasurement
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableParameterSensorMeasurements, Tuple<byte, string>> type_t in _sensormeasurementcomboitems)
				{
					if (type_t.Value.Item1 == _sensormeasurement)
					{
						return type_t;
					}
				}
				return new KeyValuePair<MeasurementTableParameterSensorMeasurements, Tuple<byte, string>>(MeasurementTableParameterSensorMeasurements.None, null);
			}
			set
			{
				SensorMeasurementType = value.Key;
			}
		}
		public Dictionary<MeasurementTableParameterLimitViolations, string> LimitViolationComboItems { get { return _schema.Parameter.MeasurementTableList.LimitViolationComboItems; } }
		public KeyValuePair<MeasurementTableParameterLimitViolations, string> SelectedLimitViolation
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableParameterLimitViolations, string> type_t in LimitViolationComboItems)
				{
					if (type_t.Key == LimitViolation)
					{
						return type_t;
					}
				}
				MeasurementTableParameterLimitViolationValueConverter LimitViolationConverter = new MeasurementTableParameterLimitViolationValueConverter();
				return new KeyValuePair<MeasurementTableParameterLimitViolations, string>(LimitViolation, (string)LimitViolationConverter.Convert(LimitViolation, null, null, null));
			}
			set
			{
				LimitViolation = value.Key;
			}
		}
		public Dictionary<byte, string> StorageIntervalComboItems { get { return _schema.Parameter.StorageIntervalTableList.StorageIntervalComboItems; } }
		public Dictionary<byte, string> FilteredStorageIntervalComboItems { get { return GetFilteredStorageIntervalComboItems(_schema.Parameter.StorageIntervalTableList.StorageIntervalComboItems); } }
		/// <summary>
		/// Searches only intervals that pass the filter. With no match it returns the first
		/// filtered entry. Only when the filtered list is empty does it build a label for the
		/// stored value.
		/// </summary>
		public KeyValuePair<byte, string> SelectedStorageInterval
		{
			get
			{
				foreach (KeyValuePair<byte, string> type_t in FilteredStorageIntervalComboItems)
				{
					if (type_t.Key == StorageInterval)
					{
						return type_t;
					}
				}
				if (FilteredStorageIntervalComboItems.Count > 0)
				{
					return FilteredStorageIntervalComboItems.First();
				}
				return new KeyValuePair<byte, string>(StorageInterval, StorageIntervalTableHelpers.ComboLabel(_schema.Parameter.StorageIntervalTableList, StorageInterval));
			}
			set
			{
				StorageInterval = value.Key;
			}
		}
		public Dictionary<byte, string> MovingAverageComboItems { get { return MeasurementTableMovingAverageList.Instance; } }
		public KeyValuePair<byte, string> SelectedMovingAverage
		{
			get
			{
				foreach (KeyValuePair<byte, string> type_t in MovingAverageComboItems)
				{
					if (type_t.Key == MovingAverage)
					{
						return type_t;
					}
				}
				return new KeyValuePair<byte, string>(MovingAverage, MovingAverageComboItems[MovingAverage]);
			}
			set
			{
				MovingAverage = value.Key;
			}
		}
		public Dictionary<MeasurementTableTimeBaseTypes, string> TimeBaseComboItems { get { return _schema.Parameter.MeasurementTableList.TimeBaseComboItems; } }
		public KeyValuePair<MeasurementTableTimeBaseTypes, string> SelectedTimeBase
		{
			get
			{
				foreach (KeyValuePair<MeasurementTableTimeBaseTypes, string> type_t in TimeBaseComboItems)
				{
					if (type_t.Key == TimeBase)
					{
						return type_t;
					}
				}
				MeasurementTableTimeBaseTypesValueConverter TimeBaseConverter = new MeasurementTableTimeBaseTypesValueConverter();
				return new KeyValuePair<MeasurementTableTimeBaseTypes, string>(TimeBase, (string)TimeBaseConverter.Convert(TimeBase, null, null, null));
			}
			set
			{
				TimeBase = value.Key;
			}
		}
		/// <summary>
		/// Localized text lookup through the language manager, so bindings can read strings by key.
		/// </summary>
		public string this[string index]
		{
			get { return LngMng.GetString(index); }
		}
		public ConfigObject Config { get { return ConfigObject.Instance; } }

		/// <summary>
		/// Order matters: Default's setters read the add-on list, read and replace the message
		/// array, and pass Modified to the owning list, so all three must exist first. The
		/// measurement choices are built here because SensorType only rebuilds them when the type
		/// actually changes.
		/// </summary>
		public MeasurementTableObject(SchemaObject schema)
		{
			_schema = schema;
			_messagesarray = ValueHelper.UIntToBoolIndexArray(0, ModifiedCallback);
			_sensoraddonlist = new MeasurementTableSensorAddOnList();
			_measurementtablelist = schema.Parameter.MeasurementTableList;
			_sensormeasurementcomboitems = MeasurementTableParameterHelpers.SensorMeasurementTypeComboItems(_sensortype,_schema.Parameter.MeasurementTableList.SensorMeasurementComboItems,schema);
			// Starts hidden; defaults that differ from the field initializers mark the row, and
			// through it the list, as Modified.
			Default(false);
		}
		/// <summary>
		/// A new command is created on each read.
		/// </summary>
		public IMvxCommand PdfCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					Pdf();
				});
			}
		}
		/// <summary>
		/// Prefers the ID from the sensor database entry. A sensor not in the database is still
		/// shown by its raw ID, except 65535 (ushort.MaxValue), for which nothing is shown.
		/// </summary>
		private void Pdf()
		{
			if (SensorDatabaseListObject.Instance.SensorInfoObjects.ContainsKey(SensorID))
			{
				SensorDatabaseInfoObject sensordatabaseinfo = SensorDatabaseListObject.Instance.SensorInfoObjects[SensorID];
				if (sensordatabaseinfo != null)
				{
					MeasurementTablePdfHelpers.ShowPdf(sensordatabaseinfo.ID,Schema);
					return;
				}
			}
			if (SensorID != 65535)
			{
				MeasurementTablePdfHelpers.ShowPdf(SensorID,Schema);
				return;
			}
		}
		/// <summary>
		/// Applies the list's defaults through the public setters, so truncation, rounding,
		/// clamping and notifications all apply, and nothing happens without a schema. visibile
		/// chooses NotSet (shown) or Hidden.
		/// </summary>
		public void Default(bool visibile)
		{
			if(_schema!=null)
			{
				Function = _schema.Parameter.MeasurementTableList.DefaultFunction;
				Label = _schema.Parameter.MeasurementTableList.DefaultLabel;
				Unit = _schema.Parameter.MeasurementTableList.DefaultUnit;
				DecimalPlaces = _schema.Parameter.MeasurementTableList.DefaultDecimalPlaces;
				Scale = _schema.Parameter.MeasurementTableList.DefaultScale;
				Offset = _schema.Parameter.MeasurementTableList.DefaultOffset;
				SensorType = _schema.Parameter.MeasurementTableList.DefaultSensorType;
				SensorNumber = _schema.Parameter.MeasurementTableList.DefaultSensorNumber;
				SensorMeasurement = _schema.Parameter.MeasurementTableList.DefaultSensorMeasurement;
				SensorAddOn = _schema.Parameter.MeasurementTableList.DefaultSensorAddOn;
				Limit = _schema.Parameter.MeasurementTableList.DefaultLimit;
				Messages = _schema.Parameter.MeasurementTableList.DefaultMessages;
				if(visibile) {RowInfo=MeasurementTableRowInfo.NotSet;}else{RowInfo = MeasurementTableRowInfo.Hidden;}
			}
		}
		/// <summary>
		/// Fills an edit copy from a stored row and clears its Modified flag, so
		/// CopyParameterFromEditor can tell whether the copy was changed.
		/// </summary>
		public void CopyParameterToEditor(MeasurementTableObject item)
		{
			CopyParameter(item);
			Modified=false;
		}
		/// <summary>
		/// Writes an edit copy back only when it was modified; an unchanged copy leaves this row
		/// and its Modified flag alone.
		/// </summary>
		public void CopyParameterFromEditor(MeasurementTableObject item)
		{
			if(item.Modified){CopyParameter(item);}
		}
		/// <summary>
		/// Unit is assigned before UnitList, so the text is first checked against this row's
		/// current unit list; then the source's list replaces it and re-derives the type.
		/// SensorType comes before SensorMeasurement because changing the type resets the
		/// measurement to 1. Add-on settings travel only through the SensorAddOn string.
		/// </summary>
		private void CopyParameter(MeasurementTableObject item)
		{
			if (item!= null)
			{
				Function = item.Function;
				Label = item.Label;
				Unit = item.Unit;
				UnitList = item.UnitList;
				DecimalPlaces = item.DecimalPlaces;
				Scale = item.Scale;
				Offset = item.Offset;
				SensorType = item.SensorType;
				SensorNumber = item.SensorNumber;
				SensorMeasurement = item.SensorMeasurement;
				SensorAddOn = item.SensorAddOn;
				Limit = item.Limit;
				Messages = item.Messages;
				RowInfo = item.RowInfo;
				// Refreshes derived and combo properties that the individual setters do not raise.
				RaiseAllPropertiesChanged();
			}
		}
		private bool FilterFunction(MeasurementTableParameterFunctions function)
		{
			switch(function)
			{
				case MeasurementTableParameterFunctions.Off:{return false;}
			}
			return true;
		}
		private bool FilterSensorType(MeasurementTableParameterFunctions function)
		{
			switch(function)
			{
				case MeasurementTableParameterFunctions.Threshold:
				case MeasurementTableParameterFunctions.Sum:
				{
					if(_sensortype==MeasurementTableParameterSensorTypes.COUNT){return false;}
					return true;
				}
			}
			return true;
		}
		/// <summary>
		/// Keeps a function only when it is not Off and, for COUNT sensors, not Threshold or Sum.
		/// The dictionary is rebuilt on every read of FilteredFunctionComboItems.
		/// </summary>
		private Dictionary<MeasurementTableParameterFunctions, string> GetFilteredFunctionComboItems(Dictionary<MeasurementTableParameterFunctions, string> functioncomboitems)
		{
			Dictionary<MeasurementTableParameterFunctions, string> comboitems=new Dictionary<MeasurementTableParameterFunctions, string>();
			foreach (KeyValuePair<MeasurementTableParameterFunctions, string> function in functioncomboitems.Where(p => FilterFunction(p.Key) && FilterSensorType(p.Key)))
			{
				comboitems.Add(function.Key, function.Value);
			}
			return comboitems;
		}
		/// <summary>
		/// Keys inside the storage-interval table are kept only when that table row has a non-empty
		/// Interval; keys beyond the table are always kept. E.g. with a 4-row table, key 2 with an
		/// empty Interval is dropped and key 7 is kept.
		/// </summary>
		private Dictionary<byte, string> GetFilteredStorageIntervalComboItems(Dictionary<byte, string> storageintervalcomboitems)
		{
			Dictionary<byte, string> newstorageinterval=new Dictionary<byte, string>();
			foreach (KeyValuePair<byte, string> interval in storageintervalcomboitems)
			{
				if(interval.Key<_schema.Parameter.StorageIntervalTableList.StorageIntervalTableItems.Count)
				{
					if (!string.IsNullOrEmpty(_schema.Parameter.StorageIntervalTableList.StorageIntervalTableItems[interval.Key].Interval))
					{
						newstorageinterval.Add(interval.Key,interval.Value);
					}
				}
				else
				{
					newstorageinterval.Add(interval.Key,interval.Value);
				}
			}
			return newstorageinterval;
		}
		/// <summary>
		/// Called by the BoolIndexArray when a flag is edited. The modified argument is copied to
		/// this row. The changed argument triggers the uint and array notifications and the list's
		/// MessagesActive.
		/// </summary>
		private void ModifiedCallback(bool modified, bool changed)
		{
			Modified = modified;
			if (changed)
			{
				RaisePropertyChanged(() => Messages);
				RaisePropertyChanged(() => MessagesArray);
				_measurementtablelist.RaisePropertyChanged(() => _measurementtablelist.MessagesActive);
			}
		}
		/// <summary>
		/// Resets add-ons that do not apply to the current sensor type and function. It writes to
		/// the add-on list directly, so it neither sets Modified nor raises notifications.
		/// </summary>
		public void CheckMeasurementTable()
		{
			// The ID add-on survives only for AtmosVUE50, AtmosVUE30, DR100 and SBP.
			switch(_sensortype)
			{
				case MeasurementTableParameterSensorTypes.AtmosVUE50:
				case MeasurementTableParameterSensorTypes.AtmosVUE30:
				case MeasurementTableParameterSensorTypes.DR100:
				case MeasurementTableParameterSensorTypes.SBP:
				{
					break;
				}
				default:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.ID);
					break;
				}
			}
			// A Sum function drops PV; any other function drops NR, MR, DD and TR.
			if(_function==MeasurementTableParameterFunctions.Sum)
			{
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.PV);
			}
			else
			{
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.NR);
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.MR);
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.DD);
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.TR);
			}
			if(_sensortype!=MeasurementTableParameterSensorTypes.SDI12)
			{
				_sensoraddonlist.ClearSDI12Commands();
			}
			if(_sensortype!=MeasurementTableParameterSensorTypes.COUNT)
			{
				_sensoraddonlist.Reset(MeasurementTableSensorAddOns.SW);
			}
			// SBP keeps SC and TD but drops TF, MIO keeps all three, and every other type drops
			// SC, TD and TF.
			switch(_sensortype)
			{
				case MeasurementTableParameterSensorTypes.SBP:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.TF);
					break;
				}
				case MeasurementTableParameterSensorTypes.MIO:
				{
					break;
				}
				default:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.SC);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.TD);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.TF);
					break;
				}
			}
			// RECYC keeps GS and drops the D, PT and EX add-ons. RECYCM keeps those and drops GS.
			// Every other type drops all of them.
			switch(_sensortype)
			{
				case MeasurementTableParameterSensorTypes.RECYC:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dplus);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dminus);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dmult);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Ddiv);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dminmax);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.PT);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.EX);
					break;
				}
				case MeasurementTableParameterSensorTypes.RECYCM:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.GS);
					break;
				}
				default:
				{
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dplus);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dminus);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dmult);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Ddiv);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.Dminmax);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.PT);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.EX);
					_sensoraddonlist.Reset(MeasurementTableSensorAddOns.GS);
					break;
				}
			}
		}
	}
}
