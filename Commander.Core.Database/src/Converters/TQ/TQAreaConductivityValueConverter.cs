/*
 * Formats a conductivity area value as display text. The input is read as a number. If the binding
 * parameter is a UnitTypes value, the number is first taken as being in that unit and moved to
 * base. It is then converted from base into the current conductivity display unit and formatted
 * with 0 as the decimal argument. ConvertBack returns DoNothing, so the binding never writes a
 * value back.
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
    public class TQAreaConductivityValueConverter : IMvxValueConverter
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
                v = UnitConductivityList.Instance.ValueToBaseAsFloat(v, unitType);
            }
            v = UnitConductivityList.Instance.ValueFromBaseAsFloat(v);
            return ValueHelper.FloatToString(v, 0, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.DoNothing;
        }
    }
}
