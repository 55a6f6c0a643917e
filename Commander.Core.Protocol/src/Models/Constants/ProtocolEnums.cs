/*
 * Declares the enums for delay modes, error outcomes, message kinds, parameters and protocol
 * variants. In each enum the first member is None with value 0, which is explicit only in
 * ProtocolTypes, so a default or unset value reads as None. Members take values by position, so
 * inserting one in the middle renumbers every later member.
 */
using System;

namespace Commander.Core.Protocol.Models.Constants
{
    public enum ProtocolDelayModes
    {
        None,
        Wait,
        Stream,
        Part
    }

    public enum ProtocolErrors
    {
        None,
        DeviceError,
        RequestComplexeKeyInvalid,
        RequestDeviceNumberInvalid,
        RequestTooLong,
        RequestTimedOut,
        RequestUnknownException,
        ResponseProtocolWrong,
        ResponseCRC16Invalid,
        ResponseComplexeKeyWrong,
        ResponseDeviceNumberWrong,
        ResponseMessageIDWrong,
        ResponseContentWrong,
        ResponseContentCommandCountWrong,
        ResponseCommandNotAvailable,
        ResponseUnknownError,
        ResponseFromStreaming,
        ResponseFromPushing,
        ResponseNoFraming,
        RetriggerTimedOut,
        RetriggerCRC16Invalid,
        ConnectionStreamWrapper,
        ConnectionLost,
        DelayCancelBeforeWaitTimedOut
    }

    public enum ProtocolMessages
    {
        None,

        Identify,
        Read,
        Write,
        Answer,
        Message,
        TemporaryWrite,
        Silent
    }

    /// <summary>
    /// This enum is not one-to-one with the PARAM_ID letters. It has a single DateTime member where
    /// the constants have separate "D" and "Z" letters, and ConfigCount and LanguageCount have no
    /// letter of their own.
    /// </summary>
    public enum ProtocolParameters
    {
        None,

        OperatingSystem,
        DeviceType,
        SetupVersion,
        ConfigID,
        ConfigCount,
        LanguageID,
        LanguageCount,
        EpromCrc,
        SoftwareVersion,
        HardwareVersion,
        SerialNumber,
        OverlayNumber,
        ErrorCode,
        ConnectionPort,
        DeviceLabel,
        DeviceClass,
        BitPattern,
        Recovery,
        PushPull,
        StationNumber,
        MelvatoID,
        SetupHash,
        RingBufferSize,
        DateTime,
        DataPointer,
        DataPointerNumber,
        DataPointerEnd,
        DataGapMessage,
        DataPointerReparameterization
    }

    public enum ProtocolTypes
    {
        None = 0,
        MelvatoProtocol,
        BatchMode,
        TestMode,
        RC,
        TQAmp
    }
}
