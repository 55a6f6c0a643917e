/*
 * Extends ICommonUIEnvironment with parameterless queries that a host implements. Most of them
 * return a string: a directory, a resource or program file, a file name or a link. Three return
 * bools: whether the executable sits in the program files location, whether to use the standard
 * images directory, and whether external storage is available.
 */
using Melvato.Core.Common.Services;

namespace Commander.Core.Base.Services
{
	public interface IUIEnvironment : ICommonUIEnvironment
	{
		bool ExeInProgramFiles();

		string DocumentsDirectory();

		string MelvatoDataDirectory();

		string SensorDatabaseDirectory();

		string ParameterInfoDirectory();

		string JavaPath();

		string TransferDirectory();

		string PicturesDirectory();

		string OldDocumentsDirectory();

		string HelpFile();

		string CountryResourceFile();

		string APNResourceFile();

		string TimeZonesResourceFile();

		string RadiosResourceFile();

		string RadioFilterResourceFile();

		string ProgrammerExeFile();

		string NetworkProgrammerJavaFile();

		string StationsDataFileName();

		string UploadFileName();

		string SchemaLink();

		bool UseStandardImagesDirectory();

		string StandardImagesDirectory();

		bool IsExternalStorageAvailable();

		string ExternalStorageDirectory();
	}
}
