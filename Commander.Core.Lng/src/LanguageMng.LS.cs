/*
 * Gives compile-checked access to translated texts for settings, measurement tables and units, so
 * callers write LS.BaseOn instead of a string key. Because LS is nested inside LanguageMng, the
 * bare Instance in each property is the enclosing class's shared instance. No text is cached:
 * every read calls GetString again, so a text read after the culture changes comes in the new
 * language, while a caller that stored the string keeps the old one.
 */
namespace Commander.Core.Lng
{
    public sealed partial class LanguageMng
    {
        /// <summary>
        ///     Strongly typed texts of the lookup: each property gives the text of the key of its name
        ///     in the current culture, through GetString.
        /// </summary>
        public static class LS
        {
            /// <summary>
            /// nameof makes the key exactly the identifier, so renaming a property changes which
            /// key is looked up while every caller still compiles; the resource key has to be
            /// renamed with it.
            /// </summary>
            public static string BaseHigh => Instance.GetString(nameof(BaseHigh));
            public static string BaseLow => Instance.GetString(nameof(BaseLow));
            public static string BaseMedium => Instance.GetString(nameof(BaseMedium));
            public static string BaseOff => Instance.GetString(nameof(BaseOff));
            public static string BaseOn => Instance.GetString(nameof(BaseOn));
            public static string BasePosition => Instance.GetString(nameof(BasePosition));
            public static string BaseSeparator => Instance.GetString(nameof(BaseSeparator));
            public static string BaseSeparatorComma => Instance.GetString(nameof(BaseSeparatorComma));
            public static string BaseSeparatorPoint => Instance.GetString(nameof(BaseSeparatorPoint));
            public static string BaseWeak => Instance.GetString(nameof(BaseWeak));
            /// <summary>
            /// The four measurement trigger texts and the three sensor supply texts below are
            /// separate keys; which one a setting shows is chosen by the caller, not here.
            /// </summary>
            public static string CommonSettingsParameterMeasurementTriggerAll => Instance.GetString(nameof(CommonSettingsParameterMeasurementTriggerAll));
            public static string CommonSettingsParameterMeasurementTriggerInterval => Instance.GetString(nameof(CommonSettingsParameterMeasurementTriggerInterval));
            public static string CommonSettingsParameterMeasurementTriggerSDI12RS485 => Instance.GetString(nameof(CommonSettingsParameterMeasurementTriggerSDI12RS485));
            public static string CommonSettingsParameterMeasurementTriggerTrigger => Instance.GetString(nameof(CommonSettingsParameterMeasurementTriggerTrigger));
            public static string CommonSettingsParameterNo => Instance.GetString(nameof(CommonSettingsParameterNo));
            public static string CommonSettingsParameterSupplyAlwaysOff => Instance.GetString(nameof(CommonSettingsParameterSupplyAlwaysOff));
            public static string CommonSettingsParameterSupplyAlwaysOn => Instance.GetString(nameof(CommonSettingsParameterSupplyAlwaysOn));
            public static string CommonSettingsParameterSupplySwitched => Instance.GetString(nameof(CommonSettingsParameterSupplySwitched));
            public static string CommonSettingsParameterYes => Instance.GetString(nameof(CommonSettingsParameterYes));
            /// <summary>
            /// The key is the identifier exactly as written, including its first word, so these
            /// three properties match resource keys only in this spelling.
            /// </summary>
            public static string InpuSettingsLabelSensorSupply12V14V => Instance.GetString(nameof(InpuSettingsLabelSensorSupply12V14V));
            public static string InpuSettingsLabelSensorSupply12V14VSW2 => Instance.GetString(nameof(InpuSettingsLabelSensorSupply12V14VSW2));
            public static string InpuSettingsLabelSensorSupplySW2 => Instance.GetString(nameof(InpuSettingsLabelSensorSupplySW2));
            /// <summary>
            /// Time base and wind type texts come as one key per option, so a new option needs both
            /// a property here and a matching key in the resources.
            /// </summary>
            public static string MeasurementTableTimeBaseDay => Instance.GetString(nameof(MeasurementTableTimeBaseDay));
            public static string MeasurementTableTimeBaseHour => Instance.GetString(nameof(MeasurementTableTimeBaseHour));
            public static string MeasurementTableTimeBaseMinute => Instance.GetString(nameof(MeasurementTableTimeBaseMinute));
            public static string MeasurementTableTimeBaseNone => Instance.GetString(nameof(MeasurementTableTimeBaseNone));
            public static string MeasurementTableTimeBaseSecond => Instance.GetString(nameof(MeasurementTableTimeBaseSecond));
            public static string MeasurementTableWindTypeDirection => Instance.GetString(nameof(MeasurementTableWindTypeDirection));
            public static string MeasurementTableWindTypeMaxSpeedAndDirection => Instance.GetString(nameof(MeasurementTableWindTypeMaxSpeedAndDirection));
            public static string MeasurementTableWindTypeSpeed => Instance.GetString(nameof(MeasurementTableWindTypeSpeed));
            public static string MeasurementTableWindTypeSpeedAndDirection => Instance.GetString(nameof(MeasurementTableWindTypeSpeedAndDirection));
            public static string ParameterExposureLockDisplay => Instance.GetString(nameof(ParameterExposureLockDisplay));
            public static string ParameterExposureLockDisplayData => Instance.GetString(nameof(ParameterExposureLockDisplayData));
            public static string ParameterUnknown => Instance.GetString(nameof(ParameterUnknown));
            /// <summary>
            /// The underscore and the letter case are part of the key, since nameof keeps the
            /// identifier unchanged.
            /// </summary>
            public static string UnitTime_s => Instance.GetString(nameof(UnitTime_s));
        }
    }
}
