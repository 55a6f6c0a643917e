/*
 * Turns an amplifier type into localized display text for a one-way MvvmCross binding, looking
 * each label up by resource key in the language manager.
 */
using System;
using MvvmCross.Converters;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQAmplifierTypeValueConverter : MvxValueConverter<TQAmplifierTypes, string>
    {
        protected override string Convert(TQAmplifierTypes value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case TQAmplifierTypes.None:
                    return LanguageMng.Instance.GetString("BaseUndefined");
                case TQAmplifierTypes.TQAmpClassic:
                    return LanguageMng.Instance.GetString("AmplifierTQAmpClassic");
                case TQAmplifierTypes.TQAmpV2:
                    return LanguageMng.Instance.GetString("AmplifierTQAmpV2"); 
                case TQAmplifierTypes.Both:
                    // Both joins the two labels with a comma and a space, with the V2 label first
                    // and the Classic label second.
                    return string.Format("{0}, {1}", LanguageMng.Instance.GetString("AmplifierTQAmpV2"), LanguageMng.Instance.GetString("AmplifierTQAmpClassic"));
            }
            // Any enum value not handled above yields an empty string.
            return "";
        }
    }
}
