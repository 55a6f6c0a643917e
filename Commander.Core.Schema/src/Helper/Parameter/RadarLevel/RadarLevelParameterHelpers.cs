/*
 * Translates radar level filter types and level sources between enum values and the byte ids
 * stored in the schema. Each has a string overload that parses the id first. Decoding a filter
 * type depends on the schema's software version. At or above the threshold, ids 2 and 4 become
 * EliminatePositiveSpikes and MedianValue; below it, they become EliminateSpikes and MediumValue.
 * Encoding maps both names of each pair to the same id. Unmapped input falls back to MedianValue
 * or Internal.
 */
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarLevel.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarLevel
{
    public class RadarLevelParameterHelpers
    {
        /// <summary>
        /// Compared with schema.SoftwareVersionID; a version at or above this value gets the newer
        /// names for ids 2 and 4.
        /// </summary>
        private const ushort SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES = 22200;


        public static byte FilterType(RadarCommonParameterFilterType filtertype, SchemaObject schema)
        {
            switch (filtertype)
            {
                case RadarCommonParameterFilterType.MovingAverage:
                    return 1;
                case RadarCommonParameterFilterType.EliminateSpikes:
                // Both spike names share id 2, so a value read under either version encodes back
                // to the same id.
                case RadarCommonParameterFilterType.EliminatePositiveSpikes:
                    return 2;
                case RadarCommonParameterFilterType.MinimumValue:
                    return 3;
                case RadarCommonParameterFilterType.MedianValue:
                case RadarCommonParameterFilterType.MediumValue:
                    return 4;
                case RadarCommonParameterFilterType.EliminateNegativeSpikes:
                    return 5;
                case RadarCommonParameterFilterType.EliminateAllSpikes:
                    return 6;
                case RadarCommonParameterFilterType.Unknown:
                    return 7;
            }

            // Any value not listed encodes with MedianValue's id, 4.
            return FilterType(RadarCommonParameterFilterType.MedianValue, schema);
        }

        public static RadarCommonParameterFilterType FilterType(byte id, SchemaObject schema)
        {
            switch (id)
            {
                case 1:
                    return RadarCommonParameterFilterType.MovingAverage;
                case 2:
                    // For example, id 2 decodes to EliminatePositiveSpikes when SoftwareVersionID
                    // is 22200, and to EliminateSpikes when it is 22199.
                    if (schema.SoftwareVersionID >= SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES)
                        return RadarCommonParameterFilterType.EliminatePositiveSpikes; 
                    return RadarCommonParameterFilterType.EliminateSpikes;
                case 3:
                    return RadarCommonParameterFilterType.MinimumValue;
                case 4:
                    if (schema.SoftwareVersionID >= SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES)
                        return RadarCommonParameterFilterType.MedianValue;
                    return RadarCommonParameterFilterType.MediumValue;
                case 5:
                    return RadarCommonParameterFilterType.EliminateNegativeSpikes;
                case 6:
                    return RadarCommonParameterFilterType.EliminateAllSpikes;
                case 7:
                    return RadarCommonParameterFilterType.Unknown;
            }

            // Ids outside 1 to 7 decode to MedianValue, including 0xFF, the fallback passed by the
            // string overload.
            return RadarCommonParameterFilterType.MedianValue;
        }

        public static RadarCommonParameterFilterType FilterType(string id, SchemaObject schema)
        {
            return FilterType(ValueHelper.StrToByte(id, 0xFF), schema);
        }


        /// <summary>
        /// Any level source outside the three cases encodes with Internal's id, 1.
        /// </summary>
        public static byte LevelSource(RadarLevelParameterLevelSource viewwingdirection, SchemaObject schema)
        {
            switch (viewwingdirection)
            {
                case RadarLevelParameterLevelSource.Internal:
                    return 1;
                case RadarLevelParameterLevelSource.External:
                    return 2;
                case RadarLevelParameterLevelSource.Unknown:
                    return 3;
            }

            return LevelSource(RadarLevelParameterLevelSource.Internal, schema);
        }

        public static RadarLevelParameterLevelSource LevelSource(byte id, SchemaObject schema)
        {
            var configid = schema.ConfigID;

            switch (id)
            {
                case 1:
                    return RadarLevelParameterLevelSource.Internal;
                case 2:
                    return RadarLevelParameterLevelSource.External;
                case 3:
                    return RadarLevelParameterLevelSource.Unknown;
            }

            // Ids outside 1 to 3 decode to Internal, including the string overload's 0xFF
            // fallback.
            return RadarLevelParameterLevelSource.Internal;
        }

        public static RadarLevelParameterLevelSource LevelSource(string id, SchemaObject schema)
        {
            return LevelSource(ValueHelper.StrToByte(id, 0xFF), schema);
        }
    }
}
