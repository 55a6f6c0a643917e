namespace Commander.Core.Schema.Helper.Xml
{
    /// <summary>
    /// Element names for a schema and its parameters embedded in another XML file (radar
    /// assessment). They are the names of the schema and parameter files themselves.
    /// </summary>
    public static class SchemaXmlConstants
    {
        public const string XML_SOMMERPARAM = XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_DATA;
        public const string XML_SOMMERSCHEMA = XmlSchemaConstants.XML_SOMMERSCHEMA_ROOT_SCHEMA;
        public const string XML_INFO = XmlSchemaConstants.XML_SOMMERSCHEMA_INFO;
        public const string XML_VERSION = XmlSchemaConstants.XML_SOMMERSCHEMA_VERSION;
        public const string XML_SYSTEM = XmlSchemaConstants.XML_SOMMERSCHEMA_SYSTEM;
    }
}
