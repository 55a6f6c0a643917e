/*
 * Names each measurement setup field (station, measurement, calibration) by its
 * TQProtocolConstants parameter id, so both sides use the same byte values. Because these are
 * const, code in other assemblies keeps the old value until it is recompiled.
 */
using Commander.Core.Protocol.Models.TQ;

namespace Commander.Core.Protocol.Helpers.TQ
{
    /// <summary>
    /// Parameter ids for TQParametersList.Add when a measurement setup is sent to an amplifier.
    /// They are the ids of TQProtocolConstants, which the list switches on.
    /// </summary>
    public static class TQCommandParameters
    {
        /// <summary>
        /// The station code is sent under the protocol's station id parameter.
        /// </summary>
        public const byte PARAMETER_ID_STATION_CODE = TQProtocolConstants.PARAM_ID_STATION_STATIONID;
        public const byte PARAMETER_ID_STATION_LOCATION = TQProtocolConstants.PARAM_ID_STATION_LOCATION;
        public const byte PARAMETER_ID_STATION_WATER = TQProtocolConstants.PARAM_ID_STATION_WATER;
        /// <summary>
        /// The observer is sent as the measurement's operators parameter.
        /// </summary>
        public const byte PARAMETER_ID_OBSERVER = TQProtocolConstants.PARAM_ID_MEASUREMENT_OPERATORS;
        public const byte PARAMETER_ID_TRACER_INPUT_AMOUNT = TQProtocolConstants.PARAM_ID_MEASUREMENT_TRACERAMOUNT;
        public const byte PARAMETER_ID_INPUT_SITE = TQProtocolConstants.PARAM_ID_MEASUREMENT_INPUTSITE;
        public const byte PARAMETER_ID_DISSOLUTION_DISTANCE = TQProtocolConstants.PARAM_ID_MEASUREMENT_DISSOLUTIONDISTANCE;
        public const byte PARAMETER_ID_WATER_LEVEL = TQProtocolConstants.PARAM_ID_MEASUREMENT_WATERLEVEL;
        /// <summary>
        /// Calibration id and coefficient belong to the calibration group, not to the measurement
        /// group.
        /// </summary>
        public const byte PARAMETER_ID_CALIBRATION_ID = TQProtocolConstants.PARAM_ID_CALIBRATION_CALIBRATIONID;
        public const byte PARAMETER_ID_CALIBRATION_COEFFICIENT = TQProtocolConstants.PARAM_ID_CALIBRATION_COEFFICIENT;
    }
}
