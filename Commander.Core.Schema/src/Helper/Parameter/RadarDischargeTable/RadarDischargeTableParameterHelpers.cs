/*
 * Converts discharge-table statuses between enum values and the byte ids 1 to 4 stored in the
 * schema. A string overload parses the id first. Unmapped input in either direction ends up as
 * Off, whose id is 1.
 */
using Commander.Core.Schema.Helper.Parameter.RadarDischargeTable.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarDischargeTable
{
    public class RadarDischargeTableParameterHelpers
    {
        public static byte Status(RadarDischargeTableParameterStatus status, SchemaObject schema)
        {
            switch (status)
            {
                case RadarDischargeTableParameterStatus.Off:
                    return 1;
                case RadarDischargeTableParameterStatus.Theoretical:
                    return 2;
                case RadarDischargeTableParameterStatus.Calibrated:
                    return 3;
                case RadarDischargeTableParameterStatus.Unknown:
                    return 4;
            }

            // Any status outside the four cases is encoded with Off's id.
            return Status(RadarDischargeTableParameterStatus.Off, schema);
        }

        public static RadarDischargeTableParameterStatus Status(byte id, SchemaObject schema)
        {
            var configid = schema.ConfigID;

            switch (id)
            {
                case 1:
                    return RadarDischargeTableParameterStatus.Off;
                case 2:
                    return RadarDischargeTableParameterStatus.Theoretical;
                case 3:
                    return RadarDischargeTableParameterStatus.Calibrated;
                case 4:
                    return RadarDischargeTableParameterStatus.Unknown;
            }

            return RadarDischargeTableParameterStatus.Off;
        }

        public static RadarDischargeTableParameterStatus Status(string id, SchemaObject schema)
        {
            // 0xFF is passed as the fallback byte; it matches no case, so it decodes as Off.
            return Status(ValueHelper.StrToByte(id, 0xFF), schema);
        }
    }
}
