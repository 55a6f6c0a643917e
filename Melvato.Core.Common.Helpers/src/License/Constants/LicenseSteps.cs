namespace Melvato.Core.Common.Helpers.License.Constants
{
	/// <summary>
	/// Steps of the licence dialog, and the commands (Register = forward, Unregister = back)
	/// that move between them.
	/// </summary>
	public enum LicenseSteps
	{
		Info,
		Next,
		Register,
		Unregister,
		Extend,
		RegisterPair,
		UserRegister,
		UnregisterModulesWarning,
		StartDemo,
		AccountInfo,
		AccountCreate,
		AccountRegister,
		AccountForgot,
		AccountLogInRegister,
		BackToModuleSelection,
		ModuleSelect,
		ModuleRegisterInformation,
		ModuleRegisterConfirm,
		ModuleCreateAccount,
		ModuleListDetails,
		ModuleListInformation,
		ModuleListRecovery,
		ModuleListRelease,
		ModuleActivateAssign,
		ModuleActivateBuy,
		ModuleActivateDemoVersion,
		ModuleActivateImportLicenseFile,
		ModuleActivateImportLicenseFileName,
		ModuleActivateLoginAccount,
		ModuleActivateLoginDevice,
		ModuleActivateRegisterAccount,
		ModuleActivateRestore,
		ModuleActivateTrialAccount
	}
}
