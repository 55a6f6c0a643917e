/*
 * Translates the configured analog input type into localized text for binding. Every named type
 * except None has its own resource key, and each key is built the same way, so the label set stays
 * in step with the enum as long as both are extended together. Unmatched values come back as a
 * literal "?".
 */
using Commander.Core.Lng;
using Commander.Core.Schema.Helper.Parameter.AnalogSettings.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Schema.Converters.Parameter.AnalogSettings
{
    public class AnalogSettingsParameterAnalogTypeValueConverter : MvxValueConverter<AnalogSettingsParameterAnalogTypes, string>
    {
        #region Protected

        /// <summary>
        /// targetType, parameter and culture are not read; the result depends only on value and on
        /// what the language manager returns for the key.
        /// </summary>
        protected override string Convert(AnalogSettingsParameterAnalogTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // The enum's first member, None (value 0), has no case in this switch, so a None
                // value reaches the default branch and is shown as "?".
                case AnalogSettingsParameterAnalogTypes.U2_5V:

                    // Each key is the prefix AnalogSettingsParameterAnalogType followed by the
                    // member name, e.g. Rgt1k2 looks up AnalogSettingsParameterAnalogTypeRgt1k2
                    // and DiffU0_032V looks up AnalogSettingsParameterAnalogTypeDiffU0_032V.
                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeU2_5V");

                case AnalogSettingsParameterAnalogTypes.U0_3V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeU0_3V");

                case AnalogSettingsParameterAnalogTypes.Rgt1k2:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRgt1k2");

                case AnalogSettingsParameterAnalogTypes.Rlt1k2:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRlt1k2");

                case AnalogSettingsParameterAnalogTypes.PT1000:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypePT1000");

                case AnalogSettingsParameterAnalogTypes.NTC:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeNTC");

                case AnalogSettingsParameterAnalogTypes.Rgt2k:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRgt2k");

                // The Diff members have keys separate from the single-ended voltage members, so
                // DiffU2_5V and U2_5V can carry different labels.
                case AnalogSettingsParameterAnalogTypes.DiffU2_5V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeDiffU2_5V");

                case AnalogSettingsParameterAnalogTypes.DiffU1_25V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeDiffU1_25V");

                case AnalogSettingsParameterAnalogTypes.DiffU0_311V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeDiffU0_311V");

                case AnalogSettingsParameterAnalogTypes.DiffU0_032V:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeDiffU0_032V");

                case AnalogSettingsParameterAnalogTypes.Rlt100k:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRlt100k");

                case AnalogSettingsParameterAnalogTypes.Rlt3k:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRlt3k");

                case AnalogSettingsParameterAnalogTypes.Rlt0k3:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeRlt0k3");

                case AnalogSettingsParameterAnalogTypes.I4to20mA:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeI4to20mA");

                case AnalogSettingsParameterAnalogTypes.AD592:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypeAD592");

                case AnalogSettingsParameterAnalogTypes.PT100:

                    return LanguageMng.Instance.GetString("AnalogSettingsParameterAnalogTypePT100");

                // Unknown, the last enum member, maps to the shared ParameterUnknown text.
                case AnalogSettingsParameterAnalogTypes.Unknown:

                    return LanguageMng.Instance.GetString("ParameterUnknown");

                default:

                    // The literal fallback covers None and any value outside the declared members.
                    return "?";
            }
        }

        #endregion
    }
}
