/*
 * Holds the conversion constants, grouped by quantity. For each unit there is a FACTOR that
 * relates it to the unit in its group whose factor is 1, and often a DECIMALPLACES count and a
 * UNIT symbol string. A few groups add an OFFSET. The constants for one unit share a name suffix,
 * so they line up as the arguments of UnitDictionary.AddUnit, which wraps them in a UnitObject.
 * Not every factor has a matching count or symbol, and some groups hold only a factor.
 */
namespace Melvato.Core.Common.Helpers.Unit.Constants {
    /// <summary>
    /// Every member is const, so each value is copied into an assembly that reads it when that
    /// assembly is built. After a change here, those assemblies must be rebuilt to see the new
    /// value.
    /// </summary>
    public class UnitConstants {
        #region DISTANCE
        /// <summary>
        /// Distance factors give meters per unit: 1 km is 1000 m and 1 mi is 1609.344 m, so 2.5 mi
        /// × 1609.344 gives 4023.36 m.
        /// </summary>
        public const double DISTANCE_FACTOR_M = 1;
        public const double DISTANCE_FACTOR_KM = 1000;
        public const double DISTANCE_FACTOR_DM = 0.1;
        public const double DISTANCE_FACTOR_CM = 0.01;
        public const double DISTANCE_FACTOR_MM = 0.001;
        public const double DISTANCE_FACTOR_UM = 0.000001;
        /// <summary>
        /// The foot and inch factors are the exact definitions, 0.3048 m and 0.0254 m. The yard
        /// factor is three feet, 0.9144 m.
        /// </summary>
        public const double DISTANCE_FACTOR_FT = 0.3048;
        public const double DISTANCE_FACTOR_IN = 0.0254;
        public const double DISTANCE_FACTOR_YD = 0.9144000000000001;
        public const double DISTANCE_FACTOR_MI = 1609.344;
        /// <summary>
        /// DISTANCE_FACTOR_SM and DISTANCE_FACTOR_UM have no decimal-places count or symbol in this
        /// group.
        /// </summary>
        public const double DISTANCE_FACTOR_SM = 1852;

        /// <summary>
        /// The SI counts below km all resolve to one millimetre: 3 places of m, 2 of dm, 1 of cm
        /// and 0 of mm. The 4 places of km give 0.0001 km, which is 0.1 m.
        /// </summary>
        public const int DISTANCE_DECIMALPLACES_M = 3;
        public const int DISTANCE_DECIMALPLACES_KM = 4;
        public const int DISTANCE_DECIMALPLACES_DM = 2;
        public const int DISTANCE_DECIMALPLACES_CM = 1;
        public const int DISTANCE_DECIMALPLACES_MM = 0;

        public const int DISTANCE_DECIMALPLACES_FT = 3;
        public const int DISTANCE_DECIMALPLACES_IN = 1;
        public const int DISTANCE_DECIMALPLACES_YD = 3;
        public const int DISTANCE_DECIMALPLACES_MI = 4;

        public const string DISTANCE_UNIT_M = "m";
        public const string DISTANCE_UNIT_KM = "km";
        public const string DISTANCE_UNIT_DM = "dm";
        public const string DISTANCE_UNIT_CM = "cm";
        public const string DISTANCE_UNIT_MM = "mm";
        public const string DISTANCE_UNIT_FT = "ft";
        public const string DISTANCE_UNIT_IN = "in";
        public const string DISTANCE_UNIT_YD = "yd";
        public const string DISTANCE_UNIT_MI = "mi";
        #endregion

        #region VELOCITY
        /// <summary>
        /// Velocity factors give m/s per unit. KM_PER_H is 1000 / 3600 and MI_PER_H is 1609.344 /
        /// 3600 = 0.44704, so 90 km/h × 0.27778 gives about 25 m/s.
        /// </summary>
        public const double VELOCITY_FACTOR_M_PER_S = 1;
        public const double VELOCITY_FACTOR_CM_PER_S = 0.01;
        public const double VELOCITY_FACTOR_MM_PER_S = 0.001;
        public const double VELOCITY_FACTOR_KM_PER_H = 0.2777777777777778;
        /// <summary>
        /// FT_PER_S and IN_PER_S equal the distance factors for ft and in, because their time unit
        /// is the second, the same as the base.
        /// </summary>
        public const double VELOCITY_FACTOR_FT_PER_S = 0.3048;
        public const double VELOCITY_FACTOR_IN_PER_S = 0.0254;
        public const double VELOCITY_FACTOR_MI_PER_H = 0.44704;
        /// <summary>
        /// Written as a quotient, 1852 m over 3600 s, which is about 0.51444 m/s.
        /// </summary>
        public const double VELOCITY_FACTOR_KN = 1852.0 / 3600.0;

