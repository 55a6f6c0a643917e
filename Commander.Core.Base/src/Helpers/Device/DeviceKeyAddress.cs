namespace Commander.Core.Base.Helpers.Device
{
	/// <summary>
	/// Limits of the device address keys. An internal address key or device number is valid only
	/// below MaximumKey; 0xFF is what an unreadable key is read as, so it is never valid.
	/// </summary>
	public enum DeviceKeyAddress : byte
	{
		MaximumKey = 0xFF
	}
}
