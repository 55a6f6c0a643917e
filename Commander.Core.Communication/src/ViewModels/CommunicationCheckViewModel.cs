/*
 * Screen that runs a communication check. The parameterless Prepare creates the check object, and
 * Prepare(parameter) fills it from the navigation parameter. Initialize starts the check. When the
 * object raises OnClose, HandleClose works out success and closes with that bool, then shows any
 * error and notifies the callback.
 */
using Commander.Core.Communication.Helpers.Constants;
using Commander.Core.Communication.Helpers.Error;
using Commander.Core.Communication.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Mediators;

namespace Commander.Core.Communication.ViewModels
{
	public class CommunicationCheckViewModel : CommunicationBaseViewModel, IMvxViewModel<CommunicationParameter, ValueReference<bool>>
	{
		private CommunicationCheckObject _communicationobject;

		public CommunicationCheckObject CommunicationObject
		{
			get { return _communicationobject; }
			set
			{
				_communicationobject = value;
				RaisePropertyChanged(() => CommunicationObject);
			}
		}

		public CommunicationCheckViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public override void Prepare()
		{
			base.Prepare();

			CommunicationObject = new CommunicationCheckObject();
			CommunicationObject.OnClose += HandleClose;
		}

		public void Prepare(CommunicationParameter parameter)
		{
			CommunicationObject.Job = parameter.Job;

			// A null Connection in the parameter keeps the object's existing connection.
			if (parameter.Connection != null)
				CommunicationObject.Connection = parameter.Connection;

			CommunicationObject.SpecialParam = parameter.SpecialParam;

			CommunicationObject.BluetoothScanType = parameter.BluetoothScanType;

			CallbackMediator = parameter.Callback;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			CommunicationObject.Start();
		}

		public void HandleClose(object sender, EventArgs e)
		{
			bool success = (bool)CloseObject(CommunicationObject);

			// A port check that found no device counts as failure even when no cancel or error
			// flag is set.
			if (CommunicationObject.Job == CommunicationJobs.CheckPortsForDevice && CommunicationObject.Messages.HasFlag(CommunicationMessages.NoDeviceFound))
				success = false;

			// Closes first with the result; the error message and callback follow after the close.
			NavigationService.Close(this, new ValueReference<bool>(success));

			// Display proper error on main screen
			CommunicationErrorHelper.ShowErrorMessage(CommunicationObject, NavigationService);

			CallCallback(CommunicationObject, null);
		}

		public MvxCommand BackCommand => new MvxCommand(() => Back());
		private void Back()
		{
			CommunicationObject.ManualCancel();
		}

		public MvxCommand ConfirmBluetoothCommand => new MvxCommand(() => ConfirmBluetooth());
		private void ConfirmBluetooth()
		{
			CommunicationObject.ConfirmBlueTooth();
		}

		public override void CallCallback(CommunicationBaseObject communicationobject, object args)
		{
			// For a Bluetooth check that found Bluetooth missing or disabled, the callback is
			// suppressed entirely, even in a manual session.
			if (communicationobject.Job == CommunicationJobs.CheckBluetooth)
			{
				if (communicationobject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotFound) ||
					communicationobject.Warnings.HasFlag(CommunicationWarnings.BluetoothNotEnabled))
					return;
			}

			base.CallCallback(communicationobject, args);
		}
	}
}
