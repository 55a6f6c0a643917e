/*
 * Sets up a process-wide host environment for the station and data tests through the MvvmCross IoC
 * container. Root creates a unique temp folder the first time it is read. At that point it also
 * registers an environment proxy (under IUIEnvironment and ICommonUIEnvironment), a file-functions
 * proxy and a TestUserInteraction, each only if nothing resolves for that interface yet. Config
 * reads Root first so these registrations exist, then runs ConfigObject.Instance.Init once while
 * StationsDirectory is empty. EnvironmentProxy answers interface calls by return type and method
 * name, so every directory the configuration asks for is Root.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.UserInteraction;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Services;
using MvvmCross;
using Melvato.Core.Common.Helpers.Assembly;

namespace Commander.Tests.Stations
{
    /// <summary>
    /// Host environment for the station and data tests: every folder of the configuration lies
    /// in one temp folder, registered once for the whole test run before ConfigObject is built.
    /// </summary>
    public static class StationsTestEnvironment
    {
        /// <summary>
        /// Guards both the first creation of Root and the Init in Config against tests running in
        /// parallel.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Null until the first read of Root; after that it is the same folder for the rest of the
        /// process.
        /// </summary>
        private static string _root;

        /// <summary>Temp folder that holds the configuration's folders.</summary>
        public static string Root
        {
            get
            {
                lock (_lock)
                {
                    if (_root == null)
                    {
                        _root = Path.Combine(Path.GetTempPath(), "Stations_" + Guid.NewGuid().ToString("N"));
                        Directory.CreateDirectory(_root);
                        // An environment registered by another test is kept, in which case the
                        // configuration's folders are not under Root.
                        if (!IsRegistered<IUIEnvironment>())
                        {
                            // DispatchProxy.Create builds an object implementing the interface
                            // whose calls all go to EnvironmentProxy.Invoke; the cast gives access
                            // to its Root field.
                            IUIEnvironment environment = DispatchProxy.Create<IUIEnvironment, EnvironmentProxy>();
                            ((EnvironmentProxy)(object)environment).Root = _root;
                            // The same instance serves both interfaces, so both report the same
                            // folders.
                            Mvx.IoCProvider.RegisterSingleton<IUIEnvironment>(environment);
                            Mvx.IoCProvider.RegisterSingleton<ICommonUIEnvironment>(environment);
                        }
                        // This proxy gets no Root, so any of its string members ending in
                        // Directory returns null.
                        if (!IsRegistered<IFileFunctions>())
                        {
                            // The host's file functions (media scan of written files, zip) have
                            // nothing to do here.
                            Mvx.IoCProvider.RegisterSingleton<IFileFunctions>(DispatchProxy.Create<IFileFunctions, EnvironmentProxy>());
                        }
                        if (!IsRegistered<IUserInteraction>())
                        {
                            Mvx.IoCProvider.RegisterSingleton<IUserInteraction>(new TestUserInteraction());
                        }
                    }
                    return _root;
                }
            }
        }

        /// <summary>
        /// Counts a registration that resolves to null as missing, and treats an
        /// InvalidOperationException from Resolve as nothing being registered.
        /// </summary>
        private static bool IsRegistered<T>() where T : class
        {
            try
            {
                return Mvx.IoCProvider.Resolve<T>() != null;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>The configuration, built on the temp folder (or on the environment another
        /// test registered first: tests use the configuration's folders, not Root).</summary>
        public static ConfigObject Config
        {
            get
            {
                // Reading Root first ensures the environment is registered before Init can query
                // it.
                string root = Root;
                lock (_lock)
                {
                    // The folders are set by Init, as the app does at start.
                    if (String.IsNullOrEmpty(ConfigObject.Instance.StationsDirectory))
                    {
                        // Runs only while StationsDirectory is null or empty, so later reads reuse
                        // the configuration already set up.
                        ConfigObject.Instance.Init();
                    }
                }
                return ConfigObject.Instance;
            }
        }

        /// <summary>Answers every question with OK (three buttons: cancel) and keeps the last alert.</summary>
        public class TestUserInteraction : IUserInteraction
        {
            /// <summary>
            /// Overwritten by each Alert; null until the first one.
            /// </summary>
            public string LastAlert;

            public void Alert(string message, Action done = null, string title = null, string okText = null)
            {
                LastAlert = message;
                // The callback runs synchronously, so code waiting on the alert goes on at once.
                done?.Invoke();
            }

            public void Confirm(string message, Action<bool> answer, string title = null, string okText = null, string cancelText = null)
            {
                answer?.Invoke(true);
            }

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            {
                return Task.FromResult(true);
            }

            public void ConfirmThreeButtons(string message, Action<ConfirmThreeButtonsResponse> answer, string title = null, string positive = null, string negative = null, string neutral = null)
            {
                // Cancel is the answer for every three-button question, both in the callback form
                // and in the task form.
                answer?.Invoke(ConfirmThreeButtonsResponse.Cancel);
            }

            public Task<ConfirmThreeButtonsResponse> ConfirmThreeButtonsAsync(string message, string title = null, string positive = null, string negative = null, string neutral = null)
            {
                return Task.FromResult(ConfirmThreeButtonsResponse.Cancel);
            }

            public void WaitInfo(bool show)
            {
            }
        }

        public class EnvironmentProxy : DispatchProxy
        {
            public string Root;

            /// <summary>
            /// Chooses the answer by return type, then by method name. Example: a string method
            /// named StationsDirectory returns Root, LogFolderName returns "Log", and any other
            /// string method returns its own name.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                string name = targetMethod.Name;
                Type type = targetMethod.ReturnType;
                if (type == typeof(string))
                {
                    if (name.EndsWith("Directory"))
                    {
                        return Root;
                    }
                    if (name.EndsWith("FolderName"))
                    {
                        return name.Substring(0, name.Length - "FolderName".Length);
                    }
                    return name;
                }
                if (type == typeof(ProgramPlatform))
                {
                    // Every platform query reports Windows.
                    return ProgramPlatform.Windows;
                }
                if (type == typeof(ObservableCollection<AssemblyInfo>))
                {
                    return new ObservableCollection<AssemblyInfo>();
                }
                // Other value types get their default (0, false); void and reference types get
                // null.
                return (type.IsValueType && type != typeof(void)) ? Activator.CreateInstance(type) : null;
            }
        }
    }
}
