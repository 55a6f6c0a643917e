/*
 * Assistant screen for connection setup. Prepare creates an AssistantConnectionObject and wires
 * its OnClose event to the base close handling, and the shared connection, device, station and
 * connection-state singletons are exposed for binding.
 */
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Navigation;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantConnectionViewModel : AssistantBaseViewModel
	{
		////////////////////////////////////////////////
		public AssistantConnectionObject AssistantObject => AssistantObjectBase as AssistantConnectionObject;
		public ConnectionParamListObject ConnectionsList => ConnectionParamListObject.Instance;
		public ConnectionDeviceList ConnectionDeviceList => ConnectionDeviceList.Instance;
		public StationsListObject StationsList => StationsListObject.Instance;
		public ConnectionObject Connection => ConnectionObject.Instance;
		////////////////////////////////////////////////

		public AssistantConnectionViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			// This must happen before the base Prepare(parameter) runs, which writes the job into
			// this object.
			AssistantObjectBase = new AssistantConnectionObject(NavigationService);
			AssistantObjectBase.OnClose += HandleClose;
		}
	}
}
