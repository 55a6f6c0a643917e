/*
 * Static helpers that move heights and widths between stored values and displayed profile
 * coordinates, using a profile's correction values. A null profile falls back to
 * ProfileModel.Instance. Each ConvertBack reverses its Convert in the opposite step order and
 * returns NaN unchanged.
 */
using Commander.Core.Profile.Models;

namespace Commander.Core.Profile.Helper.Converter
{
    public class ProfileConverterHelper
    {
        #region Static Member

        #region public

        #region Profile

        public static double ProfileHeightConvert(ProfileModel profile, double value)
        {
            // Umwandeln
            if (profile == null)
            {
                profile = ProfileModel.Instance;
            }
            // The value is shifted first, then scaled. With HCorr 2, ZInversionMult -1 and value
            // 5, the result is (5-2)*-1 = -3.
            value -= profile.HCorr;
            value *= profile.ZInversionMult;

            return value;
        }

        public static double ProfileHeightConvertBack(ProfileModel profile, double value)
        {
            // Wenn Wert nicht vorhanden ist, dann leeren
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            // Umwandeln
            if (profile == null)
            {
                profile = ProfileModel.Instance;
            }
            // The value is scaled before shifting, to mirror Convert: -3 * -1 + 2 = 5 restores the
            // input. An exact round trip holds only when the multiplier squared is 1.
            value *= profile.ZInversionMult;
            value += profile.HCorr;

            return value;
        }

        #endregion

        #region Width

        public static double ProfileWidthConvert(ProfileModel profile, double value)
        {
            // Umwandeln
            if (profile == null)
            {
                profile = ProfileModel.Instance;
            }
            // Widths are only shifted by YCorr, with no inversion, so ConvertBack just subtracts
            // YCorr again.
            value += profile.YCorr;

            return value;
        }

        public static double ProfileWidthConvertBack(ProfileModel profile, double value)
        {
            // Wenn Wert nicht vorhanden ist, dann leeren
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            // Umwandeln
            if (profile == null)
            {
                profile = ProfileModel.Instance;
            }
            value -= profile.YCorr;

            return value;
        }

        #endregion

        #endregion

        #endregion
    }
}
