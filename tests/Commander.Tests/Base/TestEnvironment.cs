using System;
using System.IO;
using System.Reflection;
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Connections.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using MvvmCross;
using Xunit;

namespace Commander.Tests.Base
{
	/// <summary>
	/// Platform environment for the tests: every directory lies in a temp folder, every folder name
	/// is the method's name, the program is "Commander" on Windows.
	/// </summary>
	public class TestEnvironment : DispatchProxy
	{
		public string Root;
		public ProgramPlatform Platform = ProgramPlatform.Windows;

		/// <summary>
		/// The config that the unit lists were built with; tests that replace ConfigObject.Instance
		/// put it back.
		/// </summary>
		public static readonly ConfigObject Original = ConfigObject.Instance;

		private static readonly IUIEnvironment _environment;
		private static readonly IFileFunctions _files;

		static TestEnvironment()
		{
			// the unit lists and the lists App.Initialize builds keep the config they were built
			// with: build them on the shared one before a test makes a config of its own
			_ = Stations.StationsTestEnvironment.Config;
			_environment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
			_files = Mvx.IoCProvider.Resolve<IFileFunctions>();
			_ = UnitDistanceList.Instance;
			_ = UnitTemperatureList.Instance;
			_ = ConnectionParamListObject.Instance;
			_ = StationsListObject.Instance;
			_ = SchemaListObject.Instance;
		}

		public static string Register(string root)
		{
			var env = Create<IUIEnvironment, TestEnvironment>();
			((TestEnvironment)(object)env).Root = root;
			Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(env);
			Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(env);
			// the media scanner of the platform: nothing to tell here
			Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(Create<IFileFunctions, TestEnvironment>());
			return root;
		}

		/// <summary>Puts back the shared config and environment.</summary>
		public static void Restore()
		{
			ConfigObject.Instance = Original;
			Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(_environment);
			Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(_environment);
			Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(_files);
		}

		protected override object Invoke(MethodInfo method, object[] args)
		{
			string name = method.Name;
			if (method.ReturnType == typeof(ProgramPlatform))
				return Platform;
			if (method.ReturnType == typeof(bool))
				return name == "IsExternalStorageAvailable";
			if (method.ReturnType == typeof(void))
				return null;
			if (method.ReturnType != typeof(string))
				return method.ReturnType.IsValueType ? Activator.CreateInstance(method.ReturnType) : null;
			if (name == "AssemblyName")
				return "Commander";
			if (name.EndsWith("Directory"))
				return Path.Combine(Root, name);
			if (name.EndsWith("FolderName") || name.EndsWith("Name"))
				return name.Replace("FolderName", "").Replace("Name", "");
			return "";
		}
	}
}