        public const int VELOCITY_DECIMALPLACES_M_PER_S = 3;
        public const int VELOCITY_DECIMALPLACES_CM_PER_S = 1;
        public const int VELOCITY_DECIMALPLACES_MM_PER_S = 0;
        public const int VELOCITY_DECIMALPLACES_KM_PER_H = 2;

        public const int VELOCITY_DECIMALPLACES_FT_PER_S = 3;
        public const int VELOCITY_DECIMALPLACES_IN_PER_S = 1;
        public const int VELOCITY_DECIMALPLACES_MI_PER_H = 2;
        public const int VELOCITY_DECIMALPLACES_KN = 2;

        public const string VELOCITY_UNIT_M_PER_S = "m/s";
        public const string VELOCITY_UNIT_CM_PER_S = "cm/s";
        public const string VELOCITY_UNIT_MM_PER_S = "mm/s";
        public const string VELOCITY_UNIT_KM_PER_H = "km/h";
        public const string VELOCITY_UNIT_FT_PER_S = "ft/s";
        public const string VELOCITY_UNIT_IN_PER_S = "in/s";
        public const string VELOCITY_UNIT_MI_PER_H = "mph";
        public const string VELOCITY_UNIT_KN = "kn";
        #endregion

        #region DISCHARGE
        /// <summary>
        /// Discharge factors give m³/s per unit. Each equals the matching VOLUME factor divided by
        /// a TIME factor: ACFT_PER_H is 1233.4818375475202 / 3600 ≈ 0.342634, MEGAL_PER_DAY is 1000
        /// / 86400 ≈ 0.011574, and USGAL_PER_MIN is 0.0037854117839999997 / 60 ≈ 0.0000630902.
        /// </summary>
        public const double DISCHARGE_FACTOR_M3_PER_S = 1;
        public const double DISCHARGE_FACTOR_M3_PER_H = 0.0002777777777777778;//1/3600
        public const double DISCHARGE_FACTOR_L_PER_S = 0.0010000000000000002;//0.001
        public const double DISCHARGE_FACTOR_L_PER_MIN = 0.000016666666666666669;
        public const double DISCHARGE_FACTOR_FT3_PER_S = 0.028316846592000004;
        public const double DISCHARGE_FACTOR_MEGAL_PER_DAY = 0.011574074074074077;
        public const double DISCHARGE_FACTOR_ACFT_PER_H = 0.34263384376320005;
        public const double DISCHARGE_FACTOR_USGAL_PER_S = 0.0037854117839999997;
        public const double DISCHARGE_FACTOR_ENGAL_PER_S = 0.004546090000000002;
        public const double DISCHARGE_FACTOR_USGAL_PER_MIN = 0.000063090196399999989;

        public const int DISCHARGE_DECIMALPLACES_M3_PER_S = 3;
        public const int DISCHARGE_DECIMALPLACES_M3_PER_H = 1;
        public const int DISCHARGE_DECIMALPLACES_L_PER_S = 1;
        public const int DISCHARGE_DECIMALPLACES_L_PER_MIN = 3;
        public const int DISCHARGE_DECIMALPLACES_FT3_PER_S = 3;
        public const int DISCHARGE_DECIMALPLACES_MEGAL_PER_DAY = 3;
        public const int DISCHARGE_DECIMALPLACES_ACFT_PER_H = 3;
        public const int DISCHARGE_DECIMALPLACES_USGAL_PER_S = 3;
        public const int DISCHARGE_DECIMALPLACES_ENGAL_PER_S = 3;
        public const int DISCHARGE_DECIMALPLACES_USGAL_PER_MIN = 3;

