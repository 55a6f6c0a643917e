/*
 * Holds the main program license and a dictionary of module licenses keyed by product id, and
 * drives the license dialog's step machine. Init reads the install key, code and signature from
 * the installation ini file, verifies the signature, checks the local license file and then asks
 * the license server, re-reading the file when the server check returns true. The account and
 * license methods each build an HTTPS request, send it through LicenseHelpers.HttpWebRequest and
 * turn the integer result into an alert. Successful license operations save or delete the license
 * file, re-read it through CheckLicenseFile and set Changed. Computed flags over the module
 * dictionary feed data binding, and UpdateModules re-announces them.
 */
using Melvato.Core.Common.Models;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.License.Constants;
using Melvato.Core.Common.Helpers.Mediators;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Web.Items;
using Melvato.Core.Common.Services;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Json;
using System.Linq;
using System.Threading.Tasks;
using Melvato.Core.Logging;

namespace Melvato.Core.Common.Helpers.License
{
    /// <summary>
    /// Derives from LicenseModuleObject, so the main license has the same Mode, Valid, Demo,
    /// ProductID and SerialNumber members as each module. It can therefore be passed to the same
    /// methods as a module, as WaitCheckModule does with WaitCheckLicense(this, admin).
    /// </summary>
    public class LicenseMainObject
	: LicenseModuleObject
	{
		private LicenseSteps _step;
		/// <summary>
		/// A real change of step first copies the old value into _laststep and then raises the
		/// change. Assigning the current step again does nothing, and _laststep keeps its value.
		/// </summary>
		public LicenseSteps Step
		{
			get { return _step; }
			set
			{
				if (_step != value)
				{
					_laststep = _step;
					_step = value;
					RaisePropertyChanged(() => Step);
				}
			}
		}

		/// <summary>
		/// Step that was current before the last real change of Step. It is written only by the
		/// Step setter and read by ChangeStep when leaving AccountForgot.
		/// </summary>
		private LicenseSteps _laststep;

		private string _code;
		public string Code
		{
			get { return _code; }
			set
			{
				if (_code != value)
				{
					_code = value;
					RaisePropertyChanged(() => Code);
				}
			}
		}

		private string _signature;
		public string Signature
		{
			get { return _signature; }
			set
			{
				if (_signature != value)
				{
					_signature = value;
					RaisePropertyChanged(() => Signature);
				}
			}
		}

		/// <summary>
		/// Module licenses keyed by product id. Entries come in through AddModule, which rejects
		/// empty and duplicate ids, and every aggregate flag below reads this dictionary.
		/// </summary>
		private readonly Dictionary<string, LicenseModuleObject> _modules;
		public Dictionary<string, LicenseModuleObject> Modules
        {
            get { return _modules; }
        }
		
		/// <summary>
		/// Snapshot of the valid modules. UpdateModules swaps in a new collection instance instead
		/// of editing this one, so views see the new contents only through the ValidModules change
		/// notification.
		/// </summary>
		private ObservableCollection<LicenseModuleObject> _validmodules = new ObservableCollection<LicenseModuleObject>();
		public ObservableCollection<LicenseModuleObject> ValidModules
		{
			get { return _validmodules; }
		}

		public bool HasModules
		{
			get { return _modules.Count > 0; }
		}

		public bool HasValidModules
		{
			get { return _validmodules.Count > 0; }
		}

		/// <summary>
		/// True when every module is valid and none is a demo. A single invalid or demo module
		/// gives false. Example: A valid and B valid but demo gives false.
		/// </summary>
		public bool AllModulesValid
        {
            get
            {
				// An empty dictionary counts as all valid, whereas HasModuleWithLicense returns
				// false for the same case.
				if (_modules.Count < 1)
				{
					return true;
				}
				foreach (KeyValuePair<string, LicenseModuleObject> pair in _modules)
				{
					if (!FilterValid(pair.Value))
					{
						return false;
					}
					if (FilterDemo(pair.Value))
					{
						return false;
					}
				}
				return true;
			}
		}

        /// <summary>
        /// True as soon as one module is valid and not a demo, and false for no modules. ChangeStep
        /// uses it to route an unregister request from Info to UnregisterModulesWarning.
        /// </summary>
        public bool HasModuleWithLicense
        {
			get
			{
				if (_modules.Count < 1)
				{
					return false;
				}
				foreach (KeyValuePair<string, LicenseModuleObject> pair in _modules)
				{
					if (FilterValid(pair.Value) && !FilterDemo(pair.Value))
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// True as soon as one module's own mode is Warning, Limited or Expired. No modules, or
		/// only other modes, gives false.
		/// </summary>
		public bool HasModuleColumnExpiryDate
        {
            get
            {
				if (_modules.Count < 1)
				{
					return false;
				}
				foreach (KeyValuePair<string, LicenseModuleObject> pair in _modules)
				{
					LicenseModes mode = pair.Value.Mode;
					if (mode == LicenseModes.Warning || mode == LicenseModes.Limited || mode == LicenseModes.Expired)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// True when any module is valid or has mode DemoNotActivated. For a demo module it is also
		/// true when this main object's own Mode is DemoNotActivated. No modules gives false.
		/// </summary>
		public bool HasModuleColumnButtons
        {
            get
            {
				if (_modules.Count < 1)
				{
					return false;
				}
				foreach (KeyValuePair<string, LicenseModuleObject> pair in _modules)
				{
					if (FilterDemo(pair.Value))
					{
						if (FilterValid(pair.Value))
						{
							return true;
						}
						if (Mode == LicenseModes.DemoNotActivated)
						{
							return true;
						}
					}
					if (FilterValid(pair.Value))
					{
						return true;
					}
					if (pair.Value.Mode == LicenseModes.DemoNotActivated)
					{
						return true;
					}
				}
				return false;
			}
		}

        /// <summary>
        /// Set to true by each successful register, modify, unregister, demo or port call. In this
        /// class only the constructor sets it back to false.
        /// </summary>
        public bool Changed
        {
            get;
            set;
        }

        /// <summary>
        /// The German page is chosen only when the culture name is exactly "de". A region culture
        /// such as "de-DE" gets the English page, because Equals compares the whole name. The two
        /// link properties below choose their page the same way.
        /// </summary>
        public string LinkGeneralTermsAndConditions
		{
			get
			{
				if (CommonObject.Instance.CultureInfo.Name.Equals("de"))
				{
					return @"https://www.vendor.example/de/unternehmen/agb";
				}
				return @"https://www.vendor.example/en/company/general-terms-and-conditions";
			}
		}

		public string LinkPrivacyPolicy
		{
			get
			{
				if (CommonObject.Instance.CultureInfo.Name.Equals("de"))
				{
					return @"https://www.vendor.example/de/unternehmen/datenschutzerklaerung";
				}
				return @"https://www.vendor.example/en/company/privacy-policy";
			}
		}

		public string LinkCookiePolicy
		{
			get
			{
				if (CommonObject.Instance.CultureInfo.Name.Equals("de"))
				{
					return @"https://www.vendor.example/de/unternehmen/cookie-policy";
				}
				return @"https://www.vendor.example/en/company/cookie-policy";
			}
		}

		/// <summary>
		/// Starts unchanged and with an empty module dictionary. Modules are added later through
		/// AddModule.
		/// </summary>
		public LicenseMainObject()
		{
			Changed = false;
			_modules = new Dictionary<string, LicenseModuleObject>();
		}

		/// <summary>
		/// Only Windows runs the real check. CheckSignature is evaluated only if
		/// GetInstallInformation succeeded, because &amp;&amp; stops at the first false. The file
		/// is read before the server call, so a mode exists even when the server cannot be reached.
		/// A server exception is logged, not rethrown. Android is set to Unlimited without any file
		/// or server check, and other platforms leave the mode as it is.
		/// </summary>
		public virtual async Task Init()
		{
			switch(CommonObject.Instance.ProgramPlatform)
			{
				case ProgramPlatform.Windows:
					if (GetInstallInformation() && CheckSignature())
					{
						CheckLicenseFile(this);
						try
						{
							if (await CheckLicenseServer(InstallKey))
                            {
								CheckLicenseFile(this);
							}
						}
						catch (Exception ex)
						{
							// The {0} placeholder is filled with ProductID after the exception
							// message has been appended.
							Logger.ClassedError(this, "Init CheckLicenseServer {0}: " + ex.Message, ProductID);
						}
					}
					break;
				case ProgramPlatform.Android:
					Mode = LicenseModes.Unlimited;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Picks the next dialog step from the command and the current Step. Modules are refreshed
		/// first, so HasModuleWithLicense reflects the latest state. Register and Unregister are
		/// resolved against the current Step, and any other command is assigned as the new step
		/// directly.
		/// </summary>
		public async Task ChangeStep(LicenseSteps commandstep)
		{
			await UpdateModules();
			switch (commandstep)
			{
				case LicenseSteps.Register:
					switch (Step)
					{
						case LicenseSteps.Info:
							switch (Mode)
							{
								case LicenseModes.Limited:
								case LicenseModes.Warning:
								case LicenseModes.Expired:
								case LicenseModes.Exceeded:
									// A time-bound mode goes to Register for a demo or a missing
									// serial, and to Extend otherwise. Example: Mode Warning, Demo
									// false and SerialNumber "X" gives Extend. Modes not listed in
									// this switch leave Step unchanged.
									if (Demo || string.IsNullOrEmpty(SerialNumber))
									{
										Step = LicenseSteps.Register;
									}
									else
									{
										Step = LicenseSteps.Extend;
									}
									break;
								case LicenseModes.Unlimited:
									Step = LicenseSteps.Extend;
									break;
								case LicenseModes.Checking:
								case LicenseModes.NotValid:
									Step = LicenseSteps.Register;
									break;
							}
							break;
						case LicenseSteps.Register:
							// An empty Username, for example after CheckCode reports an unassigned
							// code, leads to AccountInfo first.
							if (string.IsNullOrEmpty(Username))
							{
								Step = LicenseSteps.AccountInfo;
							}
							else
                            {
								Step = LicenseSteps.UserRegister;
							}
							break;
						case LicenseSteps.RegisterPair:
							Step = LicenseSteps.Info;
							break;
						case LicenseSteps.AccountCreate:
							Step = LicenseSteps.AccountRegister;
							// The confirmation alert formats Email into its text before the next
							// line clears it, so these two lines must stay in this order.
							Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseAccountEmailConfirmation"), Email), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
							Email = "";
							break;
						case LicenseSteps.AccountForgot:
							Step = LicenseSteps.AccountLogInRegister;
							break;
						case LicenseSteps.Unregister:
							Step = LicenseSteps.Info;
							break;
						case LicenseSteps.UnregisterModulesWarning:
							Step = LicenseSteps.Unregister;
							break;
						case LicenseSteps.ModuleRegisterInformation:
							Step = LicenseSteps.ModuleRegisterConfirm;
							break;
						default:
							Step = LicenseSteps.Info;
							break;
					}
					break;
				case LicenseSteps.Unregister:
					switch (Step)
					{
						case LicenseSteps.Info:
							// While a module still holds a real license, a warning step comes
							// before the unregister step.
							if (HasModuleWithLicense)
							{
								Step = LicenseSteps.UnregisterModulesWarning;
							}
							else
							{
								Step = LicenseSteps.Unregister;
								// When activations are limited and two or fewer remain, an info
								// alert shows the remaining count and the maximum. Example:
								// MaxActivations 5 and Activation 3 leave 2, so the alert shows 2
								// of 5. A MaxActivations of 0 skips the alert.
								if (MaxActivations > 0)
								{
									if ((MaxActivations - Activation) <= 2)
									{
										Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseUnregisterLicense"), MaxActivations - Activation, MaxActivations), null, LngMng.GetString("MsgTitleInfo"), LngMng.GetString("ButtonOk"));
									}
								}
							}
							break;
						case LicenseSteps.AccountInfo:
							// Leaving AccountInfo returns to Register for the TQ program type and
							// to Info for any other type.
							if (CommonObject.Instance.ProgramType == ProgramTypes.TQ)
							{
								Step = LicenseSteps.Register;
							}
							else
							{
								Step = LicenseSteps.Info;
							}
							break;
						case LicenseSteps.AccountForgot:
							// Returns to whatever step was shown before AccountForgot, as stored
							// by the Step setter.
							Step = _laststep;
							break;
						case LicenseSteps.ModuleRegisterConfirm:
							Step = LicenseSteps.Info;
							break;
						default:
							Step = LicenseSteps.Info;
							break;
					}
					break;
				default:
					Step = commandstep;
					break;
			}
		}

		/// <summary>
		/// Returns null for an empty id or for one already present, and the existing entry stays
		/// untouched. Otherwise the new module is stored and returned.
		/// </summary>
		public LicenseModuleObject AddModule(string productid)
		{
			if (string.IsNullOrEmpty(productid))
			{
				return null;
			}
			if (_modules.ContainsKey(productid))
			{
				return null;
			}
			LicenseModuleObject module = new LicenseModuleObject(productid);
			_modules.Add(productid, module);
			return module;
		}

		/// <summary>
		/// Both the main license and the named module must pass WaitCheckLicense. An unknown
		/// product id gives false, and because of the &amp;&amp; order the indexer is never reached
		/// for it.
		/// </summary>
		public bool WaitCheckModule(string productid, bool admin)
        {
			return WaitCheckLicense(this, admin) && Modules.ContainsKey(productid) && WaitCheckLicense(Modules[productid], admin);
		}

		/// <summary>
		/// A valid license, or the admin flag, returns true without reading the disk. Otherwise the
		/// license file is read once and the new Valid value is returned.
		/// </summary>
		public bool WaitCheckLicense(LicenseModuleObject licenseobject, bool admin)
        {
			if (licenseobject.Valid)
			{
				return true;
			}
			if (admin)
			{
				return true;
			}
			CheckLicenseFile(licenseobject);
			return licenseobject.Valid;
		}

        /// <summary>
        /// Rebuilds the valid module snapshot and then raises notifications for the dictionary, the
        /// snapshot and four of the computed flags, so bound views re-evaluate them.
        /// HasModuleColumnExpiryDate and HasModuleColumnButtons are not raised here.
        /// </summary>
        public async Task UpdateModules()
        {
            _validmodules = GetValidModules(_modules);
            await RaisePropertyChanged(() => Modules);
            await RaisePropertyChanged(() => ValidModules);
            await RaisePropertyChanged(() => HasModules);
            await RaisePropertyChanged(() => HasValidModules);
            await RaisePropertyChanged(() => AllModulesValid);
            await RaisePropertyChanged(() => HasModuleWithLicense);
        }

        /// <summary>
        /// Registers a new user account and authenticates with the given email and password. Codes
        /// -136, -139 and -133 each have their own alert. Any other non-zero code shows the
        /// unknown-error alert with its absolute value; for example, -140 shows 140.
        /// </summary>
        public async Task<bool> AccountCreate(string name, string organization, string email, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/register_user";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Post,
				User = email,
				Password = password
			};

			//This is message body
			JsonValue postData = new JsonObject
			{
				{ "Name", name },
				{ "Organization", organization },
				{ "Email", email },
				{ "Language", LngMng.CultureInfo.TwoLetterISOLanguageName }
			};
			JsonValue postRequestParameters = new JsonObject
			{
				{ "User", postData },
			};
			// The body has the form {"User": {"Name", "Organization", "Email", "Language"}}, with
			// the language as a two-letter ISO code such as "de".
			string postRequestBody = postRequestParameters.ToString();
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postRequestBody);
			switch (result)
			{
				case 0:
					// The email is kept so that ChangeStep, leaving AccountCreate, can show it in
					// the confirmation alert before clearing it.
					Email = email;
					return true;
				case -136:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorEmailExists"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -139:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountExistsNotVerified"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Returns true only when the response JSON has state "active". States "created" and
		/// "reset" show their own alerts, and any other state returns false silently. A 0 result
		/// with an empty body or with no state key falls through to the switch, which has no case
		/// for 0, so false is returned without an alert.
		/// </summary>
		public async Task<bool> AccountCheck(string user)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/check_user";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Get
			};
			string service = strservice;
			service += string.Format("?User={0}", user);

			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, service, "", webstreamobject);
			if (result == 0)
			{
				using (var outstream = new MemoryStream())
				{
					// The response is copied into memory so its length can be tested before it is
					// parsed.
					webstreamobject.Stream.CopyTo(outstream);
					if (outstream.Length > 0)
					{
						try
						{
							// A parse failure, or a state value that cannot be cast to string, is
							// caught below and turned into -126.
							JsonValue j = JsonValue.Load(new StringReader(Helpers.File.FileHelper.StreamToString(outstream)));
							if (j.ContainsKey("state"))
							{
								string state = (string)j["state"];
								if (state == "active")
								{
									return true;
								}
								if (state == "created")
								{
									Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountCreated"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
								}
								else if (state == "reset")
								{
									Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountReset"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
								}
								return false;
							}
						}
						catch
						{
							result = -126;
						}
					}
				}
			}
			// Only -140, -133 and -126 raise alerts here. Other codes return false without telling
			// the user.
			switch (result)
			{
				case -140:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountNotExisting"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -126:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebResponseStreamInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Only the result code matters; the response body is not read. Here -163 gets the "account
		/// not existing" alert, while AccountCheck uses -140 for the same message.
		/// </summary>
		public async Task<bool> AccountReset(string user)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/reset_user";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Get
			};
			string service = strservice;
			service += string.Format("?User={0}", user);

			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, service, "", webstreamobject);
			switch (result)
			{
				case 0:
					return true;
				case -163:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountNotExisting"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Looks up an activation code for the main ProductID. When "unassigned" is present, true
		/// is returned whether it is true or false. A 0 result without "unassigned" reaches the
		/// default case, which shows the unknown-error alert with 0.
		/// </summary>
		public async Task<bool> CheckCode(string registrationcode)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/check_code";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Get
			};
			string service = strservice;
			service += string.Format("?ProductID={0}&ActivationCode={1}", ProductID, registrationcode);

			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, service, "", webstreamobject);
			if (result == 0)
			{
				using (var outstream = new MemoryStream())
				{
					webstreamobject.Stream.CopyTo(outstream);
					if (outstream.Length > 0)
					{
						try
						{
							JsonValue j = JsonValue.Load(new StringReader(Helpers.File.FileHelper.StreamToString(outstream)));
							if (j.ContainsKey("unassigned"))
							{
								if ((bool)j["unassigned"])
								{
									// Clearing both makes ChangeStep's Register branch go to
									// AccountInfo, because Username is then empty.
									Username = null;
									Email = null;
								}
								else
								{
									if (j.ContainsKey("username"))
									{
										// Fields missing from the response keep their previous
										// values rather than being cleared.
										Username = (string)j["username"];
									}
									if (j.ContainsKey("email"))
									{
										Email = (string)j["email"];
									}
								}
								return true;
							}
						}
						catch
						{
							result = -126;
						}
					}
				}
			}
			switch (result)
			{
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), CommonObject.Instance.ProgramName), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -126:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebResponseStreamInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}
		/// <summary>
		/// Links an activation code to the account whose credentials authenticate the request. Only
		/// the status code is used. Here -151 shows the "already paired" alert and -136 the account
		/// authentication alert.
		/// </summary>
		public async Task<bool> PairCode(LicenseModuleObject licenseobject, string registrationcode, string user, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/pair_code";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Post,
				User = user,
				Password = password
			};

			//This is message body
			JsonValue postData = new JsonObject
			{
				{ "ProductID", licenseobject.ProductID },
				{ "ActivationCode", registrationcode }
			};
			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postData.ToString(), webstreamobject);
			switch (result)
			{
				case 0:
					return true;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), LicenseHelpers.ProductLabel(licenseobject)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeAlreadyPaired"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -136:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Asks which product an activation code belongs to, sending the password as
		/// AuthenticationCode. The product must already be in Modules (else -152) and must not hold
		/// a valid non-demo license (else -156). On success a new module object carrying the
		/// response's account fields is sent to mediator colleagues. The entry in Modules is left
		/// unchanged.
		/// </summary>
		public async Task<bool> RequestModuleInformation(string registrationcode, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/request_code_information";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Post,
			};

			//This is message body
			JsonValue postData = new JsonObject
			{
				{ "Code", registrationcode },
				{ "AuthenticationCode", password }
			};
			var streamobject = new WebStreamObject();
			// Stays OK unless the body carries a statuscode field. That value is then turned into
			// the message for case -125.
			var statuscode = System.Net.HttpStatusCode.OK;
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postData.ToString(), streamobject);
			if (result == 0)
			{
				using (var outstream = new MemoryStream())
				{
					streamobject.Stream.CopyTo(outstream);
					if (outstream.Length > 0)
					{
						try
						{
							JsonValue j = JsonValue.Load(new StringReader(Helpers.File.FileHelper.StreamToString(outstream)));
							if (j.ContainsKey("code_info"))
							{
								JsonValue info = j["code_info"];
								if (info.ContainsKey("product"))
								{
									// If "product" is not a string, the cast throws and the catch
									// below turns it into -126.
									string productid = (string)info["product"];
									LicenseModuleObject module = null;
									if (Modules.ContainsKey(productid))
									{
										module = Modules[productid];
										if (module.Valid && !module.Demo)
										{
											result = -156;
										}
									}
									else
									{
										result = -152;
									}
									if (result == 0)
									{
										LicenseModuleObject transferModule = new LicenseModuleObject(productid);
										if (j.ContainsKey("username"))
										{
											transferModule.Username = (string)j["username"];
										}
										if (j.ContainsKey("email"))
										{
											transferModule.Email = (string)j["email"];
										}
										if (j.ContainsKey("fullname"))
										{
											transferModule.Name = (string)j["fullname"];
										}
										if (j.ContainsKey("organization"))
										{
											transferModule.Organization = (string)j["organization"];
										}
										Mediator.NotifyColleagues(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_SELECT, transferModule);
										return true;
									}
								}
								else
								{
									// A code_info object without a product gives -124. No case
									// matches it, so the alert shows the unknown error with 124.
									result = -124;
								}
							}
							else if (j.ContainsKey("Error"))
							{
								// A server error number is mapped through
								// LicenseHelpers.LicenseError. A mapped -150 leaves result at 0,
								// and the switch then shows the unknown-error alert with 0.
								int num = LicenseHelpers.LicenseError((int)j["Error"]);
								if (num != -150)
								{
									result = num;
								}
							}
							else if (j.ContainsKey("statuscode"))
							{
								statuscode = WebHelpers.StatusCode((int)j["statuscode"]);
								result = -125;
							}
							else
							{
								result = -124;
							}
						}
						catch
						{
							result = -126;
						}
					}
				}
			}
			switch (result)
			{
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorModuleProductNotFound"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAlreadyRegistered"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -126:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebResponseStreamInvalid"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -125:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(WebHelpers.StatusCodeMessage(statuscode), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Registers this installation (install key, hardware key, software version and machine
		/// name) for a product and activation code. The stored Email is sent as the account user,
		/// while the request authenticates with the given credentials. On 0 the returned license is
		/// saved under the install key. A save result other than 0 or -124 returns false without an
		/// alert.
		/// </summary>
		public async Task<bool> LicenseRegister(LicenseModuleObject licenseobject, string registrationcode, string user, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/register_license";
			var webServer = new WebItemWebserver();
			webServer.Secure = WebSecureTypes.HTTPS;
			webServer.Method = WebHttpMethods.Post;
			webServer.User = user;
			webServer.Password = password;
			webServer.Accept = WebAcceptTypes.ApplicationJson;

			//This is message body
			JsonValue license = new JsonObject
			{
				{ "InstallKey", InstallKey },
				{ "HardwareKey", HardwareKey },
				{ "SoftwareVersion", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().AssemblyVersion() },
				{ "Description", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().MachineName() }
			};
			JsonValue postData = new JsonObject
			{
				{ "ProductID", licenseobject.ProductID },
				{ "ActivationCode", registrationcode },
				{ "User", Email },
				{ "License", license }
			};
			// Info is cleared before the request, so a ContentMissing or ContentTypeWrong left by
			// an earlier call does not outlive this one.
			Info = LicenseInfos.None;
			var streamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webServer, strservice, postData.ToString(), streamobject);
			switch (result)
			{
				case 0:
					// Writes the response stream as the license file for the install key, using
					// the accepted content type. A result of -124 leads to the content-missing
					// alert below.
					int saveresult = licenseobject.SaveLicenseFile(InstallKey, streamobject.Stream, webServer.Accept);
					if (saveresult == 0)
					{
						if (licenseobject.IsModule)
						{
							if (Modules.ContainsKey(licenseobject.ProductID))
							{
								// For a module, the object held in Modules is rechecked, so the
								// dictionary entry reflects the new file even when the caller
								// passed another object with the same product id.
								licenseobject = Modules[licenseobject.ProductID];
							}
						}
						CheckLicenseFile(licenseobject);
						Changed = true;
						return true;
					}
					if (saveresult == -124)
					{
						Info = LicenseInfos.ContentMissing;
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentMissing"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), LicenseHelpers.ProductLabel(licenseobject)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorUserWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -153:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorNotFree"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseInUse"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -161:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseBlocked"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -162:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseImpossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -136:
					// With no known username, an authentication failure shows the account
					// authentication alert. Otherwise it shows the general authentication alert.
					if (string.IsNullOrEmpty(Username))
                    {
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else
                    {
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -123:
					Info = LicenseInfos.ContentTypeWrong;
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentTypeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

        /// <summary>
        /// Same flow as LicenseRegister, but sent as PUT. It sends the main SerialNumber and no
        /// description or user field, and it rechecks the passed object without redirecting to its
        /// entry in Modules.
        /// </summary>
        public async Task<bool> LicenseModify(LicenseModuleObject licenseobject, string registrationcode, string user, string password)
        {
            const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/modify_license";
            var webServer = new WebItemWebserver();
            webServer.Secure = WebSecureTypes.HTTPS;
            webServer.Method = WebHttpMethods.Put;
            webServer.User = user;
            webServer.Password = password;
			webServer.Accept = WebAcceptTypes.ApplicationJson;

			//This is message body
			JsonValue license = new JsonObject
			{
				{ "InstallKey", InstallKey },
				{ "HardwareKey", HardwareKey },
                { "Serial", SerialNumber },
                { "SoftwareVersion", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().AssemblyVersion() }
			};
			JsonValue postData = new JsonObject
            {
                { "ProductID", licenseobject.ProductID },
                { "ActivationCode", registrationcode },
                { "License", license }
            };
			Info = LicenseInfos.None;
            var streamobject = new WebStreamObject();
            int result = await LicenseHelpers.HttpWebRequest(webServer, strservice, postData.ToString(), streamobject);
            switch (result)
            {
                case 0:
					int saveresult = licenseobject.SaveLicenseFile(InstallKey, streamobject.Stream, webServer.Accept);
					if (saveresult == 0)
					{
						CheckLicenseFile(licenseobject);
						Changed = true;
						return true;
					}
					if (saveresult == -124)
					{
						Info = LicenseInfos.ContentMissing;
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentMissing"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), LicenseHelpers.ProductLabel(licenseobject)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorUserWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -153:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorNotFree"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAlreadyRegistered"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -136:
					// In the Extend step an authentication failure shows the account
					// authentication alert, whatever the username is.
					if (_step == LicenseSteps.Extend)
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else if (string.IsNullOrEmpty(Username))
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -123:
					Info = LicenseInfos.ContentTypeWrong;
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentTypeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}
        /// <summary>
        /// Releases the license identified by the install key, the hardware key and the module's
        /// own serial. On success the local file is deleted and rechecked. Any failure leaves the
        /// file where it is.
        /// </summary>
        public async Task<bool> LicenseUnregister(LicenseModuleObject licenseobject, string user, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/release_license";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Put,
				User = user,
				Password = password
			};

			//This is message body
			JsonValue license = new JsonObject
			{
				{ "InstallKey", InstallKey },
				{ "HardwareKey", HardwareKey },
				{ "Serial", licenseobject.SerialNumber }
			};
			JsonValue postData = new JsonObject
			{
				{ "ProductID", licenseobject.ProductID },
				{ "License", license }
			};
			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postData.ToString(), webstreamobject);
			switch (result)
			{
				case 0:
					// The file is deleted before the recheck so that the recheck no longer finds
					// the released license.
					licenseobject.DeleteLicenseFile(InstallKey);
					CheckLicenseFile(licenseobject);
					Changed = true;
					return true;
				case -136:
					// The TQ program type gets the account authentication alert, and other program
					// types get the general one.
					if ((int)CommonObject.Instance.ProgramType == (int)ProgramTypes.TQ)
                    {
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -160:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseDifferent"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Requests a demo license with the same installation data as LicenseRegister but without
		/// an activation code. Saving and error handling follow LicenseRegister, except that -162
		/// shows the demo alert and -136 always shows the account authentication alert.
		/// </summary>
		public async Task<bool> LicenseDemo(LicenseModuleObject licenseobject, string user, string password)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/request_demo_license";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Post,
				User = user,
				Password = password
			};
			webserver.Accept = WebAcceptTypes.ApplicationJson;

			//This is message body
			JsonValue license = new JsonObject
			{
				{ "InstallKey", InstallKey },
				{ "HardwareKey", HardwareKey },
				{ "SoftwareVersion", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().AssemblyVersion() },
				{ "Description", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().MachineName() }
			};
			JsonValue postData = new JsonObject
			{
				{ "ProductID", licenseobject.ProductID },
				{ "License", license }
			};
			Info = LicenseInfos.None;
			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postData.ToString(), webstreamobject);
			switch (result)
			{
				case 0:
					int saveresult = licenseobject.SaveLicenseFile(InstallKey, webstreamobject.Stream, webserver.Accept);
					if (saveresult == 0)
					{
						CheckLicenseFile(licenseobject);
						Changed = true;
						return true;
					}
					if (saveresult == -124)
					{
						Info = LicenseInfos.ContentMissing;
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentMissing"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), LicenseHelpers.ProductLabel(licenseobject)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorUserWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -153:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorNotFree"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseInUse"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -161:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseBlocked"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -162:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorDemo"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -136:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -123:
					Info = LicenseInfos.ContentTypeWrong;
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentTypeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Moves an existing license, identified by its serial, to this installation; the request
		/// carries no credentials. The body is built from the passed object's serial before the
		/// product check. Only a ProductID of "TQ" goes ahead, and the saved license then goes to a
		/// fixed module entry in Modules. Without that entry, or for any other product, false is
		/// returned with no request and no alert.
		/// </summary>
		public async Task<bool> LicenseRegisterPortedLicense(LicenseModuleObject licenseobject)
		{
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/port_license";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Post
			};
			webserver.Accept = WebAcceptTypes.ApplicationJson;

			//This is message body
			JsonValue license = new JsonObject
			{
				{ "InstallKey", InstallKey },
				{ "HardwareKey", HardwareKey },
				{ "SoftwareVersion", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().AssemblyVersion() },
				{ "Description", Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().MachineName() }
			};
			JsonValue portlicense = new JsonObject
			{
				{ "Serial", licenseobject.SerialNumber }
			};
			JsonValue postData = new JsonObject
			{
				{ "User", Email },
				{ "License", license },
				{ "PortLicense", portlicense }
			};
			//only tq registration
			if (licenseobject.ProductID == "TQ")
            {
				if (!Modules.ContainsKey("tq.commander"))
                {
					return false;
                }
				licenseobject = Modules["tq.commander"];
			}
			else
            {
				return false;
			}
				
			Info = LicenseInfos.None;
			var webstreamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, strservice, postData.ToString(), webstreamobject);
			switch (result)
			{
				case 0:
					int saveresult = licenseobject.SaveLicenseFile(InstallKey, webstreamobject.Stream, webserver.Accept);
					if (saveresult == 0)
					{
						CheckLicenseFile(licenseobject);
						Changed = true;
						return true;
					}
					if (saveresult == -124)
					{
						Info = LicenseInfos.ContentMissing;
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentMissing"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format(LngMng.GetString("MsgLicenseErrorProductWrong"), LicenseHelpers.ProductLabel(licenseobject)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorUserWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -153:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorNotFree"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -154:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorCodeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseInUse"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -161:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseBlocked"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -162:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseImpossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -136:
					if (string.IsNullOrEmpty(Username))
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAccountAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else
					{
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAuthentication"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -123:
					Info = LicenseInfos.ContentTypeWrong;
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorContentTypeWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -133:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgWebNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return false;
		}

		/// <summary>
		/// Does nothing while the install key is empty. A module re-reads its own license file. A
		/// non-module object makes this main object recheck its program file, using the Signature
		/// read from the ini file.
		/// </summary>
		internal void CheckLicenseFile(LicenseModuleObject licenseobject)
        {
			if (!string.IsNullOrEmpty(InstallKey))
            {
				if (licenseobject.IsModule)
                {
					licenseobject.CheckModuleLicenseFile(InstallKey);
				}
				else
				{
					CheckProgramLicenseFile(Signature, InstallKey);
				}
			}
        }

		/// <summary>
		/// Checks a user-chosen license file without installing it. The file is copied into a fresh
		/// temporary folder once per known product id, and each copy is checked until one gives a
		/// valid non-demo license. The temporary folder is deleted before and after, even when a
		/// check throws. The matching product must be the main one or a known module (else -152),
		/// and a non-demo target must be in NotValid, Limited, Warning or Expired mode (else -156).
		/// </summary>
		public bool CheckImportLicenseFile(string filename)
		{
			int result = 0;
			//Extension check
			if (!Path.GetExtension(filename).Equals(".lic"))
			{
				result = -19;
			}
			LicenseModuleObject loadedModule = null;
			if (result == 0)
			{
				string importfile;
				// The whole temporary folder is deleted recursively here and again in finally, so
				// anything else stored in it is lost.
				string tempfolder = Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().TempFolderName();
				try
				{
					//Check modules
					IList<string> productids = new List<string>
					{
						ProductID
					};
					// The candidates are the main ProductID followed by the module ids in
					// dictionary order, and the file is tried in that order.
					foreach (var pair in Modules)
					{
						productids.Add(pair.Key);
					}

					// Clearing the folder first ensures that copies from an earlier import cannot
					// be picked up, because the copy below does not overwrite existing files.
					if (FileHelper.FolderExists(tempfolder))
					{
						FileHelper.DeleteFolder(tempfolder, true);
					}
					importfile = Path.Combine(tempfolder, InstallKey);
					FileHelper.EnsureFolderExists(importfile);

					foreach (var productid in productids)
                    {
						// Each copy is named after its product id and placed in a folder named by
						// the install key, so every product id has its own candidate file.
						string filenameb = Path.Combine(importfile, productid + ".lic");
						FileHelper.TryCopy(filename, filenameb, false);
					}

					if (result == 0)
					{
						foreach (var productid in productids)
                        {
							loadedModule = new LicenseModuleObject(productid);
							loadedModule.CheckExternalLicenseFile(productid, tempfolder, InstallKey);
							if (loadedModule.Valid && !loadedModule.Demo)
                            {
								result = 0;
								break;
							}
							// -150 remains only when no product id accepts the file. A later match
							// resets the result to 0 and stops the loop.
							result = -150;
						}
					}
				}
				finally
				{
					FileHelper.DeleteFolder(tempfolder, true);
				}
			}

			LicenseModuleObject foundmodule = null;
			if (result == 0)
			{
				result = -152;
				// The main product is checked before the modules. A product id that is neither the
				// main one nor a known module gives -152.
				if (loadedModule.ProductID.Equals(ProductID))
				{
					foundmodule = this;
					result = 0;
				}
				else if (Modules.ContainsKey(loadedModule.ProductID))
				{
					foundmodule = Modules[loadedModule.ProductID];
					result = 0;
				}
			}
			// A demo target can always be replaced. A non-demo target can be replaced only in the
			// listed modes; for example, an Unlimited module gives -156.
			if (foundmodule != null && !foundmodule.Demo)
			{
				if ((foundmodule.Mode != LicenseModes.NotValid) && (foundmodule.Mode != LicenseModes.Limited) &&
					(foundmodule.Mode != LicenseModes.Warning) && (foundmodule.Mode != LicenseModes.Expired))
				{
					result = -156;
				}
			}
			if (result == 0)
			{
				if (Email.Equals(loadedModule.Email))
				{
					result = -151;
				}
				else
                {
					result = -151;
                }
			}
			if (result == 0)
			{
				Mediator.NotifyColleagues(MediatorBaseConstants.MEDIATOR_LICENSE_MODULE_SELECT, loadedModule);
			}
			//Fehlerbehandlung
			switch (result)
			{
				case 0:
					return true;
				case -19:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorExtension"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -16:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgFileErrorInvalidFileName"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -156:
					// The alert text depends on whether the main product or a module matched, and
					// in both cases the target's label is appended.
					if ((loadedModule != null) && loadedModule.ProductID.Equals(ProductID))
                    {
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorAlreadyRegistered") + System.Environment.NewLine + foundmodule.Label, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					else
                    {
						Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseFileModuleAlreadyRegistered") + System.Environment.NewLine + foundmodule.Label, null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					}
					break;
				case -152:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseFileModuleNotAvailable"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -151:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseErrorLicenseFileAccountWrong"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				case -150:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(LngMng.GetString("MsgLicenseNotPossible"), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
				default:
					Mvx.IoCProvider.Resolve<IUserInteraction>().Alert(string.Format("{0} ({1})", LngMng.GetString("MsgErrorUnknown"), Math.Abs(result)), null, LngMng.GetString("MsgTitleError"), LngMng.GetString("ButtonOk"));
					break;
			}
			return (result == 0);
		}


		/// <summary>
		/// Installs a license file for the main product or a known module and returns true only if
		/// the copy succeeds and the target is valid afterwards. A missing source file or an
		/// unknown product id returns false without an alert.
		/// </summary>
		public bool ImportModuleLicenseFile(string productid, string filename, string installkey)
		{
			bool result = false;
			if (!FileHelper.FileExists(filename))
            {
				return result;
            }

			LicenseModuleObject loadedModule = null;
			if (productid.Equals(ProductID))
			{
				loadedModule = this;
			}
			else if (Modules.ContainsKey(productid))
			{
				loadedModule = Modules[productid];
			}
			if (loadedModule == null)
			{
				return result;
			}
			// The path comes from ILicenseService and includes the current time, so each import
			// writes a newly timestamped file inside the product's install-key folder. A file
			// already at that exact path is removed first.
			string checkfile = Mvx.IoCProvider.Resolve<ILicenseService>().LicenseFilePath(loadedModule.ProductID, installkey, DateTime.Now);
			if (FileHelper.FileExists(checkfile))
			{
				FileHelper.DeleteFile(checkfile);
			}
			if (FileHelper.TryCopy(filename, checkfile, true))
			{
				// Rechecking right after the copy makes Valid reflect the imported file.
				loadedModule.CheckModuleLicenseFile(installkey);
				if (loadedModule.Valid)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Opens the account panel with the URL built here. Action 1 adds the escaped email and
		/// serial when an email is known, 2 asks for account creation, and 3 adds the email and, if
		/// param is set, a code; any other action opens the plain page. An exception while starting
		/// is swallowed and reported as false.
		/// </summary>
		public bool LicenseServerOpen(byte action, string param)
		{
			string strservice = @"https://reg.vendor.example/mds/panel/index.php";
			try
            {
				if (!string.IsNullOrEmpty(strservice))
				{
					switch (action)
					{
						case 1:
							if (!string.IsNullOrEmpty(Email))
							{
								strservice += "?account=" + Uri.EscapeDataString(Email) + "&license=" + Uri.EscapeDataString(SerialNumber ?? "");
							}
							break;
						case 2:
							strservice += "?action=create_account";
							break;
						case 3:
                            strservice += "?account=" + Uri.EscapeDataString(Email ?? "") + "&action=activate_xcode";
							if (!string.IsNullOrEmpty(param))
							{
								strservice += "&xcode=" + Uri.EscapeDataString(param);
							}
							break;
					}
					// The URL is handed to process start as a single ProcessStartInfo. Any failure
					// here ends in the empty catch and returns false.
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(strservice));
					return true;
				}
			}
			catch
			{

			}
			return false;
		}

		/// <summary>
		/// The main license is NotValid when the install key, code or signature is empty; they are
		/// checked in that order and the first gap is logged. The base mode calculation runs only
		/// when all three are present and setbase is true. GetInstallInformation passes false, so
		/// that call only checks the ini values.
		/// </summary>
		public override void SetMode(bool setbase)
		{
			if (string.IsNullOrEmpty(InstallKey))
			{
				Logger.ClassedError(this, "Invalid install key.");
				Mode = LicenseModes.NotValid;
				return;
			}
			if (string.IsNullOrEmpty(_code))
			{
				Logger.ClassedError(this, "Invalid code.");
				Mode = LicenseModes.NotValid;
				return;
			}
			if (string.IsNullOrEmpty(_signature))
			{
				Logger.ClassedError(this, "Invalid signature.");
				Mode = LicenseModes.NotValid;
				return;
			}
			if (setbase)
			{
				base.SetMode(setbase);
			}
		}

		/// <summary>
		/// Reads the install key, code and signature from the "install" section of the installation
		/// ini file, with empty defaults, and validates them through SetMode(false). A missing file
		/// sets NotPossible and is logged by file name only.
		/// </summary>
		private bool GetInstallInformation()
		{
			string filename = Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().InstallationFile();
			if (FileHelper.FileExists(filename))
			{
				Helpers.Ini.IniFile inifile = new Helpers.Ini.IniFile(filename);
				InstallKey = inifile.GetValue("install", "InstallKey", "");
				Code = inifile.GetValue("install", "code", "");
				Signature = inifile.GetValue("install", "Signature", "");

				SetMode(false);
				// Any mode other than NotValid or NotPossible counts as success, including
				// whatever mode was set before.
				switch (Mode)
				{
					case LicenseModes.NotValid:
					case LicenseModes.NotPossible:
						return false;
				}
				return true;
			}
			Mode = LicenseModes.NotPossible;
			Logger.ClassedError(this, string.Format(@"No installation file: {0}", Path.GetFileName(filename)));
			return false;
		}

		/// <summary>
		/// Only a missing signature sets NotPossible. A mismatch, or an exception inside the CRC
		/// check, is logged and returns false with the mode unchanged.
		/// </summary>
		private bool CheckSignature()
		{
			if (string.IsNullOrEmpty(Signature))
			{
				Logger.ClassedError(this, "No signature in installation file.");
				Mode = LicenseModes.NotPossible;
                return false;
			}
            try
            {
                if (LicenseHelpers.CheckSignatureCRC32(Signature, Code, InstallKey))
                {
                    return true;
                }
            }
            catch
            {
            }
			Logger.ClassedError(this, "Invalid signature in installation file.");
			return false;
		}

		/// <summary>
		/// A null entry counts as not valid, so the aggregate flags skip it instead of throwing.
		/// </summary>
		private bool FilterValid(LicenseModuleObject module)
		{
			if (module == null)
			{
				return false;
			}
			return module.Valid;
		}

		/// <summary>
		/// A null entry counts as not a demo.
		/// </summary>
		private bool FilterDemo(LicenseModuleObject module)
		{
			if (module == null)
			{
				return false;
			}
			return module.Demo;
		}

		/// <summary>
		/// Builds a new collection of the valid modules in dictionary enumeration order. Valid demo
		/// modules are included.
		/// </summary>
		private ObservableCollection<LicenseModuleObject> GetValidModules(Dictionary<string, LicenseModuleObject> moduleslist)
		{
			var collectionItems = new ObservableCollection<LicenseModuleObject>();
			foreach (var v in moduleslist.Values.Where(module => FilterValid(module)))
			{
				collectionItems.Add(v);
			}
			return collectionItems;
		}
	}
}
