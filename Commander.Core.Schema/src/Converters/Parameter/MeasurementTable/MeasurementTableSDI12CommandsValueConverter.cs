/*
 * Produces fixed command text for a sensor add-on value with no localization, so the result is the
 * same for every language and culture. Each member maps to its own name without any leading
 * underscore, so _C0 becomes C0 and CC0 stays CC0. There are six groups, C, CC, M, MC, R and RC,
 * each with a bare letter form plus digits 0 to 9. Values outside these cases are converted as _M,
 * so they show M.
 */
using Commander.Core.Schema.Helper.Parameter.MeasurementTable.Constants;
using MvvmCross.Converters;
using System;

namespace Commander.Core.Schema.Converters.Parameter.MeasurementTable
{
    public class MeasurementTableSDI12CommandsValueConverter : MvxValueConverter<MeasurementTableSensorAddOns, String>
    {
        /// <summary>
        /// targetType, parameter and culture are passed along to the recursive call in the default
        /// branch but never read.
        /// </summary>
        protected override String Convert(MeasurementTableSensorAddOns value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value)
            {
                // Members that start with an underscore drop it in the text; the returned string
                // is the letter and digit alone.
                case MeasurementTableSensorAddOns._C:
                    return "C";

                // The digit follows the letter directly with no separator, so the text for _C3 is
                // C3.
                case MeasurementTableSensorAddOns._C0:
                    return "C0";

                case MeasurementTableSensorAddOns._C1:
                    return "C1";

                case MeasurementTableSensorAddOns._C2:
                    return "C2";

                case MeasurementTableSensorAddOns._C3:
                    return "C3";

                case MeasurementTableSensorAddOns._C4:
                    return "C4";

                case MeasurementTableSensorAddOns._C5:
                    return "C5";

                case MeasurementTableSensorAddOns._C6:
                    return "C6";

                case MeasurementTableSensorAddOns._C7:
                    return "C7";

                case MeasurementTableSensorAddOns._C8:
                    return "C8";

                case MeasurementTableSensorAddOns._C9:
                    return "C9";

                // The CC group has no leading underscore in its member names, and its text is the
                // member name unchanged.
                case MeasurementTableSensorAddOns.CC:
                    return "CC";

                case MeasurementTableSensorAddOns.CC0:
                    return "CC0";

                case MeasurementTableSensorAddOns.CC1:
                    return "CC1";

                case MeasurementTableSensorAddOns.CC2:
                    return "CC2";

                case MeasurementTableSensorAddOns.CC3:
                    return "CC3";

                case MeasurementTableSensorAddOns.CC4:
                    return "CC4";

                case MeasurementTableSensorAddOns.CC5:
                    return "CC5";

                case MeasurementTableSensorAddOns.CC6:
                    return "CC6";

                case MeasurementTableSensorAddOns.CC7:
                    return "CC7";

                case MeasurementTableSensorAddOns.CC8:
                    return "CC8";

                case MeasurementTableSensorAddOns.CC9:
                    return "CC9";

                // The M group follows the same pattern as the C group: M alone, then M0 through
                // M9.
                case MeasurementTableSensorAddOns._M:
                    return "M";

                case MeasurementTableSensorAddOns._M0:
                    return "M0";

                case MeasurementTableSensorAddOns._M1:
                    return "M1";

                case MeasurementTableSensorAddOns._M2:
                    return "M2";

                case MeasurementTableSensorAddOns._M3:
                    return "M3";

                case MeasurementTableSensorAddOns._M4:
                    return "M4";

                case MeasurementTableSensorAddOns._M5:
                    return "M5";

                case MeasurementTableSensorAddOns._M6:
                    return "M6";

                case MeasurementTableSensorAddOns._M7:
                    return "M7";

                case MeasurementTableSensorAddOns._M8:
                    return "M8";

                case MeasurementTableSensorAddOns._M9:
                    return "M9";

                // MC and MC0 through MC9 map one to one onto their member names.
                case MeasurementTableSensorAddOns.MC:
                    return "MC";

                case MeasurementTableSensorAddOns.MC0:
                    return "MC0";

                case MeasurementTableSensorAddOns.MC1:
                    return "MC1";

                case MeasurementTableSensorAddOns.MC2:
                    return "MC2";

                case MeasurementTableSensorAddOns.MC3:
                    return "MC3";

                case MeasurementTableSensorAddOns.MC4:
                    return "MC4";

                case MeasurementTableSensorAddOns.MC5:
                    return "MC5";

                case MeasurementTableSensorAddOns.MC6:
                    return "MC6";

                case MeasurementTableSensorAddOns.MC7:
                    return "MC7";

                case MeasurementTableSensorAddOns.MC8:
                    return "MC8";

                case MeasurementTableSensorAddOns.MC9:
                    return "MC9";

                // The R group returns R alone and R0 through R9.
                case MeasurementTableSensorAddOns._R:
                    return "R";

                case MeasurementTableSensorAddOns._R0:
                    return "R0";

                case MeasurementTableSensorAddOns._R1:
                    return "R1";

                case MeasurementTableSensorAddOns._R2:
                    return "R2";

                case MeasurementTableSensorAddOns._R3:
                    return "R3";

                case MeasurementTableSensorAddOns._R4:
                    return "R4";

                case MeasurementTableSensorAddOns._R5:
                    return "R5";

                case MeasurementTableSensorAddOns._R6:
                    return "R6";

                case MeasurementTableSensorAddOns._R7:
                    return "R7";

                case MeasurementTableSensorAddOns._R8:
                    return "R8";

                case MeasurementTableSensorAddOns._R9:
                    return "R9";

                // RC and RC0 through RC9 close the list; any value beyond them falls to the
                // default.
                case MeasurementTableSensorAddOns.RC:
                    return "RC";

                case MeasurementTableSensorAddOns.RC0:
                    return "RC0";

                case MeasurementTableSensorAddOns.RC1:
                    return "RC1";

                case MeasurementTableSensorAddOns.RC2:
                    return "RC2";

                case MeasurementTableSensorAddOns.RC3:
                    return "RC3";

                case MeasurementTableSensorAddOns.RC4:
                    return "RC4";

                case MeasurementTableSensorAddOns.RC5:
                    return "RC5";

                case MeasurementTableSensorAddOns.RC6:
                    return "RC6";

                case MeasurementTableSensorAddOns.RC7:
                    return "RC7";

                case MeasurementTableSensorAddOns.RC8:
                    return "RC8";

                case MeasurementTableSensorAddOns.RC9:
                    return "RC9";

                // The fallback calls Convert again with _M, which the case above answers with M,
                // so the recursion is one level deep. Removing or changing the _M case would make
                // this branch call itself without end. For example, an integer cast to the enum
                // that matches no case displays as M, not as a question mark like in the other
                // converters.
                default:
                    return Convert(MeasurementTableSensorAddOns._M, targetType, parameter, culture);
            }
        }
    }
}
