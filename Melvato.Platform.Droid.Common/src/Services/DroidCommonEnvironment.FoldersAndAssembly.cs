using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Melvato.Core.Common.Helpers.File;

namespace Melvato.Platform.Droid.Common.Services
{
    /// <summary>
    /// Program folders and assembly facts of the app; the app's environment overrides them with
    /// its own assembly and folders.
    /// </summary>
    public partial class DroidCommonEnvironment
    {
        /// <summary>
        /// Returns the folder the program runs from
        /// </summary>
        /// <returns></returns>
        public virtual string ProgramDirectory()
        {
            return AppContext.BaseDirectory;
        }

        /// <summary>
        /// Returns the settings directory: the app's own folder on external storage
        /// </summary>
        /// <returns></returns>
        public virtual string SettingsDirectory()
        {
            return Android.App.Application.Context.GetExternalFilesDir(null).AbsolutePath;
        }

        /// <summary>
        /// Returns the folder of the licence files of a product
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public string LicenseFilter(string productid)
        {
            return Path.Combine(this.LicenseDirectory(), FileHelper.FileSystemSafe(productid));
        }

        /// <summary>
        /// Returns the name of the temp folder
        /// </summary>
        /// <returns></returns>
        public virtual string TempFolderName()
        {
            return "Temp";
        }

        /// <summary>
        /// Returns the name of the program's assembly
        /// </summary>
        /// <returns></returns>
        public virtual string AssemblyName()
        {
            return ProgramAssembly().GetName().Name;
        }

        /// <summary>
        /// Returns the version of the program's assembly
        /// </summary>
        /// <returns></returns>
        public virtual string AssemblyVersion()
        {
            return ProgramAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Returns the company of the program's assembly, "" when it names none
        /// </summary>
        /// <returns></returns>
        public virtual string AssemblyCompany()
        {
            AssemblyCompanyAttribute company = ProgramAssembly().GetCustomAttributes<AssemblyCompanyAttribute>().FirstOrDefault();
            return company != null ? company.Company : "";
        }

        /// <summary>
        /// Returns the copyright of the program's assembly, "" when it names none
        /// </summary>
        /// <returns></returns>
        public virtual string AssemblyCopyright()
        {
            AssemblyCopyrightAttribute copyright = ProgramAssembly().GetCustomAttributes<AssemblyCopyrightAttribute>().FirstOrDefault();
            return copyright != null ? copyright.Copyright : "";
        }

        /// <summary>
        /// The program's assembly: the one the process started with
        /// </summary>
        private static Assembly ProgramAssembly()
        {
            return Assembly.GetEntryAssembly() ?? typeof(DroidCommonEnvironment).Assembly;
        }
    }
}
