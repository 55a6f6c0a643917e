/*
 * Holds a private copy of a bool list as a bindable array; changing an element sets Modified and
 * reports through an optional callback, and Value packs the bits via ValueHelper.
 */
using System;
using System.Collections.Generic;

using MvvmCross.ViewModels;


namespace Melvato.Core.Common.Helpers.Values
{
	public class BoolIndexArray : MvxNotifyPropertyChanged
	{
		private readonly List<bool> _list;
		private readonly Action<bool, bool> _callback;
		private bool _modified;

		public int Count { get { return _list.Count; } }
		public uint Value { get { return ValueHelper.BoolIndexArrayToUInt(this); } }
		#region PROPERTY CHANGE
		#region INDEXER
		public BoolIndexArray(List<bool> list, Action<bool, bool> callback)
		{
			_list = new List<bool>(list);
			if (callback != null)
				_callback = callback;
		}
		public bool this[int index]
		{
			get { return _list[index]; }
			set
			{
				if (_list[index] != value)
				{
					_list[index] = value;
					// Runs before the element callback, so when Modified flips from false the
					// callback first receives (true, false), then (false, true).
					Modified = true;
					if (_callback != null)
						_callback(false, true);
					RaiseAllPropertiesChanged();
				}
			}
		}
		#region MODIFIED
		public bool Modified
		{
			get { return _modified; }
			set
			{
				if (_modified != value)
				{
					_modified = value;
					RaisePropertyChanged(() => Modified);
					if (_callback != null)
						_callback(_modified, false);
				}
			}
		}
		#endregion MODIFIED
		#endregion INDEXER
		#endregion PROPERTY CHANGE
	}
}
