/*
 * Turns a sensor-database value into display text and back, choosing by a SensorDatabaseParamTypes
 * binding parameter. When ProfileModel.Instance.DeviceUnitActive is set, the number is converted
 * between the base unit and the device unit chosen in the profile through the Unit*List
 * singletons, then formatted with the profile's decimal places. Otherwise each type is handed to
 * its own converter from the Base and Profile converter sets. The flag, units and decimal places
 * are read from the shared ProfileModel on every call, so a change there affects the next
 * conversion without rebuilding this converter.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Profile.Converters;

namespace Commander.Core.Schema.Converters {
    /// <summary>
    /// If usage of device units is activated in profile module, the value is converted by the unit lists
    /// Otherwise old value converters are used
    /// </summary>
    public class DeviceUnitsValueConverter : IMvxValueConverter {
        /// <summary>
        /// Returns a formatted string for each handled type, but a boxed Double.NaN when the
        /// parameter is not a SensorDatabaseParamTypes or names a type without a case, so a binding
        /// target must cope with both a string and a double.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (parameter is SensorDatabaseParamTypes) {
                SensorDatabaseParamTypes type = (SensorDatabaseParamTypes)parameter;
                if (ProfileModel.Instance.DeviceUnitActive) {
                    // The input is parsed once into a double taken to be in the base unit; every
                    // unit-mode case below converts this same number.
                    double result = ValueHelper.ObjectToFloat(value);
                    switch (type) {
                        case SensorDatabaseParamTypes.WaterLevel:
                            // Water level first goes through the profile height conversion and
                            // only then into the selected distance unit; ConvertBack undoes these
                            // two steps in the opposite order, so the two methods must stay
                            // mirrored.
                            result = ProfileConverterHelper.ProfileHeightConvert(null, result);
                            result = UnitDistanceList.Instance.ValueFromBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDistance);
                            // Water level and velocity pass true as the last formatting argument,
                            // while discharge, area, percent and distance pass false.
                            return ValueHelper.FloatToString(result, ProfileModel.Instance.DeviceDecimalPlacesDistance, true);
                        case SensorDatabaseParamTypes.Velocity:
                            result = UnitVelocityList.Instance.ValueFromBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeVelocity);
                            return ValueHelper.FloatToString(result, ProfileModel.Instance.DeviceDecimalPlacesVelocity, true);
                        case SensorDatabaseParamTypes.Discharge:
                            result = UnitDischargeList.Instance.ValueFromBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDischarge);
                            return ValueHelper.FloatToString(result, ProfileModel.Instance.DeviceDecimalPlacesDischarge, false);
                        case SensorDatabaseParamTypes.Area:
                            result = UnitAreaList.Instance.ValueFromBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeArea);
                            return ValueHelper.FloatToString(result, ProfileModel.Instance.DeviceDecimalPlacesArea, false);
                        // Percent has no unit list: the value is only formatted, always with two
                        // decimal places, and ConvertBack returns the parsed number unchanged.
                        case SensorDatabaseParamTypes.Percent:
                            return ValueHelper.FloatToString(result, 2, false);
                        // Distance uses the same distance unit and decimal places as water level
                        // but skips the profile height conversion.
                        case SensorDatabaseParamTypes.Distance:
                            result = UnitDistanceList.Instance.ValueFromBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDistance);
                            return ValueHelper.FloatToString(result, ProfileModel.Instance.DeviceDecimalPlacesDistance, false);
                    }
                } else {
                    // In this mode a new converter instance is created on each call and given the
                    // raw value with null target type, parameter and culture, so those converters
                    // must not rely on these arguments.
                    switch (type) {
                        case SensorDatabaseParamTypes.WaterLevel:
                            return new ProfileHeightValueConverter().Convert(value, null, null, null);
                        case SensorDatabaseParamTypes.Velocity:
                            return new Base.Converters.VelocityValueConverter().Convert(value, null, null, null);
                        case SensorDatabaseParamTypes.Discharge:
                            return new Base.Converters.DischargeValueConverter().Convert(value, null, null, null);
                        case SensorDatabaseParamTypes.Area:
                            return new Base.Converters.AreaValueConverter().Convert(value, null, null, null);
                        case SensorDatabaseParamTypes.Percent:
                            // Percent is formatted by the k-factor converter in this mode.
                            return new Base.Converters.KFactorValueConverter().Convert(value, null, null, null);
                        case SensorDatabaseParamTypes.Distance:
                            return new Base.Converters.DistanceValueConverter().Convert(value, null, null, null);
                    }
                }
            }
            return Double.NaN;
        }

        /// <summary>
        /// Reverses Convert. In unit mode it parses the entered text and returns a boxed double in
        /// the base unit without any rounding; in the other mode the matching converter's
        /// ConvertBack result is returned as it is. A parameter that is not a
        /// SensorDatabaseParamTypes, or a type without a case, again yields Double.NaN.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (parameter is SensorDatabaseParamTypes) {
                SensorDatabaseParamTypes type = (SensorDatabaseParamTypes)parameter;
                if (ProfileModel.Instance.DeviceUnitActive) {
                    double result = ValueHelper.ObjectToFloat(value);
                    switch (type) {
                        case SensorDatabaseParamTypes.WaterLevel:
                            // The entered number is first brought back from the device distance
                            // unit to the base unit and only then passed through the inverse
                            // profile height conversion, the reverse of the order in Convert.
                            result = UnitDistanceList.Instance.ValueToBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDistance);
                            return ProfileConverterHelper.ProfileHeightConvertBack(null, result);
                        case SensorDatabaseParamTypes.Velocity:
                            return UnitVelocityList.Instance.ValueToBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeVelocity);
                        case SensorDatabaseParamTypes.Discharge:
                            return UnitDischargeList.Instance.ValueToBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDischarge);
                        case SensorDatabaseParamTypes.Area:
                            return UnitAreaList.Instance.ValueToBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeArea);
                        case SensorDatabaseParamTypes.Percent:
                            return result;
                        case SensorDatabaseParamTypes.Distance:
                            return UnitDistanceList.Instance.ValueToBaseAsFloat(result, ProfileModel.Instance.DeviceUnitTypeDistance);
                    }
                } else {
                    switch (type) {
                        case SensorDatabaseParamTypes.WaterLevel:
                            return new ProfileHeightValueConverter().ConvertBack(value, null, null, null);
                        case SensorDatabaseParamTypes.Velocity:
                            return new Base.Converters.VelocityValueConverter().ConvertBack(value, null, null, null);
                        case SensorDatabaseParamTypes.Discharge:
                            return new Base.Converters.DischargeValueConverter().ConvertBack(value, null, null, null);
                        case SensorDatabaseParamTypes.Area:
                            return new Base.Converters.AreaValueConverter().ConvertBack(value, null, null, null);
                        case SensorDatabaseParamTypes.Percent:
                            return new Base.Converters.KFactorValueConverter().ConvertBack(value, null, null, null);
                        case SensorDatabaseParamTypes.Distance:
                            return new Base.Converters.DistanceValueConverter().ConvertBack(value, null, null, null);
                    }
                }
            }
            return Double.NaN;
        }
    }
}
