/*
 * Explicit codes where USB is 5 and Dummy is 4, so declared order differs from value order.
 */
namespace Commander.Core.Base.Helpers.TQ
{
	public enum TQConnectionTypes
	{
		None = 0,
		BluetoothClassic = 1,
		BluetoothLE = 2,
		Radio = 3,
		USB = 5,
		Dummy = 4
	}
}
