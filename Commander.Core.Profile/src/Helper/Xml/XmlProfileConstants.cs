/*
 * Defines the element names of the profile XML document as string constants: a root with version
 * and program entries, profile info and measurement settings, the geometry items and their
 * dimensions, session and discharge line data, roughness ranges, reference values, and the names
 * of the profile shapes. The class holds no state and no methods; code that reads or writes the
 * XML uses these names so that both sides agree on spelling. Because the members are const, their
 * values are compiled into each caller, so a changed value reaches other assemblies only after
 * they are rebuilt.
 */
namespace Commander.Core.Profile.Helper.Xml
{
    public class XmlProfileConstants
    {
        /// <summary>
        /// The root and the nested profile element share the text "Profile", so a lookup by name
        /// alone cannot tell them apart; the position in the tree decides which one is meant.
        /// </summary>
        public const string XML_PROFILE_ROOT = "Profile";
        public const string XML_PROFILE_VERSION = "Version";
        public const string XML_PROFILE_PROGRAM = "Program";

        public const string XML_PROFILE_PROFILE = "Profile";
        public const string XML_PROFILE_INFO = "Info";
        public const string XML_PROFILE_TITLE = "Title";
        public const string XML_PROFILE_TIME = "Time";
        public const string XML_PROFILE_PARAM = "Param";
        public const string XML_PROFILE_UNIT = "Unit";
        public const string XML_PROFILE_CALC_AUTOMATIC = "Automatic";
        public const string XML_PROFILE_KFACTORTYPE = "KFactorType";
        public const string XML_PROFILE_CORR_Z = "ZCorr";
        public const string XML_PROFILE_CORR_H = "HCorr";
        public const string XML_PROFILE_CORR_Y = "YCorr";
        public const string XML_PROFILE_INVERSION_Y = "YInversion";
        public const string XML_PROFILE_CORR_Z_DIST = "ZDistance";
        public const string XML_PROFILE_INVERSION_Z = "ZInversion";
        public const string XML_PROFILE_INVERSION_W = "WInversion";
        public const string XML_PROFILE_INPUT_H = "HInput";
        public const string XML_PROFILE_MAX_VEL = "MaxVel";
        public const string XML_PROFILE_WALL_ROUGHNESS = "WallRoughness";
        public const string XML_PROFILE_SLOPE = "Slope";
        public const string XML_PROFILE_CONE = "Cone";

        public const string XML_PROFILE_RADAR = "Radar";
        public const string XML_PROFILE_MOUSEMOVE = "MouseMove";
        public const string XML_PROFILE_LINESPACING = "LineSpacing";
        public const string XML_PROFILE_MAXIMUM = "Maximum";

        public const string XML_PROFILE_ITEMS = "Items";
        public const string XML_PROFILE_ITEM = "Item";

        public const string XML_PROFILE_TYPE = "Type";
        public const string XML_PROFILE_HEIGHT = "Height";
        public const string XML_PROFILE_WIDTH = "Width";
        public const string XML_PROFILE_BASIN = "Basin";
        /// <summary>
        /// The axis letters in the constant names differ from the stored text: the Z position is
        /// written as "PosHeight" and the Y position as "PosWidth".
        /// </summary>
        public const string XML_PROFILE_POS_Z = "PosHeight";
        public const string XML_PROFILE_POS_Y = "PosWidth";
        public const string XML_PROFILE_DIAMETER = "Diameter";
        public const string XML_PROFILE_CHORD = "Chord";
        public const string XML_PROFILE_TOP_CHORD = "TopChord";
        public const string XML_PROFILE_BOTTOM_CHORD = "BottomChord";
        public const string XML_PROFILE_TOP_WIDTH = "TopWidth";
        public const string XML_PROFILE_BOTTOM_WIDTH = "BottomWidth";
        public const string XML_PROFILE_TOP_POS_X = "TopLeft";
        public const string XML_PROFILE_BOTTOM_POS_X = "BottomLeft";
        public const string XML_PROFILE_CORR = "Correction";
        public const string XML_PROFILE_SEDIMENT = "Sediment";
        public const string XML_PROFILE_SEDIMENT_ROUGHNESS = "SedimentRoughness";
        /// <summary>
        /// This name is "DischargeLines", while XML_PROFILE_DISCHARGE_LINES below is "Lines";
        /// swapping the two changes which element is written or read.
        /// </summary>
        public const string XML_PROFILE_DISCHARGELINESMODE = "DischargeLines";
        public const string XML_PROFILE_NUMBER = "Number";
        public const string XML_PROFILE_MINIMUM = "Minimum";

        public const string XML_PROFILE_SESSION = "Session";
        public const string XML_PROFILE_DISCHARGE_LINES = "Lines";

        public const string XML_PROFILE_ACTIVE = "Active";
        public const string XML_PROFILE_KFACTOR = "KFactor";
        public const string XML_PROFILE_AREA = "Area";
        public const string XML_PROFILE_COMPOUND = "Compound";

        /// <summary>
        /// These three names equal the string literals that RoughnessItem.OpenItemXml looks up, so
        /// changing a value here does not change what that reader searches for.
        /// </summary>
        public const string XML_PROFILE_FROM_Y = "YFrom";
        public const string XML_PROFILE_TO_Y = "YTo";
        public const string XML_PROFILE_ROUGHNESS = "Roughness";

        /// <summary>
        /// "Velocity" and "Discharge", together with "PosHeight" above, equal the literals read by
        /// ReferenceItem.OpenItemXml, which does not refer to these constants.
        /// </summary>
        public const string XML_PROFILE_REFERENCE = "Reference";
        public const string XML_PROFILE_VELOCITY = "Velocity";
        public const string XML_PROFILE_DISCHARGE = "Discharge";

        /// <summary>
        /// Shape names; note the lower-case s in "Circlesegment", which an ordinal string
        /// comparison with "CircleSegment" would not match.
        /// </summary>
        public const string XML_PROFILETYPE_CIRCLE = "Circle";
        public const string XML_PROFILETYPE_CIRCLESEGMENT = "Circlesegment";
        public const string XML_PROFILETYPE_RECTANGLE = "Rectangle";
        public const string XML_PROFILETYPE_TRAPEZE = "Trapeze";
        public const string XML_PROFILETYPE_POINT = "Point";
        public const string XML_PROFILETYPE_FORM_CIRCLE = "FormCircle";
        public const string XML_PROFILETYPE_FORM_OVOID = "FormOvoid";
        public const string XML_PROFILETYPE_FORM_OVOIDLINZER = "FormOvoidLinzer";
        public const string XML_PROFILETYPE_FORM_ARCH = "FormArch";
        public const string XML_PROFILETYPE_FORM_HORSESHOE = "FormHorseshoe";
        public const string XML_PROFILETYPE_FORM_ELLIPSE = "FormEllipse";
    }
}
