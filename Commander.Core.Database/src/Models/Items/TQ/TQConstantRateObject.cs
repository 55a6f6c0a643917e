/*
 * Holds one offset value, initially NaN, for binding. Any real change to Offset sets Modified and
 * notifies listeners. CopyFrom takes another instance's offset as the new baseline and leaves the
 * object unmodified.
 */
using System.Linq.Expressions;

using MvvmCross.ViewModels;

namespace Commander.Core.Database.Models.Items.TQ
{
	public class TQConstantRateObject : MvxNotifyPropertyChanged
	{
		private double _offset = double.NaN;
		public double Offset
		{
			get { return _offset; }
			set
			{
				if (_offset != value)
				{
					_offset = value;
					Modified = true;
					RaisePropertyChanged(() => Offset);
				}
			}
		}

		public TQConstantRateObject()
		{

		}

		private bool _modified;
		public bool Modified
		{
			get { return _modified; }
			set
			{
				if (_modified != value)
				{
					_modified = value;
					RaisePropertyChanged(() => Modified);
				}
			}
		}

		public void CopyFrom(TQConstantRateObject reference)
		{
			if (reference != null)
			{
				// This writes the field, not the property, so the Offset setter never runs and no
				// Offset notification fires. Modified is then cleared.
				this._offset = reference.Offset;
				this.Modified = false;
			}
		}
	}
}
