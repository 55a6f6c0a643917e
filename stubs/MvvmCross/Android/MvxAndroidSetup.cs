// Stand-in for MvvmCross' Android platform (not served here): the setup that starts the app, in
// MvvmCross' order. InitializePrimary: logging (CreateLogFactory, CreateLogProvider) and the
// platform services. InitializeSecondary: InitializeFirstChance, the plugins (LoadPlugins), the app
// (created, registered as IMvxApplication, Initialize), the view and view-model assemblies, the
// view presenter (registered as IMvxViewPresenter), and
// InitializeLastChance, whose base fills the value converters and the Android view assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Microsoft.Extensions.Logging;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        private bool _primaryDone;
        private bool _secondaryDone;

        /// <summary>The activity on top; the setup registers it as IMvxAndroidCurrentTopActivity.</summary>
        public MvxAndroidCurrentTopActivity CurrentTopActivity { get; } = new MvxAndroidCurrentTopActivity();

        public Context ApplicationContext { get; private set; }

        /// <summary>Shows the views of the view models; the setup registers it as IMvxViewPresenter.</summary>
        public MvxAndroidViewPresenter Presenter { get; private set; }

        /// <summary>Assemblies searched for views, for view models and for widget types.</summary>
        public IReadOnlyList<Assembly> ViewAssemblies { get; private set; }
        public IReadOnlyList<Assembly> ViewModelAssemblies { get; private set; }
        public IReadOnlyList<Assembly> ViewTypeAssemblies { get; private set; }

        public void PlatformInitialize(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public void InitializePrimary()
        {
            if (_primaryDone)
            {
                return;
            }
            _primaryDone = true;
            IMvxIoCProvider iocProvider = Mvx.IoCProvider;

            Microsoft.Extensions.Logging.ILoggerFactory logFactory = CreateLogFactory();
            ILoggerProvider logProvider = CreateLogProvider();
            if (logFactory != null)
            {
                iocProvider.RegisterSingleton<Microsoft.Extensions.Logging.ILoggerFactory>(logFactory);
            }
            if (logProvider != null)
            {
                iocProvider.RegisterSingleton<ILoggerProvider>(logProvider);
            }

            iocProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(CurrentTopActivity);
        }

        public void InitializeSecondary()
        {
            if (_secondaryDone)
            {
                return;
            }
            _secondaryDone = true;
            IMvxIoCProvider iocProvider = Mvx.IoCProvider;

            InitializeFirstChance(iocProvider);

            MvxPluginManager pluginManager = new MvxPluginManager();
            iocProvider.RegisterSingleton<IMvxPluginManager>(pluginManager);
            LoadPlugins(pluginManager);

            IMvxApplication app = CreateApp();
            iocProvider.RegisterSingleton<IMvxApplication>(app);
            app.Initialize();

            ViewAssemblies = GetViewAssemblies().Distinct().ToList();
            ViewModelAssemblies = GetViewModelAssemblies().Distinct().ToList();
            Presenter = new MvxAndroidViewPresenter(ViewAssemblies, CurrentTopActivity);
            iocProvider.RegisterSingleton<IMvxViewPresenter>(Presenter);

            InitializeLastChance(iocProvider);
        }

        protected abstract ILoggerProvider CreateLogProvider();

        protected abstract Microsoft.Extensions.Logging.ILoggerFactory CreateLogFactory();

        protected abstract IMvxApplication CreateApp();

        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
        }

        /// <summary>The setup's own assembly (where the app's views are).</summary>
        public virtual IEnumerable<Assembly> GetViewAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        public abstract IEnumerable<Assembly> GetViewModelAssemblies();

        /// <summary>
        /// Registers every converter of the view and view-model assemblies by its class name less
        /// "ValueConverter" (or "Converter").
        /// </summary>
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (Assembly assembly in ViewModelAssemblies.Concat(ViewAssemblies).Distinct())
            {
                foreach (Type type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                    && typeof(IMvxValueConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    registry.AddOrOverwrite(ConverterName(type.Name), (IMvxValueConverter)Activator.CreateInstance(type));
                }
            }
        }

        private static string ConverterName(string typeName)
        {
            foreach (string suffix in new[] { "ValueConverter", "Converter" })
            {
                if (typeName.EndsWith(suffix, StringComparison.Ordinal) && typeName.Length > suffix.Length)
                {
                    return typeName.Substring(0, typeName.Length - suffix.Length);
                }
            }
            return typeName;
        }

        /// <summary>Assemblies whose widget types layouts may name: the platform's own.</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies
        {
            get { return new[] { typeof(global::Android.App.Activity).Assembly, typeof(MvxAndroidSetup).Assembly }; }
        }

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        /// <summary>Builds the binding registries: value converters and Android view types.</summary>
        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
            MvxValueConverterRegistry registry = new MvxValueConverterRegistry();
            FillValueConverters(registry);
            iocProvider.RegisterSingleton<IMvxValueConverterRegistry>(registry);
            ViewTypeAssemblies = AndroidViewAssemblies.Distinct().ToList();
        }
    }

    /// <summary>
    /// Setup of an app of type TApp: creates it, and looks for its view models in its assembly.
    /// </summary>
    public abstract class MvxAndroidSetup<TApp> : MvxAndroidSetup where TApp : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp()
        {
            return new TApp();
        }

        public override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            return new[] { typeof(TApp).Assembly };
        }
    }

    /// <summary>
    /// The one setup of the process. It is the class named Setup that derives from MvxAndroidSetup
    /// in the loaded assemblies; EnsureInitialized runs it once.
    /// </summary>
    public sealed class MvxAndroidSetupSingleton
    {
        private static MvxAndroidSetupSingleton _instance;
        private static readonly object _lock = new object();

        private MvxAndroidSetupSingleton(MvxAndroidSetup setup)
        {
            Setup = setup;
        }

        public MvxAndroidSetup Setup { get; }

        public static MvxAndroidSetupSingleton EnsureSingletonAvailable(Context applicationContext)
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    Type setupType = AppDomain.CurrentDomain.GetAssemblies()
                        .SelectMany(a => a.GetTypes())
                        .FirstOrDefault(t => t.Name == "Setup" && !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
                    if (setupType == null)
                    {
                        throw new InvalidOperationException("No class named Setup derives from MvxAndroidSetup");
                    }
                    MvxAndroidSetup setup = (MvxAndroidSetup)Activator.CreateInstance(setupType);
                    setup.PlatformInitialize(applicationContext);
                    _instance = new MvxAndroidSetupSingleton(setup);
                }
                return _instance;
            }
        }

        public void EnsureInitialized()
        {
            lock (_lock)
            {
                Setup.InitializePrimary();
                Setup.InitializeSecondary();
            }
        }
    }
}
