/*
 * Turns a RadioPowerClasses value into display text for MvvmCross bindings by looking up a
 * resource key in Lng.LanguageMng.Instance. A bool parameter of false selects the keys that end in
 * "Short". Any other parameter, including null or true, selects the full keys. None, and any value
 * outside the five named classes, gives an empty string.
 */
using System;
using System.Text;
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Radio.Converters
{
    public class RadioPowerClassValueConverter : MvxValueConverter<RadioPowerClasses, string>
    {
        protected override string Convert(RadioPowerClasses value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed bool takes this branch; a value of true drops through to the full-name
            // switch below.
            if (parameter is bool)
            {
                bool short_version = (bool)parameter;

                if (short_version == false)
                {
                    switch (value)
                    {
                        case RadioPowerClasses.Min:
                            return Lng.LanguageMng.Instance.GetString("RadioPowerClassMinShort");

                        case RadioPowerClasses.Short:
                            return Lng.LanguageMng.Instance.GetString("RadioPowerClassShortShort");

                        case RadioPowerClasses.Mean:
                            return Lng.LanguageMng.Instance.GetString("RadioPowerClassMeanShort");

                        case RadioPowerClasses.Long:
                            return Lng.LanguageMng.Instance.GetString("RadioPowerClassLongShort");

                        case RadioPowerClasses.Max:
                            return Lng.LanguageMng.Instance.GetString("RadioPowerClassMaxShort");
                    }
                }
            }

            // Reached for a non-bool parameter, for true, and for a false parameter whose value
            // matched no case above.
            switch (value)
            {
                case RadioPowerClasses.Min:
                    return Lng.LanguageMng.Instance.GetString("RadioPowerClassMin");

                case RadioPowerClasses.Short:
                    return Lng.LanguageMng.Instance.GetString("RadioPowerClassShort");

                case RadioPowerClasses.Mean:
                    return Lng.LanguageMng.Instance.GetString("RadioPowerClassMean");

                case RadioPowerClasses.Long:
                    return Lng.LanguageMng.Instance.GetString("RadioPowerClassLong");

                case RadioPowerClasses.Max:
                    return Lng.LanguageMng.Instance.GetString("RadioPowerClassMax");
            }

            // Covers None and any cast integer that names no class, for example
            // (RadioPowerClasses)9.
            return "";
        }
    }
}
