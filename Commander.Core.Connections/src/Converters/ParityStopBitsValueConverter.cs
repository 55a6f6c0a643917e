/*
 * Maps a ConnectionParityStopBits setting to localized text for MvvmCross bindings. Only four
 * parity and stop-bit combinations have their own wording.
 */
using Commander.Core.Connections.Helper.Constants;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Connections.Converters
{
    public class ParityStopBitsValueConverter : MvxValueConverter<ConnectionParityStopBits, string>
    {
        protected override string Convert(ConnectionParityStopBits value, Type targetType, object parameter,
            CultureInfo culture)
        {
            switch (value)
            {
                case ConnectionParityStopBits.NoParityOneStopBit:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionNoParityOneStopBit");
                case ConnectionParityStopBits.NoParityTwoStopBits:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionNoParityTwoStopBits");
                case ConnectionParityStopBits.EvenParityOneStopBit:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionEvenParityOneStopBit");
                case ConnectionParityStopBits.OddParityOneStopBit:
                    return Core.Lng.LanguageMng.Instance.GetString("ConnectionOddParityOneStopBit");
            }
            // An unmatched value falls back to the no-parity, one-stop-bit text, so the display is
            // never blank even for an undefined enum value.
            return Core.Lng.LanguageMng.Instance.GetString("ConnectionNoParityOneStopBit");
        }
    }
}
