/*
 * A hook for a back-press event that returns a bool to its caller.
 */
namespace Melvato.Platform.Droid.Common.Helpers.Navigation
{
    public interface IOnBackPressedListener
    {
        bool OnBackPressed();
    }
}
