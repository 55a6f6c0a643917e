/*
 * Maps an AuthorizationType to the text shown for it, taking Normal, Expert and Administrator from
 * the language manager.
 */
using System;
using System.Globalization;

using MvvmCross.Converters;

using Commander.Core.Base.Helpers.ProgramMode;

namespace Commander.Core.Base.Converters
{
	public class AuthorizationTypeValueConverter : MvxValueConverter<AuthorizationType, string>
	{
		protected override string Convert(AuthorizationType value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case AuthorizationType.Normal:
					return Lng.LanguageMng.Instance.GetString("BaseAuthorizationTypeNormal");

				case AuthorizationType.Expert:
					return Lng.LanguageMng.Instance.GetString("BaseAuthorizationTypeExpert");

				case AuthorizationType.Administrator:
					return Lng.LanguageMng.Instance.GetString("BaseAuthorizationTypeAdmin");

				// Overlay is returned as a literal that does not go through the language manager,
				// so it reads the same in every language.
				case AuthorizationType.Overlay:
					return "Overlay";

				// Unknown values display as Normal.
				default:
					return Lng.LanguageMng.Instance.GetString("BaseAuthorizationTypeNormal");
			}
		}
	}
}
