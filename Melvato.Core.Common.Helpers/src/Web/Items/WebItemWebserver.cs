/*
 * Describes a web server target as a bindable WebItem with host, secure type, HTTP method, accept
 * type, modification time and credentials; the constructor fixes Type to Webserver. Each setter
 * stores the value and raises its own change notification. XML persistence extends the base item
 * with only the Host and Secure elements; the other properties are not read or written by these
 * overrides.
 */
using System;

using Melvato.Core.Common.Helpers.Web.Constants;
using Melvato.Core.Common.Helpers.Xml;

namespace Melvato.Core.Common.Helpers.Web.Items
{
	public class WebItemWebserver : WebItem
	{
		private string _host = "";
		private WebSecureTypes _secure;
		private WebHttpMethods _method;
		private WebAcceptTypes _accept;
		/// <summary>
		/// Starts at DateTime.MinValue, the same value as ValueConstants.DATETIME_INVALID.
		/// </summary>
		public DateTime _modifiedtime = DateTime.MinValue;
		/// <summary>
		/// User and Password start as null, unlike Host, which starts empty.
		/// </summary>
		private string _user;
		private string _password;
		public string Host
		{
			get { return _host; }
			set
			{
				_host = value;
				RaisePropertyChanged(() => Host);
			}
		}
		public WebSecureTypes Secure
		{
			get { return _secure; }
			set
			{
				_secure = value;
				RaisePropertyChanged(() => Secure);
			}
		}
		public WebHttpMethods Method
		{
			get { return _method; }
			set
			{
				_method = value;
				RaisePropertyChanged(() => Method);
			}
		}
		public WebAcceptTypes Accept
		{
			get { return _accept; }
			set
			{
				_accept = value;
				RaisePropertyChanged(() => Accept);
			}
		}
		public DateTime ModifiedTime
		{
			get { return _modifiedtime; }
			set
			{
				_modifiedtime = value;
				RaisePropertyChanged(() => ModifiedTime);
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

		//********************************************************************
		//! Constructor
		//********************************************************************


		public WebItemWebserver()
		{
			Type = WebTypes.Webserver;
		}

		//********************************************************************
		//! XML serialisation override
		//********************************************************************

		public override void OpenItemXml(System.Xml.Linq.XElement xroot)
		{
			base.OpenItemXml(xroot);

			// Missing elements leave the fields unchanged; values go to the backing fields, so
			// loading raises no change notifications.
			System.Xml.Linq.XElement xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_HOST);
			if(xElement != null)
				_host = xElement.Value;
			xElement = XmlHelper.SelectXElement(xroot, XmlWebConstants.XML_WEB_SECURE);
			if(xElement != null)
				_secure = XmlHelper.XmlToEnum<WebSecureTypes>(xElement.Value);
		}

		public override void SaveItemXml(System.Xml.Linq.XElement xroot)
		{
			// Base elements are written first, then Host and Secure, mirroring the order
			// OpenItemXml reads them.
			base.SaveItemXml(xroot);

			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_HOST, _host);
			XmlHelper.AddXElement(xroot, XmlWebConstants.XML_WEB_SECURE, XmlHelper.EnumToXml<WebSecureTypes>(_secure));
		}

	}
}
