/*
 * Bit flags for a discharge item's origin. Members combine, so one item can be Manual and
 * Automatic together.
 */
using System;

namespace Commander.Core.Profile.Helper.Constants
{
	[Flags]
	public enum DischargeItemModes : byte
    {
		None = 0,
		Profile = 1,
		Manual = 2,
		Automatic = 4,
    }
}
