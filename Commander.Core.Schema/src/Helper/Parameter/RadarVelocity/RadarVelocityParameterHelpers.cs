/*
 * Translates radar velocity parameter settings between their enum values and numeric byte codes,
 * with a string entry point that first turns text into a byte. Each setting has three static
 * overloads: enum to byte, byte to enum, and string to enum, where the string form only calls
 * ValueHelper.StrToByte and hands the result to the byte overload. No state is kept; every call
 * takes a SchemaObject, whose SoftwareVersionID, DeviceTypeID and SetupID choose between code
 * tables for the filter type and measurement spot optimization settings. Enum values and codes
 * outside a table fall back to a fixed default instead of throwing.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Schema.Helper.Parameter.RadarCommon.Constants;
using Commander.Core.Schema.Helper.Parameter.RadarVelocity.Constants;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Parameter.RadarVelocity
{
    /// <summary>
    /// helper byte <-> string <-> Enum. class to handle radarvelocity parameter helpers
    /// </summary>
    public class RadarVelocityParameterHelpers
    {
        /// <summary>
        /// Version boundary for FilterType decoding: a schema whose SoftwareVersionID is 22200 or
        /// higher reads code 2 as EliminatePositiveSpikes and code 4 as MedianValue, and anything
        /// lower reads them as EliminateSpikes and MediumValue.
        /// </summary>
        private const ushort SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES = 22200;

        #region ViewingDirection
        /// <summary>
        /// Encodes the viewing direction as 1 for Downstream, 2 for Upstream and 3 for Unknown; the
        /// result depends only on the enum value, and schema is only handed to the fallback call,
        /// so it is not dereferenced here.
        /// </summary>
        public static byte ViewingDirection(RadarVelocityParameterViewingDirection viewwingdirection, SchemaObject schema)
        {
            switch (viewwingdirection)
            {
                case RadarVelocityParameterViewingDirection.Downstream:
                    return 1;
                case RadarVelocityParameterViewingDirection.Upstream:
                    return 2;
                case RadarVelocityParameterViewingDirection.Unknown:
                    return 3;
                default:
                    // Any other value, such as an integer cast to the enum, is re-encoded as
                    // Upstream and yields 2; the recursion ends after one step because Upstream
                    // has its own case.
                    return ViewingDirection(RadarVelocityParameterViewingDirection.Upstream, schema);
            }
        }

        /// <summary>
        /// Decodes a viewing direction code; reading schema.DeviceTypeID first means a null schema
        /// throws NullReferenceException even though the mapping does not depend on the device
        /// type.
        /// </summary>
        public static RadarVelocityParameterViewingDirection ViewingDirection(byte id, SchemaObject schema)
        {
            var _devType = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarVelocityParameterViewingDirection.Downstream;
                case 2:
                    return RadarVelocityParameterViewingDirection.Upstream;
                case 3:
                    return RadarVelocityParameterViewingDirection.Unknown;
                default:
                    // Codes 0 and 4 to 255 come back as Upstream, the same default the encoder
                    // uses, so an unknown code re-encodes as 2.
                    return RadarVelocityParameterViewingDirection.Upstream;
            }
        }

        /// <summary>
        /// The text is converted by ValueHelper.StrToByte and the byte overload decides the result,
        /// so any byte it yields outside 1 to 3 becomes Upstream.
        /// </summary>
        public static RadarVelocityParameterViewingDirection ViewingDirection(string id, SchemaObject schema)
        {
            return ViewingDirection(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region PossibleFlowDirection
        /// <summary>
        /// Encodes the possible flow direction as JustDownstream 1, Two 2 and Unknown 3; as with
        /// the other simple encoders, the schema does not change the code.
        /// </summary>
        public static byte PossibleFlowDirection(RadarVelocityParameterPossibleFlowDirection possibleflowdirection, SchemaObject schema)
        {
            switch (possibleflowdirection)
            {
                case RadarVelocityParameterPossibleFlowDirection.JustDownstream:
                    return 1;
                case RadarVelocityParameterPossibleFlowDirection.Two:
                    return 2;
                case RadarVelocityParameterPossibleFlowDirection.Unknown:
                    return 3;
                default:
                    // Unlisted values are re-encoded as JustDownstream, giving 1 after one
                    // recursive step.
                    return PossibleFlowDirection(RadarVelocityParameterPossibleFlowDirection.JustDownstream, schema);
            }
        }

        /// <summary>
        /// Decoder counterpart; the schema is dereferenced, so it must not be null, and codes
        /// outside 1 to 3 become JustDownstream.
        /// </summary>
        public static RadarVelocityParameterPossibleFlowDirection PossibleFlowDirection(byte id, SchemaObject schema)
        {
            var _devType = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarVelocityParameterPossibleFlowDirection.JustDownstream;
                case 2:
                    return RadarVelocityParameterPossibleFlowDirection.Two;
                case 3:
                    return RadarVelocityParameterPossibleFlowDirection.Unknown;
                default:
                    return RadarVelocityParameterPossibleFlowDirection.JustDownstream;
            }
        }

        /// <summary>
        /// String entry point; parsing is left to ValueHelper.StrToByte and the defaults come from
        /// the byte overload.
        /// </summary>
        public static RadarVelocityParameterPossibleFlowDirection PossibleFlowDirection(string id, SchemaObject schema)
        {
            return PossibleFlowDirection(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region FilterType
        /// <summary>
        /// Encodes a filter type without looking at the software version; pairs of enum members
        /// share a code, so the byte alone does not say which member of a pair was given.
        /// </summary>
        public static byte FilterType(RadarCommonParameterFilterType filtertype, SchemaObject schema)
        {
            switch (filtertype)
            {
                case RadarCommonParameterFilterType.MovingAverage:
                    return 1;
                case RadarCommonParameterFilterType.EliminateSpikes:
                // Both spike names write 2; on decoding, the schema's software version decides
                // which of the two comes back.
                case RadarCommonParameterFilterType.EliminatePositiveSpikes:
                    return 2;
                case RadarCommonParameterFilterType.MinimumValue:
                    return 3;
                case RadarCommonParameterFilterType.MedianValue:
                // MedianValue and MediumValue both write 4, resolved by the same version check as
                // code 2 when decoding.
                case RadarCommonParameterFilterType.MediumValue:
                    return 4;
                case RadarCommonParameterFilterType.EliminateNegativeSpikes:
                    return 5;
                case RadarCommonParameterFilterType.EliminateAllSpikes:
                    return 6;
                case RadarCommonParameterFilterType.Unknown:
                    return 7;
                default:
                    // Unlisted values become MovingAverage and yield 1.
                    return FilterType(RadarCommonParameterFilterType.MovingAverage, schema);
            }
        }

        /// <summary>
        /// Decodes a filter type code; only codes 2 and 4 depend on schema.SoftwareVersionID, so
        /// decoding with a schema of a different version than the one used to encode can change the
        /// member returned for those two codes.
        /// </summary>
        public static RadarCommonParameterFilterType FilterType(byte id, SchemaObject schema)
        {
            switch (id)
            {
                case 1:
                    return RadarCommonParameterFilterType.MovingAverage;
                case 2:
                    // Example: code 2 with SoftwareVersionID 22199 gives EliminateSpikes, and with
                    // 22200 gives EliminatePositiveSpikes.
                    return ((schema.SoftwareVersionID >= SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES) ? RadarCommonParameterFilterType.EliminatePositiveSpikes : RadarCommonParameterFilterType.EliminateSpikes);
                case 3:
                    return RadarCommonParameterFilterType.MinimumValue;
                case 4:
                    // Example: MediumValue encodes to 4, and decoding 4 under SoftwareVersionID
                    // 22200 returns MedianValue, so the round trip yields a different member on
                    // newer versions.
                    return ((schema.SoftwareVersionID >= SOFTWAREVERSION_FILTERTYPE_ELIMINATEPOSITIVESPIKES) ? RadarCommonParameterFilterType.MedianValue : RadarCommonParameterFilterType.MediumValue);
                case 5:
                    return RadarCommonParameterFilterType.EliminateNegativeSpikes;
                case 6:
                    return RadarCommonParameterFilterType.EliminateAllSpikes;
                case 7:
                    return RadarCommonParameterFilterType.Unknown;
                default:
                    // Codes 0 and 8 and above fall back to MovingAverage.
                    return RadarCommonParameterFilterType.MovingAverage;
            }
        }

        /// <summary>
        /// String form of the filter type decoder; the software version rule applies after
        /// StrToByte has produced the byte.
        /// </summary>
        public static RadarCommonParameterFilterType FilterType(string id, SchemaObject schema)
        {
            return FilterType(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region MeasurementSpotOptimization
        /// <summary>
        /// Encodes measurement spot optimization through four branches chosen from the schema: RX30
        /// with SoftwareVersionID at least 17000 and SetupID 22207, other RX30 at 17000 or above,
        /// RX30 below 17000, and every other device type; the second and last use the same mapping.
        /// The same enum member can therefore give different bytes, for example BankArea is 3 in
        /// most branches but 4 for RX30 below 17000.
        /// </summary>
        public static byte MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization measurementspotoptimization, SchemaObject schema)
        {
            // Device type is checked first; only DEV_BYTE_RX30 has version- and setup-specific
            // tables, and all other types use the table at the end.
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                    // Below 17000 the RX30 uses a six-entry table starting with VeryConsistent;
                    // from 17000 on it uses five-entry tables.
                    if (schema.SoftwareVersionID >= 17000)
                    {
                        // Setup 22207 swaps code 1 from VeryConstant to Subsurface; codes 2 to 5
                        // match the other tables at 17000 and above.
                        if (schema.SetupID == 22207)
                        {
                            switch (measurementspotoptimization)
                            {
                                case RadarVelocityParameterMeasurementSpotOptimization.Subsurface:
                                    return 1;
                                case RadarVelocityParameterMeasurementSpotOptimization.Standard:
                                    return 2;
                                case RadarVelocityParameterMeasurementSpotOptimization.BankArea:
                                    return 3;
                                case RadarVelocityParameterMeasurementSpotOptimization.SplashWater:
                                    return 4;
                                case RadarVelocityParameterMeasurementSpotOptimization.Unknown:
                                    return 5;
                                default:
                                    // The recursion passes the same schema, so it lands in this
                                    // same branch and returns 2 for Standard.
                                    return MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization.Standard, schema);
                            }
                        }
                        else
                        {
                            // Same mapping as the table for non-RX30 devices at the end of this
                            // method.
                            switch (measurementspotoptimization)
                            {
                                case RadarVelocityParameterMeasurementSpotOptimization.VeryConstant:
                                    {
                                        return 1;
                                    }
                                case RadarVelocityParameterMeasurementSpotOptimization.Standard:
                                    {
                                        return 2;
                                    }
                                case RadarVelocityParameterMeasurementSpotOptimization.BankArea:
                                    {
                                        return 3;
                                    }
                                case RadarVelocityParameterMeasurementSpotOptimization.SplashWater:
                                    {
                                        return 4;
                                    }
                                case RadarVelocityParameterMeasurementSpotOptimization.Unknown:
                                    {
                                        return 5;
                                    }
                                default:
                                    {
                                        return MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization.Standard, schema);
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Table for RX30 below 17000; Standard has no case here, so passing
                        // Standard goes through the default, is encoded as Consistent and gives 2.
                        switch (measurementspotoptimization)
                        {
                            case RadarVelocityParameterMeasurementSpotOptimization.VeryConsistent:
                                return 1;
                            case RadarVelocityParameterMeasurementSpotOptimization.Consistent:
                                return 2;
                            case RadarVelocityParameterMeasurementSpotOptimization.Turbulent:
                                return 3;
                            case RadarVelocityParameterMeasurementSpotOptimization.BankArea:
                                return 4;
                            case RadarVelocityParameterMeasurementSpotOptimization.SplashWater:
                                return 5;
                            case RadarVelocityParameterMeasurementSpotOptimization.Unknown:
                                return 6;
                            default:
                                // Consistent has its own case, so this fallback returns 2 after
                                // one recursive call.
                                return MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization.Consistent, schema);
                        }
                    }
                default:
                    // Non-RX30 table; Subsurface, VeryConsistent, Consistent and Turbulent are not
                    // listed here and fall back to Standard, so they encode as 2.
                    switch (measurementspotoptimization)
                    {
                        case RadarVelocityParameterMeasurementSpotOptimization.VeryConstant:
                            return 1;
                        case RadarVelocityParameterMeasurementSpotOptimization.Standard:
                            return 2;
                        case RadarVelocityParameterMeasurementSpotOptimization.BankArea:
                            return 3;
                        case RadarVelocityParameterMeasurementSpotOptimization.SplashWater:
                            return 4;
                        case RadarVelocityParameterMeasurementSpotOptimization.Unknown:
                            return 5;
                        default:
                            // Standard is listed in this branch, so the recursion stops at 2.
                            return MeasurementSpotOptimization(RadarVelocityParameterMeasurementSpotOptimization.Standard, schema);
                    }
            }
        }

        /// <summary>
        /// Decoder mirror of the encoder, following the same device type, software version and
        /// setup checks, so one byte decodes differently per schema: code 1 is Subsurface for RX30
        /// setup 22207 at version 17000 or above, VeryConstant for other RX30 at that version and
        /// for other devices, and VeryConsistent for RX30 below 17000. A null schema throws on the
        /// first property read.
        /// </summary>
        public static RadarVelocityParameterMeasurementSpotOptimization MeasurementSpotOptimization(byte id, SchemaObject schema)
        {
            switch (schema.DeviceTypeID)
            {
                case DeviceConstants.DEV_BYTE_RX30:
                    if (schema.SoftwareVersionID >= 17000)
                    {
                        if (schema.SetupID == 22207)
                        {
                            // Codes outside 1 to 5 return Standard.
                            switch (id)
                            {
                                case 1:
                                    return RadarVelocityParameterMeasurementSpotOptimization.Subsurface;
                                case 2:
                                    return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                                case 3:
                                    return RadarVelocityParameterMeasurementSpotOptimization.BankArea;
                                case 4:
                                    return RadarVelocityParameterMeasurementSpotOptimization.SplashWater;
                                case 5:
                                    return RadarVelocityParameterMeasurementSpotOptimization.Unknown;
                                default:
                                    return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                            }
                        }
                        else
                        {
                            // Same code table as the non-RX30 branch at the end.
                            switch (id)
                            {
                                case 1:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.VeryConstant;
                                    }
                                case 2:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                                    }
                                case 3:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.BankArea;
                                    }
                                case 4:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.SplashWater;
                                    }
                                case 5:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.Unknown;
                                    }
                                default:
                                    {
                                        return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Six codes; here 4 is BankArea and 5 SplashWater, one higher than in the
                        // other tables.
                        switch (id)
                        {
                            case 1:
                                return RadarVelocityParameterMeasurementSpotOptimization.VeryConsistent;
                            case 2:
                                return RadarVelocityParameterMeasurementSpotOptimization.Consistent;
                            case 3:
                                return RadarVelocityParameterMeasurementSpotOptimization.Turbulent;
                            case 4:
                                return RadarVelocityParameterMeasurementSpotOptimization.BankArea;
                            case 5:
                                return RadarVelocityParameterMeasurementSpotOptimization.SplashWater;
                            case 6:
                                return RadarVelocityParameterMeasurementSpotOptimization.Unknown;
                            default:
                                // Codes 0 and 7 and above return Standard, which the matching
                                // encoder branch turns into 2 through its Consistent fallback.
                                return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                        }
                    }
                default:
                    // Table for every device type other than RX30; unknown codes give Standard.
                    switch (id)
                    {
                        case 1:
                            return RadarVelocityParameterMeasurementSpotOptimization.VeryConstant;
                        case 2:
                            return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                        case 3:
                            return RadarVelocityParameterMeasurementSpotOptimization.BankArea;
                        case 4:
                            return RadarVelocityParameterMeasurementSpotOptimization.SplashWater;
                        case 5:
                            return RadarVelocityParameterMeasurementSpotOptimization.Unknown;
                        default:
                            return RadarVelocityParameterMeasurementSpotOptimization.Standard;
                    }
            }
        }

        /// <summary>
        /// String entry point; the schema still selects the table after StrToByte has produced the
        /// byte.
        /// </summary>
        public static RadarVelocityParameterMeasurementSpotOptimization MeasurementSpotOptimization(string id, SchemaObject schema)
        {
            return MeasurementSpotOptimization(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region MeasurementType
        /// <summary>
        /// Encodes Continuous 1, Sequenced 2 and Unknown 3, independent of the schema.
        /// </summary>
        public static byte MeasurementType(RadarVelocityParameterMeasurementType measurementtype, SchemaObject schema)
        {
            switch (measurementtype)
            {
                case RadarVelocityParameterMeasurementType.Continuous:
                    return 1;
                case RadarVelocityParameterMeasurementType.Sequenced:
                    return 2;
                case RadarVelocityParameterMeasurementType.Unknown:
                    return 3;
                default:
                    // Unlisted values are encoded as Continuous, giving 1.
                    return MeasurementType(RadarVelocityParameterMeasurementType.Continuous, schema);
            }
        }

        /// <summary>
        /// Decoder; codes outside 1 to 3 return Continuous, and schema must be non-null because
        /// DeviceTypeID is read first.
        /// </summary>
        public static RadarVelocityParameterMeasurementType MeasurementType(byte id, SchemaObject schema)
        {
            var _devType = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarVelocityParameterMeasurementType.Continuous;
                case 2:
                    return RadarVelocityParameterMeasurementType.Sequenced;
                case 3:
                    return RadarVelocityParameterMeasurementType.Unknown;
                default:
                    return RadarVelocityParameterMeasurementType.Continuous;
            }
        }

        /// <summary>
        /// String entry point; out-of-range bytes from StrToByte end as Continuous.
        /// </summary>
        public static RadarVelocityParameterMeasurementType MeasurementType(string id, SchemaObject schema)
        {
            return MeasurementType(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region StopBehavior
        /// <summary>
        /// Encodes stop behavior as HoldValue 1, UseReplaceValue 2, UseLearnedValue 3 and Unknown
        /// 4; this setting has four codes where most others here have three.
        /// </summary>
        public static byte StopBehavior(RadarVelocityParameterStopBehavior stopbehavior, SchemaObject schema)
        {
            switch (stopbehavior)
            {
                case RadarVelocityParameterStopBehavior.HoldValue:
                    return 1;
                case RadarVelocityParameterStopBehavior.UseReplaceValue:
                    return 2;
                case RadarVelocityParameterStopBehavior.UseLearnedValue:
                    return 3;
                case RadarVelocityParameterStopBehavior.Unknown:
                    return 4;
                default:
                    // The fallback is UseReplaceValue rather than the member with code 1, so an
                    // unlisted value encodes as 2.
                    return StopBehavior(RadarVelocityParameterStopBehavior.UseReplaceValue, schema);
            }
        }

        /// <summary>
        /// Decoder; codes 0 and 5 and above give UseReplaceValue, matching the encoder fallback so
        /// a defaulted value re-encodes as 2.
        /// </summary>
        public static RadarVelocityParameterStopBehavior StopBehavior(byte id, SchemaObject schema)
        {
            var _devType = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarVelocityParameterStopBehavior.HoldValue;
                case 2:
                    return RadarVelocityParameterStopBehavior.UseReplaceValue;
                case 3:
                    return RadarVelocityParameterStopBehavior.UseLearnedValue;
                case 4:
                    return RadarVelocityParameterStopBehavior.Unknown;
                default:
                    return RadarVelocityParameterStopBehavior.UseReplaceValue;
            }
        }

        /// <summary>
        /// String entry point; the text becomes a byte through StrToByte before the table above is
        /// applied.
        /// </summary>
        public static RadarVelocityParameterStopBehavior StopBehavior(string id, SchemaObject schema)
        {
            return StopBehavior(ValueHelper.StrToByte(id), schema);
        }
        #endregion

        #region VelocityOutput
        /// <summary>
        /// Encodes SurfaceVelocity 1, MeanVelocity 2 and Unknown 3; the schema does not affect the
        /// code.
        /// </summary>
        public static byte VelocityOutput(RadarVelocityParameterVelocityOutput velocityoutput, SchemaObject schema)
        {
            switch (velocityoutput)
            {
                case RadarVelocityParameterVelocityOutput.SurfaceVelocity:
                    return 1;
                case RadarVelocityParameterVelocityOutput.MeanVelocity:
                    return 2;
                case RadarVelocityParameterVelocityOutput.Unknown:
                    return 3;
                default:
                    // Unlisted values are re-encoded as SurfaceVelocity, giving 1.
                    return VelocityOutput(RadarVelocityParameterVelocityOutput.SurfaceVelocity, schema);
            }
        }

        /// <summary>
        /// Decoder; codes outside 1 to 3 give SurfaceVelocity, and a null schema throws because
        /// DeviceTypeID is read first.
        /// </summary>
        public static RadarVelocityParameterVelocityOutput VelocityOutput(byte id, SchemaObject schema)
        {
            var _devType = schema.DeviceTypeID;

            switch (id)
            {
                case 1:
                    return RadarVelocityParameterVelocityOutput.SurfaceVelocity;
                case 2:
                    return RadarVelocityParameterVelocityOutput.MeanVelocity;
                case 3:
                    return RadarVelocityParameterVelocityOutput.Unknown;
                default:
                    return RadarVelocityParameterVelocityOutput.SurfaceVelocity;
            }
        }

        /// <summary>
        /// String entry point; the byte overload supplies the SurfaceVelocity default for any
        /// unmatched value.
        /// </summary>
        public static RadarVelocityParameterVelocityOutput VelocityOutput(string id, SchemaObject schema)
        {
            return VelocityOutput(ValueHelper.StrToByte(id), schema);
        }
        #endregion
    }
}
