using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Ini;
using Melvato.Core.Common.Services;
using Melvato.Core.Lng;
using Melvato.Core.Logging;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Melvato.Core.Common.Helpers.Update
{
	/// <summary>
	/// Program updates. The installation file (ICommonUIEnvironment.InstallationFile) names the
	/// installed version in [install] Version, and an update that the installer has fetched in
	/// [update] Version and File (the setup program). An update newer than the running program is
	/// offered (ShowUpdateInfo) and started by running that setup program.
	/// </summary>
	public class UpdateObject : MvxNotifyPropertyChanged
	{
		#region Constants

		private const string INI_SECTION_INSTALL = "install";
		private const string INI_SECTION_UPDATE = "update";
		private const string INI_KEY_VERSION = "Version";
		private const string INI_KEY_FILE = "File";

		#endregion

		private static UpdateObject instance;

		public static UpdateObject Instance => instance ?? (instance = new UpdateObject());

		private UpdateObject()
		{
		}

		#region Properties

		/// <summary>
		/// Version of the installation; empty when the installation file does not name it.
		/// </summary>
		public string InstallationVersion => ReadInstallationFile().GetValue(INI_SECTION_INSTALL, INI_KEY_VERSION, string.Empty);

		private string _updateversion = string.Empty;
		/// <summary>
		/// Version of the update found by CheckUpdateTask; empty when there is none.
		/// </summary>
		public string UpdateVersion
		{
			get { return _updateversion; }
			private set { _updateversion = value; RaisePropertyChanged(() => UpdateVersion); }
		}

		private string _updatefile = string.Empty;

		private bool _showupdateinfo;
		/// <summary>
		/// Whether the hint on an available update is shown.
		/// </summary>
		public bool ShowUpdateInfo
		{
			get { return _showupdateinfo; }
			set { _showupdateinfo = value; RaisePropertyChanged(() => ShowUpdateInfo); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Looks for an update newer than the running program and offers it.
		/// </summary>
		public async Task CheckUpdateTask()
		{
			IniFile inifile = await Task.Run(() => ReadInstallationFile());
			string version = inifile.GetValue(INI_SECTION_UPDATE, INI_KEY_VERSION, string.Empty);
			string file = inifile.GetValue(INI_SECTION_UPDATE, INI_KEY_FILE, string.Empty);
			bool newer = Version.TryParse(version, out Version update)
				&& Version.TryParse(Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().AssemblyVersion(), out Version running)
				&& update > running
				&& FileHelper.FileExists(file);
			_updatefile = newer ? file : string.Empty;
			UpdateVersion = newer ? version : string.Empty;
			ShowUpdateInfo = newer;
		}

		/// <summary>
		/// An update was found and its setup program is there. The setup replaces the program's
		/// files, so no other instance of the program may run; the user is told so.
		/// </summary>
		public bool CheckUpdatePossible()
		{
			if (!FileHelper.FileExists(_updatefile))
			{
				return false;
			}
			using (Process current = Process.GetCurrentProcess())
			{
				if (Process.GetProcessesByName(current.ProcessName).Length > 1)
				{
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(MelvatoLngMng.Instance.GetString("MsgUpdateCloseInstances"), null, MelvatoLngMng.Instance.GetString("MsgTitleWarning"), MelvatoLngMng.Instance.GetString("ButtonOk"));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Starts the setup program of the update found.
		/// </summary>
		public void StartUpdate()
		{
			try
			{
				Process.Start(new ProcessStartInfo(_updatefile) { UseShellExecute = true });
				ShowUpdateInfo = false;
			}
			catch (Exception exception)
			{
				Logger.ClassedError(this, "StartUpdate " + _updatefile + ": " + exception.Message);
			}
		}

		private static IniFile ReadInstallationFile()
		{
			return new IniFile(Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().InstallationFile());
		}

		#endregion
	}
}
