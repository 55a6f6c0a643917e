/*
 * Runs a multi-step license dialog. Bindable properties hold the account, registration and
 * password values the user enters, and commands pass them to the shared LicenseObject singleton,
 * whose Step value decides which operation a Next request performs. Prepare supplies the starting
 * step and an optional module. Mediator handlers registered in the constructor can later replace
 * that module or jump to module-specific steps. In ChangeStep, an operation that returns true asks
 * the license object to advance, and one that returns false leaves the step where it was.
 */
using Commander.Core.Base.Helpers.License;
using Commander.Core.Base.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross;
using Melvato.Core.Common.Helpers.License;
using Melvato.Core.Common.Helpers.License.Constants;
using Melvato.Core.Common.Services;
using Melvato.Core.Common.Helpers.Mediators;
using System.Threading.Tasks;
using System.IO;
using System;

namespace Commander.Core.App.ViewModels
{
    public class LicenseViewModel : ViewModelBase, IMvxViewModel<LicenseNestedParameter>
    {
        #region Fields

        /// <summary>
        /// Full path picked in the license file dialog. It is overwritten only when the dialog
        /// returns a non-empty name, so cancelling keeps the previously chosen file.
        /// </summary>
        private string _licensefile;
        /// <summary>
        /// The module the current step works on. Prepare and the mediator handlers set it, and
        /// ChangeStep clears it before the requests whose success is judged by whether it was
        /// filled again.
        /// </summary>
        private LicenseModuleObject _modulelicense = null;

        private string _accountusername;

        private string _accountname;
        private string _accountorganization;
        private string _accountemail;
        private string _accountpassword;
        private string _accountpasswordconfirm;

        private string _registrationcode;
        private string _registrationpassword;

        private bool _termsandconditions;

        /// <summary>
        /// The step the dialog was opened with. Back compares against it to decide whether the
        /// demo-version step may close without a confirmation.
        /// </summary>
        private LicenseSteps _initstep;

        #endregion

        #region Properties

        /// <summary>
        /// Every instance reads the same LicenseObject.Instance, so the current step and license
        /// data are shared with other users of that singleton rather than owned by this view model.
        /// </summary>
        public LicenseObject ProgramLicense { get { return LicenseObject.Instance; } }

        /// <summary>
        /// Exposes only the file-name part of the chosen path, so a path ending in
        /// "\keys\module.lic" shows as "module.lic". It stays null until a file has been chosen.
        /// </summary>
        public string LicenseFile => Path.GetFileName(_licensefile);

        public LicenseModuleObject ModuleLicense { get { return _modulelicense; } }

        /// <summary>
        /// This setter and the ones below raise PropertyChanged only when the value actually
        /// differs, so assigning an equal value notifies no bindings.
        /// </summary>
        public string AccountUsername
        {
            get { return _accountusername; }
            set
            {
                if (_accountusername != value)
                {
                    _accountusername = value;
                    RaisePropertyChanged(() => AccountUsername);
                }
            }
        }

        public string AccountName
        {
            get { return _accountname; }
            set
            {
                if (_accountname != value)
                {
                    _accountname = value;
                    RaisePropertyChanged(() => AccountName);
                }
            }
        }

        public string AccountOrganization
        {
            get { return _accountorganization; }
            set
            {
                if (_accountorganization != value)
                {
                    _accountorganization = value;
                    RaisePropertyChanged(() => AccountOrganization);
                }
            }
        }

        public string AccountEmail
        {
            get { return _accountemail; }
            set
            {
                if (_accountemail != value)
                {
                    _accountemail = value;
                    RaisePropertyChanged(() => AccountEmail);
                }
            }
        }

        /// <summary>
        /// Sent as the password to AccountCreate, and to LicenseRegister in the register and trial
        /// account steps.
        /// </summary>
        public string AccountPassword
        {
            get { return _accountpassword; }
            set
            {
                if (_accountpassword != value)
                {
                    _accountpassword = value;
                    RaisePropertyChanged(() => AccountPassword);
                }
            }
        }

