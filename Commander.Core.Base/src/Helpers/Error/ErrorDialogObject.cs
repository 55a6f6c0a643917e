/*
 * Collects a header and six message lists, each starting empty, and reports itself visible once
 * any list holds an entry.
 */
using System.Collections.Generic;

namespace Commander.Core.Base.Helpers.Error
{
	public class ErrorDialogObject
	{
		public string Header { get; set; }

		public List<string> Errors { get; set; } = new List<string>();
		public List<string> Warnings { get; set; } = new List<string>();
		public List<string> DeviceMessages { get; set; } = new List<string>();
		public List<string> DeviceCodes { get; set; } = new List<string>();
		public List<string> ParameterTriggers { get; set; } = new List<string>();
		public List<string> GapMessages { get; set; } = new List<string>();

		/// <summary>
		/// Returns at the first non-empty list; Header plays no part, so a header with no messages
		/// stays invisible.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				if (Errors.Count > 0)
				{
					return true;
				}
				if (Warnings.Count > 0)
				{
					return true;
				}
				if (DeviceMessages.Count > 0)
				{
					return true;
				}
				if (DeviceCodes.Count > 0)
				{
					return true;
				}
				if (ParameterTriggers.Count > 0)
				{
					return true;
				}
				if (GapMessages.Count > 0)
				{
					return true;
				}
				return false;
			}
		}
	}
}
