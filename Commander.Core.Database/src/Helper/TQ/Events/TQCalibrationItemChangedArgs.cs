/*
 * Pairs a sensor id with its changed calibration item; the constructor only stores both, without
 * checks, in public fields that stay writable.
 */
using Commander.Core.Database.Models.Items.TQ;

namespace Commander.Core.Database.Helper.TQ.Events
{
    public class TQCalibrationItemChangedArgs
    {
        public string SensorId;
        public TQCalibrationItem CalibrationItem;

        public TQCalibrationItemChangedArgs(string sensorid, TQCalibrationItem calibrationitem)
        {
            SensorId = sensorid;
            CalibrationItem = calibrationitem;
        }
    }
}
