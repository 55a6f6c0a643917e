/*
 * The directions in which a swipe is allowed, from both to none.
 */
namespace Melvato.Platform.Droid.Common.Helpers.Components
{
    public enum SwipeDirection
    {
        Both,
        Left,
        Right,
        None
    }
}
