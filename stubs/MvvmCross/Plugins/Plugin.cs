// Stand-in for MvvmCross (not served here): the plugin framework the setup loads plugins through.
using System;
using System.Collections.Generic;

namespace MvvmCross.Plugin
{
    /// <summary>A plugin registers its services when it is loaded.</summary>
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        /// <summary>Loads the plugin once; later calls for the same plugin do nothing.</summary>
        void EnsurePluginLoaded<TPlugin>() where TPlugin : IMvxPlugin, new();
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        public void EnsurePluginLoaded<TPlugin>() where TPlugin : IMvxPlugin, new()
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(TPlugin)))
                {
                    return;
                }
            }
            new TPlugin().Load();
        }
    }
}
