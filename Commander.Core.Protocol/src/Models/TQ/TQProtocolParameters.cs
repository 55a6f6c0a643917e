/*
 * Names the TQ parameter id constants as members of a byte enum, so a parameter can be written by
 * name and cast to its byte id, or a byte id can be cast back to a name.
 */
namespace Commander.Core.Protocol.Models.TQ
{
    /// <summary>
    /// The parameter ids of TQProtocolConstants as one byte enum, cast to byte for the keys of
    /// TQParametersList. Ids from 146 up are app-side additions that never go to a sensor.
    /// </summary>
    public enum TQProtocolParameters : byte
    {
        /// <summary>
        /// Each value comes from a constant, so an id is changed only there. With byte as the base
        /// type, a constant outside 0 to 255 stops compilation, and two constants with one value
        /// would give two names for one id.
        /// </summary>
        Label = TQProtocolConstants.PARAM_ID_SENSOR_LABEL,
        StationID = TQProtocolConstants.PARAM_ID_STATION_STATIONID,
        Station_Location = TQProtocolConstants.PARAM_ID_STATION_LOCATION,
        Station_Water = TQProtocolConstants.PARAM_ID_STATION_WATER,
        /// <summary>
        /// Some member names differ from their constants: Observer takes the operators id,
        /// TracerInputAmount the tracer amount id, and Address the device address id.
        /// </summary>
        Observer = TQProtocolConstants.PARAM_ID_MEASUREMENT_OPERATORS,
        InputSite = TQProtocolConstants.PARAM_ID_MEASUREMENT_INPUTSITE,
        WaterLevel = TQProtocolConstants.PARAM_ID_MEASUREMENT_WATERLEVEL,
        DissolutionDistance = TQProtocolConstants.PARAM_ID_MEASUREMENT_DISSOLUTIONDISTANCE,
        CalibrationID = TQProtocolConstants.PARAM_ID_CALIBRATION_CALIBRATIONID,
        TracerInputAmount = TQProtocolConstants.PARAM_ID_MEASUREMENT_TRACERAMOUNT,
        Coefficient = TQProtocolConstants.PARAM_ID_CALIBRATION_COEFFICIENT,
        DeviceID = TQProtocolConstants.PARAM_ID_SENSOR_DEVICEID,
        Address = TQProtocolConstants.PARAM_ID_SENSOR_DEVICEADDRESS,
        FluorescenceType = TQProtocolConstants.PARAM_ID_SENSOR_FLUORESCENCETYPE,
        InitialVolume = TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_INITIALVOLUME,
        AdditionVolume = TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONVOLUME,
        AdditionConcentration = TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_ADDITIONCONCENTRATION,
        CalculationType = TQProtocolConstants.PARAM_ID_CALIBRATIONPARAM_CALCULATIONTYPE,
        RadioChannel = TQProtocolConstants.PARAM_ID_SENSOR_RADIOCHANNEL,

        /// <summary>
        /// From here the members take the PARAM_ID_ADD_ constants rather than the sensor, station,
        /// measurement and calibration ones.
        /// </summary>
        MeasurementMode = TQProtocolConstants.PARAM_ID_ADD_TQMEASUREMENTMODE,
        CreationTime = TQProtocolConstants.PARAM_ID_ADD_CREATETIME,
        BluetoothAddress = TQProtocolConstants.PARAM_ID_ADD_BLUETOOTHADDRESS,
        Station_Site = TQProtocolConstants.PARAM_ID_ADD_STATION_SITE,
        Station_Folder = TQProtocolConstants.PARAM_ID_ADD_STATION_FOLDER,
        Station_Latitude = TQProtocolConstants.PARAM_ID_ADD_STATION_LATITUDE,
        Station_Longitude = TQProtocolConstants.PARAM_ID_ADD_STATION_LONGITUDE,
        Station_Picture = TQProtocolConstants.PARAM_ID_ADD_STATION_PICTURE,
        Station_Comment = TQProtocolConstants.PARAM_ID_ADD_STATION_COMMENT
    }
}
