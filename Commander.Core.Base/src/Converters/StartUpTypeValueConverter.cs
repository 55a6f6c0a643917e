/*
 * Maps each StartUpTypes member to the name shown for it. Only StartUpPage goes through
 * LanguageMng; the other members return fixed, untranslated product names.
 */
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Lng;
using MvvmCross.Converters;
using System;
using System.Globalization;
using System.Text;

namespace Commander.Core.Base.Converters
{
    public class StartUpTypeValueConverter : MvxValueConverter<StartUpTypes, string>
    {
        protected override string Convert(StartUpTypes value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case StartUpTypes.StartUpPage:
                    return LanguageMng.Instance.GetString("BaseStartUpTypeStartUp");
                case StartUpTypes.Commander:
                    return "Commander";
                // The texts don't mirror the member names: RQCommander shows "Q-Commander", and
                // RQCommanderOverlay shows "RQ-Commander".
                case StartUpTypes.RQCommander:
                    return "Q-Commander";
                case StartUpTypes.RQCommanderOverlay:
                    return "RQ-Commander";
                case StartUpTypes.SQCommander:
                    return "SQ-Commander";
                case StartUpTypes.RPCommander:
                    return "RP-Commander";
                case StartUpTypes.TQCommander:
                    return "TQ-Commander";
            }

            // Unhandled values show "?" rather than the empty string returned by the other
            // converters here.
            return "?";
        }
    }
}