        public string AccountPasswordConfirm
        {
            get { return _accountpasswordconfirm; }
            set
            {
                if (_accountpasswordconfirm != value)
                {
                    _accountpasswordconfirm = value;
                    RaisePropertyChanged(() => AccountPasswordConfirm);
                }
            }
        }

        /// <summary>
        /// Read by several Next operations and by OpenLicenseServer action 3. It is set to null
        /// after a successful buy, account registration or device login, so the following step
        /// starts with an empty code.
        /// </summary>
        public string RegistrationCode
        {
            get { return _registrationcode; }
            set
            {
                if (_registrationcode != value)
                {
                    _registrationcode = value;
                    RaisePropertyChanged(() => RegistrationCode);
                }
            }
        }

        /// <summary>
        /// Password for operations on an existing license. It is paired with ProgramLicense.Email,
        /// or with ModuleLicense.Email in the module list recovery and release steps.
        /// </summary>
        public string RegistrationPassword
        {
            get { return _registrationpassword; }
            set
            {
                if (_registrationpassword != value)
                {
                    _registrationpassword = value;
                    RaisePropertyChanged(() => RegistrationPassword);
                }
            }
        }

        /// <summary>
        /// ChangeStep resets this to false at the start of every call, so acceptance has to be
        /// given again on each step.
        /// </summary>
        public bool TermsAndConditions
        {
            get { return _termsandconditions; }
            set
            {
                if (_termsandconditions != value)
                {
                    _termsandconditions = value;
                    RaisePropertyChanged(() => TermsAndConditions);
                }
            }
        }

        public LicenseSteps InitStep { get { return _initstep; } }

        public bool LicenseServerActive { get { return !string.IsNullOrEmpty("https://license.example/panel/index.php"); } }

        #endregion

        #region Constructors

        /// <summary>
        /// Prepare has not run at this point, so _initstep still holds the default LicenseSteps
        /// value and the step set here is replaced once Prepare runs. The four registrations let
        /// other views hand a LicenseModuleObject to this view model through the mediator.
        /// </summary>
        public LicenseViewModel(IMvxNavigationService navigationservice) : base(navigationservice)
        {
            ProgramLicense.Step = _initstep;

            Mediator.Register(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_SELECT, ModuleSelect);
            Mediator.Register(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_UNREGISTER, ModuleUnregister);
            Mediator.Register(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_INFORMATION, ModuleInformation);
            Mediator.Register(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_ACTIVATEDEMOVERSION, ModuleActivateDemoVersion);
        }

        #endregion

        #region IMvxViewModel

        /// <summary>
        /// Called by MvvmCross navigation before the view is shown. It writes the requested step
        /// both to the shared license object and to _initstep, and adopts the parameter's module. A
        /// null parameter throws on the first member access.
        /// </summary>
        public void Prepare(LicenseNestedParameter parameter)
        {
            ProgramLicense.Step = parameter.Step;
            _initstep = parameter.Step;
            _modulelicense = parameter.Module;
        }

        #endregion

        #region Commands

        #region BackCommand

        /// <summary>
        /// A new command object is built each time the property is read. Each one simply runs Back.
        /// </summary>
        public IMvxAsyncCommand BackCommand
        {
            get { return new MvxAsyncCommand(() => { return Back(); }); }
        }

        /// <summary>
        /// From ModuleSelect the view closes at once. From ModuleActivateDemoVersion it closes at
        /// once only if the dialog was opened at that step; otherwise it breaks out to the
        /// confirmation below. Every other step asks first.
        /// </summary>
        private async Task Back()
        {
            switch (ProgramLicense.Step)
            {
                case LicenseSteps.ModuleSelect:
                    await NavigationService.Close(this);
                    return;
                case LicenseSteps.ModuleActivateDemoVersion:
                    if (_initstep == LicenseSteps.ModuleActivateDemoVersion)
                    {
                        await NavigationService.Close(this);
                        return;
                    }
                    break;
            }
            // Uses localized title, question and button texts, and closes only when the user
            // confirms. Cancelling leaves both the view and the current step unchanged.
            if (await Mvx.IoCProvider.Resolve<IUserInteraction>().ConfirmAsync(LngMng.GetString("QstBaseCloseWindow"), LngMng.GetString("MsgTitleConfirmation"), LngMng.GetString("ButtonClose"), LngMng.GetString("ButtonCancel")))
            {
                await NavigationService.Close(this);
            }
        }

