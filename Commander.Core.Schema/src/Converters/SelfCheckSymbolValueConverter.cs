/*
 * Decides for a self-check code whether the symbol named by the binding parameter applies to it.
 * The switch lists, per code, which parameter values give true; every other pair gives false.
 */
using System;
using MvvmCross.Converters;
using Commander.Core.Lng;
using Melvato.Core.Common.Helpers.Values;
using System.Globalization;

namespace Commander.Core.Schema.Converters {
    public class SelfCheckSymbolValueConverter : MvxValueConverter<int, Boolean> {
        protected override bool Convert(int value, Type targetType, object parameter, CultureInfo culture) {

            // Negative codes never match, whatever the parameter is.
            if (value < 0) {
                return false;
            }

            // The parameter is turned into an int through ValueHelper and compared against the
            // values each case accepts.
            int selfCheckValue = ValueHelper.ObjectToInt(parameter);
            // Example: code 9 with parameter 1 or 2 returns true, with 3 it returns false. Codes
            // without a case, such as 11 or anything above 16, break out to false.
            switch (value) {
                case 16:
                    if (selfCheckValue == 1)
                        return true;
                    break;
                case 14:
                case 15:
                    if (selfCheckValue == 2 || selfCheckValue == 3)
                        return true;
                    break;
                case 12:
                    if (selfCheckValue == 3)
                        return true;
                    break;
                case 10:
                case 13:
                    if (selfCheckValue == 2)
                        return true;
                    break;
                case 9:
                    if (selfCheckValue == 1 || selfCheckValue == 2)
                        return true;
                    break;
                case 7:
                case 8:
                    if (selfCheckValue == 2 || selfCheckValue == 3)
                        return true;
                    break;
                case 5:
                case 6:
                    if (selfCheckValue == 1 || selfCheckValue == 2)
                        return true;
                    break;
                case 2:
                case 3:
                case 4:
                    // Codes 2 to 4 are the only ones that accept parameter 4.
                    if (selfCheckValue == 3 || selfCheckValue == 4)
                        return true;
                    break;
                case 1:
                    if (selfCheckValue == 2)
                        return true;
                    break;
                case 0:
                    // Code 0 is the only code that accepts parameter 5.
                    if (selfCheckValue == 5)
                        return true;
                    break;
            }
            return false;
        }
    }
}
