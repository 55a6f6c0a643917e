/*
 * Decides whether the scaling part of a measurement table entry is shown. It returns false when
 * the entry's function is Off or its decimal places are Source, and true in every other case.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Schema.Helper.Parameter.MeasurementTable;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableScaleBoolVisibilityConverter : MvxValueConverter<MeasurementTableObject, bool>
    {
        /// <summary>
        /// The value is dereferenced without a null check, so it must be non-null when the binding
        /// evaluates.
        /// </summary>
        protected override bool Convert(MeasurementTableObject value, Type targetType, object parameter, CultureInfo culture)
        {
            // An entry whose function is Off has no scaling to show.
            if (value.Function == MeasurementTableParameterFunctions.Off)
                return false;

            // Either condition alone hides the scaling, so swapping the two tests would not change
            // the result.
            if (value.DecimalPlaces == MeasurementTableParameterDecimalPlaces.Source)
                return false;

            return true;
        }
    }
}
