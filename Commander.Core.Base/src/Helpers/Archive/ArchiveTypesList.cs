/*
 * Maps every ArchiveTypes enum value to the string ArchiveTypeValueConverter returns for it, kept
 * in one lazily created shared dictionary that Update rebuilds on demand.
 */
using System.Collections.Generic;

using Commander.Core.Base.Converters;

namespace Commander.Core.Base.Helpers.Archive
{
	public sealed class ArchiveTypesList : Dictionary<ArchiveTypes, string>
	{
		private ArchiveTypesList()
		{
			Update();
		}

		public void Update()
		{
			// Clearing first lets Update run again after construction, since Add throws on a key
			// that is already present.
			Clear();
			var converter = new ArchiveTypeValueConverter();

			foreach (ArchiveTypes type in System.Enum.GetValues(typeof(ArchiveTypes)))
				Add(type, (string)converter.Convert(type, null, null, null));
		}


		#region Singleton

		private static ArchiveTypesList instance;

		public static ArchiveTypesList Instance => instance ?? (instance = new ArchiveTypesList());

		#endregion
	}
}
