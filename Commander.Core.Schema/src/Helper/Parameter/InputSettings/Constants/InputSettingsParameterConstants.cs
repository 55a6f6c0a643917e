/*
 * Defines the enums used by the input settings for an external protocol: which protocol detail is
 * meant, which text field holds an ASCII string, and the binary and function options. All number
 * implicitly from 0.
 */
namespace Commander.Core.Schema.Helper.Parameter.InputSettings.Constants
{
    /// <summary>
    /// None is 0 and marks no detail; the remaining members follow in declaration order up to
    /// OutOfLength at 14.
    /// </summary>
    public enum InputSettingsExternalProtocolInfoTypes
    {
        None,

        All,

        Function,

        Length,

        Start,

        Separator,

        Stop,

        Trigger,

        Position,

        Value,

        ValueAlternate,

        DoubleValue,

        Protocol,

        OutOfRange,

        OutOfLength
    }

    /// <summary>
    /// Each non-None member names an ASCII text field, numbered 1 to 5.
    /// </summary>
    public enum InputSettingsExternalProtocolStringTypes
    {
        None,

        StartASCII,

        SeparatorASCII,

        StopASCII,

        TriggerASCII,

        ProtocolASCII
    }

    /// <summary>
    /// Only Off and Unknown are defined, at 0 and 1.
    /// </summary>
    public enum InputSettingsParameterExternalProtocolBinary
    {
        Off,

        Unknown
    }

    /// <summary>
    /// Off is 0, Position 1, Separator 2 and Unknown 3.
    /// </summary>
    public enum InputSettingsParameterExternalProtocolFunction
    {
        Off,

        Position,

        Separator,

        Unknown
    }
}
