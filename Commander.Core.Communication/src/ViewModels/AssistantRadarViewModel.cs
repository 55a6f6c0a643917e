/*
 * Assistant screen for radar: Prepare builds the AssistantRadarObject, hooks its close event and
 * hands it a schema, and Profile exposes the shared profile model.
 */
using Commander.Core.Communication.Models;
using Commander.Core.Profile.Models;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantRadarViewModel : AssistantBaseViewModel
	{
		public AssistantRadarObject AssistantObject => AssistantObjectBase as AssistantRadarObject;
		public ProfileModel Profile => ProfileModel.Instance;

		public AssistantRadarViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			AssistantObjectBase = new AssistantRadarObject(NavigationService);
			AssistantObjectBase.OnClose += HandleClose;
			// Copies whichever schema is selected in the shared list at prepare time; later
			// selection changes are not followed.
			AssistantObject.Schema = Schema.Models.SchemaListObject.Instance.SelectedSchema;
		}
	}
}
