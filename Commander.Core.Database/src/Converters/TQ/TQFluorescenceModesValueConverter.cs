using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.TQ
{
    /// <summary>
    /// Converter converts TQFluorescenceModes enum to TQFluorescenceModes string
    /// </summary>
    public class TQFluorescenceModesValueConverter : MvxValueConverter<TQFluorescenceModes, String>
    {
        /// <summary>
        /// Convert method of MvvmCross binding engine converts TQFluorescenceModes enum to TQFluorescenceModes string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// 
        protected override String Convert(TQFluorescenceModes value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Unknown and any unlisted value both show as an empty string, so no label appears.
            switch (value)
            {
                case TQFluorescenceModes.None:
                    return "";
                // Only the two dye modes get a localized label.
                case TQFluorescenceModes.Fluorescein:
                    return LanguageMng.Instance.GetString("FluorescenceModesFluorescein");
                case TQFluorescenceModes.Rhodamine:
                    return LanguageMng.Instance.GetString("FluorescenceModesRhodamine");
                default:
                    return "";
            }
        }

    }
}