        /// <summary>
        /// These symbols contain the character ³. UnitDictionary.HasUnit compares ordinally, so a
        /// lookup must pass that same character; a plain 3 does not match it.
        /// </summary>
        public const string DISCHARGE_UNIT_M3_PER_S = "m³/s";
        public const string DISCHARGE_UNIT_M3_PER_H = "m³/h";
        public const string DISCHARGE_UNIT_L_PER_S = "l/s";
        public const string DISCHARGE_UNIT_L_PER_MIN = "l/min";
        public const string DISCHARGE_UNIT_FT3_PER_S = "ft³/s";
        public const string DISCHARGE_UNIT_MEGAL_PER_DAY = "ML/d";
        public const string DISCHARGE_UNIT_ACFT_PER_H = "ac-ft/h";
        public const string DISCHARGE_UNIT_USGAL_PER_S = "USgal/s";
        public const string DISCHARGE_UNIT_ENGAL_PER_S = "ENgal/s";
        public const string DISCHARGE_UNIT_USGAL_PER_MIN = "GPM";
        #endregion

        #region AREA
        /// <summary>
        /// Area factors are the squares of the distance factors: FT2 is 0.3048² = 0.09290304 and
        /// IN2 is 0.0254² = 0.00064516. AREA_FACTOR_AC, 4046.8564224 m², has no count or symbol
        /// here.
        /// </summary>
        public const double AREA_FACTOR_M2 = 1;
        public const double AREA_FACTOR_DM2 = 0.010000000000000002;
        public const double AREA_FACTOR_CM2 = 0.0001;
        public const double AREA_FACTOR_MM2 = 0.000001;
        public const double AREA_FACTOR_FT2 = 0.09290304;
        public const double AREA_FACTOR_IN2 = 0.00064516;
        public const double AREA_FACTOR_YD2 = 0.8361273600000002;
        public const double AREA_FACTOR_AC = 4046.8564224;

        public const int AREA_DECIMALPLACES_M2 = 4;
        public const int AREA_DECIMALPLACES_DM2 = 2;
        public const int AREA_DECIMALPLACES_CM2 = 0;
        public const int AREA_DECIMALPLACES_MM2 = 0;
        public const int AREA_DECIMALPLACES_FT2 = 2;
        public const int AREA_DECIMALPLACES_IN2 = 2;
        public const int AREA_DECIMALPLACES_YD2 = 2;

        public const string AREA_UNIT_M2 = "m²";
        public const string AREA_UNIT_DM2 = "dm²";
        public const string AREA_UNIT_CM2 = "cm²";
        public const string AREA_UNIT_MM2 = "mm²";
        public const string AREA_UNIT_FT2 = "ft²";
        public const string AREA_UNIT_IN2 = "in²";
        public const string AREA_UNIT_YD2 = "yd²";
        #endregion

        #region VOLUME
        /// <summary>
        /// Volume factors give m³ per unit. FT3 and IN3 are the cubes of the foot and inch factors,
        /// for example 0.3048³ ≈ 0.0283168. L is 0.001 m³, ML is 0.000001 and MEGAL is 1000.
        /// </summary>
        public const double VOLUME_FACTOR_M3 = 1;

        public const double VOLUME_FACTOR_L = 0.0010000000000000002;
        public const double VOLUME_FACTOR_ML = 0.0000010000000000000002;

        public const double VOLUME_FACTOR_FT3 = 0.02831684659200000422;
        public const double VOLUME_FACTOR_IN3 = 0.000016387064;

        public const double VOLUME_FACTOR_MEGAL = 1000.0000000000002;
        public const double VOLUME_FACTOR_ACFT = 1233.4818375475202;
        public const double VOLUME_FACTOR_USGAL = 0.0037854117839999997;
        public const double VOLUME_FACTOR_ENGAL = 0.004546090000000002;

        public const int VOLUME_DECIMALPLACES_M3 = 6;
        public const int VOLUME_DECIMALPLACES_L = 4;
        public const int VOLUME_DECIMALPLACES_ML = 1;
        /// <summary>
        /// VOLUME_DECIMALPLACES_ML_TQ has no factor or symbol of its own in this group.
        /// </summary>
        public const int VOLUME_DECIMALPLACES_ML_TQ = 2;
        public const int VOLUME_DECIMALPLACES_FT3 = 5;
        public const int VOLUME_DECIMALPLACES_MEGAL = 6;
        public const int VOLUME_DECIMALPLACES_ACFT = 6;
        public const int VOLUME_DECIMALPLACES_USGAL = 6;
        public const int VOLUME_DECIMALPLACES_ENGAL = 6;

