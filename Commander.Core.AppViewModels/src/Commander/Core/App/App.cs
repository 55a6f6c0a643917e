/*
 * Sets up the application at start: Initialize registers service types with the IoC container,
 * then InitialiseObjects runs a fixed chain of start-up steps, and only after that registers
 * AppStart as the custom start. The steps write a start-up trace line, rebuild the shared
 * ConfigObject, set the global proxy and read the Instance of each shared model singleton. Each
 * step has its own try, so a failure is logged and the next step still runs. Order matters because
 * later steps read values that earlier ones set on ConfigObject.
 */
namespace Commander.Core.App;

using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Communication.Helpers.Schema;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Communication.Models;
using Commander.Core.Data.Models;
using Commander.Core.Schema.Models;
using Commander.Core.Stations.Models;

using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;

using System;
using System.Threading.Tasks;

public class App : MvxApplication
{
    public override void Initialize()
    {
        // Every creatable type whose name ends in Service is registered against its interfaces as
        // a lazy singleton, so one instance is built on first resolve and shared afterwards.
        CreatableTypes()
            .EndingWith("Service")
            .AsInterfaces()
            .RegisterAsLazySingleton();

        // Runs before the app start is registered, so ConfigObject already holds the authorization
        // and session values by the time AppStart can read them.
        InitialiseObjects();

        RegisterCustomAppStart<AppStart>();
    }

    public override Task Startup() => base.Startup();
    public override void Reset() => base.Reset();

    private void InitialiseObjects()
    {
        //Logging
        try
        {
            IUIEnvironment uiEnvironment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            string text = "";
            // The trace line depends on the platform. Windows gets name, version, quoted user and
            // quoted OS, then 32bit or 64bit, and a quoted service pack only when it is non-empty
            // after trimming, giving for example Name 1.0 "user" "os" 64bit. Android gets name,
            // version and OS version, and other platforms get the name alone.
            switch (uiEnvironment.Platform())
            {
                case ProgramPlatform.Windows:
                    text += uiEnvironment.AssemblyName();
                    text = text + " " + uiEnvironment.AssemblyVersion();
                    text = text + " \"" + uiEnvironment.UserName() + "\"";
                    text = text + " \"" + uiEnvironment.OperatingSystem().Trim() + "\"";
                    if (uiEnvironment.OperatingSystem64Bit())
                    {
                        text += " 64bit";
                    }
                    else
                    {
                        text += " 32bit";
                    }
                    if (!string.IsNullOrEmpty(uiEnvironment.OperatingSystemServicePack().Trim()))
                    {
                        text = text + " \"" + uiEnvironment.OperatingSystemServicePack().Trim() + "\"";
                    }
                    Logger.ClassedTrace("App", text);
                    break;
                case ProgramPlatform.Android:
                    // On Android nothing is traced unless the external storage permission is
                    // granted.
                    if (PermissionsObject.Instance.ExternalStorage)
                    {
                        text += uiEnvironment.AssemblyName();
                        text = text + " " + uiEnvironment.AssemblyVersion();
                        text += " Android";
                        text = text + " " + uiEnvironment.OperatingSystemVersion().Trim();
                        Logger.ClassedTrace("App", text);
                    }
                    if (PermissionsObject.Instance.ExternalStorage)
                    {
                        // With that permission, UpdateFile is called on each file in the log
                        // folder under the documents directory.
                        string[] logDirFiles = FileHelper.GetFilesIn(System.IO.Path.Combine(Mvx.IoCProvider.Resolve<IUIEnvironment>().DocumentsDirectory(), LoggerConstants.FOLDER_LOG));
                        foreach (string file in logDirFiles)
                        {
                            Mvx.IoCProvider.Resolve<IFileFunctions>().UpdateFile(file);
                        }
                    }
                    break;
                default:
                    text += uiEnvironment.AssemblyName();
                    Melvato.Core.Logging.Logger.ClassedTrace("App", text);
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init Logging: " + ex.Message);
        }
        //ConfigObject
        try
        {
            // Admin, Overlay and ProgramSession are read before the instance is cleared and
            // written back after Init, so they are the only settings carried across the reset.
            bool admin = ConfigObject.Instance.Admin;
            bool bOverlay = ConfigObject.Instance.Overlay;
            ProgramSession session = ConfigObject.Instance.ProgramSession;
            ConfigObject.Instance = null;
            ConfigObject.Instance.Init();
            ConfigObject.Instance.Admin = admin;
            ConfigObject.Instance.Overlay = bOverlay;
            ConfigObject.Instance.ProgramSession = session;
            // An admin start always forces Administrator authorization, which AppStart checks
            // before the start-up type.
            if (admin)
            {
                ConfigObject.Instance.AuthorizationType = AuthorizationType.Administrator;
            }
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init ConfigObject: " + ex.Message);
        }
        //Proxy
        try
        {
            // ProxyIsSet becomes true only if GlobalProxy returns without throwing; a proxy
            // failure is logged with the license message and also skips the license step.
            Mvx.IoCProvider.Resolve<IWeb>().GlobalProxy();
            ConfigObject.Instance.ProxyIsSet = true;
            if (ConfigObject.Instance.ProgramPlatform == ProgramPlatform.Windows)
            {
                // The license object is read only on Windows, using the platform value now held in
                // ConfigObject.
                LicenseObject license = LicenseObject.Instance;
            }
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init LicenseObject: " + ex.Message);
        }
        //ConnectionObject
        try
        {
            // From here on, most blocks only read a singleton's Instance so that its getter runs
            // during start-up, each in its own try.
            ConnectionObject connection = ConnectionObject.Instance;
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init ConnectionObject: " + ex.Message);
        }
        //ConnectionParamListObject
        try
        {
            if (PermissionsObject.Instance.ExternalStorage)
            {
                // The connection parameter list, like the station list below, is read only when
                // external storage permission is granted.
                ConnectionParamListObject connectionParamlist = ConnectionParamListObject.Instance;
            }
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init ConnectionParamListObject: " + ex.Message);
        }
        //StationsListObject
        try
        {
            if (PermissionsObject.Instance.ExternalStorage)
            {
                StationsListObject stationsList = StationsListObject.Instance;
                // With Administrator authorization the connection mode is set to Connection, and
                // only when station loading was allowed.
                if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Administrator)
                {
                    // Relies on the ConfigObject step above, where an admin start sets
                    // Administrator authorization.
                    ConnectionObject.Instance.ConnectionMode = Connection.Helper.Constants.ConnectionMode.Connection;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init StationsListObject: " + ex.Message);
        }
        //SchemaListObject
        try
        {
            SchemaListObject schemaList = SchemaListObject.Instance;
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init SchemaListObject: " + ex.Message);
        }
        //MeasurementObject
        try
        {
            MeasurementObject measurementList = MeasurementObject.Instance;
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init MeasurementObject: " + ex.Message);
        }
        //DataCommandsObject
        try
        {
            DataCommands dataCommands = DataCommands.Instance;
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init DataCommands: " + ex.Message);
        }
        //CommunicationMethodsObject
        try
        {
            CommunicationMethods methodCommunications = CommunicationMethods.Instance;
        }
        catch (Exception ex)
        {
            Logger.ClassedError(this, "Init CommunicationMethods: " + ex.Message);
        }

        //SchemaListObject
        SchemaListHelper.ClearSchemaList();
        // Together with the clear call just above, this refills the schema list last, after all
        // singletons have been read; unlike the steps above it has no try, so an exception here
        // leaves Initialize before the custom app start is registered.
        SchemaListHelper.UpdateSchemaList(false);


    }
}
