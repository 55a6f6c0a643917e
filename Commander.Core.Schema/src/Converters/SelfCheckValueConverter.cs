/*
 * Turns a self-check code into localized text. The code picks a name, the name and the binding
 * parameter form a resource key, and the key is looked up in LanguageMng, with "-" shown when no
 * text is found.
 */
using System;
using MvvmCross.Converters;
using Commander.Core.Lng;
using System.Globalization;

namespace Commander.Core.Schema.Converters {
    public class SelfCheckValueConverter : MvxValueConverter<int, string> {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture) {

            // Negative codes give an empty string and are never looked up.
            if (value < 0) {
                return "";
            }

            string s = "";
            switch (value) {
                case 16:
                    s = "LevelInvalid";
                    break;
                case 15:
                    s = "InclinationInvalid";
                    break;
                case 14:
                    s = "VelocityTooHigh";
                    break;
                case 13:
                    s = "VelocityModePeakdownExtrapolation";
                    break;
                case 12:
                    s = "LevelAboveFixation";
                    break;
                case 10:
                    s = "FlowDirectionMaybeWrong";
                    break;
                case 9:
                    s = "VelocityNotDeterminable";
                    break;
                case 8:
                    s = "OppositeDirectionTooHigh";
                    break;
                case 7:
                    s = "QualityInsufficient";
                    break;
                case 6:
                    s = "DischargeNotCalculable";
                    break;
                case 5:
                    s = "VelocityNotMeasured";
                    break;
                case 4:
                    s = "LevelAboveWMA";
                    break;
                case 3:
                    s = "LevelBellowWCF";
                    break;
                case 2:
                    s = "LevelSettingsEqual";
                    break;
                case 1:
                    s = "DischargeTableNotAvailable";
                    break;
                case 0:
                    s = "Normal";
                    break;
                default:
                    // Codes without a case, such as 11 or values above 16, use the NotSpecified
                    // name.
                    s = "NotSpecified";
                    break;
            }
            // Example: code 9 with parameter "A" gives the key
            // "SelfCheck_VelocityNotDeterminable_A"; a null parameter leaves the last part empty,
            // giving "SelfCheck_VelocityNotDeterminable_".
            string param = string.Format("{0}_{1}_{2}", "SelfCheck", s, parameter);
            string convStr = LanguageMng.Instance.GetString(param);
            // A lookup result that contains the key itself counts as having no translation and is
            // shown as "-".
            if (convStr.Contains(param)) {
                return "-";
            }
            return convStr;
        }
    }
}
