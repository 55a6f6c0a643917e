/*
 * What a radar assessment plot shows. None, value 0, is the default.
 */
namespace Commander.Core.Communication.Helpers.RadarAssessment.Constants
{
    public enum RadarAssessmentPlotModes
    {
        None,
        RadarAssessment,
        Curves,
        Spectrum,
        Parameter,
        List,
    }
}
