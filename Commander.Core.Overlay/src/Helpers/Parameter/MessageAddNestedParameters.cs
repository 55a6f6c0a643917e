/*
 * Parameter bundle carrying a schema, a messages table list and a single messages table item as
 * one argument.
 */
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Parameter.MessagesTable;

namespace Commander.Core.Overlay.Helpers.Parameter
{
	public class MessageAddNestedParameters
	{
		#region Getter/Setter

		public SchemaObject Schema { get; set; }

		public MessagesTableListObject MessagesTableList { get; set; }

		public MessagesTableObject MessagesTableItem { get; set; }

		#endregion
}
}
