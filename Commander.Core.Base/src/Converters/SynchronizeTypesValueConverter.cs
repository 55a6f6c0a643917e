/*
 * Produces the localized label for a SynchronizeTypes value. Each handled member uses a resource
 * key formed from "SynchronizeTypes" plus the member name. Adding a member therefore needs both a
 * new case here and a matching entry in the language resources.
 */
using Commander.Core.Base.Helpers.Synchronize;
using Melvato.Core.Common.Helpers.Web.Constants;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class SynchronizeTypesValueConverter : MvxValueConverter<SynchronizeTypes, string>
    {
        protected override string Convert(SynchronizeTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            // Neither the parameter nor the culture argument is consulted; the language comes from
            // LanguageMng alone.
            switch (value)
            {
                case SynchronizeTypes.ZipFile:
                    return LanguageMng.Instance.GetString("SynchronizeTypesZipFile");
                case SynchronizeTypes.XmlFile:
                    return LanguageMng.Instance.GetString("SynchronizeTypesXmlFile");
                case SynchronizeTypes.XmlFendezaFile:
                    return LanguageMng.Instance.GetString("SynchronizeTypesXmlFendezaFile");
                case SynchronizeTypes.CsvFile:
                    return LanguageMng.Instance.GetString("SynchronizeTypesCsvFile");
                case SynchronizeTypes.Folder:
                    return LanguageMng.Instance.GetString("SynchronizeTypesFolder");
                case SynchronizeTypes.ZipStationFolder:
                    return LanguageMng.Instance.GetString("SynchronizeTypesZipStationFolder");
            }

            // Members without a case, including any added later, produce empty text.
            return "";
        }
    }
}
