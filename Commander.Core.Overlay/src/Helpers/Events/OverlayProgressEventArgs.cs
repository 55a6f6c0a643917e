/*
 * Event data holding one flag that says whether work is in progress.
 */
using System;

namespace Commander.Core.Overlay.Helpers.Events
{
	public class OverlayProgressEventArgs : EventArgs
	{
		public bool InProgress;
		public OverlayProgressEventArgs (bool inprogress)
		{
			InProgress = inprogress;
		}
	}
}
