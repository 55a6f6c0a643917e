/*
 * Top-level menu item, marked with the main item type and expanded when created.
 */
namespace Commander.Core.Schema.Models.Items
{
    public class SchemaItemMain : SchemaItemMenu
    {
        public SchemaItemMain(SchemaObject schema)
            : base(schema)
        {
            ItemType = SchemaItemHelper.SchemaItemType.ItemMain;
            Expanded = true;
        }
    }
}
