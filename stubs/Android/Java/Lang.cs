// Stand-in for Java.Lang and Java.Lang.Reflect of Mono.Android (not served here): the Java object
// base and the reflection that 024 uses to call hidden platform methods (BluetoothDevice.removeBond).
using System;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    /// <summary>
    /// Base of the platform objects; Class gives their runtime class for reflection.
    /// </summary>
    public class Object
    {
        public Class Class
        {
            get { return new Class(GetType()); }
        }
    }

    /// <summary>
    /// A runtime class. GetMethod finds public and hidden instance methods by their Java name.
    /// </summary>
    public sealed class Class : Object
    {
        private readonly Type _type;

        internal Class(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// The method of that name taking the given parameter classes (null: none); throws
        /// NoSuchMethodException when the class has no such method.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            Type[] types = (parameterTypes ?? new Class[0]).Select(c => c._type).ToArray();
            MethodInfo method = _type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            if (method == null)
            {
                throw new NoSuchMethodException(_type.Name + "." + name);
            }
            return new Reflect.Method(method);
        }
    }

    public class NoSuchMethodException : System.Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        private readonly MethodInfo _method;

        internal Method(MethodInfo method)
        {
            _method = method;
        }

        /// <summary>Calls the method on receiver; a method without result gives null.</summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args)
        {
            return _method.Invoke(receiver, args) as Java.Lang.Object;
        }
    }
}
