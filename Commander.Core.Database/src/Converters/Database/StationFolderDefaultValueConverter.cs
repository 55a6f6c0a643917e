using Commander.Core.Base.Helpers.Database;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Database
{
	/// <summary>
	/// Converter converts StationFolderDefault enum to StationFolderDefault string
	/// </summary>
	public class StationFolderDefaultValueConverter : MvxValueConverter<StationFolderDefault, String>
    {
        /// <summary>
        /// Convert method of MvvmCross binding engine converts StationFolderDefault enum to StationFolderDefault string
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// 
        protected override String Convert(StationFolderDefault value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The folder default is labeled by the station field it names; other values show
            // nothing.
            switch (value)
            {
                case StationFolderDefault.StationID:
                    return LanguageMng.Instance.GetString("StationID");
                case StationFolderDefault.Location:
                    return LanguageMng.Instance.GetString("StationLocation");
                default:
                    return "";
            }
        }

    }
}
