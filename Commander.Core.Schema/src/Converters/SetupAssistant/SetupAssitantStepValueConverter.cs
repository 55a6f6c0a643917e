/*
 * Gives the localized title of a setup assistant step, taken from LanguageMng through a fixed
 * resource key per SetupAssistantSteps value. The steps come in groups for logger, overlay, radar,
 * profile and quality check. Several steps in different groups share one key, so changing a text
 * in the resources changes every step that uses it. An optional boolean parameter turns the result
 * into upper case.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Schema.Helper.SetupAssistant.Constants;
using Commander.Core.Lng;

namespace Commander.Core.Schema.Converters.SetupAssistant
{
    public class SetupAssitantStepValueConverter : MvxValueConverter<SetupAssistantSteps, string>
    {
        /// <summary>
        /// The culture argument is not used; upper-casing goes through ToUpper(), which follows the
        /// current culture.
        /// </summary>
        protected override string Convert(SetupAssistantSteps value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty for any step without a case, so such a step shows no title; upper-casing
            // an empty string leaves it empty.
            string str = "";
            // Each case only picks a key and looks it up; the upper-case option is applied once
            // after the switch.
            switch (value) {
                        // LoggerCommon, RadarCommon and ProfileCommon all read the same
                        // "SetupAssistantStepsCommon" key.
                        case SetupAssistantSteps.LoggerCommon:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsCommon");
                            break;
                        case SetupAssistantSteps.LoggerTimeSettings:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsTimeSettings");
                            break;
                        // Measurements, messages, modem, data transmission and camera reuse
                        // overlay title keys instead of setup-assistant keys, so their titles
                        // match the overlay headings.
                        case SetupAssistantSteps.LoggerMeasurements:
                            str = LanguageMng.Instance.GetString("OverlayTitleMeasurements");
                            break;
                        case SetupAssistantSteps.LoggerMessages:
                            str = LanguageMng.Instance.GetString("OverlayTitleMessages");
                            break;
                        case SetupAssistantSteps.LoggerModem:
                            str = LanguageMng.Instance.GetString("OverlayTitleModem");
                            break;
                        case SetupAssistantSteps.LoggerDataTransmission:
                            str = LanguageMng.Instance.GetString("OverlayTitleDataTransmission");
                            break;
                        case SetupAssistantSteps.LoggerCamera:
                            str = LanguageMng.Instance.GetString("OverlayTitleCamera");
                            break;
                        // Logger analog outputs share this key with RadarAnalogOutput.
                        case SetupAssistantSteps.LoggerAnalogOutputs:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsAnalogOutputs");
                            break;
                        // This key differs from the "SetupAssistantStepsDigitalOutput" key used
                        // for RadarDigitalOutput, so the two steps can carry separate texts.
                        case SetupAssistantSteps.LoggerDigitalOutputs:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsDigitalOutputs");
                            break;
                        // LoggerOutput and RadarOutput both show the
                        // "SetupAssistantStepsOutputSettings" text.
                        case SetupAssistantSteps.LoggerOutput:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsOutputSettings");
                            break;
                        case SetupAssistantSteps.LoggerDigitalInput:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsDigitalInput");
                            break;
                        // The two logger conversion tables use separate lookup-table titles, A and
                        // B, while the overlay conversion table uses the button text
                        // "OverlayButtonLookupTable".
                        case SetupAssistantSteps.LoggerConversionTableA:
                            str = LanguageMng.Instance.GetString("OverlayTitleLookupTableA");
                            break;
                        case SetupAssistantSteps.LoggerConversionTableB:
                            str = LanguageMng.Instance.GetString("OverlayTitleLookupTableB");
                            break;
                            
                        // OverlayUnits uses the radar units key, the same text as RadarUnits.
                        case SetupAssistantSteps.OverlayUnits:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarUnits");
                            break;
                        case SetupAssistantSteps.OverlayAdjustment:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsAdjustments");
                            break;
                        case SetupAssistantSteps.OverlayPowerManagement:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsPowerManagement");
                            break;
                        case SetupAssistantSteps.OverlayConversionTable:
                            str = LanguageMng.Instance.GetString("OverlayButtonLookupTable");
                            break;
                        // The overlay water level sensor step shows the same text as RadarLevel.
                        case SetupAssistantSteps.OverlayWaterLevelSensor:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarLevel");
                            break;
                            
                        case SetupAssistantSteps.RadarCommon:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsCommon");
                            break;
                        case SetupAssistantSteps.RadarUnits:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarUnits");
                            break;
                        case SetupAssistantSteps.RadarMeasurement:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarMeasurement");
                            break;
                        case SetupAssistantSteps.RadarVelocity:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarVelocity");
                            break;
                        case SetupAssistantSteps.RadarLevel:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarLevel");
                            break;
                        case SetupAssistantSteps.RadarAux:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsRadarAux");
                            break;
                        case SetupAssistantSteps.RadarDigitalOutput:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsDigitalOutput");
                            break;
                        case SetupAssistantSteps.RadarAnalogOutput:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsAnalogOutputs");
                            break;
                        case SetupAssistantSteps.RadarOutput:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsOutputSettings");
                            break;
                        // The radar and profile discharge table steps both use
                        // "OverlayTitleRadarDischargeTable".
                        case SetupAssistantSteps.RadarDischargeTable:
                            str = LanguageMng.Instance.GetString("OverlayTitleRadarDischargeTable");
                            break;
                        // Commands takes a generic base key rather than a setup-assistant one, as
                        // do the profile overview and the self check step below.
                        case SetupAssistantSteps.RadarCommands:
                            str = LanguageMng.Instance.GetString("BaseCommands");
                            break;
                            
                        // Profile selection, type, line distribution, range and transfer have keys
                        // of their own in the setup-assistant set.
                        case SetupAssistantSteps.ProfileSelection:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsProfileSelection");
                            break;
                        case SetupAssistantSteps.ProfileType:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsProfileType");
                            break;
                        case SetupAssistantSteps.ProfileCommon:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsCommon");
                            break;
                        // Profile items and roughness use view header keys, and the profile radar
                        // step uses the radar position parameter label.
                        case SetupAssistantSteps.ProfileItems:
                            str = LanguageMng.Instance.GetString("ViewHeaderProfileItems");
                            break;
                        case SetupAssistantSteps.ProfileRadar:
                            str = LanguageMng.Instance.GetString("ProfileParamRadarPosition");
                            break;
                        case SetupAssistantSteps.ProfileRoughness:
                            str = LanguageMng.Instance.GetString("ViewHeaderRoughnessList");
                            break;
                        case SetupAssistantSteps.ProfileLineDistribution:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsProfileLineDistribution");
                            break;
                        case SetupAssistantSteps.ProfileRange:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsProfileRange");
                            break;
                        case SetupAssistantSteps.ProfileDischargeTable:
                            str = LanguageMng.Instance.GetString("OverlayTitleRadarDischargeTable");
                            break;
                        case SetupAssistantSteps.ProfileOverview:
                            str = LanguageMng.Instance.GetString("BaseOverview");
                            break;
                        case SetupAssistantSteps.ProfileTransfer:
                            str = LanguageMng.Instance.GetString("SetupAssistantStepsProfileTransfer");
                            break;
                        // The quality check steps end the list; their keys come from base, overlay
                        // and button texts.
                        case SetupAssistantSteps.QualityCheckSelfCheck:
                            str = LanguageMng.Instance.GetString("BaseSelfCheck");
                            break;
                        case SetupAssistantSteps.QualityCheckSpectrum:
                            str = LanguageMng.Instance.GetString("OverlayTitleSpectrum");
                            break;
                        // The save step shows the plain save button text.
                        case SetupAssistantSteps.QualityCheckSave:
                            str = LanguageMng.Instance.GetString("ButtonSave");
                            break;
                    }
                    // Upper case stays off unless the parameter is a boxed bool set to true; any
                    // other type, including the string "true", is ignored.
                    bool showUpper = false;
                    if (parameter is Boolean)
                    {
                        showUpper = (Boolean)parameter;
                    }

                     if (showUpper)
                    {
                        return str.ToUpper();
                    }
            return str;
        }
    }
}
