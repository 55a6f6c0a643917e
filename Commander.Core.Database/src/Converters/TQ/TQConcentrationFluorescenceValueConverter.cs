/*
 * Displays a fluorescence concentration in the current display unit, with the unit list producing
 * the text, and converts edited values back to base. A UnitTypes binding parameter states the unit
 * of the incoming value, so it is moved to base first. Without one, the value counts as base
 * already.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Unit;

using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Unit.Constants;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQConcentrationFluorescenceValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            // NaN or infinite values show as empty text instead of a formatted number.
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return "";
            }

            if (parameter is UnitTypes)
            {
                UnitTypes ut = (UnitTypes)parameter;
                v = UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(v, ut);
            }
            return UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsString(v);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unreadable or non-finite input writes back NaN rather than a converted number.
            double v = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return double.NaN;
            }
            return UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(v);
        }
    }
}
