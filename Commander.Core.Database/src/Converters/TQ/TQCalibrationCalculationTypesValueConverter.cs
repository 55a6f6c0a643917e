/*
 * Maps a calibration calculation type (two or three components) to its localized label for display
 * bindings.
 */
using System;
using MvvmCross.Converters;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQCalibrationCalculationTypesValueConverter : MvxValueConverter<TQCalibrationCalculationTypes, string>
    {
        protected override string Convert(TQCalibrationCalculationTypes value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case TQCalibrationCalculationTypes.TwoComponents:
                    return LanguageMng.Instance.GetString("CalibrationCalculationTypeTwoComponents");
                case TQCalibrationCalculationTypes.ThreeComponents:
                    return LanguageMng.Instance.GetString("CalibrationCalculationTypeThreeComponents");
            }
            // Any other value gives an empty string.
            return "";
        }
    }
}
