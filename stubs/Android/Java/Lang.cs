// Stand-in for Java.Lang and Java.Lang.Reflect of Mono.Android (not served here): the Java object
// base (with the int boxing of view tags), char sequences, StringBuilder, Integer.ParseInt, and the
// reflection that 024 uses to call hidden platform methods (BluetoothDevice.removeBond).
using System;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    /// <summary>
    /// Base of the platform objects; Class gives their runtime class for reflection.
    /// </summary>
    public class Object : IDisposable
    {
        public Object()
        {
        }

        /// <summary>Wraps an instance that exists on the Java side; the host keeps only its handle.</summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public Class Class
        {
            get { return new Class(GetType()); }
        }

        /// <summary>Releases the Java peer; a host object has none, so nothing is held.</summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        /// <summary>The int of a boxed Integer; InvalidCastException for any other object.</summary>
        public static explicit operator int(Object value)
        {
            return ((Integer)value).IntValue();
        }
    }

    /// <summary>Readable sequence of chars (Java's CharSequence).</summary>
    public interface ICharSequence
    {
        char CharAt(int index);
        int Length();
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? "";
        }

        public char CharAt(int index) => _value[index];
        public int Length() => _value.Length;
        public override string ToString() => _value;
    }

    public sealed class StringBuilder : Object, ICharSequence
    {
        private readonly System.Text.StringBuilder _builder;

        public StringBuilder(int capacity)
        {
            _builder = new System.Text.StringBuilder(capacity);
        }

        public StringBuilder Append(string value)
        {
            _builder.Append(value);
            return this;
        }

        public StringBuilder Append(char value)
        {
            _builder.Append(value);
            return this;
        }

        public char CharAt(int index) => _builder[index];
        public int Length() => _builder.Length;
        public override string ToString() => _builder.ToString();
    }

    public sealed class Integer : Object
    {
        private readonly int _value;

        public Integer(int value)
        {
            _value = value;
        }

        public int IntValue() => _value;

        /// <summary>The decimal int of the text (an optional sign, then digits only).</summary>
        public static int ParseInt(string s)
        {
            if (s == null || !int.TryParse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out int value))
            {
                throw new NumberFormatException("For input string: \"" + s + "\"");
            }
            return value;
        }

        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class NumberFormatException : System.Exception
    {
        public NumberFormatException(string message) : base(message)
        {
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