        #endregion

        #region StepCommand

        /// <summary>
        /// The bound control passes the target step, either Next, BackToModuleSelection or one of
        /// the directly reachable steps, as the command parameter.
        /// </summary>
        public IMvxAsyncCommand<LicenseSteps> StepCommand
        {
            get { return new MvxAsyncCommand<LicenseSteps>((LicenseSteps param) => { return ChangeStep(param); }); }
        }

        /// <summary>
        /// Next runs the operation tied to the current ProgramLicense.Step. BackToModuleSelection
        /// and the listed module steps are plain jumps. Any other step value only resets
        /// TermsAndConditions and changes nothing else.
        /// </summary>
        private async Task ChangeStep(LicenseSteps step)
        {
            TermsAndConditions = false;
            switch (step)
            {
                case LicenseSteps.Next:
                    switch (ProgramLicense.Step)
                    {
                        // Buying modifies the existing license using the email already stored on
                        // the license object, not the entered AccountEmail.
                        case LicenseSteps.ModuleActivateBuy:
                            if (await ProgramLicense.LicenseModify(ProgramLicense, RegistrationCode, ProgramLicense.Email, RegistrationPassword))
                            {
                                RegistrationCode = null;
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // When the current step is itself Next, the entered code is only checked
                        // and nothing is registered.
                        case LicenseSteps.Next:
                            if (await ProgramLicense.CheckCode(RegistrationCode))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        case LicenseSteps.ModuleActivateAssign:
                            if (await ProgramLicense.PairCode(ProgramLicense, RegistrationCode, ProgramLicense.Email, RegistrationPassword))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // Creates an account from the Account fields; only a true result advances.
                        case LicenseSteps.ModuleCreateAccount:
                            if (await ProgramLicense.AccountCreate(AccountName, AccountOrganization, AccountEmail, AccountPassword))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // Both the register and trial steps first require AccountCheck to accept
                        // the entered email, then register with AccountEmail and AccountPassword.
                        // InitModules reloads the module data before advancing, so the next step
                        // sees the new license.
                        case LicenseSteps.ModuleActivateRegisterAccount:
                        case LicenseSteps.ModuleActivateTrialAccount:
                            if (await ProgramLicense.AccountCheck(AccountEmail))
                            {
                                if (await ProgramLicense.LicenseRegister(ProgramLicense, RegistrationCode, AccountEmail, AccountPassword))
                                {
                                    RegistrationCode = null;
                                    await ProgramLicense.InitModules();
                                    await ProgramLicense.ChangeStep(LicenseSteps.Next);
                                }
                            }
                            break;
                        case LicenseSteps.ModuleActivateLoginDevice:
                            if (await ProgramLicense.LicenseRegister(ProgramLicense, RegistrationCode, ProgramLicense.Email, RegistrationPassword))
                            {
                                RegistrationCode = null;
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // The result of AccountReset is not examined, and the step always moves to
                        // BackToModuleSelection instead of Next. For example, with an empty
                        // license email and AccountEmail "a@b", the reset is requested for "a@b".
                        case LicenseSteps.ModuleActivateLoginAccount:
                            await ProgramLicense.AccountReset(string.IsNullOrEmpty(ProgramLicense.Email) ? AccountEmail : ProgramLicense.Email);
                            await ProgramLicense.ChangeStep(LicenseSteps.BackToModuleSelection);
                            break;
                        // From BackToModuleSelection, Next unregisters the program license itself.
                        // After success it reloads the modules before advancing.
                        case LicenseSteps.BackToModuleSelection:
                            if (await ProgramLicense.LicenseUnregister(ProgramLicense, ProgramLicense.Email, RegistrationPassword))
                            {
                                await ProgramLicense.InitModules();
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // The field is cleared first, so advancing needs both a true result and
                        // _modulelicense being set again while the request ran. Within this class,
                        // only Prepare and the mediator handlers assign a module.
                        case LicenseSteps.ModuleListDetails:
                            _modulelicense = null;
                            if (await ProgramLicense.RequestModuleInformation(RegistrationCode, RegistrationPassword) && _modulelicense != null)
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // Recovery and release act on the selected module and its own Email.
                        // ModuleLicense must therefore be set here, because its Email is read
                        // before the call.
                        case LicenseSteps.ModuleListRecovery:
                            if (await ProgramLicense.LicenseRegister(ModuleLicense, RegistrationCode, ModuleLicense.Email, RegistrationPassword))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        case LicenseSteps.ModuleListRelease:
                            if (await ProgramLicense.LicenseUnregister(ModuleLicense, ModuleLicense.Email, RegistrationPassword))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // Demo activation uses the module chosen through Prepare or the
                        // ModuleActivateDemoVersion handler.
                        case LicenseSteps.ModuleActivateDemoVersion:
                            if (await ProgramLicense.LicenseDemo(ModuleLicense, ProgramLicense.Email, RegistrationPassword))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // The dialog opens at the previously chosen file. As with the details
                        // step, _modulelicense is cleared so that success also requires a module
                        // to be set again during CheckImportLicenseFile. On success it moves to
                        // the file-name step instead of Next.
                        case LicenseSteps.ModuleActivateImportLicenseFile:
                            string file = OpenLicenseFileDialog(_licensefile);
                            _modulelicense = null;
                            if (!string.IsNullOrEmpty(file) && ProgramLicense.CheckImportLicenseFile(file) && _modulelicense != null)
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.ModuleActivateImportLicenseFileName);
                            }
                            break;
                        // The second import step needs both a stored path and a module. It imports
                        // using the module's ProductID and the license's InstallKey.
                        case LicenseSteps.ModuleActivateImportLicenseFileName:
                            if (!string.IsNullOrEmpty(_licensefile) && _modulelicense != null && ProgramLicense.ImportModuleLicenseFile(_modulelicense.ProductID, _licensefile, ProgramLicense.InstallKey))
                            {
                                await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            }
                            break;
                        // Steps without an operation of their own just advance.
                        default:
                            await ProgramLicense.ChangeStep(LicenseSteps.Next);
                            break;
                    }
                    break;
                case LicenseSteps.BackToModuleSelection:
                    await ProgramLicense.ChangeStep(LicenseSteps.BackToModuleSelection);
                    break;
                // These targets are entered directly without running any operation; the license
                // object decides what each step shows.
                case LicenseSteps.ModuleActivateAssign:
                case LicenseSteps.ModuleActivateRestore:
                case LicenseSteps.ModuleCreateAccount:
                case LicenseSteps.ModuleActivateTrialAccount:
                case LicenseSteps.ModuleActivateLoginAccount:
                case LicenseSteps.ModuleActivateImportLicenseFile:
                case LicenseSteps.ModuleActivateImportLicenseFileName:
                case LicenseSteps.ModuleListDetails:
                case LicenseSteps.ModuleListRecovery:
                case LicenseSteps.ModuleListRelease:
                case LicenseSteps.ModuleListInformation:
                case LicenseSteps.ModuleActivateDemoVersion:
                    await ProgramLicense.ChangeStep(step);
                    break;
            }
        }

        /// <summary>
        /// Arguments that are null or not a LicenseModuleObject are ignored. A valid one only
        /// replaces the current module and leaves the step unchanged.
        /// </summary>
        private void ModuleSelect(object args)
        {
            LicenseModuleObject licensemodule = args as LicenseModuleObject;
            if (licensemodule != null)
            {
                _modulelicense = licensemodule;
            }
        }

        /// <summary>
        /// Selects the module and jumps to the release step. The returned task is not awaited, so
        /// the handler returns while the step change may still be running.
        /// </summary>
        private void ModuleUnregister(object args)
        {
            LicenseModuleObject licensemodule = args as LicenseModuleObject;
            if (licensemodule != null)
            {
                _modulelicense = licensemodule;
                ChangeStep(LicenseSteps.ModuleListRelease);
            }
        }

        /// <summary>
        /// Same pattern as the handler above, jumping to the module information step instead.
        /// </summary>
        private void ModuleInformation(object args)
        {
            LicenseModuleObject licensemodule = args as LicenseModuleObject;
            if (licensemodule != null)
            {
                _modulelicense = licensemodule;
                ChangeStep(LicenseSteps.ModuleListInformation);
            }
        }

        /// <summary>
        /// Same pattern, jumping to the demo-version step. Its Next operation then activates the
        /// demo for this module.
        /// </summary>
        private void ModuleActivateDemoVersion(object args)
        {
            LicenseModuleObject licensemodule = args as LicenseModuleObject;
            if (licensemodule != null)
            {
                _modulelicense = licensemodule;
                ChangeStep(LicenseSteps.ModuleActivateDemoVersion);
            }
        }

        #endregion

        #region OpenLicenseServerCommand

        /// <summary>
        /// The byte parameter is the action code forwarded to LicenseServerOpen.
        /// </summary>
        public IMvxCommand<byte> OpenLicenseServerCommand
        {
            get { return new MvxCommand<byte>((byte param) => { OpenLicenseServer(param); }); }
        }

        /// <summary>
        /// Only action 3 sends the entered RegistrationCode. Actions 0 to 2, and any other value,
        /// send an empty string.
        /// </summary>
        private void OpenLicenseServer(byte action)
        {
            string code = "";
            switch (action)
            {
                case 0:
                case 1:
                case 2:
                    break;
                case 3:
                    code = RegistrationCode;
                    break;
            }
            ProgramLicense.LicenseServerOpen(action, code);
        }

        #endregion

        #region CopyImportLicenseInfoCommand

        public IMvxCommand CopyImportLicenseInfoCommand
        {
            get { return new MvxCommand(() => { CopyImportLicenseInfo(); }); }
        }

        /// <summary>
        /// Builds clipboard text from a header of three English labels joined by " / ", followed by
        /// the email, install key and hardware key, each on its own line. That gives four lines in
        /// total, with English labels whatever the interface language.
        /// </summary>
        private void CopyImportLicenseInfo()
        {
            string s = string.Format("{0} / {1} / {2}", LngMng.GetString("BaseEmail", "en"), LngMng.GetString("InfoInstallation", "en"), LngMng.GetString("BaseHardware", "en"));
            s = s + Environment.NewLine;
            s = s + ProgramLicense.Email;
            s = s + Environment.NewLine;
            s = s + ProgramLicense.InstallKey;
            s = s + Environment.NewLine;
            s = s + ProgramLicense.HardwareKey;
            Mvx.IoCProvider.Resolve<IExternalProcess>().CopyToClipboard(s);
        }

        #endregion

        #region OpenLicenseFileDialog

        /// <summary>
        /// Resolves the file dialog service and calls Clear before setting the title, the default
        /// extension and the filters, listing the .lic filter before the all-files one. It returns
        /// the dialog's result, which may be empty, and only a non-empty result updates
        /// _licensefile.
        /// </summary>
        private string OpenLicenseFileDialog(string filename)
        {
            IFileDialogs filedlg = Mvx.IoCProvider.Resolve<IFileDialogs>();
            filedlg.Clear();
            filedlg.Title(LngMng.GetString("ButtonImportLicenseFile"));
            filedlg.DefaultExtension(".lic");
            filedlg.AddFilter(LngMng.GetString("DlgFileFilterLic") + " (*.lic)", "*.lic");
            filedlg.AddFilter(LngMng.GetString("DlgFileFilterAll") + " (*.*)", "*.*");
            filename = filedlg.OpenFile(filename);
            if (!string.IsNullOrEmpty(filename))
            {
                _licensefile = filename;
            }
            return filename;
        }

        #endregion

        #endregion
    }
}
