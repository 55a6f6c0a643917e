/*
 * Assistant screen for data upload: Prepare creates the AssistantDataUploadObject and subscribes
 * the base close handler, and AssistantObject exposes it with its concrete type.
 */
using Commander.Core.Communication.Models;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantDataUploadViewModel : AssistantBaseViewModel
	{
		public AssistantDataUploadObject AssistantObject => AssistantObjectBase as AssistantDataUploadObject;

		public AssistantDataUploadViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			AssistantObjectBase = new AssistantDataUploadObject(NavigationService);
			AssistantObjectBase.OnClose += HandleClose;
		}
	}
}
