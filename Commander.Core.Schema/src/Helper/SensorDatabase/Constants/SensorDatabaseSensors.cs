using System;
using System.Text;

#pragma warning disable 1591
namespace Commander.Core.Schema.Helper.SensorDatabase.Constants
{
    #region Enumerators

    // Represents the sensor types that got included to master file.
    public enum SensorDatabaseSensors : ushort
    {
        /// <summary>
        /// Backed by ushort; the values are explicit and sparse, so never rely on the order.
        /// </summary>
        None = 0, // unknown sensor

        #region MRL

        /// <summary>
        /// The MRL range runs from 1 to 31, with gaps.
        /// </summary>
        T_Pt1000 = 1, // PT1000
        T_NTC = 2, // NTC 2.252 ... 200.000
        T_AD592 = 3, // AD592
        Level_LMK = 4, // Level LMK
        Level_LMP = 5, // Level LMP
        Level_PTM = 6, // Sensor 81232-Versilon PTM 1076

        T_rH_HygroClip = 10, // Combined Temperature and Humidity Insert - HygroClip2-VH20
        T_rH_EE06 = 12, // 0 ... 80 Grad H2002/EE06
        T_rH_MP103 = 14, // TT3005
        T_rH_MP408 = 16, // TT3002

        T_SIR_CT_SF15_C8 = 18, // 13.030.07 A/D Converter

        Radiation_DK_RM_1 = 20, // SOM.-Nr. 25022 / DK RM 1

        Pressure_61302V = 21, // SOM.-Nr. 25028 / 61302V / 17285 / WXT520 (437796)

        Extension_SX80_4000_1R_KA = 23, // SOM.-Nr. 23007/3446884

        Conductivity_IFL_WTW = 25, // SOM.-Nr. 33001

        Precipitation_MR2 = 30, // SOM.-Nr. 80110 / MR2 (Rain Bucket)
        Precipitation_MR3 = 31, // SOM.-Nr. 53210 / MR3 (Tilting Bucket)

        #endregion

        #region Standard

        /// <summary>
        /// The standard sensors run from 32 to 47.
        /// </summary>
        Encoder_24R_140 = 32, // Encoder 24R/140
        Encoder_RU3100 = 33, // Drehgeber Typ RU3100/0365-S5N-0500
        Wind_05103 = 34, // Anemometer 05103 V
        SGE_20 = 35, // ShaftGearEssco 20
        SOMLEVEL_8 = 36, // SOMLEVEL 8
        SOMPULS_75 = 37, // SOMPULS 75
        RL = 38, // RL (Relaylevel)
        Fissurometer_50 = 39, // Crack gauge 50 (Fissurometer)
        Radiation_Schenk_8101 = 40, // SOM.-Nr. 80201
        Radiation_Schenk_8102 =41, // SOM.-Nr. 80202
        Wind_05103L = 42, // Anemometer 05103 LH
        SOMLEVEL_15 = 43, // SOMLEVEL 15
        SOMLEVEL_30 = 44, // SOMLEVEL 30
        SOMPULS_120 = 45, // SOMPULS 120
        Fissurometer_100 = 46, // Crack gauge 100 (Fissurometer)
        Evaporation_VDM = 47, // VDM

        #endregion

        #region Ultrasonic

        /// <summary>
        /// The ultrasonic and smart sensors start at 100.
        /// </summary>
        Hail_HDI = 100, // HDI - Hail Detector
        Rain_RHD = 101, // RHD - Rain and Hail Detector
        IDS_20 = 102, // IDS - Ice Detector
        RG_30 = 103, // RG-30 - Level Sensor
        RQ_30 = 104, // RQ-30 - Discharge Sensor
        SPA_2 = 105, // SP-A - Stationary Particle Analyzer
        SQ = 106, // SQ - Surface Velocity Sensor
        USH_9 = 107, // USH-9 - Snowdepth Sensor
        SOMQUALITY_C4E = 108, // SOM.-QualityFour-Electrochemical
        SOMQUALITY_DO = 109, // SOM.-QualityFour-DO
        SOMQUALITY_CTZN = 110, // SOM.-QualityFour-Conductivity/TDS/Salinity
        SOMQUALITY_TSS = 111, // SOM.-QualityFour-TSS
        SOMQUALITY_PHEHT = 112, // SOM.-QualityFour-pH/tryptDOPhan
        SOMQUALITY_NTU = 113, // SOM.-QualityFour-NTU
        SSG_2 = 114, // SSG-2/3 0.2 - 60 cm - Surface Snow Gun Sensor
        SV = 115, // SV - Surface Velocity Sensor
        SOMCAM_2S = 116, // SOMCAM 2S
        Velocity_Valeport_810 = 117, // Velocity Sensor Valeport 810
        PQ = 118, // SOM - Discharge Sensor
        SQ_ATEX = 119, // SQ - Surface Velocity Sensor ATEX
        Precipitation_NIWA_215 = 120, // NIWA - Rain and snow precipitation sensor
        Weather_SOM_ONE_300 = 121,
        Weather_SOM_ONE_500 = 122,
        Weather_SOM_ONE_550 = 123,
        Weather_SOM_ONE_551 = 124,
        Snowdrift_SND = 125,
        Sanddrift_SAD = 126,
        Temperature100 = 127,
        TemperatureThermocouple_J = 128,
        TemperatureThermocouple_K = 129,
        TemperatureThermocouple_T = 130,
        TemperatureThermocouple_N = 131,
        #endregion
    }
    #endregion
}
