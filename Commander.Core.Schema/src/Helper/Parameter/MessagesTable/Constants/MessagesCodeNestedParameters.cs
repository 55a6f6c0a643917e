/*
 * Groups a message code type, a schema and one message table item into a single object with
 * settable properties.
 */
using Commander.Core.Schema.Models;

namespace Commander.Core.Schema.Helper.Parameter.MessagesTable.Constants
{
    public class MessagesCodeNestedParameters
    {
        public MessagesCodeTypes Code { get; set; }
        public SchemaObject Schema { get; set; }
        public MessagesTableObject MessagesTableItem { get; set; }
    }
}
