using System;

namespace Melvato.Core.Common.Helpers.Assembly
{
	/// <summary>
	/// Name, version and build time of one loaded assembly, for the program information.
	/// </summary>
	public class AssemblyInfo
	{
		public string AssemblyName { get; set; }
		public string AssemblyVersion { get; set; }
		public string AssemblyDateTime { get; set; }
	}
}
