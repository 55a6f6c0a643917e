/*
 * Parameter bundle that passes a schema together with a modem data transmission object as one
 * value.
 */
using Commander.Core.Schema.Helper.Parameter.ModemSettings;
using Commander.Core.Schema.Models;

namespace Commander.Core.Overlay.Helpers.Parameter
{
	public class DataTransmissionNestedParameters
	{
		#region Getter/Setter

		public SchemaObject Schema { get; set; }
		public ModemDataTransmissionObject DataTransmission { get; set; }

		#endregion

}
}
