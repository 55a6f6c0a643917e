using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	/// <summary>
	/// The serial ports of the device as its kernel shows them in /dev: USB serial adapters
	/// (ttyUSBn, ttyACMn) and bound Bluetooth serial ports (rfcommn), numbered by n.
	/// </summary>
	public class SystemInfoDroid : BaseSystemInfo
	{
		private const string DEVICES = "/dev";

		public override PortObject[] GetPortNamesExt()
		{
			List<PortObject> ports = new List<PortObject>();
			if (!Directory.Exists(DEVICES))
			{
				return ports.ToArray();
			}
			foreach (string device in Directory.GetFiles(DEVICES))
			{
				Match match = Regex.Match(Path.GetFileName(device), "^(ttyUSB|ttyACM|rfcomm)([0-9]+)$");
				if (match.Success)
				{
					ports.Add(new PortObject
					{
						PortNumber = int.Parse(match.Groups[2].Value),
						PortType = match.Groups[1].Value == "rfcomm" ? Port_Type.Bluetooth : Port_Type.USB
					});
				}
			}
			ports.Sort((a, b) => a.PortNumber.CompareTo(b.PortNumber));
			return ports.ToArray();
		}
	}
}