        public const string VOLUME_UNIT_L = "l";
        public const string VOLUME_UNIT_ML = "ml";
        public const string VOLUME_UNIT_M3 = "m³";
        public const string VOLUME_UNIT_FT3 = "ft³";
        public const string VOLUME_UNIT_ACFT = "ac-ft";
        public const string VOLUME_UNIT_USGAL = "US gal";
        public const string VOLUME_UNIT_ENGAL = "EN gal";
        /// <summary>
        /// VOLUME_UNIT_ML is "ml" and this one is "ML". HasUnit ignores case, so if both sit in one
        /// UnitDictionary, a lookup of either returns whichever entry is enumerated first.
        /// </summary>
        public const string VOLUME_UNIT_MEGAL = "ML";
        #endregion

        #region CONCENTRATION
        /// <summary>
        /// Concentration factors are relative to G_PER_L, with MG_PER_L at about 0.001 and UG_PER_L
        /// at about 0.000001. Each value is written just below that power of ten.
        /// </summary>
        public const double CONCENTRATION_FACTOR_G_PER_L = 0.9999999999999998;
        public const double CONCENTRATION_FACTOR_MG_PER_L = 0.0009999999999999998;
        public const double CONCENTRATION_FACTOR_UG_PER_L = 0.0000009999999999999997;

        public const int CONCENTRATION_DECIMALPLACES_G_PER_L = 2;
        public const int CONCENTRATION_DECIMALPLACES_MG_PER_L = 2;
        public const int CONCENTRATION_DECIMALPLACES_UG_PER_L = 2;

        public const string CONCENTRATION_UNIT_G_PER_L = "g/l";
        /// <summary>
        /// The string "mg/l" is also DENSITY_UNIT_MG_PER_L, so HasUnit cannot tell the two apart by
        /// symbol and returns the first match.
        /// </summary>
        public const string CONCENTRATION_UNIT_MG_PER_L = "mg/l";
        #endregion

        #region MASS
        /// <summary>
        /// Mass factors give kg per unit. LB is 0.45359237, and OZ is that divided by 16, which is
        /// 0.028349523125.
        /// </summary>
        public const double MASS_FACTOR_KG = 1;
        public const double MASS_FACTOR_G = 0.001;
        public const double MASS_FACTOR_MG = 0.000001;
        public const double MASS_FACTOR_UG = 0.000000001;
        public const double MASS_FACTOR_LB = 0.45359237;
        public const double MASS_FACTOR_OZ = 0.028349523125;

        public const int MASS_DECIMALPLACES_KG = 3;
        public const int MASS_DECIMALPLACES_G = 3;
        public const int MASS_DECIMALPLACES_MG = 1;
        public const int MASS_DECIMALPLACES_UG = 0;
        public const int MASS_DECIMALPLACES_LB = 3;
        public const int MASS_DECIMALPLACES_OZ = 3;

        /// <summary>
        /// Only KG, G and MG have symbols; UG, LB and OZ have none.
        /// </summary>
        public const string MASS_UNIT_KG = "kg";
        public const string MASS_UNIT_G = "g";
        public const string MASS_UNIT_MG = "mg";

        #endregion

        #region TIME
        /// <summary>
        /// Time factors give seconds per unit: 1 h is 3600 s and 1 day is 86400 s. These are the
        /// divisors behind the DISCHARGE and PRECIPITATIONINTENSITY factors.
        /// </summary>
        public const double TIME_FACTOR_S = 1;
        public const double TIME_FACTOR_MIN = 60;
        public const double TIME_FACTOR_H = 3600;
        public const double TIME_FACTOR_DAY = 86400;
        public const double TIME_FACTOR_MS = 0.001;
        public const double TIME_FACTOR_US = 0.000001;

        public const int TIME_DECIMALPLACES_S = 3;
        public const int TIME_DECIMALPLACES_MS = 0;

        public const string TIME_UNIT_S = "s";
        public const string TIME_UNIT_MS = "ms";
        #endregion

        #region VOLTAGE
        /// <summary>
        /// Voltage, current and resistance use plain powers of ten against their factor-1 unit.
        /// Only voltage has decimal-places counts, and none of the three has symbols.
        /// </summary>
        public const double VOLTAGE_FACTOR_V = 1;
        public const double VOLTAGE_FACTOR_MV = 0.001;

