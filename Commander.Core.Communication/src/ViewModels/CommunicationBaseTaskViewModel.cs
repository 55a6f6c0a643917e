/*
 * Base view model for communication task screens. It holds a task object and forwards Cancel and
 * Confirm commands to it. It cancels a still-pending close result when the view is destroyed.
 */
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
	public class CommunicationBaseTaskViewModel : ViewModelBase, IMvxViewModelResult<ValueReference<int>>
	{
		private CommunicationBaseTaskObject _communicationobject;

		public CommunicationBaseTaskObject CommunicationObject
		{
			get { return _communicationobject; }
			set { _communicationobject = value; }
		}

		public CommunicationBaseTaskViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public TaskCompletionSource<object> CloseCompletionSource { get; set; }

		public override void ViewDestroy(bool viewFinishing = true)
		{
			// Cancels the pending result so that a caller awaiting this screen's navigation result
			// is not left waiting after the view ends.
			if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
				CloseCompletionSource.TrySetCanceled();

			base.ViewDestroy(viewFinishing);
		}

		public IMvxCommand CancelCommand => new MvxCommand(() => Cancel());
		private void Cancel()
		{
			CommunicationObject.ManualCancel();
		}

		public IMvxCommand ConfirmCommand => new MvxCommand(() => Confirm());
		internal virtual void Confirm()
		{
			CommunicationObject.Confirm();
		}
	}
}
