/*
 * Builds the program's license state on top of the shared license base class. A lazily created
 * singleton registers one module per name in the session configuration. It then either gives every
 * module unlimited mode, when the session's MelvatoLicense flag is set, or evaluates each module
 * against the main license. Initialization runs in a fixed order: create modules, run the base
 * check (skipped under MelvatoLicense), copy the install key into the modules, then evaluate each
 * module. After each module's mode is settled, UpdateModuleActivity copies it into ConfigSession
 * flags and may broadcast a start-page rearrange through the mediator.
 */
using MvvmCross;
using Melvato.Core.Common.Helpers.Mediators;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.License;
using System.IO;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Base.Helpers.Mediators;

namespace Commander.Core.Base.Helpers.License
{
    public sealed class LicenseObject : LicenseMainObject
    {
        /// <summary>
        /// Holds the single instance; it is filled on the first Instance read and never reset.
        /// </summary>
        private static LicenseObject instance = null;
        /// <summary>
        /// Reads through to the shared ConfigSession.Instance on every access instead of keeping
        /// its own session.
        /// </summary>
        public ConfigSession ConfigSession { get => ConfigSession.Instance; }

        private LicenseObject()
        {
            // Init runs on a started task that is not awaited, so the constructor and Instance
            // return before modules exist or modes are set.
            System.Threading.Tasks.Task.Factory.StartNew(async () => await Init());
        }

        public static LicenseObject Instance
        {
            get
            {
                // The first read creates the instance; later reads return the same object.
                if (instance == null)
                {
                    instance = new LicenseObject();
                }
                return instance;
            }
        }

        public override async Task Init()
        {
            // Modules must be registered first, because UpdateModuleParameters and InitModules
            // only walk what base.Modules already holds.
            await CreateModules();
            // Under MelvatoLicense the base check is skipped, since InitModules then sets the main
            // mode to Unlimited itself.
            if (!ConfigSession.MelvatoLicense) { await base.Init(); }
            await UpdateModuleParameters();
            await InitModules();
        }
        /// <summary>
        /// Repeats the check and module evaluation without registering modules again or copying the
        /// install key into them.
        /// </summary>
        public async Task UpdateInit()
        {
            if (!ConfigSession.MelvatoLicense) { await base.Init(); }
            await InitModules();
        }

