/*
 * Defines compile-time default values for the analog settings parameters: sensor and extended
 * supply states, switch usage, holdback times, ADC rate, filter and input types, and the SDI-12
 * maximum measurement duration together with its minimum and maximum. Because these are const
 * fields, their values are copied into any code that uses them when that code is compiled, so
 * changing one takes effect only after the dependent code is rebuilt.
 */
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;

namespace Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants
{
    public class AnalogSettingsConstants
    {
        #region Sensor Supply
        /// <summary>
        /// Every sensor supply and reference output starts switched off.
        /// </summary>
        public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY5V12V_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
        public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY5V_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
        public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY12V_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
        public const AnalogSettingsParameterSensorSupplies SENSORSUPPLYSW2_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
        public const AnalogSettingsParameterSensorSupplies SENSORSUPPLY12V14V_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;
        public const AnalogSettingsParameterSensorSupplies SENSORREFERENCE2_5V_DEFAULT = AnalogSettingsParameterSensorSupplies.Off;

        public const AnalogSettingsParameterExtendedSupplies EXTENDEDSUPPLY_DEFAULT = AnalogSettingsParameterExtendedSupplies.Off;
        /// <summary>
        /// The 12 V or 14 V choice defaults to 12 V, even though the extended supply itself
        /// defaults to off.
        /// </summary>
        public const AnalogSettingsParameterExtendedSupplies SUPPLY12VOR14V_DEFAULT = AnalogSettingsParameterExtendedSupplies.U12V;
        /// <summary>
        /// Uses the shared on/off enum from the imported common settings namespace rather than an
        /// analog-specific one.
        /// </summary>
        public const CommonSettingsParameterOnOff SENSORSUPPLYEXTERNAL_DEFAULT = CommonSettingsParameterOnOff.Off;
        #endregion

        #region Switch
        public const AnalogSettingsParameterSwitchUsages SWITCHUSAGE_DEFAULT = AnalogSettingsParameterSwitchUsages.Off;
        #endregion

        #region Holdbacktime
        /// <summary>
        /// The general, active-sensor and passive-sensor holdback times all default to the same
        /// 0.1.
        /// </summary>
        public const double HOLDBACKTIME_DEFAULT = 0.1;
        public const double HOLDBACKTIME_ACTIVESENSORS_DEFAULT = 0.1;
        public const double HOLDBACKTIME_PASSIVESENSORS_DEFAULT = 0.1;
        #endregion

        #region ADC
        public const AnalogSettingsParameterADCRates ADCRATE_DEFAULT = AnalogSettingsParameterADCRates.Frequency_62Hz;
        public const AnalogSettingsParameterADCFilters ADCFILTER_DEFAULT = AnalogSettingsParameterADCFilters.Off;
        /// <summary>
        /// All three analog type defaults use the same input type.
        /// </summary>
        public const AnalogSettingsParameterAnalogTypes ANALOG3NTYPE_DEFAULT = AnalogSettingsParameterAnalogTypes.U2_5V;
        public const AnalogSettingsParameterAnalogTypes ANALOG4DTYPE_DEFAULT = AnalogSettingsParameterAnalogTypes.U2_5V;
        public const AnalogSettingsParameterAnalogTypes ANALOGTYPE_DEFAULT = AnalogSettingsParameterAnalogTypes.U2_5V;
        #endregion

        #region SDI-12
        /// <summary>
        /// The default of 20 lies inside the range set by the minimum of 1 and the maximum of 250
        /// below.
        /// </summary>
        public const int SDI12_MAXMEASUREMENTDURATION_DEFAULT = 20;
        public const int SDI12_MAXMEASUREMENTDURATION_MINIMUM = 1;
        public const int SDI12_MAXMEASUREMENTDURATION_MAXIMUM = 250;
        #endregion
    }
}
