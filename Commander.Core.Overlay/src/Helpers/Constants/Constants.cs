/*
 * Enumerations for the overlay: bit flags for station-save outcomes, plus plain choices for
 * device, save type and confirm action.
 */
using System;

namespace Commander.Core.Overlay.Helpers.Constants
{
	[Flags]
	public enum OverlaySaveStationFlags : uint
	{
		/// <summary>
		/// Each flag has its own bit, so several outcomes can be OR-ed into one value; None is
		/// zero.
		/// </summary>
		None = 0 << 0,
		Modified = 1 << 0,
		NewStation = 1 << 1,
		SwitchStation = 1 << 2,
		UpdateDevice = 1 << 3,
		NoDevice = 1 << 4,
		UpdateConnection = 1 << 5
	}

	public enum OverlayDevice
	{
		None,
		Main,
		Radar
	}

	public enum OverlaySaveStationType
	{
		NoDevice,
		NewStation,
		SelectedStation_NoUpdate,
		SelectedStation_DeviceUpdate,
		SwitchStation_NoUpdate,
		SwitchStation_DeviceUpdate
	}

	public enum OverlayConfirmModes
	{
		Confirm,
		Back,
		Home
	}
}
