/*
 * Identifiers for the setup assistant pages, grouped into logger, overlay, radar, profile and
 * quality-check blocks. The values are implicit and consecutive from 0, so inserting or reordering
 * a member shifts every later number and changes any stored or compared integer.
 */
namespace Commander.Core.Schema.Helper.SetupAssistant.Constants
{
    #region Enumerators

    /// <summary>
    /// SetupAssistant-Steps
    /// </summary>
    public enum SetupAssistantSteps
    {
        #region Logger

        None,

        LoggerCommon,
        LoggerTimeSettings,
        LoggerMeasurements,

        LoggerMessages,
        LoggerModem,
        LoggerDataTransmission,
        LoggerCamera,

        LoggerAnalogOutputs,
        LoggerDigitalOutputs,
        LoggerOutput,

        LoggerDigitalInput,

        LoggerConversionTableA,
        LoggerConversionTableB,

        #endregion

        #region Overlays

        /// <summary>
        /// The overlay steps take 14 to 18, directly after LoggerConversionTableB at 13. None is 0
        /// even though it sits in the Logger block.
        /// </summary>
        OverlayUnits,
        OverlayAdjustment,
        OverlayPowerManagement,
        OverlayConversionTable,

        OverlayWaterLevelSensor,
        #endregion

        #region Radar

        RadarCommon,
        RadarUnits,

        RadarMeasurement,
        RadarVelocity,
        RadarLevel,
        RadarAux,

        RadarDigitalOutput,
        RadarAnalogOutput,
        RadarOutput,

        RadarDischargeTable,
        RadarCommands,
        #endregion

        #region Profile

        /// <summary>
        /// The profile steps take 30 to 40, after the radar steps at 19 to 29, and the
        /// quality-check steps follow at 41 to 43.
        /// </summary>
        ProfileSelection,
        ProfileType,
        ProfileCommon,
        ProfileItems,
        ProfileRadar,
        ProfileRoughness,
        ProfileLineDistribution,
        ProfileRange,
        ProfileDischargeTable,
        ProfileOverview,
        ProfileTransfer,

        #endregion

        #region QualityCheck

        QualityCheckSelfCheck,
        QualityCheckSpectrum,
        QualityCheckSave,

        #endregion
    }
    #endregion
}
