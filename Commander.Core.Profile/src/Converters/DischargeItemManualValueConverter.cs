/*
 * Turns a discharge item's mode flags into a bool for binding, true when the Manual bit is set.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
    public class DischargeItemManualValueConverter : MvxValueConverter<DischargeItemModes, bool>
    {
        protected override bool Convert(DischargeItemModes value, Type targetType, object parameter, CultureInfo culture)
        {
            // HasFlag tests only bit 2, so Manual|Automatic (6) still gives true and None (0)
            // gives false.
            return value.HasFlag(DischargeItemModes.Manual);
        }
    }
}
