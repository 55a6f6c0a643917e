/*
 * Sets a ListView's height to the measured heights of all its adapter rows plus the dividers
 * between them. A list with no adapter is left unchanged.
 */
using Android.Widget;

namespace TELMELIN.UI.Droid.Helpers.Views
{
	public static class ListViewHelpers
	{
		public static void SetListViewHeightBasedOnItems(ListView listview)
		{
			if (listview.Adapter == null)
			{
				return;
			}

			int totalHeight = 0;
			for (int i = 0; i < listview.Adapter.Count; i++)
			{
				Android.Views.View listItem = listview.Adapter.GetView(i, null, listview);
				// Size 0 with mode UNSPECIFIED lets each row report its own preferred height.
				listItem.Measure(0, 0);
				totalHeight += listItem.MeasuredHeight;
			}

			// Dividers sit only between rows: 4 rows with divider height 2 add 3 × 2 = 6.
			int totalDividerHeight = listview.DividerHeight * (listview.Adapter.Count - 1);
			listview.LayoutParameters.Height = totalHeight + totalDividerHeight;
			listview.RequestLayout();
		}
	}
}
