/*
 * Tests of the value converters that the Android bindings use, each called directly through
 * IMvxValueConverter. The cases cover conditions turned into booleans or view states, enum members
 * chosen by name, a unit or bracketed comment added to text, whole numbers as text and back, and a
 * theme text colour.
 */
using System;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Melvato.Core.Common.Helpers.UserInteraction;
using Melvato.Platform.Droid.Common.Converters;
using MvvmCross.Converters;
using TELMELIN.UI.Droid.Converters;
using TELMELIN.UI.Droid.Helpers.Colors;
using Xunit;

namespace Commander.Tests.Start
{
    /// <summary>
    /// Value converters that Setup registers for the Android bindings.
    /// </summary>
    public class ConverterTests
    {
        /// <summary>
        /// The target type is object and the culture is null, so only the value and the parameter
        /// affect the results checked here.
        /// </summary>
        private static object Convert(IMvxValueConverter converter, object value, object parameter = null)
        {
            return converter.Convert(value, typeof(object), parameter, null);
        }

        [Fact]
        public void ConditionsBecomeBooleans()
        {
            // Null, NaN, 5 > 3, an empty list and "" give false, false, true, false and true, and
            // the last one inverts true.
            Assert.Equal(false, Convert(new NullToBooleanValueConverter(), null));
            Assert.Equal(false, Convert(new NaNToBooleanValueConverter(), double.NaN));
            Assert.Equal(true, Convert(new GreaterThanToBooleanValueConverter(), 5, 3));
            Assert.Equal(false, Convert(new CountToBooleanValueConverter(), new List<int>()));
            Assert.Equal(true, Convert(new StringIsNullOrEmptyValueConverter(), ""));
            Assert.Equal(false, Convert(new InvertedBooleanValueConverter(), true));
        }

        [Fact]
        public void EnumMemberNamedByTheParameter()
        {
            EnumToBooleanValueConverter converter = new EnumToBooleanValueConverter();

            // The parameter names the enum member to compare with, so No matches "No" and gives
            // true.
            Assert.Equal(true, Convert(converter, ConfirmThreeButtonsResponse.No, "No"));
            Assert.Equal(ConfirmThreeButtonsResponse.Cancel, converter.ConvertBack(true, typeof(ConfirmThreeButtonsResponse), "Cancel", null));
            // ConvertBack of false gives DoNothing, which tells the binding to leave the source
            // value as it is.
            Assert.Same(MvxBindingConstant.DoNothing, converter.ConvertBack(false, typeof(ConfirmThreeButtonsResponse), "Cancel", null));
            // Yes does not match "No", so the view is hidden with Gone.
            Assert.Equal(ViewStates.Gone, Convert(new EnumVisibilityValueConverter(), ConfirmThreeButtonsResponse.Yes, "No"));
            Assert.Equal(ViewStates.Visible, Convert(new BooleanVisibilityValueConverter(), true));
        }

        [Theory]
        [InlineData("12.5", "m/s", "12.5 m/s")]
        [InlineData("", "m/s", "")]
        [InlineData("12.5", null, "12.5")]
        public void UnitIsAddedToAValue(string value, string unit, string expected)
        {
            // An empty value stays empty instead of becoming " m/s", and a null unit leaves the
            // value alone.
            Assert.Equal(expected, Convert(new AddUnitValueConverter(), value, unit));
        }

        [Fact]
        public void WholeNumbersAsText()
        {
            IntValueConverter converter = new IntValueConverter();

            Assert.Equal("-42", Convert(converter, -42));
            Assert.Equal(17, converter.ConvertBack("17", typeof(int), null, null));
            // Text that does not parse gives 0 instead of an exception.
            Assert.Equal(0, converter.ConvertBack("x", typeof(int), null, null));
            Assert.Equal("Level (m)", Convert(new AddCommentInBracketsValueConverter(), "Level", "m"));
        }

        [Fact]
        public void TextColourOfAThemeWithoutOneIsNotTransparent()
        {
            // the host's theme defines no text colour attribute
            ColorsObject.Instance.Update(Android.App.Application.Context);

            ColorDrawable text = (ColorDrawable)Convert(new ActiveTextColorValueConverter(), false);

            // Shifting by 24 keeps the alpha byte, so any non-zero value means the colour is not
            // fully transparent.
            Assert.NotEqual(0u, (uint)text.Color.ToArgb() >> 24);
        }
    }
}
