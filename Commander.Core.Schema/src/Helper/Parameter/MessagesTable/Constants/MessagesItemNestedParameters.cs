/*
 * Groups a schema, a message table list and one message table item into a single object with three
 * settable properties.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants
{
    public class MessagesItemNestedParameters
    {
        public SchemaObject Schema { get; set; }
        public MessagesTableListObject MessagesTableList { get; set; }
        public MessagesTableObject MessagesTableItem { get; set; }
    }
}
