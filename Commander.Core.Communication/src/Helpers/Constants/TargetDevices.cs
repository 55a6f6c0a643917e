/*
 * Device families a connection targets, valued 0 to 6 in order. Both TargetDevice converters
 * switch on them.
 */
using Commander.Core.Lng;

namespace Commander.Core.Communication.Helpers.Constants
{
    public enum TargetDevices
    {
        MRL,
        RadarDevice,
        RQADMS,
        Logger,
        Sensor,
        Modbus,
        Check,
    }
}
