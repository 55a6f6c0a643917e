/*
 * Converts the radar auxiliary status between the enum and the byte ids stored in schema items.
 * Going from enum to byte, two enum values share each id, and going back, the schema's software
 * version chooses which one is returned. The string overload parses the text and then uses the
 * byte mapping.
 */
using Commander.Core.Base.Helpers.Mediators;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.Converters.Parameter.CommonSettings;
using Commander.Core.Schema.Helper.Parameter.CommonSettings.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarAux.Constants;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarAux
{
    public class RadarAuxParameterHelpers
    {
        /// <summary>
        /// Off and SelfCheckOn give 1, On and SelfCheckOff give 2, and Unknown gives 3. Any other
        /// value recurses with Off and so gives 1. The schema does not affect the result.
        /// </summary>
        public static byte Status(RadarAuxParameterStatus status, SchemaObject schema)
        {
            switch (status)
            {
                case RadarAuxParameterStatus.Off:
                case RadarAuxParameterStatus.SelfCheckOn:
                    return 1;
                case RadarAuxParameterStatus.On:
                case RadarAuxParameterStatus.SelfCheckOff:
                    return 2;
                case RadarAuxParameterStatus.Unknown:
                    return 3;
                default:
                    return Status(RadarAuxParameterStatus.Off, schema);
            }
        }

        /// <summary>
        /// For SoftwareVersionID at or above 28000, ids 1 and 2 become SelfCheckOn and
        /// SelfCheckOff; below it they become Off and On. Id 3 is Unknown in both cases, and any
        /// other id gives Off. So Off written as 1 reads back as SelfCheckOn on the newer versions.
        /// </summary>
        public static RadarAuxParameterStatus Status(byte id, SchemaObject schema)
        {
            if (schema.SoftwareVersionID >= 28000)
            {
                switch (id)
                {
                    case 1:
                        return RadarAuxParameterStatus.SelfCheckOn;
                    case 2:
                        return RadarAuxParameterStatus.SelfCheckOff;
                    case 3:
                        return RadarAuxParameterStatus.Unknown;
                    default:
                        return RadarAuxParameterStatus.Off;
                }
            }
            else
            {
                switch (id)
                {
                    case 1:
                        return RadarAuxParameterStatus.Off;
                    case 2:
                        return RadarAuxParameterStatus.On;
                    case 3:
                        return RadarAuxParameterStatus.Unknown;
                    default:
                        return RadarAuxParameterStatus.Off;
                }
            }
        }

        public static RadarAuxParameterStatus Status(string id, SchemaObject schema)
        {
            // The value 255 is passed as the fallback. Like any id outside 1 to 3, it maps to Off.
            return Status(ValueHelper.StrToByte(id, 255), schema);
        }
    }
}
