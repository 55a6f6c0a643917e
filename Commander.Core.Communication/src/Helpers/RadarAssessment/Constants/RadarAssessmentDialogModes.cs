/*
 * Modes of the radar assessment dialog. Perform, value 0, is the default.
 */
namespace Commander.Core.Communication.Helpers.RadarAssessment.Constants
{
    public enum RadarAssessmentDialogModes
    {
        Perform,
        Open,
    }
}
