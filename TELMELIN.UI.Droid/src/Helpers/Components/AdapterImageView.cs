/*
 * An ImageView that also stores three values set by outside code: another view, an arbitrary data
 * object and an integer position. The class itself never reads them, so their meaning is up to the
 * code that sets them. The constructors only forward to the matching ImageView constructors.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace TELMELIN.UI.Droid.Helpers.Components
{
    public class AdapterImageView : ImageView
    {
        private View _adapterview;
        private object _datacontext;
        private int _position;

        public View AdapterView
        {
            get { return _adapterview; }
            set { _adapterview = value; }
        }

        public object DataContext
        {
            get { return _datacontext; }
            set { _datacontext = value; }
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        #region Constructors
        public AdapterImageView(Context context) : base(context)
        {
        }
        public AdapterImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public AdapterImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
        public AdapterImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
        /// <summary>
        /// The Xamarin.Android runtime uses this constructor when it wraps an existing Java
        /// instance in a managed object.
        /// </summary>
        public AdapterImageView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        #endregion
    }
}
