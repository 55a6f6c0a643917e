/*
 * Screen that runs a connect job. Prepare creates the connect object and hooks its close event.
 * Prepare(parameter) sets the job and callback key. Initialize starts the object. When it closes,
 * the screen closes, shows any error and calls the callback.
 */
using Commander.Core.Communication.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using Commander.Core.Communication.Helpers.Constants;

namespace Commander.Core.Communication.ViewModels
{
	public class CommunicationConnectViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter>
	{
		private CommunicationConnectObject _communicationobject;

		public CommunicationConnectObject CommunicationObject
		{
			get { return _communicationobject; }
			set
			{
				_communicationobject = value;
				RaisePropertyChanged(() => CommunicationObject);
			}
		}

		public CommunicationConnectViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			CommunicationObject = new CommunicationConnectObject();
			CommunicationObject.OnClose += HandleClose;
		}

		public void Prepare(CommunicationParameter parameter)
		{
			CommunicationObject.Job = parameter.Job;

			CallbackMediator = parameter.Callback;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			CommunicationObject.Start();
		}

		public MvxCommand BackCommand => new MvxCommand(() => Back());
		private void Back()
		{
			CommunicationObject.ManualCancel();
		}

		public MvxCommand ConfirmCommand => new MvxCommand(() => Confirm());
		private void Confirm()
		{
		}

		public void HandleClose(object sender, EventArgs e)
		{
			// Closes without passing a result value, so any success or failure reaches others only
			// through the callback and error message.
			NavigationService.Close(this);

			// Display proper error on main screen
			Helpers.Error.CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

			CallCallback(CommunicationObject, null);
		}
	}
}
