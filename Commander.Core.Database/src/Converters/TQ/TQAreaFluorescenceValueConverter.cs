/*
 * Formats a fluorescence area value as display text, using the voltage unit list. When the binding
 * parameter is a UnitTypes value, the input is taken as being in that unit and moved to base
 * first. It is then converted from base into the current voltage display unit and formatted with 0
 * as the decimal argument. ConvertBack returns DoNothing, so nothing is written back.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQAreaFluorescenceValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            // NaN or infinite input is shown as empty text rather than formatted.
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return "";
            }

            if (parameter is UnitTypes)
            {
                UnitTypes unitType = (UnitTypes)parameter;
                v = UnitVoltageList.Instance.ValueToBaseAsFloat(v, unitType);
            }
            v = UnitVoltageList.Instance.ValueFromBaseAsFloat(v);
            return ValueHelper.FloatToString(v, 0, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.DoNothing;
        }
    }
}
