/*
 * Bindable wrapper over a private copy of a double list; each indexer write, even of an equal
 * value, raises change notification for all properties.
 */
using System.Collections.Generic;

using MvvmCross.ViewModels;

namespace Melvato.Core.Common.Helpers.Values
{
	public class DoubleArray : MvxNotifyPropertyChanged
	{
		private readonly List<double> _list;
		public int Count { get { return _list.Count; } }
		public double this[int index]
		{
			get { return _list[index]; }
			set
			{
				_list[index] = value;
				RaiseAllPropertiesChanged();
			}
		}
		public DoubleArray(List<double> list)
		{
			_list = new List<double>(list);
		}
	}
}
