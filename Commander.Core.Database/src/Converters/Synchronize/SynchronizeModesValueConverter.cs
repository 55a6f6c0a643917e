using Commander.Core.Base.Helpers.Synchronize;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Commander.Core.Database.Converters.Synchronize
{
    /// <summary>
    /// Converter converts SynchronizeModes enum to SynchronizeModes string
    /// </summary>
    public class SynchronizeModesValueConverter : MvxValueConverter<SynchronizeModes, String>
	{
		/// <summary>
		/// Convert method of MvvmCross binding engine converts SynchronizeModes enum to SynchronizeModes string
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		/// 
		protected override String Convert(SynchronizeModes value, Type targetType, Object parameter, CultureInfo culture)
		{
			// Only import and export are labeled; any other value shows as empty text.
			switch (value)
			{
				case SynchronizeModes.Import:
					return LanguageMng.Instance.GetString("BaseImport");
				case SynchronizeModes.Export:
					return LanguageMng.Instance.GetString("BaseExport");
				default:
					return "";
			}
		}

	}
}
