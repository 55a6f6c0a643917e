/*
 * Reloads the filter items for a region from XML through XmlRadioFilterOpen and returns true only
 * when that call returns 0; any other result gives false.
 */
using Commander.Core.Radio.Helpers.Xml;
using Commander.Core.Radio.Helpers.Constants;
using System.Collections.ObjectModel;

namespace Commander.Core.Radio.Helpers.Filter
{
    public class RadioFilterHelper
    {
        internal static bool UpdateFilterFile(ObservableCollection<RadioFilterItem> filteritems, RadioRegions region)
        {
            if(XmlRadioFilterOpen.XmlFilterOpen(filteritems, region) == 0)
            {
                return true;
            }

            return false;
        }
    }
}
