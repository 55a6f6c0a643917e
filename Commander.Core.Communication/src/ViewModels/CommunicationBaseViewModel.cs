/*
 * Base view model for communication screens that return a bool result. CloseObject turns the
 * outcome flags into success or failure. CallCallback notifies a mediator key set by the caller,
 * with rules that depend on the program session. It also cancels a pending close result if the
 * view is destroyed first.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.ViewModels;
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Connections.Models;
using Commander.Core.Stations.Models;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
	public class CommunicationBaseViewModel : ViewModelBase, IMvxViewModelResult<ValueReference<bool>>
	{
		////////////////////////////////////////////////
		private string _callbackmediator;

		////////////////////////////////////////////////
		public ConnectionParamListObject ConnectionsList => ConnectionParamListObject.Instance;
		public ConnectionDeviceList ConnectionDeviceList => ConnectionDeviceList.Instance;
		public StationsListObject StationsList => StationsListObject.Instance;
		public ConnectionObject Connection => ConnectionObject.Instance;
		////////////////////////////////////////////////
		public string CallbackMediator { set { _callbackmediator = value; } }

		public CommunicationBaseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public TaskCompletionSource<object> CloseCompletionSource { get; set; }

		public override void ViewDestroy(bool viewFinishing = true)
		{
			if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
				CloseCompletionSource.TrySetCanceled();

			base.ViewDestroy(viewFinishing);
		}

		public virtual object CloseObject(CommunicationBaseObject communicationobject)
		{
			// Returns a boxed bool: any of ManualCancel, TimeoutCancel or Error gives false; for
			// example Infos containing only Error yields false.
			if (communicationobject.Infos.HasFlag(CommunicationInfos.ManualCancel) ||
				communicationobject.Infos.HasFlag(CommunicationInfos.TimeoutCancel) ||
				communicationobject.Infos.HasFlag(CommunicationInfos.Error))
				return false;

			return true;
		}

		public virtual void CallCallback(CommunicationBaseObject communicationobject, object args = null)
		{
			// Without a mediator key no one is notified.
			if (!string.IsNullOrEmpty(_callbackmediator))
			{
				// In a manual session colleagues are notified even after cancel or error, and when
				// still connected the radar gun screen is opened without awaiting it.
				if (ConfigObject.Instance.ProgramSession == ProgramSession.SessionManual)
				{
					Mediator.NotifyColleagues(_callbackmediator, args);
					if (ConnectionObject.Instance.IsConnected)
					{
						NavigationService.Navigate<Commander.Core.Schema.ViewModels.RadarGunViewModel>();

					}

				}
				else
				{
					// Outside a manual session a cancelled or failed run sends no notification.
					if (communicationobject.Infos.HasFlag(CommunicationInfos.ManualCancel) ||
					communicationobject.Infos.HasFlag(CommunicationInfos.TimeoutCancel) ||
					communicationobject.Infos.HasFlag(CommunicationInfos.Error))
						return;

					Mediator.NotifyColleagues(_callbackmediator, args);
				}
			}
		}
	}
}
