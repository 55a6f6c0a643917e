/*
 * Maps a profile item kind to the broader discharge item category: a point, a drawn shape or a
 * predefined form.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Converters
{
    public class DischargeItemTypeOfProfileItemTypeValueConverter : MvxValueConverter<ProfileItemTypes, DischargeItemTypes>
    {
		protected override DischargeItemTypes Convert(ProfileItemTypes value, Type targetType, object parameter, CultureInfo culture)
		{
			// Circle, CircleSegment, Rectangle and Trapeze become Shape, and every Form kind
			// becomes Form. None and any unlisted value become DischargeItemTypes.None, so
			// Sediment and AreaRed are never produced here.
			switch (value)
			{
				case ProfileItemTypes.Point:
					return DischargeItemTypes.Point;
				case ProfileItemTypes.Circle:
				case ProfileItemTypes.CircleSegment:
				case ProfileItemTypes.Rectangle:
				case ProfileItemTypes.Trapeze:
					return DischargeItemTypes.Shape;
				case ProfileItemTypes.FormCircle:
				case ProfileItemTypes.FormOvoid:
                case ProfileItemTypes.FormOvoidLinzer:
                case ProfileItemTypes.FormArch:
                case ProfileItemTypes.FormHorseshoe:
				case ProfileItemTypes.FormEllipse:
					return DischargeItemTypes.Form;
				default:
					return DischargeItemTypes.None;
			}
		}
    }
}
