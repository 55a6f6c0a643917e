/*
 * Element and attribute names that TimeZonesXml expects in the time zone XML resource.
 */
namespace Commander.Core.Base.Helpers.TimeZones
{
    public class TimeZonesXmlConstants
    {
        public const string ROOT = "TimeZones";
        public const string ITEMS = "Items";
        public const string ITEM = "Item";
        public const string ID = "ID";
        public const string SECONDS = "Seconds";
        public const string LABEL = "Label";
    }
}
