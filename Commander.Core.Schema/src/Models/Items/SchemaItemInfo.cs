/*
 * Schema item with no behaviour beyond SchemaItem; its second constructor only adopts column and
 * row properties.
 */
namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemInfo : SchemaItem
    {
        public SchemaItemInfo(SchemaObject schema): base(schema)
        {                       
        }

        public SchemaItemInfo(SchemaObject schema, SchemaColumnItem columnitem, SchemaRowItem rowitem)
            : base(schema)
        {            
            this.AdoptColumnProperties(columnitem, rowitem);
        }
    }
}
