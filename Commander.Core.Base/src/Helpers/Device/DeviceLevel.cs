namespace Commander.Core.Base.Helpers.Device
{
	/// <summary>
	/// Access level a device reports as a byte. The calibration start commands need Advanced.
	/// </summary>
	public enum DeviceLevel : byte
	{
		Advanced = 1
	}
}
