// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using MvvmCross.Navigation;
using MvvmCross.Plugin.Location;
using MvvmCross.Plugin.Messenger;

namespace MvvmCross.IoC
{
    /// <summary>
    /// Singleton registry: resolves registered interfaces and builds types through their constructor.
    /// </summary>
    public interface IMvxIoCProvider
    {
        /// <summary>Returns the registered singleton; throws when nothing is registered for T.</summary>
        T Resolve<T>() where T : class;

        /// <summary>The registered singleton, false when nothing is registered for T.</summary>
        bool TryResolve<T>(out T resolved) where T : class;

        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;

        /// <summary>Registers a singleton built by theConstructor on first resolve.</summary>
        void RegisterSingleton(Type tInterface, Func<object> theConstructor);

        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        /// <summary>Builds type through its public constructor, resolving every parameter from the registry.</summary>
        object IoCConstruct(Type type);
    }

    internal sealed class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Lazy<object>> _singletons = new Dictionary<Type, Lazy<object>>();

        public MvxIoCContainer()
        {
            RegisterSingleton<IMvxIoCProvider>(this);
            // The container registers these services itself, while MvvmCross builds its container
            // empty and its setup and plugins register them; here each of the three is built only
            // on first resolve.
            RegisterSingleton(typeof(IMvxNavigationService), () => new MvxNavigationService(this));
            RegisterSingleton(typeof(IMvxMessenger), () => new MvxMessengerHub());
            RegisterSingleton(typeof(IMvxLocationWatcher), () => new MvxLocationWatcher());
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            bool registered;
            lock (_singletons)
            {
                registered = _singletons.ContainsKey(typeof(T));
            }
            resolved = registered ? Resolve<T>() : null;
            return registered;
        }

        private object Resolve(Type type)
        {
            Lazy<object> entry;
            lock (_singletons)
            {
                if (!_singletons.TryGetValue(type, out entry))
                {
                    throw new InvalidOperationException("No implementation registered for " + type.FullName);
                }
            }
            return entry.Value;
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            lock (_singletons)
            {
                _singletons[typeof(TInterface)] = new Lazy<object>(() => theObject);
            }
        }

        public void RegisterSingleton(Type tInterface, Func<object> theConstructor)
        {
            lock (_singletons)
            {
                _singletons[tInterface] = new Lazy<object>(theConstructor);
            }
        }

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterSingleton<TInterface>((TType)IoCConstruct(typeof(TType)));
        }

        public object IoCConstruct(Type type)
        {
            // The constructor with the most parameters whose types are all registered.
            foreach (ConstructorInfo constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                bool resolvable;
                lock (_singletons)
                {
                    resolvable = parameters.All(p => _singletons.ContainsKey(p.ParameterType));
                }
                if (resolvable)
                {
                    return constructor.Invoke(parameters.Select(p => Resolve(p.ParameterType)).ToArray());
                }
            }
            throw new InvalidOperationException("No constructor of " + type.FullName + " can be served from the registry");
        }
    }

    /// <summary>
    /// Registration by convention: MvxApplication.CreatableTypes().EndingWith(..).AsInterfaces().RegisterAsLazySingleton().
    /// </summary>
    public static class MvxTypeExtensions
    {
        public class ServiceTypeAndImplementationTypePair
        {
            public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
            {
                ServiceTypes = serviceTypes;
                ImplementationType = implementationType;
            }

            public List<Type> ServiceTypes { get; }
            public Type ImplementationType { get; }
        }

        /// <summary>Concrete types of the assembly with a public instance constructor.</summary>
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
        {
            return assembly.GetTypes()
                .Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Length > 0);
        }

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string endingWith)
        {
            return types.Where(t => t.Name.EndsWith(endingWith, StringComparison.Ordinal));
        }

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
        {
            return types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));
        }

        /// <summary>One instance per implementation, built on first resolve of any of its interfaces.</summary>
        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (ServiceTypeAndImplementationTypePair pair in pairs)
            {
                if (pair.ServiceTypes.Count == 0)
                {
                    continue;
                }
                Type implementation = pair.ImplementationType;
                Lazy<object> instance = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(implementation));
                foreach (Type serviceType in pair.ServiceTypes)
                {
                    Mvx.IoCProvider.RegisterSingleton(serviceType, () => instance.Value);
                }
            }
        }
    }
}