        public const int VOLTAGE_DECIMALPLACES_V = 4;
        public const int VOLTAGE_DECIMALPLACES_MV = 2;
        #endregion

        #region CURRENT
        public const double CURRENT_FACTOR_A = 1;
        public const double CURRENT_FACTOR_MA = 0.001;
        public const double CURRENT_FACTOR_UA = 0.000001;
        #endregion

        #region RESISTANCE
        public const double RESISTANCE_FACTOR_O = 1;
        public const double RESISTANCE_FACTOR_KO = 1000;
        #endregion

        #region FILESIZE
        /// <summary>
        /// KB is 1000 bytes here, not 1024, so 2048 B corresponds to 2.048 KB.
        /// </summary>
        public const double FILESIZE_FACTOR_B = 1;
        public const double FILESIZE_FACTOR_KB = 1000;
        #endregion

        #region TEMPERATURE
        /// <summary>
        /// Each temperature unit pairs a factor with an offset, and the values fit unit = °C ×
        /// factor + offset. For example, 100 °C gives 100 × 1.8 + 32 = 212 °F and 100 + 273.15 =
        /// 373.15 K. Here the factor maps the °C base into the unit, the opposite direction from
        /// the multiplicative factors above, so going back to °C means subtracting the offset and
        /// then dividing.
        /// </summary>
        public const double TEMPERATURE_FACTOR_C = 1;
        public const double TEMPERATURE_OFFSET_C = 0;
        public const double TEMPERATURE_FACTOR_F = 1.8;
        public const double TEMPERATURE_OFFSET_F = 32;
        public const double TEMPERATURE_FACTOR_K = 1;
        public const double TEMPERATURE_OFFSET_K = 273.15;

        public const int TEMPERATURE_DECIMALPLACES_C = 1;
        public const int TEMPERATURE_DECIMALPLACES_F = 1;
        public const int TEMPERATURE_DECIMALPLACES_K = 1;

        public const string TEMPERATURE_UNIT_C = "°C";
        public const string TEMPERATURE_UNIT_F = "°F";
        public const string TEMPERATURE_UNIT_K = "K";
        #endregion

        #region HUMIDITY
        /// <summary>
        /// Humidity, radiation and pressure each hold one unit with factor 1 and offset 0, so value
        /// × 1 + 0 leaves a reading unchanged.
        /// </summary>
        public const double HUMIDITY_FACTOR_RH = 1;
        public const double HUMIDITY_OFFSET_RH = 0;

        public const int HUMIDITY_DECIMALPLACES_RH = 1;
        #endregion

        #region RADIATION
        public const double RADIATION_FACTOR_W_PER_M2 = 1;
        public const double RADIATION_OFFSET_W_PER_M2 = 0;

        public const int RADIATION_DECIMALPLACES_W_PER_M2 = 0;
        #endregion

        #region PRESSURE
        public const double PRESSURE_FACTOR_HPA = 1;
        public const double PRESSURE_OFFSET_HPA = 0;

        public const int PRESSURE_DECIMALPLACES_HPA = 1;
        #endregion

        #region CONDUCTIVITY
        /// <summary>
        /// Conductivity factors are relative to S/cm: 1 S/m is 0.01 S/cm and 1 mS/cm is 0.001 S/cm.
        /// For example, 1500 µS/cm × 0.000001 gives 0.0015 S/cm, which is 1.5 mS/cm.
        /// </summary>
        public const double CONDUCTIVITY_FACTOR_US_PER_CM = 0.000001;
        public const double CONDUCTIVITY_FACTOR_S_PER_M = 0.01;
        public const double CONDUCTIVITY_FACTOR_S_PER_CM = 1;
        public const double CONDUCTIVITY_FACTOR_MS_PER_CM = 0.001;

        public const int CONDUCTIVITY_DECIMALPLACES_US_PER_CM = 2;
        public const int CONDUCTIVITY_DECIMALPLACES_S_PER_M = 3;
        public const int CONDUCTIVITY_DECIMALPLACES_S_PER_CM = 3;
        public const int CONDUCTIVITY_DECIMALPLACES_MS_PER_CM = 3;

