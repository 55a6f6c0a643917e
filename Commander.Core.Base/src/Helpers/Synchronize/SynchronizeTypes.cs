/*
 * Source and target kinds for synchronising: zip, XML and CSV files, or folders.
 */
namespace Commander.Core.Base.Helpers.Synchronize
{
	public enum SynchronizeTypes
	{
		None,
		ZipFile,
		XmlFile,
		XmlFendezaFile,
		CsvFile,
		Folder,
		ZipStationFolder
	}
}
