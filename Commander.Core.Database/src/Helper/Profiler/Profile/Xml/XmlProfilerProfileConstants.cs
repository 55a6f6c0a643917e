/*
 * Element and attribute names for single profile XML files and for the profile info index that
 * lists profile files.
 */
namespace Commander.Core.Database.Helper.Profiler.Profile.Xml
{
    public class XmlProfilerProfileConstants
    {
        #region Profile

        /// <summary>
        /// Root element of a single profile file.
        /// </summary>
        public const string XML_ROOT_PROFILE = "Profile";

        public const string XML_PROFILE_INFO = "Info";
        public const string XML_PROFILE_VERSION = "Version";
        public const string XML_PROFILE_TIME = "Time";
        public const string XML_PROFILE_CREATION = "Creation";
        public const string XML_PROFILE_ID = "ID";

        public const string XML_PROFILE_SECTIONS = "Sections";
        public const string XML_PROFILE_SECTION = "Section";

        public const string XML_PROFILE_ACTIVE = "Active";
        public const string XML_PROFILE_POS_Y = "YPos";

        #endregion

        #region ProfileInfos

        /// <summary>
        /// The index root and its inner list element share the same text, ProfileInfos.
        /// </summary>
        public const string XML_ROOT_PROFILEINFOS = "ProfileInfos";

        public const string XML_PROFILEINFOS_PROFILEINFOS = "ProfileInfos";
        public const string XML_PROFILEINFOS_ITEM = "Item";
        public const string XML_PROFILEINFOS_FILENAME = "File";
        public const string XML_PROFILEINFOS_XML_PROFILE_QPROFILE = "QProfile";

        #endregion
    }
}
