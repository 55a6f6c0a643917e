/*
 * Two overlay power levels, with LowEnergy as the zero default value.
 */
namespace Commander.Core.Base.Helpers.Overlay
{
	public enum OverlayPowerManagementTypes
	{
		LowEnergy,
		FullEnergy
	}
}
