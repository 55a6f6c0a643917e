// Stand-in for MvvmCross (not served here): only the members the core calls.
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// Static entry to the IoC container. It starts with what MvvmCross' setup and plugins register:
    /// the navigation service, the messenger and the location watcher.
    /// </summary>
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; } = new MvxIoCContainer();
    }
}
