/*
 * Loads a country table from an XML resource file, which is found through the IUIEnvironment
 * service, and looks up a country's display name by its Mcc code in the program language. The
 * constructor reads the whole file once into a private list. It also captures the configured
 * language, lower-cased, at that moment, so an existing instance does not see later language
 * changes. A missing file, unreadable XML or an absent root all leave the list empty, and every
 * lookup then returns an empty string.
 */
using System.Collections.ObjectModel;

using MvvmCross;

using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Xml;

namespace Commander.Core.Base.Helpers.Country
{
	public class CountryObject
	{
		private readonly ObservableCollection<CountryItem> _countrylist;
		private readonly string _lng = "";
		/// <summary>
		/// Construction needs the IoC container to be able to resolve IUIEnvironment, because
		/// OpenFile runs before the language is read from ConfigObject.
		/// </summary>
		public CountryObject()
		{
			_countrylist = OpenFile();
			_lng = ConfigObject.Instance.Language.ToLower();
		}

		#region Read/Write

		/// <summary>
		/// Each call builds and returns a new collection and does not touch the instance's list.
		/// </summary>
		public ObservableCollection<CountryItem> OpenFile()
		{
			ObservableCollection<CountryItem> items = new ObservableCollection<CountryItem>();

			string filename = Mvx.IoCProvider.Resolve<Services.IUIEnvironment>().CountryResourceFile();
			if (!FileHelper.FileExists(filename))
			{
				return items;
			}

			System.Xml.Linq.XDocument xmldocument = XmlHelper.OpenXmlFile(filename);
			if (xmldocument == null)
			{
				return items;
			}

			System.Xml.Linq.XElement xmlroot = xmldocument.Root;
			if (xmlroot == null)
			{
				return items;
			}

			
			// Only direct children of the root with the element name in CountryConstants.ITEM are
			// read. Other elements are skipped.
			foreach (System.Xml.Linq.XElement xelement in xmlroot.Elements(CountryConstants.ITEM))
			{
				bool valid = true;

				CountryItem entity = new CountryItem();

				// iso
				System.Xml.Linq.XAttribute xattribute = XmlHelper.SelectXAttribute(xelement, CountryConstants.ISO);
				if (xattribute != null)
				{
					entity.Iso = xattribute.Value;
				}

				// mcc
				xattribute = XmlHelper.SelectXAttribute(xelement, CountryConstants.MCC);
				if (xattribute != null)
				{
					entity.Mcc = xattribute.Value;
				}

				// en
				xattribute = XmlHelper.SelectXAttribute(xelement, "en");
				// The en attribute is the only required one. Without it the entry is dropped,
				// although its other attributes are still read first. Iso and Mcc may be missing
				// and then stay empty.
				if (xattribute == null)
				{
					valid = false;
				}
				else
				{
					entity.EN = xattribute.Value;
				}

				// de
				xattribute = XmlHelper.SelectXAttribute(xelement, "de");
				if (xattribute != null)
				{
					entity.DE = xattribute.Value;
				}

				// Each other language falls back to the English name when its attribute is missing
				// or empty. A kept entry therefore has a name in every language whenever its en
				// value is non-empty.
				if (string.IsNullOrEmpty(entity.DE))
				{
					entity.DE = entity.EN;
				}

				// fr
				xattribute = XmlHelper.SelectXAttribute(xelement, "fr");
				if (xattribute != null)
				{
					entity.FR = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.FR))
				{
					entity.FR = entity.EN;
				}

				// es
				xattribute = XmlHelper.SelectXAttribute(xelement, "es");
				if (xattribute != null)
				{
					entity.ES = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.ES))
				{
					entity.ES = entity.EN;
				}

				// ru
				xattribute = XmlHelper.SelectXAttribute(xelement, "ru");
				if (xattribute != null)
				{
					entity.RU = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.RU))
				{
					entity.RU = entity.EN;
				}

				// pl
				xattribute = XmlHelper.SelectXAttribute(xelement, "pl");
				if (xattribute != null)
				{
					entity.PL = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.PL))
				{
					entity.PL = entity.EN;
				}

				// ja
				xattribute = XmlHelper.SelectXAttribute(xelement, "ja");
				if (xattribute != null)
				{
					entity.JA = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.JA))
				{
					entity.JA = entity.EN;
				}

				// zh
				xattribute = XmlHelper.SelectXAttribute(xelement, "zh");
				if (xattribute != null)
				{
					entity.ZH = xattribute.Value;
				}

				if (string.IsNullOrEmpty(entity.ZH))
				{
					entity.ZH = entity.EN;
				}


				if (valid)
				{
					items.Add(entity);
				}
			}
			return items;
		}

		#endregion Read/Write

		#region Functions

		/// <summary>
		/// Returns the name of the first entry whose Mcc equals the argument by ordinal,
		/// case-sensitive comparison, in the captured language. An unmatched code gives an empty
		/// string, and a duplicated code resolves to the entry that comes first in the file.
		/// </summary>
		public string CountryOfMcc(string mcc)
		{
			foreach (CountryItem item in _countrylist)
			{
				// Entries without an mcc attribute keep an empty Mcc, so passing an empty string
				// matches the first such entry.
				if (item.Mcc == mcc)
				{
					switch (_lng)
					{
						case "en":
							return item.EN;

						case "de":
							return item.DE;

						case "fr":
							return item.FR;

						case "es":
							return item.ES;

						case "ru":
							return item.RU;

						case "pl":
							return item.PL;

						case "ja":
							return item.JA;

						case "zh":
							return item.ZH;

						// Languages not listed here show the English name.
						default:
							return item.EN;
					}
				}
			}
			return "";
		}

		#endregion Functions
	}
}
