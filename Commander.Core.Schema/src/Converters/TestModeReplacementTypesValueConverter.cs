/*
 * Maps a TestModeReplacementTypes value to a localized action label through LanguageMng; the
 * parameter and culture are ignored.
 */
using System;
using System.Text;
using MvvmCross.Converters;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Lng;
using System.Globalization;

namespace Commander.Core.Schema.Converters {
    public class TestModeReplacementTypesValueConverter : MvxValueConverter<TestModeReplacementTypes, String> {
        protected override string Convert(TestModeReplacementTypes value, Type targetType, object parameter, CultureInfo culture) {
            switch (value)
            {
                case TestModeReplacementTypes.None :
                    return LanguageMng.Instance.GetString("BaseArchiveTypeNone");
                case TestModeReplacementTypes.Test:
                    return LanguageMng.Instance.GetString("OverlayButtonTest");
                case TestModeReplacementTypes.Adjust:
                    return LanguageMng.Instance.GetString("OverlayButtonAdjust");
                // AdjustSum shows the same text as Adjust, so the two cannot be told apart by
                // their label.
                case TestModeReplacementTypes.AdjustSum:
                    return LanguageMng.Instance.GetString("OverlayButtonAdjust");
                case TestModeReplacementTypes.ResetSum:
                    return LanguageMng.Instance.GetString("OverlayButtonReset");
                // Values without a case show "?" rather than an empty string.
                default:
                    return "?";
            }
        }
    }
}
