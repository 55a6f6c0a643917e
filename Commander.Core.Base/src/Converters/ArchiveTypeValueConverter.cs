/*
 * Turns an ArchiveTypes value into display text by looking up a fixed resource key in the shared
 * language manager. Only Convert is overridden here.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.Archive;

using Commander.Core.Lng;

namespace Commander.Core.Base.Converters
{
    public class ArchiveTypeValueConverter : MvxValueConverter<ArchiveTypes, string>
	{
		protected override string Convert(ArchiveTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case ArchiveTypes.None:
					return LanguageMng.Instance.GetString("BaseArchiveTypeNone");

				case ArchiveTypes.Year:
					return LanguageMng.Instance.GetString("BaseArchiveTypeYear");

				case ArchiveTypes.Month:
					return LanguageMng.Instance.GetString("BaseArchiveTypeMonth");

				// Values outside the three named cases fall back to the None text.
				default:
					return LanguageMng.Instance.GetString("BaseArchiveTypeNone");
			}
		}
	}
}
