/*
 * Lists sensor states; DisconnectTask sets NotConnected only from Connected or NotConnected.
 */
namespace Commander.Core.Tracer.Helpers.MeasurementSensor.Constants
{
    public enum MeasurementSensorMode
    {
        Connected,
        NotConnected,
        NotInitialized
    }
}
