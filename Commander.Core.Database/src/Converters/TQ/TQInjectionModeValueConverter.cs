using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
    /// <summary>
    /// Converter converts TQInjectionModes enum to TQInjectionModes string
    /// </summary>
    public class TQInjectionModeValueConverter : MvxValueConverter<TQInjectionModes, String>
    {
        /// <summary>
        /// Convert method of MvvmCross binding engine converts TQInjectionModes enum to TQInjectionModes string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// 
        protected override String Convert(TQInjectionModes value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Undefined gets a visible localized label, unlike the empty string of unlisted
            // values.
            switch (value)
            {
                case TQInjectionModes.None:
                    return LanguageMng.Instance.GetString("BaseUndefined");
                // Each known mode maps to a resource key of the language manager.
                case TQInjectionModes.SlugInjection:
                    return LanguageMng.Instance.GetString("BaseSlugInjection");
                case TQInjectionModes.ConstantRate:
                    return LanguageMng.Instance.GetString("BaseConstantRate");
                // Values outside the enum show nothing instead of failing.
                default:
                    return "";
            }
        }

    }
}
