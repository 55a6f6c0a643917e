/*
 * Describes an FTP target (host, credentials, port, directory, mode and transfer type) as a
 * bindable WebItem whose constructor fixes Type to Ftp. Each property setter stores the value and
 * raises its own change notification. OpenItemXml and SaveItemXml extend the base serialisation:
 * the base part is read or written first, then the seven FTP fields as child elements of the same
 * node, using the names from XmlWebConstants and XmlHelper's enum conversion.
 */
using System;

using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Xml;

namespace Melvato.Core.Common.Helpers.Web.Items
{
	public class WebItemFtp : WebItem
	{
		private string _host = "";
		private string _user = "";
		private string _password = "";
		/// <summary>
		/// Port is kept as text, not a number, and is written to XML as-is.
		/// </summary>
		private string _port = "";
		private string _directory = "";
		private WebFtpModes _ftpmode;
		private WebFtpTypes _ftptype;
		public string Host
		{
			get { return _host; }
			set
			{
				_host = value;
				RaisePropertyChanged(() => Host);
			}
		}
		public string User
		{
			get { return _user; }
			set
			{
				_user = value;
				RaisePropertyChanged(() => User);
			}
		}

		public string Password
		{
			get { return _password; }
			set
			{
				_password = value;
				RaisePropertyChanged(() => Password);
			}
		}
		public string Port
		{
			get { return _port; }
			set
			{
				_port = value;
				RaisePropertyChanged(() => Port);
			}
		}
		public string Directory
		{
			get { return _directory; }
			set
			{
				_directory = value;
				RaisePropertyChanged(() => Directory);
			}
		}
		public WebFtpModes FtpMode
		{
			get { return _ftpmode; }
			set
			{
				_ftpmode = value;
				RaisePropertyChanged(() => FtpMode);
			}
		}
		public WebFtpTypes FtpType
		{
			get { return _ftptype; }
			set
			{
				_ftptype = value;
				RaisePropertyChanged(() => FtpType);
			}
		}

		//********************************************************************
		//! Constructor
		//********************************************************************

		public WebItemFtp()
		{
			Type = WebTypes.Ftp;
		}

		//********************************************************************
		//! XML serialisation override
		//********************************************************************

		public override void OpenItemXml(System.Xml.Linq.XElement xroot)
		{
			// Each lookup below is optional: a missing element leaves the field at its current
			// value, so an item built fresh keeps empty strings and default enum values.
			base.OpenItemXml(xroot);

			// Fields are assigned directly rather than through the properties, so loading raises
			// no change notifications.
			System.Xml.Linq.XElement xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_HOST);
			if (xElement != null)
				_host = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_USER);
			if (xElement != null)
				_user = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_PASSWORD);
			if (xElement != null)
				_password = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_PORT);
			if (xElement != null)
				_port = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_DIRECTORY);
			if (xElement != null)
				_directory = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_FTPMODE);
			if (xElement != null)
				_ftpmode = XmlHelper.XmlToEnum<WebFtpModes>(xElement.Value);
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_FTPTYPE);
			if (xElement != null)
				_ftptype = XmlHelper.XmlToEnum<WebFtpTypes>(xElement.Value);
		}

		public override void SaveItemXml(System.Xml.Linq.XElement xroot)
		{
			// Writes the base item's elements first, matching the read order in OpenItemXml; every
			// FTP field is then written even when empty.
			base.SaveItemXml(xroot);

			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_HOST, _host);
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_USER, _user);
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_PASSWORD, _password);
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_PORT, _port);
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_DIRECTORY, _directory);
			// Enums go through EnumToXml so that XmlToEnum in OpenItemXml can convert them back.
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_FTPMODE, XmlHelper.EnumToXml<WebFtpModes>(_ftpmode));
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_FTPTYPE, XmlHelper.EnumToXml<WebFtpTypes>(_ftptype));
		}
	}
}
