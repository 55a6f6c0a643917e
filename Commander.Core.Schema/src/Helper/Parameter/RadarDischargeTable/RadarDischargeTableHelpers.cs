/*
 * Finds the schema table holding the discharge-table columns. It locates the status column item in
 * the main menu and returns that item's parent. It returns null when either lookup fails or the
 * parent is not a table.
 */
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Schema;

namespace Commander.Core.Schema.Helper.Parameter.RadarDischargeTable
{
    public class RadarDischargeTableHelpers
    {
        public static Models.Items.SchemaItemTable DischargeTable(SchemaObject schema)
        {
            var item = SchemaHelper.ItemOfIndex(schema.MainMenu, "rq-discharge-status-discharge-table");
            if (item != null)
            {
                item = SchemaHelper.ParentOfItem(schema.MainMenu, item);
                if (item != null)
                {
                    if (item is Models.Items.SchemaItemTable)
                        return item as Models.Items.SchemaItemTable;
                }
            }

            return null;
        }
    }
}
