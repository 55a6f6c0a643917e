using Melvato.Core.Common.Helpers.Strings;

namespace Commander.Core.Protocol.Models.TQ
{
    /// <summary>
    /// Byte-sized with implicit values, so codes follow declaration order; appending is the only
    /// change that keeps existing numbers.
    /// </summary>
    public enum TQErrorCodes : byte
    {
        None = 0x00,
        MeasurementAbortedByMenu,
        MeasurementAbortedByTimeOut,
        ParameterVNotFoundOrSent,
        MeasurementNotStarted,
        CommandNFailed,
        M_CommandFailed,
        R_CommandFailed,
        A_CommandFailed,
        G_CommandFailed,
        F_CommandFailed,
        CalibrationYNotFoundOrSent,
        CalibrationNotStarted,
        AdditionNotOk,
        DateTimeNotSet,
        ParameterNotSet,
        NoLiveDataSent,
        B_CommandFailed,
        D_CommandFailed,
        I_CommandFailed,
        J_CommandFailed,
        /// <summary>
        /// A model (e.g. a constant rate) has no values to save.
        /// </summary>
        TQErrorModelNoValues,
        /// <summary>
        /// The amplifier reports that no sensor is attached.
        /// </summary>
        NoSensor,
        /// <summary>
        /// The amplifier was reset while a measurement ran.
        /// </summary>
        TQmeasurementresetdetected
        
    }

    public enum TQProtocolStringTypes
    {
        None = 0x00,
        Value,
        Header,
        Calibration,
        Addition
    }

    /// <summary>
    /// Byte-sized with implicit values in declaration order; insert nothing in the middle, or every
    /// following code shifts.
    /// </summary>
    public enum TQStatusCodes : byte
    {
        None = 0x00,
        P_Ok_MeasurementFinishedByCommand,
        P_Ok_AllTasksFinished,
        MeasurementStartedByMenu,
        Q_MeasurementStartedByCommand,
        N_NoNewMeasurement,
        M_Finished,
        R_Finished,
        A_Finished,
        G_Finished,
        F_Finished,
        Y_CalibrationOk,
        CalibrationFinished,
        AdditionOk,
        DateTimeSetOk,
        ParameterSetOK

    }
}
