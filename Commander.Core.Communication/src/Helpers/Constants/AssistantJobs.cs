/*
 * Kinds of assistant workflow. None, value 0, is the default.
 */
namespace Commander.Core.Communication.Helpers.Constants
{
    public enum AssistantJobs
    {				
        None,			
        Connection,
        Radar,			
        ProfilerRadarMeasurement,
        DataImport,
        DataUpload,
        TracerCalibration,
    }
}
