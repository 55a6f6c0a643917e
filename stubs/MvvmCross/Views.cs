// Stand-in for MvvmCross (not served here): a view and the binding context that holds what it
// shows.
using MvvmCross.ViewModels;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>Holds the object that a view's bindings read (its data context).</summary>
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }
}

namespace MvvmCross.Views
{
    /// <summary>A view of a view model: the view model is its data context.</summary>
    public interface IMvxView
    {
        object DataContext { get; set; }
        IMvxViewModel ViewModel { get; set; }
    }
}
