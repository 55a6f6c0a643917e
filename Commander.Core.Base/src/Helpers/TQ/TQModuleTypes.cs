/*
 * Module kinds, none, Bluetooth, radio or USB only, numbered 0 to 3.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQModuleTypes
	{
		None,
		Bluetooth,
		Radio,
		USBOnly
	}
}
