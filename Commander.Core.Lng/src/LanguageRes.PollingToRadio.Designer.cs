namespace Commander.Core.Lng {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    internal partial class LanguageRes {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Storage ähnelt.
        /// </summary>
        internal static string PollingModeStorage {
            get {
                return ResourceManager.GetString("PollingModeStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Testmode ähnelt.
        /// </summary>
        internal static string PollingModeTestmode {
            get {
                return ResourceManager.GetString("PollingModeTestmode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Values ähnelt.
        /// </summary>
        internal static string PollingModeValues {
            get {
                return ResourceManager.GetString("PollingModeValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ylabel ähnelt.
        /// </summary>
        internal static string ProfileImportLabelYPos {
            get {
                return ResourceManager.GetString("ProfileImportLabelYPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zlabel ähnelt.
        /// </summary>
        internal static string ProfileImportLabelZPos {
            get {
                return ResourceManager.GetString("ProfileImportLabelZPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die yposition ähnelt.
        /// </summary>
        internal static string ProfileImportPositionYPos {
            get {
                return ResourceManager.GetString("ProfileImportPositionYPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zposition ähnelt.
        /// </summary>
        internal static string ProfileImportPositionZPos {
            get {
                return ResourceManager.GetString("ProfileImportPositionZPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ysort ähnelt.
        /// </summary>
        internal static string ProfileImportSortYPos {
            get {
                return ResourceManager.GetString("ProfileImportSortYPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Height above terrain surface ähnelt.
        /// </summary>
        internal static string ProfileInputDistanceToGround {
            get {
                return ResourceManager.GetString("ProfileInputDistanceToGround", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Height above sea level ähnelt.
        /// </summary>
        internal static string ProfileInputHeight {
            get {
                return ResourceManager.GetString("ProfileInputHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sea level ähnelt.
        /// </summary>
        internal static string ProfileInputSealevel {
            get {
                return ResourceManager.GetString("ProfileInputSealevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bottom ähnelt.
        /// </summary>
        internal static string ProfileItemBottom {
            get {
                return ResourceManager.GetString("ProfileItemBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Center ähnelt.
        /// </summary>
        internal static string ProfileItemCenter {
            get {
                return ResourceManager.GetString("ProfileItemCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Chord ähnelt.
        /// </summary>
        internal static string ProfileItemChord {
            get {
                return ResourceManager.GetString("ProfileItemChord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bottom-Radius (Chord) ähnelt.
        /// </summary>
        internal static string ProfileItemChordBottom {
            get {
                return ResourceManager.GetString("ProfileItemChordBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Top-Radius (Chord) ähnelt.
        /// </summary>
        internal static string ProfileItemChordTop {
            get {
                return ResourceManager.GetString("ProfileItemChordTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diameter ähnelt.
        /// </summary>
        internal static string ProfileItemDiameter {
            get {
                return ResourceManager.GetString("ProfileItemDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die from ähnelt.
        /// </summary>
        internal static string ProfileItemFrom {
            get {
                return ResourceManager.GetString("ProfileItemFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Height ähnelt.
        /// </summary>
        internal static string ProfileItemHeight {
            get {
                return ResourceManager.GetString("ProfileItemHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Index ähnelt.
        /// </summary>
        internal static string ProfileItemIndex {
            get {
                return ResourceManager.GetString("ProfileItemIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Left ähnelt.
        /// </summary>
        internal static string ProfileItemLeft {
            get {
                return ResourceManager.GetString("ProfileItemLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bottom-Left-Radius (Chord) ähnelt.
        /// </summary>
        internal static string ProfileItemLeftBottom {
            get {
                return ResourceManager.GetString("ProfileItemLeftBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Top-Left-Radius (Chord) ähnelt.
        /// </summary>
        internal static string ProfileItemLeftTop {
            get {
                return ResourceManager.GetString("ProfileItemLeftTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nominal size ähnelt.
        /// </summary>
        internal static string ProfileItemNominalSize {
            get {
                return ResourceManager.GetString("ProfileItemNominalSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Position ähnelt.
        /// </summary>
        internal static string ProfileItemPosition {
            get {
                return ResourceManager.GetString("ProfileItemPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Segment ähnelt.
        /// </summary>
        internal static string ProfileItemSegment {
            get {
                return ResourceManager.GetString("ProfileItemSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die to ähnelt.
        /// </summary>
        internal static string ProfileItemTo {
            get {
                return ResourceManager.GetString("ProfileItemTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Type ähnelt.
        /// </summary>
        internal static string ProfileItemType {
            get {
                return ResourceManager.GetString("ProfileItemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Arch ähnelt.
        /// </summary>
        internal static string ProfileItemTypeArch {
            get {
                return ResourceManager.GetString("ProfileItemTypeArch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Circle ähnelt.
        /// </summary>
        internal static string ProfileItemTypeCircle {
            get {
                return ResourceManager.GetString("ProfileItemTypeCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Circle Segment ähnelt.
        /// </summary>
        internal static string ProfileItemTypeCircleSegment {
            get {
                return ResourceManager.GetString("ProfileItemTypeCircleSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ellipse ähnelt.
        /// </summary>
        internal static string ProfileItemTypeEllipse {
            get {
                return ResourceManager.GetString("ProfileItemTypeEllipse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Horseshoe ähnelt.
        /// </summary>
        internal static string ProfileItemTypeHorseshoe {
            get {
                return ResourceManager.GetString("ProfileItemTypeHorseshoe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ovoid ähnelt.
        /// </summary>
        internal static string ProfileItemTypeOvoid {
            get {
                return ResourceManager.GetString("ProfileItemTypeOvoid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ovoid Linz ähnelt.
        /// </summary>
        internal static string ProfileItemTypeOvoidLinzer {
            get {
                return ResourceManager.GetString("ProfileItemTypeOvoidLinzer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        internal static string ProfileItemTypePoint {
            get {
                return ResourceManager.GetString("ProfileItemTypePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rectangle ähnelt.
        /// </summary>
        internal static string ProfileItemTypeRectangle {
            get {
                return ResourceManager.GetString("ProfileItemTypeRectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die trapeze ähnelt.
        /// </summary>
        internal static string ProfileItemTypeTrapeze {
            get {
                return ResourceManager.GetString("ProfileItemTypeTrapeze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Width ähnelt.
        /// </summary>
        internal static string ProfileItemWidth {
            get {
                return ResourceManager.GetString("ProfileItemWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bottom-Radius (Chord) ähnelt.
        /// </summary>
        internal static string ProfileItemWidthBottom {
            get {
                return ResourceManager.GetString("ProfileItemWidthBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Width - Height Ratio ähnelt.
        /// </summary>
        internal static string ProfileItemWidthHeightRelation {
            get {
                return ResourceManager.GetString("ProfileItemWidthHeightRelation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beam-Radius ähnelt.
        /// </summary>
        internal static string ProfileItemWidthTop {
            get {
                return ResourceManager.GetString("ProfileItemWidthTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zposition ähnelt.
        /// </summary>
        internal static string ProfileItemZPos {
            get {
                return ResourceManager.GetString("ProfileItemZPos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active ähnelt.
        /// </summary>
        internal static string ProfileLimitActivePoints {
            get {
                return ResourceManager.GetString("ProfileLimitActivePoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All ähnelt.
        /// </summary>
        internal static string ProfileManualCalibrationModeAll {
            get {
                return ResourceManager.GetString("ProfileManualCalibrationModeAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        internal static string ProfileManualCalibrationModePoint {
            get {
                return ResourceManager.GetString("ProfileManualCalibrationModePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active ähnelt.
        /// </summary>
        internal static string ProfileNumberActivePoints {
            get {
                return ResourceManager.GetString("ProfileNumberActivePoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Entfernung ähnelt.
        /// </summary>
        internal static string ProfileParamDistanceUnit {
            get {
                return ResourceManager.GetString("ProfileParamDistanceUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Distortion ähnelt.
        /// </summary>
        internal static string ProfileParamDistortion {
            get {
                return ResourceManager.GetString("ProfileParamDistortion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PrtFilePath ähnelt.
        /// </summary>
        internal static string ProfileParamFileName {
            get {
                return ResourceManager.GetString("ProfileParamFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Height Input ähnelt.
        /// </summary>
        internal static string ProfileParamHeightInput {
            get {
                return ResourceManager.GetString("ProfileParamHeightInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die zheight ähnelt.
        /// </summary>
        internal static string ProfileParamHeightOffset {
            get {
                return ResourceManager.GetString("ProfileParamHeightOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximum line spacing ähnelt.
        /// </summary>
        internal static string ProfileParamLineSpacingMaximum {
            get {
                return ResourceManager.GetString("ProfileParamLineSpacingMaximum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MouseMode ähnelt.
        /// </summary>
        internal static string ProfileParamMouseMove {
            get {
                return ResourceManager.GetString("ProfileParamMouseMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Position Correction ähnelt.
        /// </summary>
        internal static string ProfileParamPositionCorrection {
            get {
                return ResourceManager.GetString("ProfileParamPositionCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Radar Position ähnelt.
        /// </summary>
        internal static string ProfileParamRadarPosition {
            get {
                return ResourceManager.GetString("ProfileParamRadarPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die  Roughness ähnelt.
        /// </summary>
        internal static string ProfileParamRoughness {
            get {
                return ResourceManager.GetString("ProfileParamRoughness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sediment Dynamic Level ähnelt.
        /// </summary>
        internal static string ProfileParamSedimentLevel {
            get {
                return ResourceManager.GetString("ProfileParamSedimentLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sediment Roughness ähnelt.
        /// </summary>
        internal static string ProfileParamSedimentRoughness {
            get {
                return ResourceManager.GetString("ProfileParamSedimentRoughness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Title ähnelt.
        /// </summary>
        internal static string ProfileParamTitle {
            get {
                return ResourceManager.GetString("ProfileParamTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die YInversion ähnelt.
        /// </summary>
        internal static string ProfileParamYInversion {
            get {
                return ResourceManager.GetString("ProfileParamYInversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zero Level ähnelt.
        /// </summary>
        internal static string ProfileParamZeroPoint {
            get {
                return ResourceManager.GetString("ProfileParamZeroPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Average profile ähnelt.
        /// </summary>
        internal static string ProfilePdfTitle {
            get {
                return ResourceManager.GetString("ProfilePdfTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plot over stream ähnelt.
        /// </summary>
        internal static string ProfilePlotDownstream {
            get {
                return ResourceManager.GetString("ProfilePlotDownstream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Left ähnelt.
        /// </summary>
        internal static string ProfilerBankLeft {
            get {
                return ResourceManager.GetString("ProfilerBankLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Right ähnelt.
        /// </summary>
        internal static string ProfilerBankRight {
            get {
                return ResourceManager.GetString("ProfilerBankRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %.
        /// </summary>
        internal static string ProfilerCalculationTypesPercent {
            get {
                return ResourceManager.GetString("ProfilerCalculationTypesPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point Velocity ähnelt.
        /// </summary>
        internal static string ProfilerCalculationTypesPointVelocity {
            get {
                return ResourceManager.GetString("ProfilerCalculationTypesPointVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference Discharge ähnelt.
        /// </summary>
        internal static string ProfileReferenceDischarge {
            get {
                return ResourceManager.GetString("ProfileReferenceDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference Error ähnelt.
        /// </summary>
        internal static string ProfileReferenceError {
            get {
                return ResourceManager.GetString("ProfileReferenceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Radar Discharge ähnelt.
        /// </summary>
        internal static string ProfileReferenceRadarDischarge {
            get {
                return ResourceManager.GetString("ProfileReferenceRadarDischarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reference Velocity ähnelt.
        /// </summary>
        internal static string ProfileReferenceVelocity {
            get {
                return ResourceManager.GetString("ProfileReferenceVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Show only profiles of station ähnelt.
        /// </summary>
        internal static string ProfilerFilterStation {
            get {
                return ResourceManager.GetString("ProfilerFilterStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No measurement profile selected ähnelt.
        /// </summary>
        internal static string ProfilerInfoMeasurementProfileSelect {
            get {
                return ResourceManager.GetString("ProfilerInfoMeasurementProfileSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measurement schema: {0} ähnelt.
        /// </summary>
        internal static string ProfilerInfoMeasurementSchemaParameter {
            get {
                return ResourceManager.GetString("ProfilerInfoMeasurementSchemaParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Press to start an adcp measurement ähnelt.
        /// </summary>
        internal static string ProfilerInfoMeasurementStart {
            get {
                return ResourceManager.GetString("ProfilerInfoMeasurementStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die No measurement station selected ähnelt.
        /// </summary>
        internal static string ProfilerInfoMeasurementStationSelect {
            get {
                return ResourceManager.GetString("ProfilerInfoMeasurementStationSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End ähnelt.
        /// </summary>
        internal static string ProfilerLevelEnd {
            get {
                return ResourceManager.GetString("ProfilerLevelEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start ähnelt.
        /// </summary>
        internal static string ProfilerLevelStart {
            get {
                return ResourceManager.GetString("ProfilerLevelStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Count ähnelt.
        /// </summary>
        internal static string ProfilerMultiplePositionsCount {
            get {
                return ResourceManager.GetString("ProfilerMultiplePositionsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End ähnelt.
        /// </summary>
        internal static string ProfilerMultiplePositionsEnd {
            get {
                return ResourceManager.GetString("ProfilerMultiplePositionsEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start ähnelt.
        /// </summary>
        internal static string ProfilerMultiplePositionsStart {
            get {
                return ResourceManager.GetString("ProfilerMultiplePositionsStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Step ähnelt.
        /// </summary>
        internal static string ProfilerMultiplePositionsStep {
            get {
                return ResourceManager.GetString("ProfilerMultiplePositionsStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ballast ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemBallast {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemBallast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Brickwall ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemBrickwall {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemBrickwall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Concrete smoothed ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemConcreteClean {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemConcreteClean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Concrete unsmoothed ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemConcreteRaw {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemConcreteRaw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gravel ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemGravel {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemGravel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Natural Stone ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemNaturalStone {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemNaturalStone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plaster ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemPlaster {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemPlaster", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plastic ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemPlastic {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemPlastic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quarry Stone ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemQuarryStone {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemQuarryStone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sand ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemSand {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemSand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stones ähnelt.
        /// </summary>
        internal static string ProfileRoughnessItemStones {
            get {
                return ResourceManager.GetString("ProfileRoughnessItemStones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manning ähnelt.
        /// </summary>
        internal static string ProfileRoughnessTypesManning {
            get {
                return ResourceManager.GetString("ProfileRoughnessTypesManning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sand roughness height ähnelt.
        /// </summary>
        internal static string ProfileRoughnessTypesSandRoughness {
            get {
                return ResourceManager.GetString("ProfileRoughnessTypesSandRoughness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Strickler ähnelt.
        /// </summary>
        internal static string ProfileRoughnessTypesStrickler {
            get {
                return ResourceManager.GetString("ProfileRoughnessTypesStrickler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculation type ähnelt.
        /// </summary>
        internal static string ProfilerParamCalculationType {
            get {
                return ResourceManager.GetString("ProfilerParamCalculationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculation model ähnelt.
        /// </summary>
        internal static string ProfilerParamCalculationTypeModel {
            get {
                return ResourceManager.GetString("ProfilerParamCalculationTypeModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passage direction ähnelt.
        /// </summary>
        internal static string ProfilerParamPassageDirection {
            get {
                return ResourceManager.GetString("ProfilerParamPassageDirection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data ähnelt.
        /// </summary>
        internal static string ProfilerParamPlotType {
            get {
                return ResourceManager.GetString("ProfilerParamPlotType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Count ähnelt.
        /// </summary>
        internal static string ProfilerParamVelocityCount {
            get {
                return ResourceManager.GetString("ProfilerParamVelocityCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Current ähnelt.
        /// </summary>
        internal static string ProfilerParamVelocityIndex {
            get {
                return ResourceManager.GetString("ProfilerParamVelocityIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Water level ähnelt.
        /// </summary>
        internal static string ProfilerParamWaterLevelType {
            get {
                return ResourceManager.GetString("ProfilerParamWaterLevelType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passage ähnelt.
        /// </summary>
        internal static string ProfilerPassage {
            get {
                return ResourceManager.GetString("ProfilerPassage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Left bank to right bank ähnelt.
        /// </summary>
        internal static string ProfilerPassageDirectionLeftToRight {
            get {
                return ResourceManager.GetString("ProfilerPassageDirectionLeftToRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Right bank to left bank ähnelt.
        /// </summary>
        internal static string ProfilerPassageDirectionRightToLeft {
            get {
                return ResourceManager.GetString("ProfilerPassageDirectionRightToLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passages ähnelt.
        /// </summary>
        internal static string ProfilerPassages {
            get {
                return ResourceManager.GetString("ProfilerPassages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Passages and sections ähnelt.
        /// </summary>
        internal static string ProfilerPassageSettings {
            get {
                return ResourceManager.GetString("ProfilerPassageSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Measurment profile ähnelt.
        /// </summary>
        internal static string ProfilerPdfTitle {
            get {
                return ResourceManager.GetString("ProfilerPdfTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bars ähnelt.
        /// </summary>
        internal static string ProfilerPlotTypesBars {
            get {
                return ResourceManager.GetString("ProfilerPlotTypesBars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lines ähnelt.
        /// </summary>
        internal static string ProfilerPlotTypesLine {
            get {
                return ResourceManager.GetString("ProfilerPlotTypesLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All ähnelt.
        /// </summary>
        internal static string ProfilerProfileFilterAll {
            get {
                return ResourceManager.GetString("ProfilerProfileFilterAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Station ähnelt.
        /// </summary>
        internal static string ProfilerProfileFilterStation {
            get {
                return ResourceManager.GetString("ProfilerProfileFilterStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Results ähnelt.
        /// </summary>
        internal static string ProfilerResultList {
            get {
                return ResourceManager.GetString("ProfilerResultList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Section ähnelt.
        /// </summary>
        internal static string ProfilerSection {
            get {
                return ResourceManager.GetString("ProfilerSection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sections ähnelt.
        /// </summary>
        internal static string ProfilerSections {
            get {
                return ResourceManager.GetString("ProfilerSections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select connection ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementConnections {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Discharge measurement ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementProfile {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select profile ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementProfileSelect {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementProfileSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Results ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementResult {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sections ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementSections {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementSections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Profile measurement ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementStart {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select station ähnelt.
        /// </summary>
        internal static string ProfilerTitleMeasurementStationSelect {
            get {
                return ResourceManager.GetString("ProfilerTitleMeasurementStationSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Velocity ähnelt.
        /// </summary>
        internal static string ProfilerVelocity {
            get {
                return ResourceManager.GetString("ProfilerVelocity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mean Value ähnelt.
        /// </summary>
        internal static string ProfilerVelocityMean {
            get {
                return ResourceManager.GetString("ProfilerVelocityMean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die End value ähnelt.
        /// </summary>
        internal static string ProfilerWaterLevelTypeEndValue {
            get {
                return ResourceManager.GetString("ProfilerWaterLevelTypeEndValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interpolation ähnelt.
        /// </summary>
        internal static string ProfilerWaterLevelTypeInterpolation {
            get {
                return ResourceManager.GetString("ProfilerWaterLevelTypeInterpolation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spatial interpolation ähnelt.
        /// </summary>
        internal static string ProfilerWaterLevelTypeInterpolationSpatial {
            get {
                return ResourceManager.GetString("ProfilerWaterLevelTypeInterpolationSpatial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Temporal interpolation ähnelt.
        /// </summary>
        internal static string ProfilerWaterLevelTypeInterpolationTemporal {
            get {
                return ResourceManager.GetString("ProfilerWaterLevelTypeInterpolationTemporal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start value ähnelt.
        /// </summary>
        internal static string ProfilerWaterLevelTypeStartValue {
            get {
                return ResourceManager.GetString("ProfilerWaterLevelTypeStartValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        internal static string ProfileZeroPointPoint {
            get {
                return ResourceManager.GetString("ProfileZeroPointPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Point ähnelt.
        /// </summary>
        internal static string ProfileZeroPointPointText {
            get {
                return ResourceManager.GetString("ProfileZeroPointPointText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zero point ähnelt.
        /// </summary>
        internal static string ProfileZeroPointZeroPointText {
            get {
                return ResourceManager.GetString("ProfileZeroPointZeroPointText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Checking bluetooth device ähnelt.
        /// </summary>
        internal static string ProgressCheckBluetooth {
            get {
                return ResourceManager.GetString("ProgressCheckBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Checking serial connection ähnelt.
        /// </summary>
        internal static string ProgressCheckCommunication {
            get {
                return ResourceManager.GetString("ProgressCheckCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check permission ähnelt.
        /// </summary>
        internal static string ProgressCheckPermission {
            get {
                return ResourceManager.GetString("ProgressCheckPermission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pointer ähnelt.
        /// </summary>
        internal static string ProgressCheckPointer {
            get {
                return ResourceManager.GetString("ProgressCheckPointer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quit connection ähnelt.
        /// </summary>
        internal static string ProgressCloseConnection {
            get {
                return ResourceManager.GetString("ProgressCloseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Communicating ähnelt.
        /// </summary>
        internal static string ProgressCommunicatingWithModem {
            get {
                return ResourceManager.GetString("ProgressCommunicatingWithModem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Communication ähnelt.
        /// </summary>
        internal static string ProgressCommunicationInProgress {
            get {
                return ResourceManager.GetString("ProgressCommunicationInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please press the simulation key of the device ähnelt.
        /// </summary>
        internal static string ProgressConfirmCalibration {
            get {
                return ResourceManager.GetString("ProgressConfirmCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die IP Call connected ähnelt.
        /// </summary>
        internal static string ProgressConnectedIPCall {
            get {
                return ResourceManager.GetString("ProgressConnectedIPCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read device clock ähnelt.
        /// </summary>
        internal static string ProgressDataDateTime {
            get {
                return ResourceManager.GetString("ProgressDataDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Device info ähnelt.
        /// </summary>
        internal static string ProgressDeviceInfo {
            get {
                return ResourceManager.GetString("ProgressDeviceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read errors ähnelt.
        /// </summary>
        internal static string ProgressErrorList {
            get {
                return ResourceManager.GetString("ProgressErrorList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finished ähnelt.
        /// </summary>
        internal static string ProgressFinished {
            get {
                return ResourceManager.GetString("ProgressFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Found bluetooth devices ähnelt.
        /// </summary>
        internal static string ProgressFoundBluetoothDevices {
            get {
                return ResourceManager.GetString("ProgressFoundBluetoothDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read serial ports ähnelt.
        /// </summary>
        internal static string ProgressGetSystemPorts {
            get {
                return ResourceManager.GetString("ProgressGetSystemPorts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Logout modem ähnelt.
        /// </summary>
        internal static string ProgressHangUpModem {
            get {
                return ResourceManager.GetString("ProgressHangUpModem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hide device ähnelt.
        /// </summary>
        internal static string ProgressHideDevice {
            get {
                return ResourceManager.GetString("ProgressHideDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die As Bluetooth device setup ähnelt.
        /// </summary>
        internal static string ProgressIdenticalTargetValue {
            get {
                return ResourceManager.GetString("ProgressIdenticalTargetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Identify devices ähnelt.
        /// </summary>
        internal static string ProgressIdentifyDevices {
            get {
                return ResourceManager.GetString("ProgressIdentifyDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Init communication ähnelt.
        /// </summary>
        internal static string ProgressInitCommunication {
            get {
                return ResourceManager.GetString("ProgressInitCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Init events ähnelt.
        /// </summary>
        internal static string ProgressInitEvents {
            get {
                return ResourceManager.GetString("ProgressInitEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Retry ähnelt.
        /// </summary>
        internal static string ProgressLabelRetry {
            get {
                return ResourceManager.GetString("ProgressLabelRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wait ähnelt.
        /// </summary>
        internal static string ProgressLabelWaitTime {
            get {
                return ResourceManager.GetString("ProgressLabelWaitTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read logger info ähnelt.
        /// </summary>
        internal static string ProgressLoggerInfo {
            get {
                return ResourceManager.GetString("ProgressLoggerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open connection ähnelt.
        /// </summary>
        internal static string ProgressOpenConnection {
            get {
                return ResourceManager.GetString("ProgressOpenConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open parameter ähnelt.
        /// </summary>
        internal static string ProgressOpenParameter {
            get {
                return ResourceManager.GetString("ProgressOpenParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read parameters ähnelt.
        /// </summary>
        internal static string ProgressParameterList {
            get {
                return ResourceManager.GetString("ProgressParameterList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Perform commands ähnelt.
        /// </summary>
        internal static string ProgressPerformCommand {
            get {
                return ResourceManager.GetString("ProgressPerformCommand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Process selection ähnelt.
        /// </summary>
        internal static string ProgressProcessSelection {
            get {
                return ResourceManager.GetString("ProgressProcessSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Scan all devices ähnelt.
        /// </summary>
        internal static string ProgressScanAllDevices {
            get {
                return ResourceManager.GetString("ProgressScanAllDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Detect devices ähnelt.
        /// </summary>
        internal static string ProgressScanDevices {
            get {
                return ResourceManager.GetString("ProgressScanDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Scan device ähnelt.
        /// </summary>
        internal static string ProgressScanSingleDevice {
            get {
                return ResourceManager.GetString("ProgressScanSingleDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select bluetooth device ähnelt.
        /// </summary>
        internal static string ProgressSelectBluetooth {
            get {
                return ResourceManager.GetString("ProgressSelectBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Choose serial port and select device ähnelt.
        /// </summary>
        internal static string ProgressSelectDateTime {
            get {
                return ResourceManager.GetString("ProgressSelectDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Select value ähnelt.
        /// </summary>
        internal static string ProgressSelectTargetValue {
            get {
                return ResourceManager.GetString("ProgressSelectTargetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send commands ähnelt.
        /// </summary>
        internal static string ProgressSendCommandList {
            get {
                return ResourceManager.GetString("ProgressSendCommandList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send parameters ähnelt.
        /// </summary>
        internal static string ProgressSendParameter {
            get {
                return ResourceManager.GetString("ProgressSendParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send wakeup ähnelt.
        /// </summary>
        internal static string ProgressSendWakeUp {
            get {
                return ResourceManager.GetString("ProgressSendWakeUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set end pointer ähnelt.
        /// </summary>
        internal static string ProgressSetFinalPointer {
            get {
                return ResourceManager.GetString("ProgressSetFinalPointer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set start pointer ähnelt.
        /// </summary>
        internal static string ProgressSetStartPointer {
            get {
                return ResourceManager.GetString("ProgressSetStartPointer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Set up the device like the confirmation requests ähnelt.
        /// </summary>
        internal static string ProgressSetupDeviceConfirmation {
            get {
                return ResourceManager.GetString("ProgressSetupDeviceConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Starting measurement ähnelt.
        /// </summary>
        internal static string ProgressStartMeasurement {
            get {
                return ResourceManager.GetString("ProgressStartMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensor starten ähnelt.
        /// </summary>
        internal static string ProgressStartSensor {
            get {
                return ResourceManager.GetString("ProgressStartSensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Device status ähnelt.
        /// </summary>
        internal static string ProgressStatusInfo {
            get {
                return ResourceManager.GetString("ProgressStatusInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sensor anhalten ähnelt.
        /// </summary>
        internal static string ProgressStopSensor {
            get {
                return ResourceManager.GetString("ProgressStopSensor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data strings off ähnelt.
        /// </summary>
        internal static string ProgressSwitchOffDataStrings {
            get {
                return ResourceManager.GetString("ProgressSwitchOffDataStrings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Batchmode on ähnelt.
        /// </summary>
        internal static string ProgressSwitchOnBatchMode {
            get {
                return ResourceManager.GetString("ProgressSwitchOnBatchMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Command mode on ähnelt.
        /// </summary>
        internal static string ProgressSwitchOnCommandMode {
            get {
                return ResourceManager.GetString("ProgressSwitchOnCommandMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normal mode on ähnelt.
        /// </summary>
        internal static string ProgressSwitchOnNormalMode {
            get {
                return ResourceManager.GetString("ProgressSwitchOnNormalMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Short range to stop the transmission of data ähnelt.
        /// </summary>
        internal static string ProgressTestMode {
            get {
                return ResourceManager.GetString("ProgressTestMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Read data ähnelt.
        /// </summary>
        internal static string ProgressTransferData {
            get {
                return ResourceManager.GetString("ProgressTransferData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer schema ähnelt.
        /// </summary>
        internal static string ProgressTransferSchema {
            get {
                return ResourceManager.GetString("ProgressTransferSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stop transmission short range (wait 2 sec) ähnelt.
        /// </summary>
        internal static string ProgressTransparencyOff {
            get {
                return ResourceManager.GetString("ProgressTransparencyOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start short range transmission (wait 2 sec) ähnelt.
        /// </summary>
        internal static string ProgressTransparencyOn {
            get {
                return ResourceManager.GetString("ProgressTransparencyOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting ähnelt.
        /// </summary>
        internal static string ProgressWaiting {
            get {
                return ResourceManager.GetString("ProgressWaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting for confirmation ähnelt.
        /// </summary>
        internal static string ProgressWaitingForConfirmation {
            get {
                return ResourceManager.GetString("ProgressWaitingForConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting for device ähnelt.
        /// </summary>
        internal static string ProgressWaitingForDevice {
            get {
                return ResourceManager.GetString("ProgressWaitingForDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting for measurement ähnelt.
        /// </summary>
        internal static string ProgressWaitingForMeasurement {
            get {
                return ResourceManager.GetString("ProgressWaitingForMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting for spectrum. ähnelt.
        /// </summary>
        internal static string ProgressWaitingForSpectrum {
            get {
                return ResourceManager.GetString("ProgressWaitingForSpectrum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Waiting for values ähnelt.
        /// </summary>
        internal static string ProgressWaitingForValues {
            get {
                return ResourceManager.GetString("ProgressWaitingForValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer schema ähnelt.
        /// </summary>
        internal static string ProgressWebTransferSchema {
            get {
                return ResourceManager.GetString("ProgressWebTransferSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you want to overwrite the existing measurement stations? ähnelt.
        /// </summary>
        internal static string QstOverwriteImportStations {
            get {
                return ResourceManager.GetString("QstOverwriteImportStations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finish passage? ähnelt.
        /// </summary>
        internal static string QstPassageFinish {
            get {
                return ResourceManager.GetString("QstPassageFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you want to save the current picture for station {0}? ähnelt.
        /// </summary>
        internal static string QstStationSavePictureForStation {
            get {
                return ResourceManager.GetString("QstStationSavePictureForStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Open &quot;RADAR view&quot; to view the spectra ähnelt.
        /// </summary>
        internal static string RadarAssessmentInfoOpen {
            get {
                return ResourceManager.GetString("RadarAssessmentInfoOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Assessment starts a measurement with {0}s, then the results will be shown ähnelt.
        /// </summary>
        internal static string RadarAssessmentInfoPerform {
            get {
                return ResourceManager.GetString("RadarAssessmentInfoPerform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Perform Assessment? ähnelt.
        /// </summary>
        internal static string RadarAssessmentLabelPerform {
            get {
                return ResourceManager.GetString("RadarAssessmentLabelPerform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spectra number ähnelt.
        /// </summary>
        internal static string RadarAssessmentSpectrumNumber {
            get {
                return ResourceManager.GetString("RadarAssessmentSpectrumNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Off ähnelt.
        /// </summary>
        internal static string RadarAuxParameterStatusSelfCheckOff {
            get {
                return ResourceManager.GetString("RadarAuxParameterStatusSelfCheckOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Broadcast Address ähnelt.
        /// </summary>
        internal static string RadioBroadcastAddress {
            get {
                return ResourceManager.GetString("RadioBroadcastAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Channel ähnelt.
        /// </summary>
        internal static string RadioChannel {
            get {
                return ResourceManager.GetString("RadioChannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Access type ähnelt.
        /// </summary>
        internal static string RadioConfigAccessType {
            get {
                return ResourceManager.GetString("RadioConfigAccessType", resourceCulture);
            }
        }
    }
}
