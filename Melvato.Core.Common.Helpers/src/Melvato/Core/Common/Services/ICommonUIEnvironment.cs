/*
 * Declares what each platform must report about where the program keeps its folders and files,
 * which assemblies make it up, and which user, machine, operating system and framework it runs on.
 * Every member except LicenseFilter takes no argument.
 */
using System;
using System.Collections.ObjectModel;
using Melvato.Core.Common.Helpers.Assembly;
using Melvato.Core.Common.Helpers.Program;

namespace Melvato.Core.Common.Services
{
	/// <summary>
	/// Folders, files and facts of the platform the program runs on.
	/// </summary>
	public interface ICommonUIEnvironment
	{
		/// <summary>
		/// May return ProgramPlatform.Unknown, the same value CommonObject.ProgramPlatform has
		/// before anything sets it.
		/// </summary>
		ProgramPlatform Platform();
		string ProgramDirectory();
		string SettingsDirectory();
		string LicenseDirectory();
		/// <summary>
		/// The folder of the licence files of one product.
		/// </summary>
		string LicenseFilter(string productid);
		string VersionInfoFile();
		string InstallationFile();
		string TempFolderName();
		string SchemaFolderName();
		string SetupFolderName();
		string ParameterFolderName();
		string FirmwareFolderName();
		string ConnectionsFolderName();
		string StationsFolderName();
		string DataFolderName();
		string DataSetupFolderName();
		string DataImagesFolderName();
		string SpectrumFolderName();
		string ProfileFolderName();
		string MelvatoDataDataName();
		string MelvatoDataMetaDataName();
		string MelvatoDataTQName();
		string MelvatoDataRPName();
		string MelvatoDataPicturesName();
		string MelvatoDataStationsName();
		string MelvatoDataMeasurementsName();
		string MelvatoDataProfilesName();
		string MelvatoDataCalibrationSetupsName();
		string MelvatoDataSensorCalibrationsName();
		string MelvatoDataSensorsName();
		string AssemblyName();
		string AssemblyVersion();
		string AssemblyCompany();
		DateTime AssemblyDateTime();
		/// <summary>
		/// An ObservableCollection, so a list bound to it sees assemblies that are added or removed
		/// after it is shown.
		/// </summary>
		ObservableCollection<AssemblyInfo> Assemblies();
		string UserName();
		string MachineName();
		string OperatingSystem();
		string OperatingSystemPlatform();
		string OperatingSystemServicePack();
		string OperatingSystemVersion();
		bool OperatingSystem64Bit();
		string Framework();
	}
}
