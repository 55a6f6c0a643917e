/*
 * Bindable 2D point whose coordinates start as NaN until assigned; each setter raises its own
 * property change, even for an unchanged value.
 */
using MvvmCross.ViewModels;

namespace Melvato.Core.Common.Helpers.Values
{
	public class Point2D : MvxNotifyPropertyChanged
	{
		private double _x = double.NaN;
		private double _y = double.NaN;
		public double X
		{
			get { return _x; }
			set
			{
				_x = value;
				RaisePropertyChanged(() => X);
			}
		}
		public double Y
		{
			get { return _y; }
			set
			{
				_y = value;
				RaisePropertyChanged(() => Y);
			}
		}
	}
}
