/*
 * Builds a short status label for a discharge item from its mode flags and extrapolation state. M
 * stands for manual, A for automatic and E for extrapolation, joined with commas.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Profile.Models.Items;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
	public class DischargeItemTypeValueConverter : MvxValueConverter<DischargeItem, string>
    {
		protected override string Convert(DischargeItem value, Type targetType, object parameter, CultureInfo culture)
		{
			string etxtItemType = "";

			// A null item skips every branch and gets the empty string from the final return.
			if (value != null)
			{
                // MouseMove-Modus
                if ((value.Profile.DischargeLinesMode == DischargeLinesModes.MouseMove) && 
                    (value.ItemType == DischargeItemTypes.Shape) && 
                    (value.ItemMode.HasFlag(DischargeItemModes.Profile)))
                {
                    // Extrapolationspunkt
                    if (value.Extrapolation)
                    {
                        // In MouseMove mode, profile shape items show only the extrapolation
                        // marker, and their Manual and Automatic flags are ignored.
                        return "E";
                    }
                    else
                    {
                        return "";
                    }
                }

                // Einfüllung Normalmodus
                if (value.ItemMode.HasFlag(DischargeItemModes.Manual))
				{
					// Manual is checked before Automatic. Manual|Automatic with extrapolation
					// gives "M, A, E", and Manual alone gives "M".
					etxtItemType = "M";
					if (value.ItemMode.HasFlag(DischargeItemModes.Automatic))
					{
						etxtItemType += ", A";
					}
					if (value.Extrapolation)
					{
						etxtItemType += ", E";
					}
					return etxtItemType;
				}
				else if (value.ItemMode.HasFlag(DischargeItemModes.Automatic))
				{
					// Reached only without the Manual bit, so Automatic with extrapolation gives
					// "A, E".
					etxtItemType = "A";
					if (value.Extrapolation)
					{
						etxtItemType += ", E";
					}
					return etxtItemType;
				}
			    else if (value.Extrapolation)
			    {
				    return "E";
			    }
			}

            // Also reached by items with no Manual or Automatic bit and no extrapolation, such as
            // Profile-only mode, which return "".
            return etxtItemType;
        }
    }
}
