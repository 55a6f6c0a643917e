/*
 * Assistant screen for data: Prepare builds an AssistantDataObject, subscribes the base close
 * handler, and AssistantObject returns it with its concrete type for binding.
 */
using Commander.Core.Communication.Models;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantDataViewModel : AssistantBaseViewModel
	{
		public AssistantDataObject AssistantObject => AssistantObjectBase as AssistantDataObject;

		public AssistantDataViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			AssistantObjectBase = new AssistantDataObject(NavigationService);
			AssistantObjectBase.OnClose += HandleClose;
		}
	}
}
