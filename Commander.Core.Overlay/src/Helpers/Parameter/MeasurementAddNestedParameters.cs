/*
 * Parameter bundle pairing a schema with one measurement table item, so both travel as a single
 * argument.
 */
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Helper.Parameter.MeasurementTable;

namespace Commander.Core.Overlay.Helpers.Parameter
{
	public class MeasurementAddNestedParameters
	{
		#region Getter/Setter

		public SchemaObject Schema { get; set; }

		public MeasurementTableObject MeasurementTableItem { get; set; }

		#endregion
}
}
