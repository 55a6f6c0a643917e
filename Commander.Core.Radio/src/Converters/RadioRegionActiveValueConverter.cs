/*
 * Reports whether a bound list of regions holds the region given as the converter parameter, so a
 * view can mark that region as active.
 */
using System;
using System.Collections.Generic;
using Commander.Core.Radio.Helpers.Constants;
using MvvmCross.Converters;

namespace Commander.Core.Radio.Converters
{
    public class RadioRegionActiveValueConverter : MvxValueConverter<List<RadioRegions>, bool>
    {
        protected override bool Convert(List<RadioRegions> value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter is RadioRegions)
            {
                RadioRegions _param = (RadioRegions)parameter;

                // Matching is exact, so a list holding All does not match DACH; value must be
                // non-null here.
                if (value.Contains(_param))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
