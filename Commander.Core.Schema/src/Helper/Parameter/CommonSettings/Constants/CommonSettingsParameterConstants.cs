/*
 * Defines the option sets for common device settings. Members carry no explicit values, so each
 * enum numbers from 0 in declaration order and ends with Unknown as its highest value.
 */
namespace Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants
{
    public enum CommonSettingsParameterDecimalSeparator
    {
        Comma,

        Dot,

        Unknown
    }

    public enum CommonSettingsParameterExposureLock
    {
        Off,

        Display,

        DisplayData,

        Unknown
    }

    public enum CommonSettingsParameterLCDContrast
    {
        Weak,

        Low,

        Medium,

        High,

        Unknown
    }

    /// <summary>
    /// All sits after the three single trigger options as a member of its own and is not combined
    /// from them; the enum is not marked as flags.
    /// </summary>
    public enum CommonSettingsParameterMeasurementTriggers
    {
        Interval,

        Trigger,

        SDI12RS485,

        All,

        Unknown
    }

    /// <summary>
    /// No is 0 and Yes is 1, so the numbering matches false and true when cast.
    /// </summary>
    public enum CommonSettingsParameterNoYes
    {
        No,

        Yes,

        Unknown
    }

    public enum CommonSettingsParameterOnOff
    {
        Off,

        On,

        Unknown
    }

    /// <summary>
    /// Off is 0, S10 is 1 and S30 is 2.
    /// </summary>
    public enum CommonSettingsParameterReset
    {
        Off,

        S10,

        S30,

        Unknown
    }

    /// <summary>
    /// Unlike the sensor supply enum, Switched is first here, so this set has no Off member at 0.
    /// </summary>
    public enum CommonSettingsParameterSupply
    {
        Switched,

        AlwaysOn,

        AlwaysOff,

        Unknown
    }
}
