// Stand-in for MvvmCross.DroidX.RecyclerView (not served here): the bindable list widget that the
// setup names for layout inflation; the host draws no views.
namespace MvvmCross.DroidX.RecyclerView
{
    public class MvxRecyclerView : global::AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
