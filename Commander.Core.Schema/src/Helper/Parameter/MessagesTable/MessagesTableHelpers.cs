/*
 * Finds a schema's messages table by searching the main menu for the item keyed
 * "mrl-messages-table-message" and returning that item's parent.
 */
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using Commander.Core.Schema.Helper.Schema;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable
{
    public class MessagesTableHelpers
    {
        #region Table
        public static SchemaItemTable MessagesTable(SchemaObject schema)
        {
            SchemaItem table = SchemaHelper.ItemOfIndex(schema.MainMenu, "mrl-messages-table-message");
            if (table != null)
            {
                table = SchemaHelper.ParentOfItem(schema.MainMenu, table);
                if ((table != null) && (table is SchemaItemTable))
                {
                    return table as SchemaItemTable;
                }
            }
            // Null when the key is not found or its parent is not a SchemaItemTable;
            // CreateTableItems then builds no rows.
            return null;
        }
        #endregion
    }
}
