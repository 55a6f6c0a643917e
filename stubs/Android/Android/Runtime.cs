// Stand-in for Android.Runtime of Mono.Android (not served here): the Java registration and
// handle-ownership markers that bound types carry, and the resource id update of the app's Resource
// class.
using System;

namespace Android.Runtime
{
    /// <summary>The Java name under which a type (or member) is registered.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>Marks an int of the Java API that the binding exposes as an enum.</summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Brings the resource ids up to date; on the host they are the constants of the app's
        /// Resource class, whose names are read again at the next lookup.
        /// </summary>
        public static void UpdateIdValues()
        {
            Android.Content.Res.ResourceTables.Reset();
        }
    }
}
