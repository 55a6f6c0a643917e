/*
 * Exposes the radio screen's actions as MvvmCross commands, and nearly every one delegates to the
 * single RadioModel that the constructor creates and starts. The commands cover leaving the
 * screen, moving through the assistant's steps, connecting and sending parameters, test mode,
 * terminal sending and setup files. Each command property builds a new command object every time
 * it is read, so no command state carries over between reads. Terminal is not owned by this view
 * model and points at a shared instance.
 */
using System;
using System.Threading.Tasks;
using Commander.Core.Base.ViewModels;
using Commander.Core.Connection.ViewModels;
using Commander.Core.Radio.Helpers.Constants;
using Commander.Core.Radio.Helpers.Xml;
using Commander.Core.Radio.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Commander.Core.Radio.ViewModels
{
    public class RadioViewModel : ViewModelBase
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced, so every command below acts on the
        /// same model for the whole life of this view model.
        /// </summary>
        private readonly RadioModel _radio;
        public RadioModel Radio
        {
            get { return _radio; }
        }
        
        public TerminalViewModelBase Terminal
        {
            // Reads the static Instance on every access, so all screens that bind to Terminal see
            // the same object.
            get { return TerminalViewModelBase.Instance; }
        }

        public RadioViewModel(
            IMvxNavigationService navigationservice)
            : base(navigationservice)
        {
            _radio = new RadioModel(base.NavigationService);
            // Start runs inside the constructor, so the model is already started before any
            // command on this view model can be invoked.
            _radio.Start();
        }

        public IMvxAsyncCommand BackCommand
        {
            get
            {
                // A fresh MvxAsyncCommand per read means two bindings to BackCommand hold
                // different command objects that run the same Back method.
                return new MvxAsyncCommand(() => Back());
            }
        }
        private async Task Back()
        {
            // The disconnect and the navigation close happen only when Close reports true; on
            // false the screen stays open and the connection is left as it is.
            if (await Radio.Close())
            {
                // Disconnect is awaited before closing the view, so the link is released while
                // this view model still exists.
                await Radio.Disconnect();

                await NavigationService.Close(this);
            }
        }

        public IMvxAsyncCommand StepBackCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StepBack());
            }
        }
        private async Task StepBack()
        {
            await Radio.StepBackAsync();
        }

        public IMvxAsyncCommand StepNextCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StepNext());
            }
        }
        private async Task StepNext()
        {
            await Radio.StepNextAsync();
        }

        public IMvxAsyncCommand StepHomeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => StepHome());
            }
        }
        private async Task StepHome()
        {
            await Radio.StepHome();
        }

        public IMvxAsyncCommand<RadioDialogModes> DialogModeCommand
        {
            get
            {
                return new MvxAsyncCommand<RadioDialogModes>((param) => DialogMode(param));
            }
        }
        private async Task DialogMode(RadioDialogModes dialogmode)
        {
            // The mode is stored before stepping forward so that the step StepNextAsync moves to
            // already sees the chosen dialog mode.
            Radio.DialogMode = dialogmode;
            await Radio.StepNextAsync();
        }

        #region Device & Config

        public IMvxAsyncCommand ConnectCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Connect());
            }
        }
        private async Task Connect()
        {
            // When already connected this does nothing at all, including skipping the config-mode
            // switch below.
            if (!Radio.Connection.IsConnected)
            {
                await Radio.Connect();
                // Runs only after Connect has completed, so the mode switch goes over an
                // established connection.
                await Radio.SwitchConfigMode(false);
            }
        }

        public IMvxAsyncCommand DisconnectCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.Disconnect());
            }
        }
        public IMvxAsyncCommand SendParameterCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.SendParameter(true));
            }
        }
        public IMvxAsyncCommand UpdatePortsListCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.UpdatePortsList());
            }
        }
        public IMvxCommand UpdateXmlFileCommand
        {
            get
            {
                // The only command in this region that does not go through Radio; it calls a
                // static method synchronously.
                return new MvxCommand(() => XmlRadioSave.UpdateXmlFile());
            }
        }

        #endregion

        #region Test Mode

        public IMvxAsyncCommand RSSICommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.UpdateRSSI());
            }
        }
        public IMvxAsyncCommand<RadioTestModeTypes> TestModeCommand
        {
            get
            {
                return new MvxAsyncCommand<RadioTestModeTypes>((param) => Radio.SwitchTestMode(param));
            }
        }

        #endregion

        #region Terminal

        public IMvxCommand SwitchTerminalCommand
        {
            get
            {
                return new MvxCommand(() => Radio.SwitchTerminalCommand());
            }
        }
        public IMvxAsyncCommand SendTerminalOnceCommand
        {
            get
            {
                // Calls SendTerminal directly with -1, unlike the two commands below, which start
                // a repeated send.
                return new MvxAsyncCommand(() => Radio.SendTerminal(-1));
            }
        }
        public IMvxAsyncCommand StartSendTerminalRepeatedlyCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.StartSendTerminalRepeatedly(false));
            }
        }
        public IMvxAsyncCommand StartSendTerminalSequencedCommand
        {
            get
            {
                // Plain repeat and sequenced sending share one method and differ only in this
                // boolean, false above and true here.
                return new MvxAsyncCommand(() => Radio.StartSendTerminalRepeatedly(true));
            }
        }
        public IMvxCommand StopSendTerminalRepeatedlyCommand
        {
            get
            {
                // Stopping is synchronous, so it does not wait for any send that is already
                // running.
                return new MvxCommand(() => Radio.StopSendTerminalRepeatedly());
            }
        }
        public IMvxCommand OpenSetupFileCommand
        {
            get
            {
                return new MvxCommand(() => Radio.OpenSetupFile());
            }
        }

        public IMvxCommand SaveSetupFileCommand
        {
            get
            {
                return new MvxCommand(() => Radio.SaveSetupFile());
            }
        }

        public IMvxAsyncCommand SendSetupFileCommand
        {
            get
            {
                return new MvxAsyncCommand(() => Radio.SendSetupFile());
            }
        }

        #endregion

        #region Assistant

        public IMvxAsyncCommand ResetStickCommand
        {
            get
            {
                return new MvxAsyncCommand(() => ResetStick());
            }
        }
        private async Task ResetStick()
        {
            await Radio.ResetStick();
            // ContainsValue searches the values of Steps, not its keys; if the parameter-file step
            // is absent, the assistant stays wherever ResetStick left it.
            if (Radio.Steps.ContainsValue(Communication.Helpers.Constants.AssistantSteps.SelectAndLoadParameterFile))
            {
                await Radio.SetStepAsync(Communication.Helpers.Constants.AssistantSteps.SelectAndLoadParameterFile);
            }
        }

        #endregion
   }
}