        public const string CONDUCTIVITY_UNIT_US_PER_CM = "µS/cm";
        public const string CONDUCTIVITY_UNIT_S_PER_M = "S/m";
        public const string CONDUCTIVITY_UNIT_S_PER_CM = "S/cm";
        public const string CONDUCTIVITY_UNIT_MS_PER_CM = "mS/cm";
        #endregion

        #region ANGLE
        public const double ANGLE_FACTOR_DEGREE = 1;

        public const int ANGLE_DECIMALPLACES_DEGREE = 0;
        #endregion

        #region PERCENT
        /// <summary>
        /// Percent factors express a value as a fraction of 1: 45 in PERCENT × 0.01 gives 0.45, and
        /// 12 in PERMILLE × 0.001 gives 0.012.
        /// </summary>
        public const double PERCENT_FACTOR_DECIMAL = 1;
        public const double PERCENT_FACTOR_PERCENT = 0.01;
        public const double PERCENT_FACTOR_PERMILLE = 0.001;

        public const int PERCENT_DECIMALPLACES_DECIMAL = 2;
        public const int PERCENT_DECIMALPLACES_PERCENT = 2;
        public const int PERCENT_DECIMALPLACES_PERMILLE = 1;
        #endregion

        #region PRECIPITATIONINTENSITY
        /// <summary>
        /// Equals DISTANCE_FACTOR_MM / TIME_FACTOR_H, which is 0.001 / 3600, so 36 mm/h gives
        /// 0.00001 m/s. This group has no factor-1 entry of its own.
        /// </summary>
        public const double PRECIPITATIONINTENSITY_FACTOR_MM_PER_H = 0.00000027777777777777776;

        public const int PRECIPITATIONINTENSITY_DECIMALPLACES_MM_PER_H = 1;

        public const string PRECIPITATIONINTENSITY_UNIT_MM_PER_H = "mm/h";
        #endregion

        #region PARTSPERNOTATION
        public const double PARTSPERNOTATION_FACTOR_PPM = 1;
        /// <summary>
        /// Scales parts per thousand against the base ppm by 1000, since 1 ppt = 1000 ppm.
        /// </summary>
        public const double PARTSPERNOTATION_FACTOR_PPT = 1000;

        public const int PARTSPERNOTATION_DECIMALPLACES_PPM = 1;
        public const int PARTSPERNOTATION_DECIMALPLACES_PPT = 1;
        #endregion

        #region DECIBEL
        public const double DECIBEL_FACTOR_DECIBEL = 1;
        /// <summary>
        /// One bel is ten decibels, so BEL scales by 10 against the decibel base.
        /// </summary>
        public const double DECIBEL_FACTOR_BEL = 10;

        public const int DECIBEL_DECIMALPLACES_DECIBEL = 1;
        public const int DECIBEL_DECIMALPLACES_BEL = 1;
        #endregion

        #region DENSITY
        /// <summary>
        /// Density factors give kg/m³ per unit. One g/cm³ and one kg/l each equal 1000 kg/m³, and
        /// one mg/l equals 0.001 kg/m³. The values are written just below those round numbers.
        /// </summary>
        public const double DENSITY_FACTOR_G_PER_CM3 = 999.9999999999999;
        public const double DENSITY_FACTOR_KG_PER_M3 = 1;
        public const double DENSITY_FACTOR_KG_PER_L = 999.9999999999998;
        public const double DENSITY_FACTOR_MG_PER_L = 0.0009999999999999998;

        public const int DENSITY_DECIMALPLACES_G_PER_CM3 = 0;
        public const int DENSITY_DECIMALPLACES_KG_PER_M3 = 0;
        public const int DENSITY_DECIMALPLACES_KG_PER_L = 3;
        public const int DENSITY_DECIMALPLACES_MG_PER_L = 2;

        public const string DENSITY_UNIT_G_PER_CM3 = "g/cm³";
        public const string DENSITY_UNIT_KG_PER_M3 = "kg/m³";
        public const string DENSITY_UNIT_KG_PER_L = "kg/l";
        public const string DENSITY_UNIT_MG_PER_L = "mg/l";
        #endregion

        #region MISC
        /// <summary>
        /// A lone percent symbol. The PERCENT group above defines factors and decimal places but no
        /// symbol of its own.
        /// </summary>
        public const string UNIT_PERCENT = "%";
        #endregion
    }
}
