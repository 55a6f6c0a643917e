// Stand-in for Android.Webkit of Mono.Android (not served here): the map of file extensions and
// MIME types, which the app's storage helpers import.
namespace Android.Webkit
{
    public sealed class MimeTypeMap : Java.Lang.Object
    {
        private MimeTypeMap()
        {
        }
    }
}
