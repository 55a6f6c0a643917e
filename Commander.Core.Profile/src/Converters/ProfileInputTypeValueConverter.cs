/*
 * Converts a profile input mode into its localized label by looking up a language string key.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
	public class ProfileInputTypeValueConverter : MvxValueConverter<ProfileInputTypes, string>
    {
		protected override string Convert(ProfileInputTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case ProfileInputTypes.Height:
					return LanguageMng.Instance.GetString("ProfileInputHeight");

				case ProfileInputTypes.Sealevel:
					return LanguageMng.Instance.GetString("ProfileInputSealevel");

				case ProfileInputTypes.DistanceToGround:
					return LanguageMng.Instance.GetString("ProfileInputDistanceToGround");

				// Unlisted values fall back to the Height label, so an unknown mode displays as
				// the height input and not as an error text.
				default:
					return LanguageMng.Instance.GetString("ProfileInputHeight");
			}
		}
    }
}
