using Melvato.Core.Common.Helpers.Crc;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.License.Constants;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Web;
using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Web.Items;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.IO;
using System.Json;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Melvato.Core.Common.Helpers.License
{
	/// <summary>
	/// Licence of one product (the main program or a module): the owner, the serial number and
	/// the mode read from the product's licence file. A licence file counts only when it is for
	/// this product, this install key and this computer, its signature checks, and it has not
	/// expired; anything else leaves the licence not valid.
	/// </summary>
	public class LicenseModuleObject : MvxNotifyPropertyChanged
	{
		#region Constants

		private const string LICENSE_EXTENSION = ".lic";
		private const string JSON_PRODUCTID = "ProductID";
		private const string JSON_SERIAL = "Serial";
		private const string JSON_INSTALLKEY = "InstallKey";
		private const string JSON_HARDWAREKEY = "HardwareKey";
		private const string JSON_USER = "User";
		private const string JSON_USERNAME = "Username";
		private const string JSON_NAME = "Name";
		private const string JSON_ORGANIZATION = "Organization";
		private const string JSON_DEMO = "Demo";
		private const string JSON_PROJECT = "Project";
		private const string JSON_EXPIRY = "ExpiryDate";
		private const string JSON_ACTIVATION = "Activation";
		private const string JSON_MAXACTIVATIONS = "MaxActivations";
		private const string JSON_SIGNATURE = "Signature";

		/// <summary>
		/// Days before the expiry date from which a time-limited licence is in Warning mode.
		/// </summary>
		public const int WARNING_DAYS = 30;

		#endregion

		#region Properties

		private string _productid = "";
		public string ProductID
		{
			get { return _productid; }
			set
			{
				if (_productid != value)
				{
					_productid = value;
					RaisePropertyChanged(() => ProductID);
					RaisePropertyChanged(() => Label);
				}
			}
		}

		/// <summary>
		/// A module is every product that is not the main program.
		/// </summary>
		public bool IsModule { get; }

		/// <summary>
		/// The product as shown to the user.
		/// </summary>
		public string Label
		{
			get { return _productid ?? ""; }
		}

		private LicenseModes _mode = LicenseModes.Checking;
		public LicenseModes Mode
		{
			get { return _mode; }
			set
			{
				if (_mode != value)
				{
					_mode = value;
					RaisePropertyChanged(() => Mode);
					RaisePropertyChanged(() => Valid);
				}
			}
		}

		/// <summary>
		/// A demo, an unlimited licence, or a time-limited one that has not yet expired.
		/// </summary>
		public bool Valid
		{
			get
			{
				switch (_mode)
				{
					case LicenseModes.Demo:
					case LicenseModes.Unlimited:
					case LicenseModes.Limited:
					case LicenseModes.Warning:
					case LicenseModes.Project:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// The licence is issued for a project (its "Project" entry).
		/// </summary>
		private bool _project;

		/// <summary>
		/// The licence server answered the last request of CheckLicenseServer.
		/// </summary>
		public bool WebAvailable { get; private set; }

		private bool _demo;
		public bool Demo
		{
			get { return _demo; }
			set { _demo = value; RaisePropertyChanged(() => Demo); }
		}

		private LicenseInfos _info = LicenseInfos.None;
		public LicenseInfos Info
		{
			get { return _info; }
			set { _info = value; RaisePropertyChanged(() => Info); }
		}

		private string _installkey = "";
		public string InstallKey
		{
			get { return _installkey; }
			set { _installkey = value; RaisePropertyChanged(() => InstallKey); }
		}

		private string _serialnumber;
		public string SerialNumber
		{
			get { return _serialnumber; }
			set { _serialnumber = value; RaisePropertyChanged(() => SerialNumber); }
		}

		private string _username;
		public string Username
		{
			get { return _username; }
			set { _username = value; RaisePropertyChanged(() => Username); }
		}

		private string _email = "";
		public string Email
		{
			get { return _email; }
			set { _email = value; RaisePropertyChanged(() => Email); }
		}

		private string _name;
		public string Name
		{
			get { return _name; }
			set { _name = value; RaisePropertyChanged(() => Name); }
		}

		private string _organization;
		public string Organization
		{
			get { return _organization; }
			set { _organization = value; RaisePropertyChanged(() => Organization); }
		}

		private DateTime _expirydate = DateTime.MinValue;
		/// <summary>
		/// End of a time-limited licence; DateTime.MinValue for none.
		/// </summary>
		public DateTime ExpiryDate
		{
			get { return _expirydate; }
			set { _expirydate = value; RaisePropertyChanged(() => ExpiryDate); }
		}

		private int _activation;
		/// <summary>
		/// Activations used of the licence.
		/// </summary>
		public int Activation
		{
			get { return _activation; }
			set { _activation = value; RaisePropertyChanged(() => Activation); }
		}

		private int _maxactivations;
		/// <summary>
		/// Activations allowed; 0 when unknown.
		/// </summary>
		public int MaxActivations
		{
			get { return _maxactivations; }
			set { _maxactivations = value; RaisePropertyChanged(() => MaxActivations); }
		}

		/// <summary>
		/// Identifies this computer: CRC-32 of the machine name and the operating system, as 8 hex
		/// digits.
		/// </summary>
		public string HardwareKey
		{
			get
			{
				var crc = new Crc32();
				crc.Update(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Environment.OSVersion.Platform.ToString()));
				return crc.Value.ToString("X8");
			}
		}

		/// <summary>
		/// True while a licence file with all its data is loaded.
		/// </summary>
		private bool _licenseloaded;

		#endregion

		#region Constructors

		/// <summary>
		/// The main program's licence.
		/// </summary>
		public LicenseModuleObject()
		{
			IsModule = false;
		}

		/// <summary>
		/// A module's licence.
		/// </summary>
		public LicenseModuleObject(string productid)
		{
			_productid = productid;
			IsModule = true;
		}

		#endregion

		#region Mode

		/// <summary>
		/// Sets the mode from the loaded licence: no licence gives NotValid, a demo gives Demo, a
		/// project licence Project, a licence without expiry date Unlimited, otherwise Limited, Warning (in the last
		/// WARNING_DAYS days) or Expired. setbase is used by the main licence, which checks its
		/// installation data first.
		/// </summary>
		public virtual void SetMode(bool setbase)
		{
			if (!_licenseloaded)
			{
				Mode = LicenseModes.NotValid;
				return;
			}
			DateTime today = DateTime.Now.Date;
			if (_expirydate != DateTime.MinValue && _expirydate.Date < today)
			{
				Mode = LicenseModes.Expired;
				return;
			}
			if (_demo)
			{
				Mode = LicenseModes.Demo;
				return;
			}
			if (_maxactivations > 0 && _activation > _maxactivations)
			{
				Mode = LicenseModes.Exceeded;
				return;
			}
			if (_project)
			{
				Mode = LicenseModes.Project;
				return;
			}
			if (_expirydate == DateTime.MinValue)
			{
				Mode = LicenseModes.Unlimited;
			}
			else if ((_expirydate.Date - today).TotalDays <= WARNING_DAYS)
			{
				Mode = LicenseModes.Warning;
			}
			else
			{
				Mode = LicenseModes.Limited;
			}
		}

		#endregion

		#region Licence files

		/// <summary>
		/// Reads the newest licence file of this product and install key and sets the mode.
		/// </summary>
		public void CheckModuleLicenseFile(string installkey)
		{
			string filename = null;
			try
			{
				string folder = Path.Combine(Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().LicenseFilter(ProductID), FileHelper.FileSystemSafe(installkey));
				filename = FileHelper.GetFilesIn(folder).Where(f => Path.GetExtension(f).Equals(LICENSE_EXTENSION, StringComparison.OrdinalIgnoreCase)).LastOrDefault();
			}
			catch (Exception exception)
			{
				Logger.ClassedError(this, "CheckModuleLicenseFile: " + exception.Message);
			}
			CheckLicenseFileName(filename, installkey);
		}

		/// <summary>
		/// The main program's licence file; the installation signature has to be present.
		/// </summary>
		public void CheckProgramLicenseFile(string signature, string installkey)
		{
			if (string.IsNullOrEmpty(signature))
			{
				ClearLicense();
				SetMode(true);
				return;
			}
			CheckModuleLicenseFile(installkey);
		}

		/// <summary>
		/// Reads a licence file kept outside the licence folder: folder/installkey/ProductID.lic.
		/// </summary>
		public void CheckExternalLicenseFile(string productid, string folder, string installkey)
		{
			if (string.IsNullOrEmpty(ProductID))
			{
				ProductID = productid;
			}
			string filename = null;
			if (!string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty(installkey))
			{
				filename = Path.Combine(folder, installkey, ProductID + LICENSE_EXTENSION);
			}
			CheckLicenseFileName(filename, installkey);
		}

		private void CheckLicenseFileName(string filename, string installkey)
		{
			ClearLicense();
			if (!string.IsNullOrEmpty(filename) && FileHelper.FileExists(filename))
			{
				try
				{
					using (var stream = FileHelper.OpenRead(filename))
					{
						LoadLicense(JsonValue.Load(stream), installkey);
					}
				}
				catch (Exception exception)
				{
					Logger.ClassedError(this, "Licence file " + Path.GetFileName(filename) + ": " + exception.Message);
					ClearLicense();
				}
			}
			SetMode(true);
		}

		/// <summary>
		/// Takes the licence data only when product, install key and computer match and the
		/// signature over serial number and install key checks.
		/// </summary>
		private void LoadLicense(JsonValue license, string installkey)
		{
			string productid = Text(license, JSON_PRODUCTID);
			string serial = Text(license, JSON_SERIAL);
			string signature = Text(license, JSON_SIGNATURE);
			if (!string.Equals(productid, ProductID, StringComparison.OrdinalIgnoreCase))
			{
				Logger.ClassedError(this, "Licence is for another product: " + productid);
				return;
			}
			if (string.IsNullOrEmpty(installkey) || !string.Equals(Text(license, JSON_INSTALLKEY), installkey))
			{
				Logger.ClassedError(this, "Licence is for another installation.");
				return;
			}
			if (!string.Equals(Text(license, JSON_HARDWAREKEY), HardwareKey))
			{
				Logger.ClassedError(this, "Licence is for another computer.");
				return;
			}
			if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(signature) || !LicenseHelpers.CheckSignatureCRC32(signature, serial, installkey))
			{
				Logger.ClassedError(this, "Invalid licence signature.");
				return;
			}
			SerialNumber = serial;
			Email = Text(license, JSON_USER) ?? "";
			Username = Text(license, JSON_USERNAME);
			Name = Text(license, JSON_NAME);
			Organization = Text(license, JSON_ORGANIZATION);
			Demo = string.Equals(Text(license, JSON_DEMO), "true", StringComparison.OrdinalIgnoreCase);
			_project = string.Equals(Text(license, JSON_PROJECT), "true", StringComparison.OrdinalIgnoreCase);
			ExpiryDate = ValueHelper.ISO8601ToDateTime(Text(license, JSON_EXPIRY));
			Activation = ValueHelper.StringToInt(Text(license, JSON_ACTIVATION), 0);
			MaxActivations = ValueHelper.StringToInt(Text(license, JSON_MAXACTIVATIONS), 0);
			InstallKey = installkey;
			_licenseloaded = true;
		}

		private static string Text(JsonValue value, string key)
		{
			if (value == null || !value.ContainsKey(key) || value[key] == null)
			{
				return null;
			}
			return (string)value[key];
		}

		private void ClearLicense()
		{
			_licenseloaded = false;
			SerialNumber = null;
			Demo = false;
			_project = false;
			ExpiryDate = DateTime.MinValue;
			Activation = 0;
			MaxActivations = 0;
		}

		/// <summary>
		/// Stores the licence the server sent as this product's licence file. 0 on success, -124
		/// for an empty answer, -123 when the answer is not the asked-for JSON, -11 when the file
		/// cannot be written.
		/// </summary>
		public int SaveLicenseFile(string installkey, Stream stream, WebAcceptTypes accept)
		{
			byte[] content = FileHelper.StreamToByteArray(stream);
			if (content.Length == 0)
			{
				return -124;
			}
			if (accept == WebAcceptTypes.ApplicationJson)
			{
				try
				{
					using (var memory = new MemoryStream(content))
					{
						if (!(JsonValue.Load(memory) is JsonObject))
						{
							return -123;
						}
					}
				}
				catch
				{
					return -123;
				}
			}
			string filename = Mvx.IoCProvider.Resolve<ILicenseService>().LicenseFilePath(ProductID, installkey, DateTime.Now);
			using (var memory = new MemoryStream(content))
			{
				return FileHelper.CreateFile(filename, memory, true) == 0 ? 0 : -11;
			}
		}

		/// <summary>
		/// Deletes this product's licence files of the install key.
		/// </summary>
		public void DeleteLicenseFile(string installkey)
		{
			string folder = Path.Combine(Mvx.IoCProvider.Resolve<ICommonUIEnvironment>().LicenseFilter(ProductID), FileHelper.FileSystemSafe(installkey));
			foreach (string file in FileHelper.GetFilesIn(folder).Where(f => Path.GetExtension(f).Equals(LICENSE_EXTENSION, StringComparison.OrdinalIgnoreCase)))
			{
				FileHelper.DeleteFile(file);
			}
		}

		#endregion

		#region Server

		/// <summary>
		/// Asks the licence server for the current licence of this serial number and stores it;
		/// true when a new licence file was stored. Without a serial number nothing is asked.
		/// </summary>
		public async Task<bool> CheckLicenseServer(string installkey)
		{
			if (string.IsNullOrEmpty(SerialNumber) || string.IsNullOrEmpty(installkey))
			{
				return false;
			}
			const string strservice = @"https://reg.vendor.example/vendor/api/license/v3/check_license";
			WebItemWebserver webserver = new WebItemWebserver
			{
				Secure = WebSecureTypes.HTTPS,
				Method = WebHttpMethods.Get,
				Accept = WebAcceptTypes.ApplicationJson
			};
			string service = strservice + string.Format("?ProductID={0}&Serial={1}&InstallKey={2}&HardwareKey={3}",
				Uri.EscapeDataString(ProductID ?? ""), Uri.EscapeDataString(SerialNumber), Uri.EscapeDataString(installkey), Uri.EscapeDataString(HardwareKey));
			var streamobject = new WebStreamObject();
			int result = await LicenseHelpers.HttpWebRequest(webserver, service, "", streamobject);
			WebAvailable = result == 0;
			if (result != 0 || streamobject.Stream == null)
			{
				return false;
			}
			return SaveLicenseFile(installkey, streamobject.Stream, webserver.Accept) == 0;
		}

		/// <summary>
		/// Checks the module's licence file, then the server; a server failure is only logged.
		/// </summary>
		public async Task InitModule(string installkey)
		{
			InstallKey = installkey;
			CheckModuleLicenseFile(installkey);
			try
			{
				if (await CheckLicenseServer(installkey))
				{
					CheckModuleLicenseFile(installkey);
				}
			}
			catch (Exception exception)
			{
				Logger.ClassedError(this, "InitModule CheckLicenseServer " + ProductID + ": " + exception.Message);
			}
		}

		/// <summary>
		/// A start with "-nomodule:&lt;productid&gt;" switches the module off.
		/// </summary>
		public void CheckModuleCommandLine()
		{
			string off = "-nomodule:" + ProductID;
			if (Environment.GetCommandLineArgs().Any(a => string.Equals(a, off, StringComparison.OrdinalIgnoreCase)))
			{
				Mode = LicenseModes.NotValid;
			}
		}

		#endregion
	}
}
