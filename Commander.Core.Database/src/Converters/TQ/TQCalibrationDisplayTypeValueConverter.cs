/*
 * Maps a calibration display type (plot, deviation or table view) to its localized label, looking
 * each one up by resource key.
 */
using System;
using MvvmCross.Converters;
using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Lng;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQCalibrationDisplayTypeValueConverter : MvxValueConverter<TQCalibrationDisplayTypes, string>
    {
        protected override string Convert(TQCalibrationDisplayTypes value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                case TQCalibrationDisplayTypes.Plot:
                    return LanguageMng.Instance.GetString("DisplayTypePlot");
                case TQCalibrationDisplayTypes.Deviation:
                    return LanguageMng.Instance.GetString("DisplayTypeDeviation");
                case TQCalibrationDisplayTypes.Table:
                    return LanguageMng.Instance.GetString("DisplayTypeTable");
            }
            // Values outside the three handled cases give an empty string.
            return "";
        }
    }
}
