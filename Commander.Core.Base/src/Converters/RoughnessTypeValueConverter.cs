/*
 * Turns a RoughnessTypes value into display text for a binding, using strings from LanguageMng. A
 * parameter of boolean true selects the type's own localized name. Any other parameter, including
 * null or false, selects the shared localized roughness label followed by the type's symbol.
 * Values outside the three handled members fall through both switches to empty text.
 */
using Commander.Core.Base.Helpers.Roughness;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;
using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
    public class RoughnessTypeValueConverter : MvxValueConverter<RoughnessTypes, string>
    {
        protected override string Convert(RoughnessTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test comes before the cast, so a non-bool parameter goes to the label
            // branch instead of throwing.
            if (parameter is bool && (bool)parameter)
            {
                switch (value)
                {
                    case RoughnessTypes.SandRoughness:
                        return LanguageMng.Instance.GetString("ProfileRoughnessTypesSandRoughness");
                    case RoughnessTypes.Strickler:
                        return LanguageMng.Instance.GetString("ProfileRoughnessTypesStrickler");
                    case RoughnessTypes.Manning:
                        return LanguageMng.Instance.GetString("ProfileRoughnessTypesManning");
                }
            }
            else
            {
                switch (value)
                {
                    case RoughnessTypes.SandRoughness:
                        // The symbol is appended after a space to whatever the resource returns,
                        // so the label text itself sets what comes before ks, kst or n.
                        return LanguageMng.Instance.GetString("ProfileParamRoughness") + " ks";
                    case RoughnessTypes.Strickler:
                        return LanguageMng.Instance.GetString("ProfileParamRoughness") + " kst";
                    case RoughnessTypes.Manning:
                        return LanguageMng.Instance.GetString("ProfileParamRoughness") + " n";
                }
            }

            return "";
        }
    }
}
