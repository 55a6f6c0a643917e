/*
 * Converts a sensor database parameter type into its localized name for MvvmCross bindings,
 * mapping each named member to one LanguageMng key in a single switch. Most members read a
 * Param-prefixed key, while some, such as Wind, Percent and Other, read Base-prefixed keys, and
 * FlowSum reads a MeasurementValue key. Unlike the radar converters there is no Unknown case;
 * Other is the named catch-all and reads BaseOther.
 */
using System;
using System.Globalization;
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.SensorDatabase.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Schema.Converters.SensorDatabase
{
    public class SensorDatabaseParamTypesValueConverter : MvxValueConverter<SensorDatabaseParamTypes, string>
    {
        protected override string Convert(SensorDatabaseParamTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            // The switch matches by value, so the order of cases only affects readability; each
            // member appears once and returns at once.
            switch (value)
            {
                case SensorDatabaseParamTypes.Temperature:
                    return LanguageMng.Instance.GetString("ParamTemperature");
                // Humidity reads the ParamRelativeHumidity key, so its text is found under
                // relative humidity rather than under the member name.
                case SensorDatabaseParamTypes.Humidity:
                    return LanguageMng.Instance.GetString("ParamRelativeHumidity");
                case SensorDatabaseParamTypes.WaterLevel:
                    return LanguageMng.Instance.GetString("ParamWaterLevel");
                case SensorDatabaseParamTypes.SnowDepth:
                    return LanguageMng.Instance.GetString("ParamSnowDepth");
                case SensorDatabaseParamTypes.GlobalRadiation:
                    return LanguageMng.Instance.GetString("ParamGlobalRadiation");
                case SensorDatabaseParamTypes.AirPressure:
                    return LanguageMng.Instance.GetString("ParamAirPressure");
                case SensorDatabaseParamTypes.Distance:
                    return LanguageMng.Instance.GetString("ParamDistance");
                case SensorDatabaseParamTypes.Conductivity:
                    return LanguageMng.Instance.GetString("ParamConductivity");
                case SensorDatabaseParamTypes.WindSpeed:
                    return LanguageMng.Instance.GetString("ParamWindSpeed");
                case SensorDatabaseParamTypes.WindDirection:
                    return LanguageMng.Instance.GetString("ParamWindDirection");
                case SensorDatabaseParamTypes.Precipitation:
                    return LanguageMng.Instance.GetString("ParamPrecipitation");
                // Wind reads BaseWind while WindSpeed and WindDirection read Param keys, so the
                // three texts live under different key prefixes.
                case SensorDatabaseParamTypes.Wind:
                    return LanguageMng.Instance.GetString("BaseWind");
                // Velocity and Discharge share ParamVelocity and ParamDischarge with the radar
                // analog output converter, so editing those texts changes both views.
                case SensorDatabaseParamTypes.Velocity:
                    return LanguageMng.Instance.GetString("ParamVelocity");
                case SensorDatabaseParamTypes.Discharge:
                    return LanguageMng.Instance.GetString("ParamDischarge");
                case SensorDatabaseParamTypes.PrecipitationIntensity:
                    return LanguageMng.Instance.GetString("ParamPrecipitationIntensity");
                case SensorDatabaseParamTypes.Hail:
                    return LanguageMng.Instance.GetString("ParamHail");
                // Hail and HailIntensity, like Precipitation and PrecipitationIntensity, read
                // separate keys so the two in each pair can be labelled differently.
                case SensorDatabaseParamTypes.HailIntensity:
                    return LanguageMng.Instance.GetString("ParamHailIntensity");
                case SensorDatabaseParamTypes.Salinity:
                    return LanguageMng.Instance.GetString("ParamSalinity");
                case SensorDatabaseParamTypes.TotalDissolvedSolids:
                    return LanguageMng.Instance.GetString("ParamTotalDissolvedSolids");
                case SensorDatabaseParamTypes.Extension:
                    return LanguageMng.Instance.GetString("ParamExtension");
                case SensorDatabaseParamTypes.Evaporation:
                    return LanguageMng.Instance.GetString("ParamEvaporation");
                // Percent reads BasePercent and SWE reads ParamSnowWaterEquivalent; neither key
                // repeats the member name.
                case SensorDatabaseParamTypes.Percent:
                    return LanguageMng.Instance.GetString("BasePercent");
                case SensorDatabaseParamTypes.SWE:
                    return LanguageMng.Instance.GetString("ParamSnowWaterEquivalent");
                case SensorDatabaseParamTypes.Density:
                    return LanguageMng.Instance.GetString("ParamDensity");
                // SnowDensity has its own key apart from the general Density key, so the two can
                // be worded differently.
                case SensorDatabaseParamTypes.SnowDensity:
                    return LanguageMng.Instance.GetString("ParamSnowDensity");
                case SensorDatabaseParamTypes.Thickness:
                    return LanguageMng.Instance.GetString("ParamThickness");
                case SensorDatabaseParamTypes.Area:
                    return LanguageMng.Instance.GetString("ParamArea");
                // FlowSum is the one member here whose key starts with MeasurementValue.
                case SensorDatabaseParamTypes.FlowSum:
                    return LanguageMng.Instance.GetString("MeasurementValueFlowSum");
                case SensorDatabaseParamTypes.Supply:
                    return LanguageMng.Instance.GetString("BaseSupply");
                case SensorDatabaseParamTypes.Concentration:
                    return LanguageMng.Instance.GetString("ParamConcentration");
                // Weight, Turbidity, Content, Angle and Decibel each read a Param key named after
                // the member.
                case SensorDatabaseParamTypes.Weight:
                    return LanguageMng.Instance.GetString("ParamWeight");
                case SensorDatabaseParamTypes.Turbidity:
                    return LanguageMng.Instance.GetString("ParamTurbidity");
                case SensorDatabaseParamTypes.Content:
                    return LanguageMng.Instance.GetString("ParamContent");
                case SensorDatabaseParamTypes.Angle:
                    return LanguageMng.Instance.GetString("ParamAngle");
                case SensorDatabaseParamTypes.Decibel:
                    return LanguageMng.Instance.GetString("ParamDecibel");
                // SnowIceSensor, AirTemperatureHumiditySensor and WaterQuality read Base keys that
                // drop the Sensor suffix, while SurfaceTemperature and FlowVelocity read Param
                // keys.
                case SensorDatabaseParamTypes.SnowIceSensor:
                    return LanguageMng.Instance.GetString("BaseSnowIce");
                case SensorDatabaseParamTypes.SurfaceTemperature:
                    return LanguageMng.Instance.GetString("ParamSurfaceTemperature");
                case SensorDatabaseParamTypes.AirTemperatureHumiditySensor:
                    return LanguageMng.Instance.GetString("BaseTemperatureHumidity");
                case SensorDatabaseParamTypes.WaterQuality:
                    return LanguageMng.Instance.GetString("BaseWaterQuality");
                case SensorDatabaseParamTypes.FlowVelocity:
                    return LanguageMng.Instance.GetString("ParamFlowVelocity");
                // Other is a named member with its own BaseOther text, distinct from the question
                // mark returned for values with no case.
                case SensorDatabaseParamTypes.Other:
                    return LanguageMng.Instance.GetString("BaseOther");
                default:
                    // Reached for any value not listed above, such as an enum member without a
                    // case here or an out-of-range integer; no language lookup happens.
                    return "?";
            }
        }
    }
}
