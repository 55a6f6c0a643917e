/*
 * Holds the element and attribute names that the radio XML readers compare against, so that the
 * readers and the resource files agree on spelling.
 */
using System;

namespace Commander.Core.Radio.Helpers.Xml
{
    class XmlRadioConstants
    {
        //*******************************************************************
        // XML Radio
        //********************************************************************
        #region Xml Radio
        public const String XML_RADIO_ROOT = "MelvatoRadio";
        /// <summary>
        /// The root element name that XmlFilterOpen checks before reading a filter file; a file
        /// with any other root name is rejected with ERR_FILE_UNKNOWN_FORMAT.
        /// </summary>
        public const String XML_RADIOFILTER_ROOT = "MelvatoRadioFilter";

        public const String XML_RADIO_PARAMS = "Params";
        public const String XML_RADIO_PARAM = "Param";

        public const String XML_RADIO_NAME = "Name";

        public const String XML_RADIO_ADDRESSES = "Addresses";
        public const String XML_RADIO_ADDRESS = "Address";
        public const String XML_RADIO_TYPE = "Type";

        public const String XML_RADIO_ITEMS = "Items";
        public const String XML_RADIO_ITEM = "Item";
        /// <summary>
        /// This is an attribute name, not an element name, and it is shared by the Region element,
        /// for its region id, and by an item's Type element.
        /// </summary>
        public const String XML_RADIO_ID = "ID";
        public const String XML_RADIO_MIN = "Min";
        /// <summary>
        /// It is read as an item's upper bound attribute and also as the attribute of the Power
        /// element that sets PowerMax.
        /// </summary>
        public const String XML_RADIO_MAX = "Max";
        public const String XML_RADIO_SEQUENCE = "Sequence";

        public const String XML_RADIO_PROMPT = "Prompt";
        public const String XML_RADIO_INFO = "Info";

        public const String XML_RADIO_TESTMODES = "Testmodes";
        public const String XML_RADIO_TESTMODE = "Testmode";

        public const String XML_RADIO_REGION = "Region";

        public const String XML_RADIO_POWER = "Power";
        #endregion
    }
}
