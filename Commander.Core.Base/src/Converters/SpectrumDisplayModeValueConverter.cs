/*
 * Converts a SpectrumDisplayMode into a localized label for a binding. The single-spectrum and
 * all-spectra modes use their own resource strings. The Two, Five and Ten modes share one resource
 * that is formatted with the count.
 */
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class SpectrumDisplayModeValueConverter : MvxValueConverter<SpectrumDisplayMode, string>
    {
        protected override string Convert(SpectrumDisplayMode value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case SpectrumDisplayMode.One:
                    return LanguageMng.Instance.GetString("SpectrumDisplayModeSpectrum");
                case SpectrumDisplayMode.Two:
                    // The SpectrumDisplayModeSpectra text is a format string whose {0} receives 2,
                    // 5 or 10; any placeholder index above {0} in the translation makes
                    // String.Format throw FormatException.
                    return String.Format(LanguageMng.Instance.GetString("SpectrumDisplayModeSpectra"), 2);
                case SpectrumDisplayMode.Five:
                    return String.Format(LanguageMng.Instance.GetString("SpectrumDisplayModeSpectra"), 5);
                case SpectrumDisplayMode.Ten:
                    return String.Format(LanguageMng.Instance.GetString("SpectrumDisplayModeSpectra"), 10);
                case SpectrumDisplayMode.All:
                    return LanguageMng.Instance.GetString("SpectrumDisplayModeAllSpectra");
            }

            return "";
        }
    }
}
