using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Commander.Start
{
    /// <summary>
    /// Prints, as they happen, the changes of what an open dialog shows: the plain values (text,
    /// numbers, states) of its view model and of the objects that the view model's properties hold
    /// (e.g. a communication job's progress and its terminal's lines), on whatever thread the job
    /// changes them. A text that grows prints its new part, one line each.
    /// </summary>
    internal sealed class Follower
    {
        private readonly Dictionary<object, List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)>> _followed = new Dictionary<object, List<(INotifyPropertyChanged, PropertyChangedEventHandler)>>();
        private readonly Dictionary<(object, string), string> _values = new Dictionary<(object, string), string>();

        /// <summary>Follows exactly these view models (those of the open dialogs).</summary>
        public void Follow(IEnumerable<object> viewModels)
        {
            lock (_followed)
            {
                List<object> wanted = viewModels.Where(v => v is INotifyPropertyChanged).ToList();
                foreach (object gone in _followed.Keys.Except(wanted).ToList())
                {
                    _followed[gone].ForEach(f => f.Source.PropertyChanged -= f.Handler);
                    _followed.Remove(gone);
                }
                foreach (object viewModel in wanted.Except(_followed.Keys).ToList())
                {
                    _followed[viewModel] = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
                    Add(viewModel, (INotifyPropertyChanged)viewModel, "");
                    foreach (PropertyInfo property in Properties(viewModel).Where(p => typeof(INotifyPropertyChanged).IsAssignableFrom(p.PropertyType)))
                    {
                        if (Read(property, viewModel) is INotifyPropertyChanged part)
                        {
                            Add(viewModel, part, property.Name + ".");
                        }
                    }
                }
            }
        }

        /// <summary>Follows the plain values of source, part of what the view model root shows.</summary>
        private void Add(object root, INotifyPropertyChanged source, string path)
        {
            foreach (PropertyInfo property in Properties(source).Where(p => Plain(p.PropertyType)))
            {
                _values[(source, property.Name)] = Read(property, source)?.ToString() ?? "";
            }
            PropertyChangedEventHandler handler = (sender, e) => Changed(root, source, path, e.PropertyName);
            source.PropertyChanged += handler;
            _followed[root].Add((source, handler));
        }

        private void Changed(object root, INotifyPropertyChanged source, string path, string propertyName)
        {
            PropertyInfo property = source.GetType().GetProperty(propertyName ?? "");
            if (property == null)
            {
                return;
            }
            object read = Read(property, source);
            string value = read?.ToString() ?? "";
            string old;
            lock (_followed)
            {
                if (!Plain(property.PropertyType))
                {
                    // a new part of the view model (e.g. its job's object) is followed too
                    if (source == root && read is INotifyPropertyChanged part && _followed.TryGetValue(root, out var followed) && !followed.Any(f => f.Source == part))
                    {
                        Add(root, part, path + propertyName + ".");
                    }
                    return;
                }
                _values.TryGetValue((source, propertyName), out old);
                _values[(source, propertyName)] = value;
            }
            if (value == old)
            {
                return;
            }
            old = old ?? "";
            if (value.StartsWith(old, StringComparison.Ordinal) && (old.Length > 0 || value.Contains('\n')))
            {
                foreach (string line in value.Substring(old.Length).Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0))
                {
                    Console.WriteLine("| " + path + propertyName + ": " + line);
                }
                return;
            }
            Console.WriteLine("| " + path + propertyName + " = " + value.Replace("\n", "\\n"));
        }

        private static IEnumerable<PropertyInfo> Properties(object source)
        {
            return source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && p.GetMethod != null);
        }

        private static bool Plain(Type type)
        {
            return type == typeof(string) || type.IsPrimitive || type.IsEnum;
        }

        private static object Read(PropertyInfo property, object source)
        {
            try
            {
                return property.GetValue(source);
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }
    }
}
