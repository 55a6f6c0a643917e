/*
 * Assistant screen for editing schema parameters, started with an assistant command instead of a
 * job. Cancel and Back both ask for confirmation when parameters were modified before closing.
 * Menu items chosen by index are run by navigating to the communication screen, with the external
 * protocol prepared first. Other commands upload parameters, edit external protocol text and look
 * up help for a parameter.
 */
using Commander.Core.Communication.Models;
using Commander.Core.Connection;
using Commander.Core.Schema.Helper.Parameter.InputSettings.Constants;
using Commander.Core.Schema.Helper.ParameterInfo.Items;
using Commander.Core.Schema.Helper.Schema;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Models;
using Commander.Core.Schema.Models.Items;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using System.Threading.Tasks;

namespace Commander.Core.Communication.ViewModels
{
	public class AssistantSchemaViewModel : AssistantBaseViewModel, IMvxViewModel<ValueReference<AssistantCommands>>
	{
		private ParameterInfoItem _parameterinfo;

		public AssistantSchemaObject AssistantObject => AssistantObjectBase as AssistantSchemaObject;
		public ParameterInfoItem ParameterInfo
		{
			get { return _parameterinfo; }
			set
			{
				_parameterinfo = value;
				RaisePropertyChanged(() => ParameterInfo);
			}
		}
		public ConnectionObject Connection => ConnectionObject.Instance;

		public AssistantSchemaViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
		{
		}

		public void Prepare(ValueReference<AssistantCommands> parameter)
		{
			// Calls the parameterless Prepare itself, then creates the assistant with the command
			// from the navigation parameter.
			base.Prepare();

			AssistantObjectBase = new AssistantSchemaObject(NavigationService)
			{
				AssistantCommand = parameter.Value
			};
			AssistantObjectBase.OnClose += HandleClose;
			AssistantObject.Schema = SchemaListObject.Instance.SelectedSchema;
		}

		internal override void Cancel()
		{
			// Unsaved changes need a yes from the user; answering no leaves the assistant open and
			// unchanged.
			if (AssistantObject.Modified)
			{
				Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(LngMng.GetString("MsgRadioParameterChanged"), (bool result) =>
				{
					if (result)
						base.Cancel();
				}, LngMng.GetString("MsgTitleConfirmation"),
				LngMng.GetString("ButtonYes"), LngMng.GetString("ButtonNo"));
			}
			else
			{
				base.Cancel();
			}
		}

		internal override void Back()
		{
			// Back does not step back here; it takes the cancel path, including the
			// unsaved-changes prompt.
			CancelCommand.Execute();
		}

		////////////////////////////////////////////////

		public IMvxCommand UploadParamCommand => new MvxCommand(() => UploadParam());
		private void UploadParam()
		{
			// Sends the parameters of the schema currently held by the assistant.
			AssistantObject.RunJobSendParameter(AssistantObject.Schema);
		}

		public IMvxAsyncCommand<string> PerformIndexCommand => new MvxAsyncCommand<string>(param => PerformIndex(param));
		private async Task PerformIndex(string index)
		{
			if (AssistantObject.Schema != null)
			{
				SchemaItem item = SchemaHelper.ItemOfIndex(AssistantObject.Schema.MainMenu, index);
				// Only command items run; menus or other item kinds, and unknown indexes, do
				// nothing.
				if (item != null && item is SchemaItemCommand)
				{
					byte cmd = ((SchemaItemCommand)item).Command;
					// The range check accepts every command value from TEST_1 to TEST_4 inclusive,
					// plus SHOWDATA.
					if ((cmd >= CommandConstants.EXTERNALPROTOCOL_TEST_1 && cmd <= CommandConstants.EXTERNALPROTOCOL_TEST_4) || cmd == CommandConstants.EXTERNALPROTOCOL_SHOWDATA)
					{
						// If the assistant's protocol index is not in the schema's protocol list,
						// the method returns without navigating.
						if (AssistantObject.Schema.Parameter.InputSettings.ExternalProtocolList.ContainsKey(AssistantObject.ExternalProtocol.Index))
							AssistantObject.Schema.Parameter.InputSettings.SelectedExternalProtocol = AssistantObject.Schema.Parameter.InputSettings.ExternalProtocolList[AssistantObject.ExternalProtocol.Index];
						else
							return;

						// Cleared before the command runs, so the protocol is not treated as
						// values already read from the device.
						AssistantObject.ExternalProtocol.ValuesFromDevice = false;
						AssistantObject.ExternalProtocol.ProtocolHex = "";
					}
					// The bool result of the communication screen is awaited but not used.
					await NavigationService.Navigate<CommunicationSchemaViewModel, Communication.Helpers.Constants.CommunicationParameter, ValueReference<bool>>(
						new Helpers.Constants.CommunicationParameter() { Job = Helpers.Constants.CommunicationJobs.PerformCommand, SpecialParam = Helpers.Constants.CommunicationSpecialParam.None, Command = ((SchemaItemCommand)item).Path });
				}
			}
		}

		////////////////////////////////////////////////

		public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolClipboardCommand => new MvxCommand<InputSettingsExternalProtocolNestedParameters>((param) => ExternalProtocolClipboard(param));
		private void ExternalProtocolClipboard(InputSettingsExternalProtocolNestedParameters param)
		{
			// Does nothing when no external protocol is set; the other two protocol commands
			// behave the same way.
			AssistantObject.ExternalProtocol?.ClipboardCommand(param);
		}

		public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolInsertControlCharacterCommand => new MvxCommand<InputSettingsExternalProtocolNestedParameters>((param) => ExternalProtocolInsertControlCharacter(param));
		private void ExternalProtocolInsertControlCharacter(InputSettingsExternalProtocolNestedParameters param)
		{
			AssistantObject.ExternalProtocol?.InsertControlCharacter(param);
		}

		public IMvxCommand<InputSettingsExternalProtocolNestedParameters> ExternalProtocolInsertWildcardCommand => new MvxCommand<InputSettingsExternalProtocolNestedParameters>((param) => ExternalProtocolInsertWildcard(param));
		private void ExternalProtocolInsertWildcard(InputSettingsExternalProtocolNestedParameters param)
		{
			AssistantObject.ExternalProtocol?.InsertWildcard(param);
		}

		////////////////////////////////////////////////

		public IMvxCommand<string> ParamInfoCommand => new MvxCommand<string>((id) => ParamInfo(id));
		private void ParamInfo(string id)
		{
			// A null or empty id clears ParameterInfo; otherwise the lookup result is shown, and
			// the setter raises the change notification.
			if (!string.IsNullOrEmpty(id))
				ParameterInfo = AssistantObject.Schema.Parameter.ParameterInfoList.ParameterInfo(id);
			else
				ParameterInfo = null;
		}
	}
}
