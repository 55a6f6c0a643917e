/*
 * Configures how MvvmCross starts the Android app. It sets up Serilog to write daily log files in
 * the public documents folder, tells the framework which assemblies hold views, view models and
 * Android widgets, and registers binding value converters by name. It also fills the IoC container
 * with Android implementations of the platform service interfaces. MvvmCross calls these overrides
 * itself during startup. CreateLogFactory registers DroidEnvironment on its own, because it
 * resolves the documents directory from the container before InitializeFirstChance has run. The
 * view and view model assembly lists name the same 31 types and must be kept in step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using AndroidX.DrawerLayout.Widget;
using AndroidX.ViewPager.Widget;
using Commander.Core.App;
using Commander.Core.App.ViewModels;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Helpers.Dialog;
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Communication.Converters;
using Commander.Core.Communication.ViewModels;
using Commander.Core.Connections.ViewModels;
using Commander.Core.Data.ViewModels;
using Commander.Core.Overlay.ViewModels;
using Commander.Core.Profile.Converters;
using Commander.Core.Profile.ViewModels;
using Commander.Core.Schema.Converters;
using Commander.Core.Schema.Converters.Parameter.Radar;
using Commander.Core.Schema.ViewModels;
using Commander.Core.Stations.ViewModels;
using Google.Android.Material.AppBar;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Navigation;
using TELMELIN.UI.Droid.Services;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Plugin;
using MvvmCross.Plugin.Location;
using Serilog;
using Serilog.Extensions.Logging;
using Melvato.Core.Common.Converters;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Permission;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using Melvato.Core.Connection;
using Melvato.Core.Logging;
using Melvato.Platform.Droid.Common.Converters;
using Melvato.Platform.Droid.Common.Services;
using Melvato.Platform.Droid.Connection;

namespace TELMELIN.UI.Droid
{
    /// <summary>
    /// The generic argument App is the core application type that MvvmCross creates and starts once
    /// this setup has finished.
    /// </summary>
    public class Setup : MvxAndroidSetup<App>
    {
        /// <summary>
        /// Serilog's provider for Microsoft.Extensions.Logging, so framework and application
        /// loggers share one Serilog pipeline.
        /// </summary>
        protected override ILoggerProvider CreateLogProvider()
        {
            // A null logger makes the provider write to the static Log.Logger, and false stops it
            // from disposing that global logger. It therefore depends on CreateLogFactory having
            // assigned Log.Logger.
            return new SerilogLoggerProvider(null, false);
        }

        /// <summary>
        /// Builds the file logger and returns a factory that writes to it. It registers
        /// DroidEnvironment itself, because the log folder comes from the container before
        /// InitializeFirstChance runs.
        /// </summary>
        protected override Microsoft.Extensions.Logging.ILoggerFactory CreateLogFactory()
        {
            // Platformabhängigkeit nachladen
            Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(new DroidEnvironment());
            // Each interface gets its own DroidEnvironment instance, so IUIEnvironment and
            // ICommonUIEnvironment resolve to different objects. InitializeFirstChance registers
            // both again later.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(new DroidEnvironment());

            // Logs immer ins Dokumente-Verzeichnis (öffentlich sichtbar)
            string folderLogs = MvvmCross.Mvx.IoCProvider.Resolve<IUIEnvironment>().DocumentsDirectory();
            // The log folder is LoggerConstants.FOLDER_LOG under the documents directory that the
            // just-registered environment returns.
            folderLogs = System.IO.Path.Combine(folderLogs, LoggerConstants.FOLDER_LOG);

            // If the folder cannot be created, the exception is swallowed and startup goes on. The
            // file sink below is configured with the path either way.
            try
            {
                FileHelper.EnsureFolderExists(folderLogs);
            }
            catch { }

            // With a daily rolling interval, Serilog puts a date stamp before the extension, so
            // the real files are named like error-yyyyMMdd.txt rather than error-.txt.
            var errorFile = System.IO.Path.Combine(folderLogs, "error-.txt");

            // Log.Logger ist ILogger (statisch)
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(
                    path: errorFile,
                    fileSizeLimitBytes: 1073741824,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    rollingInterval: global::Serilog.RollingInterval.Day,
                    rollOnFileSizeLimit: false,
                    retainedFileCountLimit: 10)
                .CreateLogger();

            // The null logger means the factory uses the static Log.Logger, which is why
            // Log.Logger is assigned just above, before this return.
            return new SerilogLoggerFactory(null);
        }

        /// <summary>
        /// Loads the Visibility and PictureChooser plugins explicitly. The base implementation is
        /// not called here.
        /// </summary>
        public override void LoadPlugins(IMvxPluginManager pluginManager)
        {
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.Visibility.Platforms.Android.Plugin>();
            pluginManager.EnsurePluginLoaded<MvvmCross.Plugin.PictureChooser.Platforms.Android.Plugin>();
        }



        /// <summary>
        /// Extends the base list of view assemblies with the assembly of each core view model type.
        /// This lets MvvmCross find views in those assemblies and pair them with their view models.
        /// </summary>
        public override IEnumerable<Assembly> GetViewAssemblies()
        {
            // The collection expression copies the base result into a new list, so the additions
            // below do not change the base sequence.
            List<Assembly> viewAssemblies = [.. base.GetViewAssemblies()];

            // Each line adds the assembly that holds the named type. The list does not remove
            // repeats, so two types from one assembly put that assembly in twice.
            viewAssemblies.Add(typeof(RadarGunStartupViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationConnectViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationCheckViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationScanViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationSchemaViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationDateTimeViewModel).Assembly);
            viewAssemblies.Add(typeof(CommunicationDataViewModel).Assembly);
            viewAssemblies.Add(typeof(AssistantConnectionViewModel).Assembly);
            viewAssemblies.Add(typeof(AssistantDataUploadViewModel).Assembly);
            viewAssemblies.Add(typeof(SchemaViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Schema.ViewModels.SchemaInfoViewModel).Assembly);
            viewAssemblies.Add(typeof(MeasurementViewModel).Assembly);
            viewAssemblies.Add(typeof(DataPlotViewModel).Assembly);
            viewAssemblies.Add(typeof(SpectrumPageViewModel).Assembly);
            viewAssemblies.Add(typeof(ProfileCommandsViewModel).Assembly);
            viewAssemblies.Add(typeof(RadarGunViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Stations.ViewModels.StationsItemViewModel).Assembly);
            viewAssemblies.Add(typeof(StationsItemsViewModel).Assembly);
            viewAssemblies.Add(typeof(ConnectionsItemViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Connections.ViewModels.ConnectionsItemsViewModel).Assembly);
            viewAssemblies.Add(typeof(ProfileListViewModel).Assembly);
            viewAssemblies.Add(typeof(ProfileParameterViewModel).Assembly);
            viewAssemblies.Add(typeof(ProfilePlotViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionConnectionTypeViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionBluetoothScanViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionConnectViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionDevicesScanViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionDownloadViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayDialogStationViewModel).Assembly);
            viewAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayDialogBluetoothStationsViewModel).Assembly);

            // Returns an array copy of the list. It holds the base assemblies followed by the 31
            // added entries, in that order.
            return viewAssemblies.ToArray();
        }

        /// <summary>
        /// Extends the base list of view model assemblies. It names the same 31 types as
        /// GetViewAssemblies, only with RadarGunStartupViewModel in a different place, so a new
        /// view model must be added to both lists.
        /// </summary>
        public override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            // The base assemblies come first, in a new list, and the core assemblies are appended
            // after them.
            List<Assembly> viewModelAssemblies = [.. base.GetViewModelAssemblies()];

            viewModelAssemblies.Add(typeof(CommunicationViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationConnectViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationCheckViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationScanViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationSchemaViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationDateTimeViewModel).Assembly);
            viewModelAssemblies.Add(typeof(CommunicationDataViewModel).Assembly);
            viewModelAssemblies.Add(typeof(AssistantConnectionViewModel).Assembly);
            viewModelAssemblies.Add(typeof(AssistantDataUploadViewModel).Assembly);
            viewModelAssemblies.Add(typeof(SchemaViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Schema.ViewModels.SchemaInfoViewModel).Assembly);
            viewModelAssemblies.Add(typeof(MeasurementViewModel).Assembly);
            viewModelAssemblies.Add(typeof(DataPlotViewModel).Assembly);
            viewModelAssemblies.Add(typeof(SpectrumPageViewModel).Assembly);
            viewModelAssemblies.Add(typeof(ProfileCommandsViewModel).Assembly);
            viewModelAssemblies.Add(typeof(RadarGunViewModel).Assembly);
            viewModelAssemblies.Add(typeof(RadarGunStartupViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Stations.ViewModels.StationsItemViewModel).Assembly);
            viewModelAssemblies.Add(typeof(StationsItemsViewModel).Assembly);
            viewModelAssemblies.Add(typeof(ConnectionsItemViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Connections.ViewModels.ConnectionsItemsViewModel).Assembly);
            viewModelAssemblies.Add(typeof(ProfileListViewModel).Assembly);
            viewModelAssemblies.Add(typeof(ProfileParameterViewModel).Assembly);
            viewModelAssemblies.Add(typeof(ProfilePlotViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionConnectionTypeViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionBluetoothScanViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionConnectViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionDevicesScanViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayConnectionDownloadViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayDialogStationViewModel).Assembly);
            viewModelAssemblies.Add(typeof(Commander.Core.Overlay.ViewModels.OverlayDialogBluetoothStationsViewModel).Assembly);

            // Returns the base assemblies plus 31 added entries as an array.
            return viewModelAssemblies.ToArray();
        }

        /// <summary>
        /// Registers binding value converters under the names that binding expressions refer to.
        /// One instance per name is shared by every binding that uses it.
        /// </summary>
        protected override void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            // The base registrations come first, so AddOrOverwrite below replaces any base
            // converter that has the same name.
            base.FillValueConverters(registry);

            // Most keys are the class name. Some are shorter or different, for example "Lng" for
            // LngValueConverter and "ViewingDirectionConverter" for
            // RadarVelocityViewingDirectionValueConverter, and a binding must use the key, not the
            // class name.
            registry.AddOrOverwrite("IntValueConverter", new IntValueConverter());
            registry.AddOrOverwrite("FloatValueConverter", new FloatValueConverter());
            registry.AddOrOverwrite("DateTimeValueConverter", new DateTimeValueConverter());
            registry.AddOrOverwrite("DigitsValueConverter", new DigitsValueConverter());
            registry.AddOrOverwrite("FileSizeValueConverter", new FileSizeValueConverter());
            registry.AddOrOverwrite("WebFtpModesValueConverter", new WebFtpModesValueConverter());
            registry.AddOrOverwrite("WebFtpTypesValueConverter", new WebFtpTypesValueConverter());
            registry.AddOrOverwrite("WebSecureTypesValueConverter", new WebSecureTypesValueConverter());
            registry.AddOrOverwrite("Lng", new LngValueConverter());
            registry.AddOrOverwrite("AreaValueConverter", new AreaValueConverter());
            registry.AddOrOverwrite("KFactorValueConverter", new KFactorValueConverter());
            registry.AddOrOverwrite("RoughnessValueConverter", new RoughnessValueConverter());
            registry.AddOrOverwrite("RoughnessTypeValueConverter", new RoughnessTypeValueConverter());
            registry.AddOrOverwrite("SchemaSourceValueConverter", new SchemaSourceValueConverter());
            registry.AddOrOverwrite("CommunicationJobValueConverter", new CommunicationJobValueConverter());
            registry.AddOrOverwrite("DischargeItemTypeValueConverter", new DischargeItemTypeValueConverter());
            registry.AddOrOverwrite("ProfileInputTypeValueConverter", new ProfileInputTypeValueConverter());
            registry.AddOrOverwrite("ProfileDistanceValueConverter", new ProfileDistanceValueConverter());
            registry.AddOrOverwrite("ProfileHeightValueConverter", new ProfileHeightValueConverter());
            registry.AddOrOverwrite("VelocityValueConverter", new VelocityValueConverter());
            registry.AddOrOverwrite("VoltageValueConverter", new VoltageValueConverter());
            // The key "ViewingDirectionConverter" does not match the class name
            // RadarVelocityViewingDirectionValueConverter. Bindings must use the key.
            registry.AddOrOverwrite("ViewingDirectionConverter", new RadarVelocityViewingDirectionValueConverter());
            registry.AddOrOverwrite("NullToBoolean", new NullToBooleanValueConverter());
            registry.AddOrOverwrite("NaNToBoolean", new NaNToBooleanValueConverter());
            registry.AddOrOverwrite("GreaterThanToBoolean", new GreaterThanToBooleanValueConverter());
            registry.AddOrOverwrite("CountToBoolean", new CountToBooleanValueConverter());
            registry.AddOrOverwrite("InvertedBoolean", new InvertedBooleanValueConverter());
            registry.AddOrOverwrite("StringIsNullOrEmpty", new StringIsNullOrEmptyValueConverter());
            registry.AddOrOverwrite("EqualsValueConverter", new EqualsValueConverter());
            registry.AddOrOverwrite("AddUnit", new AddUnitValueConverter());
            registry.AddOrOverwrite("AddCommentInBrackets", new AddCommentInBracketsValueConverter());
            registry.AddOrOverwrite("EnumToBoolean", new EnumToBooleanValueConverter());
            registry.AddOrOverwrite("EnumVisibility", new EnumVisibilityValueConverter());
            registry.AddOrOverwrite("BooleanVisibility", new BooleanVisibilityValueConverter());
            registry.AddOrOverwrite("HiddenVisibility", new HiddenVisibilityValueConverter());
        }

        /// <summary>
        /// Sammlung von Assemblies mit Views für jeweilige ViewModels
        /// </summary>
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            // Returns the base assemblies plus those of the Material, AppCompat, DrawerLayout,
            // ViewPager and MvxRecyclerView widget types. This lets layouts that name these
            // widgets be resolved when MvvmCross inflates them.
            get
            {
                // Each entry adds the assembly that contains the named widget. Types that share an
                // assembly add it more than once.
                return new List<Assembly>(base.AndroidViewAssemblies)
                {
                    typeof(NavigationView).Assembly,
                    typeof(FloatingActionButton).Assembly,
                    typeof(AppBarLayout).Assembly,
                    typeof(BottomNavigationView).Assembly,
                    typeof(AndroidX.AppCompat.Widget.Toolbar).Assembly,
                    typeof(DrawerLayout).Assembly,
                    typeof(ViewPager).Assembly,
                    typeof(PagerTitleStrip).Assembly,
                    typeof(PagerTabStrip).Assembly,
                    typeof(MvxRecyclerView).Assembly
                };
            }
        }

        /// <summary>
        /// System Initalisierung die nicht-plattformabhängig ist
        /// Wichtig läuft noch bevor die view(model)s initialisiert werden
        /// </summary>
        /// <param name="iocProvider"></param>
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            // Programmmodus festlegen
            ConfigObject.Instance.ProgramMode = ProgramMode.Mobile;

            // Programmsitzung starten
            ConfigObject.Instance.ProgramSession = ProgramSession.Commander;
            // ConfigObject's ProgramSessionInit is set to false, while ConfigSession's
            // ProgramSessionInit receives the session value itself.
            ConfigObject.Instance.ProgramSessionInit = false;
            // Copies the session just set, so ConfigSession.Instance.ProgramSessionInit holds
            // ProgramSession.Commander here.
            ConfigSession.Instance.ProgramSessionInit = ConfigObject.Instance.ProgramSession;

            // Plattformabhängige Objekte laden
            try
            {
                // Each platform service is registered in its own try block. A constructor or
                // registration that throws is logged with the service name as a prefix and leaves
                // only that interface without a new registration, and the rest still get
                // registered. Only e.Message is logged, not the stack trace.
                Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(new DroidFileFunctions());
            }
            catch (Exception e)
            {
                // The text names the implementing class, so a log entry shows which registration
                // failed.
                Logger.ClassedError(this, "DroidFileFunctions: " + e.Message);
            }

            try
            {
                // This registers both interfaces a second time, with new instances, after
                // CreateLogFactory's registrations.
                Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(new DroidEnvironment());
                MvvmCross.Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(new DroidEnvironment());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidEnvironment: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IFileDialogs>(new DroidFileDialogs());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidFileDialogs: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IHelpDialogs>(new DroidHelpDialogs());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidHelpDialogs: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IUserInteraction>(new DroidUserInteraction());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidUserInteraction: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IExternalProcess>(new DroidExternalProcess());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidExternalProcess: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IWeb>(new DroidWeb());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidWeb: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IPdf>(new DroidPdf());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidPdf: " + e.Message);
            }

            try
            {
                // ConnectionFactory is registered as the IStreamFactory implementation.
                Mvx.IoCProvider.RegisterSingleton<IStreamFactory>(new ConnectionFactory());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "ConnectionFactory: " + e.Message);
            }

            try
            {
                // The fully qualified names keep this connection ILoggerFactory apart from
                // Microsoft.Extensions.Logging.ILoggerFactory, which is used by CreateLogFactory.
                Mvx.IoCProvider.RegisterSingleton<Melvato.Core.Connection.ILoggerFactory>(new Melvato.Platform.Droid.Connection.LoggerFactory());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "LoggerFactory: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<ISystemInfoFactory>(new SystemInfoFactory());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "SystemInfoFactory: " + e.Message);
            }

            try
            {
                // The container gets the adapter returned by Create, not the factory. Create runs
                // here, so its exceptions are caught and logged under this name.
                Mvx.IoCProvider.RegisterSingleton<ICoreBluetoothAdapter>(new CoreBluetoothAdapterWindowsFactory().Create());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "CoreBluetoothAdapterWindowsFactory: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IBluetoothDiscoveryFactory>(new BluetoothDiscoveryFactory());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "BluetoothDiscoveryFactory: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<ILicenseService>(new DroidLicenseService());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidLicenseService: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<IPictureService>(new DroidPictureService());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidPictureService: " + e.Message);
            }

            try
            {
                Mvx.IoCProvider.RegisterSingleton<ISystemFunctions>(new DroidSystemFunctions());
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidSystemFunctions: " + e.Message);
            }

            try
            {
                // The permission check runs only after this registration succeeds, and in the same
                // try block. A throw from either one is logged under "DroidPermissions".
                Mvx.IoCProvider.RegisterSingleton<IPermissions>(new DroidPermissions());

                // Datenberechtigung abfragen
                PermissionsObject.Instance.CheckPermission(PermissionsRequest.All);
            }
            catch (Exception e)
            {
                Logger.ClassedError(this, "DroidPermissions: " + e.Message);
            }

            // The base first-chance initialization runs last, so anything it does already sees
            // every registration above.
            base.InitializeFirstChance(iocProvider);
        }

        /// <summary>
        /// System Initalisierung die nicht-plattformabhängig ist
        /// Wichtig läuft noch bevor die view(model)s initialisiert werden
        /// </summary>
        /// <param name="iocProvider"></param>
        protected override void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
            // Only calls the base. No extra last-chance setup happens for this platform.
            base.InitializeLastChance(iocProvider);
        }
    }
}
