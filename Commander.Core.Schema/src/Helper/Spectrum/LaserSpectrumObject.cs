/*
 * Collects laser readings in an observable list of points, storing each angle as X and distance as
 * Y.
 */
using System.Collections.ObjectModel;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Schema.Helper.Spectrum
{
	public class LaserSpectrumObject
	{
		private readonly ObservableCollection<Point2D> _points;

		public ObservableCollection<Point2D> Points
		{
			// Hands out the live collection, so callers can also change it directly.
			get { return _points; }
		}

		public LaserSpectrumObject()
		{
			_points = new ObservableCollection<Point2D>();
		}

		public void AddPoint(double angle, double distance)
		{
			_points.Add(new Point2D() {X = angle, Y = distance});
		}
	}
}
