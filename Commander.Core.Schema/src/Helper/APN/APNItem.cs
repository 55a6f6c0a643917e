/*
 * Plain string holder for one APN entry; each property reads and writes its own backing field with
 * no checks, and the loader fills Country last, from the MCC.
 */
using System;

namespace Commander.Core.Schema.Helper.APN
{
	public class APNItem
	{
		public string Country
		{
			get
			{
				return _country;
			}

			set
			{
				_country = value;
			}
		}
		public string Carrier
		{
			get
			{
				return _carrier;
			}

			set
			{
				_carrier = value;
			}
		}
		public string MCC
		{
			get
			{
				return _mcc;
			}

			set
			{
				_mcc = value;
			}
		}
		public string MNC
		{
			get
			{
				return _mnc;
			}

			set
			{
				_mnc = value;
			}
		}
		public string APN
		{
			get
			{
				return _apn;
			}

			set
			{
				_apn = value;
			}
		}
		public string User
		{
			get
			{
				return _user;
			}

			set
			{
				_user = value;
			}
		}
		public string Password
		{
			get
			{
				return _password;
			}

			set
			{
				_password = value;
			}
		}
		public string Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Every field starts as an empty string, so an attribute the loader skips, such as an
		/// absent user or password, reads back as "" rather than null.
		/// </summary>
		private string _country = "";
		private string _carrier = "";
		private string _mcc = "";
		private string _mnc = "";
		private string _apn = "";
		private string _user = "";
		private string _password = "";
		private string _type = "";
	}
}
