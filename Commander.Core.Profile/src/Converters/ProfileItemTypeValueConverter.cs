/*
 * Gives each profile item kind its localized display name through the language manager. It covers
 * drawn shapes, points and predefined forms.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
	public class ProfileItemTypeValueConverter : MvxValueConverter<ProfileItemTypes, string>
    {
		protected override string Convert(ProfileItemTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case ProfileItemTypes.Circle:
					return LanguageMng.Instance.GetString("ProfileItemTypeCircle");
				case ProfileItemTypes.CircleSegment:
					return LanguageMng.Instance.GetString("ProfileItemTypeCircleSegment");
				case ProfileItemTypes.Rectangle:
					return LanguageMng.Instance.GetString("ProfileItemTypeRectangle");
				case ProfileItemTypes.Trapeze:
					return LanguageMng.Instance.GetString("ProfileItemTypeTrapeze");
				case ProfileItemTypes.Point:
					return LanguageMng.Instance.GetString("ProfileItemTypePoint");
                // Forms
                case ProfileItemTypes.FormCircle:
                    // FormCircle reuses the plain Circle key, so a form circle and a drawn circle
                    // show the same name.
                    return LanguageMng.Instance.GetString("ProfileItemTypeCircle");
                case ProfileItemTypes.FormOvoid:
                    return LanguageMng.Instance.GetString("ProfileItemTypeOvoid");
				// The Linzer ovoid has its own key, separate from the plain ovoid, so the two
				// forms can be told apart in lists.
				case ProfileItemTypes.FormOvoidLinzer:
					return LanguageMng.Instance.GetString("ProfileItemTypeOvoidLinzer");
				case ProfileItemTypes.FormArch:
                    return LanguageMng.Instance.GetString("ProfileItemTypeArch");
                case ProfileItemTypes.FormHorseshoe:
                    return LanguageMng.Instance.GetString("ProfileItemTypeHorseshoe");
                case ProfileItemTypes.FormEllipse:
                    return LanguageMng.Instance.GetString("ProfileItemTypeEllipse");
				// None and any unlisted value show as an empty string, without looking up any
				// language key.
				default:
					return "";
			}
		}
    }
}
