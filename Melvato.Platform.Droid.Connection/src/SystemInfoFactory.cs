using Melvato.Core.Connection;

namespace Melvato.Platform.Droid.Connection
{
	public class SystemInfoFactory : ISystemInfoFactory
	{
		/// <summary>
		/// Each call returns a new system info, which the caller disposes.
		/// </summary>
		public ISystemInfo Create()
		{
			return new SystemInfoDroid();
		}
	}
}