        private async Task CreateModules()
        {
            // Each module name listed in the session config is added to the base dictionary.
            foreach (string module in ConfigSession.Instance.Modules)
            {
                base.AddModule(module);
            }
            // These flags come from dictionary membership only; UpdateModuleActivity can later
            // turn QCommanderActive on or off from a module's mode.
            ConfigSession.QCommanderActive = base.Modules.ContainsKey("q.commander");
            ConfigSession.TQCommanderActive = base.Modules.ContainsKey("tq.commander");
            ConfigSession.RPCommanderActive = base.Modules.ContainsKey("rp.commander");
            await base.UpdateModules();
        }
        public async Task InitModules()
        {
            if (ConfigSession.MelvatoLicense)
            {
                // Counter starts at 0, so the main serial is 00000000 and modules get 00000001,
                // 00000002 and so on, in the dictionary's enumeration order.
                int counter = 0;
                base.Mode = Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Unlimited;
                base.SerialNumber = $"{counter:D8}";
                base.Username = "VendorDemo";
                base.Organization = "Vendor";
                base.Email = "office@vendor.example";
                base.Demo = false;

                foreach (KeyValuePair<string, LicenseModuleObject> module in base.Modules)
                {
                    counter++;
                    module.Value.Mode = Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Unlimited;
                    module.Value.SerialNumber = $"{counter:D8}";
                    module.Value.Username = "Vendor";
                    module.Value.Organization = "Vendor";
                    module.Value.Email = "office@vendor.example";
                    module.Value.Demo = false;

                    // Under MelvatoLicense, UpdateModuleActivity leaves q.commander untouched, so
                    // in this branch it only affects profile.commander.
                    this.UpdateModuleActivity(module.Key, module.Value, base.Mode);
                }
            }
            else
            {
                switch (base.Mode)
                {
                    // In demo and expired states every module simply copies the main mode, with
                    // no per-module check and no port.
                    case Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Demo:
                    case Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Expired:
                        foreach (KeyValuePair<string, LicenseModuleObject> module in base.Modules)
                        {
                            module.Value.Mode = base.Mode;
                            this.UpdateModuleActivity(module.Key, module.Value, base.Mode);
                        }
                        break;
                    default:
                        // With a valid main license, each module checks itself with the main
                        // install key, and tq.commander may then take a ported license.
                        if (base.Valid)
                        {
                            foreach (KeyValuePair<string, LicenseModuleObject> module in base.Modules)
                            {
                                await module.Value.InitModule(base.InstallKey);
                                // Porting follows the module's own check because it acts only when
                                // that check leaves the module demo or invalid; UpdateModules runs
                                // after every module, not once after the loop.
                                await this.PortExternalLicense(module.Key, module.Value);
                                this.UpdateModuleActivity(module.Key, module.Value, module.Value.Mode);
                                await base.UpdateModules();
                            }
                        }
                        else // Bei Demo ist die Hauptmodullizenz invalid
                        {
                            foreach (KeyValuePair<string, LicenseModuleObject> module in base.Modules)
                            {
                                module.Value.Mode = Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Demo;
                                // Demo is also passed as defaultmode, so a q.commander result of
                                // ModuleDemo is set back to Demo by UpdateModuleActivity.
                                module.Value.CheckModuleCommandLine();
                                this.UpdateModuleActivity(module.Key, module.Value, Melvato.Core.Common.Helpers.License.Constants.LicenseModes.Demo);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Acts only for tq.commander, only with web access, and only when that module's license is
        /// demo or invalid.
        /// </summary>
        private async Task PortExternalLicense(string key, LicenseModuleObject licenseobject)
        {
            if (key == "tq.commander" && base.WebAvailable)  // Every install key variant will be taken from licensedirectory folders. 
            {                                                // The calling function InitModules() can be called in a non-web available condition.
                if (licenseobject.Demo || !licenseobject.Valid)
                {
                    IUIEnvironment UIEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
                    string licensedirectory = UIEnvironment.LicenseDirectory();
                    // Searches license directory/TQ/<folder>/TQ.lic, trying each subfolder's name
                    // as an install key.
                    licensedirectory = Path.Combine(licensedirectory, "TQ");
                    if (FileHelper.FolderExists(licensedirectory))
                    {
                        IEnumerable<string> dirs = FileHelper.GetFoldersIn(licensedirectory);
                        foreach (string dir in dirs)
                        {
                            // ChangeExtension yields TQ.lic for every folder; only the folder part
                            // of the path changes.
                            string licensefilename = Path.ChangeExtension("TQ", ".lic");
                            licensefilename = Path.Combine(dir, licensefilename);
                            if (FileHelper.FileExists(licensefilename))
                            {
                                try
                                {
                                    LicenseModuleObject lo = new LicenseModuleObject()
                                    {
                                        ProductID = "TQ",
                                        InstallKey = Path.GetFileName(dir)
                                    };
                                    // The TQ root folder is passed here, not dir, together with
                                    // the folder name as the install key.
                                    lo.CheckExternalLicenseFile(key, licensedirectory, lo.InstallKey);
                                    if (!lo.Demo)
                                    {
                                        // SetMode(false) runs before Valid is read here.
                                        lo.SetMode(false);
                                        if (lo.Valid)
                                        {
                                            // The import flags are set as soon as a valid file is
                                            // found, even if registration then fails and the
                                            // search moves on.
                                            ConfigObject.Instance.PossibleImportTQDatabase = true;
                                            ConfigObject.Instance.ShowImportTQDatabase = true;
                                            // Stops at the first folder whose license registers;
                                            // otherwise the next folder is tried, and an exception
                                            // for one folder is caught so the loop continues.
                                            if (await base.LicenseRegisterPortedLicense(lo))
                                            {
                                                return;
                                            }
                                        }
                                    }

                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// For q.commander, defaultmode replaces a ModuleDemo mode. Other keys ignore it.
        /// </summary>
        private void UpdateModuleActivity(string key, LicenseModuleObject licenseobject, Melvato.Core.Common.Helpers.License.Constants.LicenseModes defaultmode)
        {
            switch (key)
            {
                case "q.commander":
                    if (ConfigSession.MelvatoLicense)
                    {
                        // Nothing
                    }
                    else
                    {
                        switch (licenseobject.Mode)
                        {
                            // ModuleDemo becomes defaultmode and turns q.commander on; the
                            // rearrange is broadcast only when the flag actually changes from
                            // false to true.
                            case Melvato.Core.Common.Helpers.License.Constants.LicenseModes.ModuleDemo:
                                licenseobject.Mode = defaultmode;
                                if (!ConfigSession.QCommanderActive)
                                {
                                    ConfigSession.QCommanderActive = true;
                                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTUPPAGE_ARRANGE);
                                }
                                break;
                            // DemoExpired turns q.commander off, broadcasting only on a
                            // true-to-false change; any other mode leaves the flag as it was.
                            case Melvato.Core.Common.Helpers.License.Constants.LicenseModes.DemoExpired:
                                if (ConfigSession.QCommanderActive)
                                {
                                    ConfigSession.QCommanderActive = false;
                                    Mediator.NotifyColleagues(MediatorConstants.MEDIATOR_STARTUPPAGE_ARRANGE);
                                }
                                break;
                        }
                    }
                    break;
                case "profile.commander":
                    // The extension flag follows Valid whether or not MelvatoLicense is set and
                    // whatever the mode.
                    ConfigSession.Instance.ExtensionProfile = licenseobject.Valid;
                    break;
                default:
                    break;
            }
        }
        private async Task UpdateModuleParameters()
        {
            foreach (KeyValuePair<string, LicenseModuleObject> module in base.Modules)
            {
                // Every module takes the main install key before evaluation, then the modules are
                // updated once after the loop.
                module.Value.InstallKey = base.InstallKey;
            }
            await base.UpdateModules();
        }
    }
}
