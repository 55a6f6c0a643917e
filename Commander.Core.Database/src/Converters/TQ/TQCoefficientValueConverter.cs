/*
 * Converts a stored TQ coefficient to display text and back, choosing the unit chain from a
 * measurement mode. A non-null binding parameter picks the mode through MeasurementType. Without a
 * parameter, or when the parameter maps to None in Convert, the mode comes from the shared
 * ConfigSession, whose injection mode also sets the decimal argument. Conductivity runs through
 * the TQ concentration conductivity list and then the conductivity list, and fluorescence runs
 * through its concentration list and then the voltage list. ConvertBack uses the same lists in
 * reverse order with the opposite calls.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

using Commander.Core.Base.Helpers.TQ;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Database.Converters.TQ
{
    public class TQCoefficientValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return "";
            }

            // A parameter that maps to None matches neither case below and falls through to the
            // session-based switch.
            if (parameter != null)
            {
                TQMeasurementModes measurementType = MeasurementType(parameter);
                switch (measurementType)
                {
                    case TQMeasurementModes.Conductivity:
                        // The value leaves the concentration list through ValueFromBase and enters
                        // the conductivity list through ValueToBase. It is then formatted with 4
                        // as the decimal argument, while fluorescence uses the voltage list and 6.
                        v = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(v);
                        v = UnitConductivityList.Instance.ValueToBaseAsFloat(v);
                        return ValueHelper.FloatToString(v, 4, false);
                    case TQMeasurementModes.Fluorescence:
                        v = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(v);
                        v = UnitVoltageList.Instance.ValueToBaseAsFloat(v);
                        return ValueHelper.FloatToString(v, 6, false);
                }
            }

            switch (ConfigSession.Instance.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    v = UnitTQConcentrationConductivityList.Instance.ValueFromBaseAsFloat(v);
                    v = UnitConductivityList.Instance.ValueToBaseAsFloat(v);
                    // Slug injection formats conductivity coefficients with 6 instead of 4 as the
                    // decimal argument.
                    switch (ConfigSession.Instance.InjectionMode)
                    {
                        case TQInjectionModes.SlugInjection:
                            return ValueHelper.FloatToString(v, 6, false);
                    }
                    return ValueHelper.FloatToString(v, 4, false);
                case TQMeasurementModes.Fluorescence:
                    v = UnitTQConcentrationFluorescenceList.Instance.ValueFromBaseAsFloat(v);
                    v = UnitVoltageList.Instance.ValueToBaseAsFloat(v);
                    return ValueHelper.FloatToString(v, 6, false);
                default:
                    // With no measurement mode, the raw value is divided by 1000 before
                    // formatting, e.g. 2500 becomes 2.5.
                    return ValueHelper.FloatToString(v / 1000, 4, true);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double v = ValueHelper.ObjectToFloat(value);
            if (double.IsNaN(v) || double.IsInfinity(v))
            {
                return double.NaN;
            }

            // With a parameter, every mode other than fluorescence, including None, is treated as
            // conductivity here. This differs from Convert, which falls back to the session mode
            // for None.
            if (parameter != null)
            {
                TQMeasurementModes measurementType = MeasurementType(parameter);
                switch (measurementType)
                {
                    case TQMeasurementModes.Fluorescence:
                        v = UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(v);
                        return UnitVoltageList.Instance.ValueFromBaseAsFloat(v);
                }
                v = UnitTQConcentrationConductivityList.Instance.ValueToBaseAsFloat(v);
                return UnitConductivityList.Instance.ValueFromBaseAsFloat(v);
            }

            switch (ConfigSession.Instance.TQMeasurementMode)
            {
                case TQMeasurementModes.Conductivity:
                    v = UnitTQConcentrationConductivityList.Instance.ValueToBaseAsFloat(v);
                    return UnitConductivityList.Instance.ValueFromBaseAsFloat(v);
                case TQMeasurementModes.Fluorescence:
                    v = UnitTQConcentrationFluorescenceList.Instance.ValueToBaseAsFloat(v);
                    return UnitVoltageList.Instance.ValueFromBaseAsFloat(v);
            }
            // With no mode in the session, this undoes the division in Convert, e.g. 2.5 becomes
            // 2500.
            return  v * 1000;
        }

        /// <summary>
        /// Accepts the mode enum itself, or a bool where true means conductivity and false means
        /// fluorescence. It also accepts text equal to "TQMeasurementModes.Conductivity" or
        /// "TQMeasurementModes.Fluorescence". Anything else maps to None.
        /// </summary>
        private TQMeasurementModes MeasurementType(object parameter)
        {
            if (parameter is TQMeasurementModes)
            {
                return (TQMeasurementModes)parameter;
            }
            if (parameter is bool)
            {
                bool mm = (bool)parameter;
                if (mm)
                {
                    return TQMeasurementModes.Conductivity;
                }
                return TQMeasurementModes.Fluorescence;
            }

            if (parameter.ToString().Equals("TQMeasurementModes.Conductivity"))
            {
                return TQMeasurementModes.Conductivity;
            }
            if (parameter.ToString().Equals("TQMeasurementModes.Fluorescence"))
            {
                return TQMeasurementModes.Fluorescence;
            }

            return TQMeasurementModes.None;
        }
    }
}
