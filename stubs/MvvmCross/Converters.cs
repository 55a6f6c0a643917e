// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// Values a converter can return instead of a converted value.
    /// </summary>
    public static class MvxBindingConstant
    {
        /// <summary>Leave the target as it is.</summary>
        public static readonly object DoNothing = new object();

        /// <summary>No value could be converted.</summary>
        public static readonly object UnsetValue = new object();
    }

    /// <summary>
    /// Untyped converter: derived converters override Convert (and ConvertBack where they convert
    /// back); the defaults give UnsetValue.
    /// </summary>
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.UnsetValue;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MvxBindingConstant.UnsetValue;
        }
    }

    /// <summary>
    /// Typed converter: the public object methods cast and call the typed overrides.
    /// </summary>
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        /// <summary>A value that is not a TFrom, or that the converter fails on, gives UnsetValue.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return Convert((TFrom)value, targetType, parameter, culture);
            }
            catch (Exception)
            {
                return MvxBindingConstant.UnsetValue;
            }
        }

        protected abstract TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack((TTo)value, targetType, parameter, culture);
        }

        /// <summary>Only converters that override this convert back.</summary>
        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException(GetType().Name + " does not convert back");
        }
    }
}

namespace MvvmCross.Converters
{
    using System.Collections.Generic;

    /// <summary>
    /// The value converters that bindings name; the setup fills it.
    /// </summary>
    public interface IMvxValueConverterRegistry
    {
        void AddOrOverwrite(string name, IMvxValueConverter converter);

        /// <summary>The converter of that name, null when none is registered.</summary>
        IMvxValueConverter Find(string name);
    }

    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwrite(string name, IMvxValueConverter converter)
        {
            _converters[name] = converter;
        }

        public IMvxValueConverter Find(string name)
        {
            IMvxValueConverter converter;
            return _converters.TryGetValue(name, out converter) ? converter : null;
        }
    }
}
