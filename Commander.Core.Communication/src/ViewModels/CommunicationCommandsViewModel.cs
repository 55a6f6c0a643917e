/*
 * Communication screen for commands; it adds nothing to CommunicationViewModel beyond passing the
 * navigation service.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.ViewModels
{
	public class CommunicationCommandsViewModel : CommunicationViewModel
	{
		public CommunicationCommandsViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}
	}
}
