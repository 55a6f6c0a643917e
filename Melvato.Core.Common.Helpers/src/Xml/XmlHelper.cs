/*
 * Extension helpers for LINQ to XML. They cover find-or-add of child elements and attributes,
 * descendant searches, loading and saving documents through FileHelper, and converters between
 * text and numbers, booleans, dates, time spans, enums and GUIDs. Most readers catch errors and
 * return null, 0, NaN, Guid.Empty or an empty string instead of throwing, so callers such as
 * WebItem.OpenItemXml test for null and keep their defaults. Writers and readers come in pairs,
 * such as IntToXml and XmlToInt or GuidToXml and XmlToGuid, so text written by one is parsed by
 * the other.
 */
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Services;
using Melvato.Core.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Melvato.Core.Common.Helpers.Xml
{
	public static class XmlHelper
	{
		/// <summary>
		/// Only direct children are searched. The result is the first match in document order, or
		/// null.
		/// </summary>
		public static XElement SelectXElement(this XElement xelement, string name)
		{
			if (xelement.HasElements)
			{
				var find = xelement.Elements(name);

				int count = find.Count<XElement>();

				foreach (var result in find)
				{
					return result;      // first
				}
			}

			return null;
		}

		/// <summary>
		/// This returns the first attribute with the name on this element itself, or null.
		/// </summary>
		public static XAttribute SelectXAttribute(this XElement xelement, string name)
		{
			if (xelement.HasAttributes)
			{
				var find = xelement.Attributes(name);

				int count = find.Count<XAttribute>();

				foreach (var result in find)
				{
					return result;      // first
				}
			}

			return null;
		}

		public static XElement AddXElement(this XElement xroot, string name)
		{
			XElement element = new XElement(name);

			xroot.Add(element);

			return element;
		}

		public static XElement AddXElement(this XElement xroot, string name, string value)
		{
			XElement element = new XElement(name, value);

			xroot.Add(element);

			return element;
		}

		public static XAttribute AddXAttribute(this XElement xroot, string name, string value)
		{
			XAttribute attribute = new XAttribute(name, value);

			xroot.Add(attribute);

			return attribute;
		}

		public static XElement SelectAddXElement(this XElement xroot, string name)
		{
			XElement element = SelectXElement(xroot, name);

			if (element == null)
			{
				return AddXElement(xroot, name);
			}

			return element;
		}

		/// <summary>
		/// An existing element gets the new value only when the value is not null, so passing null
		/// keeps the stored text.
		/// </summary>
		public static XElement SelectAddXElement(this XElement xroot, string name, string value)
		{
			XElement element = SelectXElement(xroot, name);

			if (element == null)
			{
				return AddXElement(xroot, name, value);
			}

			try
			{
				if (value != null)
				{
					element.Value = value;
				}
			}
			catch
			{
			}

			return element;
		}

		/// <summary>
		/// An existing attribute is overwritten in place. Otherwise one is appended, so the element
		/// never gets two with the same name.
		/// </summary>
		public static XAttribute SelectAddXAttribute(XElement xroot, string name, string value)
		{
			XAttribute attribute = SelectXAttribute(xroot, name);

			if (attribute == null)
			{
				return AddXAttribute(xroot, name, value);
			}

			attribute.Value = value;

			return attribute;
		}

		public static XElement SelectDescendantsElement(this XElement xelement, string name, string attribute, string value)
		{
			try
			{
				// The match is case-insensitive. The result is null both when nothing matches and
				// when more than one descendant matches, because SingleOrDefault then throws. It
				// is also null when an earlier descendant with the tag lacks the attribute,
				// because the null cast makes Equals throw.
				return xelement.Descendants(name).SingleOrDefault(e => ((string)e.Attribute(attribute)).Equals(value, StringComparison.OrdinalIgnoreCase));
			}
			catch
			{
				return null;
			}
		}

		public static XAttribute SelectDescendantsXAttribute(XElement xelement, string attribute)
		{
			// The exact attribute name is tried first. If no descendant has it, the name is tried
			// again in lower case, so "Name" falls back to "name".
			XElement element = xelement.Descendants().Where(el => el.Attribute(attribute) != null).FirstOrDefault();

			if (element != null)
			{
				return element.Attribute(attribute);
			}

			element = xelement.Descendants().Where(el => el.Attribute(attribute.ToLower()) != null).FirstOrDefault();

			if (element != null)
			{
				return element.Attribute(attribute.ToLower());
			}

			return null;
		}

		public static List<XElement> SelectDescendantsXElementsList(XElement xelement, string name)
		{
			return xelement.Descendants(name).ToList<XElement>();
		}

		public static List<XAttribute> SelectDescendantsXAttributesList(XElement xelement, string attribute)
		{
			List<XAttribute> result = new List<XAttribute>();

			// The attributes are collected from all descendants in document order.
			List<XElement> elements = xelement.Descendants().Where(el => el.Attribute(attribute) != null).ToList<XElement>();

			foreach (XElement element in elements)
			{
				IEnumerable<XAttribute> attributes = element.Attributes(attribute);

				foreach (XAttribute attr in attributes)
				{
					result.Add(attr);
				}
			}

			return result;
		}

		public static XDocument OpenXmlFile(string filename)
		{
			XDocument doc = null;

			try
			{
				// FileHelper.OpenRead is tried first. On any failure the path is opened directly
				// with BOM detection, and the method returns null if both fail.
				try
				{
					using (var stream = FileHelper.OpenRead(filename))
					{
						doc = XDocument.Load(stream);
					}
				}
				catch
				{
					using (var stream = new StreamReader(filename, true))
					{
						doc = XDocument.Load(stream);
					}
				}
			}
			catch
			{
				return null;
			}

			return doc;
		}

		public static XDocument OpenXmlStream(Stream stream)
		{
			XDocument doc;

			try
			{
				// The stream is rewound so that one just written can be parsed. A stream that
				// cannot seek throws here and gives null.
				stream.Position = 0;

				doc = XDocument.Load(stream);
			}
			catch
			{
				return null;
			}

			return doc;
		}

		/// <summary>
		/// The document is written through FileHelper and then reported to IFileFunctions so the
		/// platform sees the changed file. Returns FileHelper.WriteFile's result, RESULT_OK when
		/// the file was written.
		/// </summary>
		public static int StoreXmlFile(this XDocument xdocument, string filename)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				xdocument.Save(stream);

				int result = FileHelper.WriteFile(filename, FileHelper.StreamToString(stream));

				// The platform is told about the file whatever result WriteFile returned.
				Mvx.IoCProvider.Resolve<IFileFunctions>().UpdateFile(filename);
				return result;
			}
		}

		public static int CheckXmlRoot(Stream stream, string root)
		{
			XDocument xdocument = OpenXmlStream(stream);

			if (xdocument != null)
			{
				XElement element = xdocument.Root;

				if (element == null)
				{
					return -13;
				}
				else if (element.Name != root)
				{
					return -13;
				}

				return 0;
			}

			return -11;
		}

		public static byte XmlToByte(string value)
		{
			try
			{
				// Null gives 0 through Convert. Text out of range or not a number, such as "300"
				// or "x", also gives 0.
				return Convert.ToByte(value);
			}
			catch
			{
				return 0;
			}
		}

		public static string ByteToXml(this byte value)
		{

			try
			{
				return value.ToString();
			}
			catch
			{
				return String.Empty;
			}
		}

		public static ushort XmlToUShort(string value)
		{

			try
			{
				// As with XmlToByte, null, text that is not a number and values outside 0 to 65535
				// all give 0.
				return Convert.ToUInt16(value);
			}
			catch
			{
				return 0;
			}
		}

		public static string UShortToXml(ushort value)
		{

			try
			{
				return value.ToString();
			}
			catch
			{
				return String.Empty;
			}
		}

		public static uint XmlToUInt(string value)
		{

			try
			{
				// Null, text that is not a number and negative or too-large values all give 0.
				return Convert.ToUInt32(value);
			}
			catch
			{
				return 0;
			}
		}

		public static string UIntToXml(this uint value)
		{

			try
			{
				return value.ToString();
			}
			catch
			{
				return String.Empty;
			}
		}

		public static uint HexXmlToUInt(this string value)
		{

			try
			{
				// Hex text that ValueHelper rejects gives 0.
				return ValueHelper.HexStrToUInt(value);
			}
			catch
			{
				return 0;
			}
		}

		public static string UIntToHexXml(this uint value)
		{

			try
			{
				return ValueHelper.UIntToHexStr(value, false);
			}
			catch
			{
				return String.Empty;
			}
		}

		public static int XmlToInt(this string value)
		{

			try
			{
				// For example, "42" gives 42, while "abc", "4.2" or a value past Int32.MaxValue
				// give 0.
				return Convert.ToInt32(value);
			}
			catch
			{
				return 0;
			}
		}

		public static string IntToXml(this int value)
		{

			try
			{
				return value.ToString();
			}
			catch
			{
				return String.Empty;
			}
		}

		public static double XmlToFloat(this string value)
		{
			// NaN marks a missing value here, and FloatToXml writes NaN back as an empty string.
			return ValueHelper.DecimalStringToFloat(value, Double.NaN);
		}

		public static double XmlToFloat(this string value, double def)
		{
			return ValueHelper.DecimalStringToFloat(value, def);
		}

		public static string FloatToXml(this double value)
		{
			try
			{
				if (!Double.IsNaN(value))
				{
					// G15 keeps up to 15 significant digits, so 0.1 stays "0.1". The current
					// culture may still put a comma as the decimal separator, which the overloads
					// below change.
					return value.ToString("G15");
				}
			}
			catch
			{
			}

			return String.Empty;
		}

		public static string FloatToXml(this double value, int decimalplaces)
		{
			try
			{
				if (!Double.IsNaN(value))
				{
					return ValueHelper.FloatToString(value, decimalplaces, false);
				}
			}
			catch
			{
			}

			return String.Empty;
		}

		public static string FloatToXml(this double value, int decimalplaces, string decimalseparator, bool trim)
		{
			try
			{
				if (!Double.IsNaN(value))
				{
					// Both "," and "." are turned into the wanted separator. For example, with
					// ",", "3.14" becomes "3,14".
					return ValueHelper.FloatToString(value, decimalplaces, trim).Replace(",", decimalseparator).Replace(XmlCommonConstants.DECIMAL_SEPARATOR, decimalseparator);
				}
			}
			catch
			{
			}

			return String.Empty;
		}

		public static string FloatToXml(this double value, int decimalplaces, string decimalseparator)
		{
			return FloatToXml(value, decimalplaces).Replace(",", decimalseparator).Replace(XmlCommonConstants.DECIMAL_SEPARATOR, decimalseparator);
		}

		public static string FloatToXml(this double value, string decimalseparator)
		{
			return FloatToXml(value).Replace(",", decimalseparator).Replace(XmlCommonConstants.DECIMAL_SEPARATOR, decimalseparator);
		}

		public static bool XmlToBoolean(this string value)
		{
			// The match is exact and case-sensitive, so "True" or "1" give false. A null value
			// throws.
			if (value.Equals(XmlCommonConstants.XML_TRUE))
			{
				return true;
			}

			return false;
		}

		public static string BooleanToXml(this bool value)
		{
			if (value)
			{
				return XmlCommonConstants.XML_TRUE;
			}

			return XmlCommonConstants.XML_FALSE;
		}

		public static DateTime XmlToDateTime(this string value)
		{
			return ValueHelper.ISO8601ToDateTime(value);
		}

		public static string DateTimeToXml(this DateTime value)
		{
			return ValueHelper.DateTimeToISO8601(value);
		}

		public static TimeSpan XmlToTimeSpanSeconds(this string value)
		{
			// Text that does not parse becomes 0 seconds through XmlToInt.
			return ValueHelper.SecondsToTimeSpan(XmlToInt(value));
		}

		public static string TimeSpanSecondsToXml(this TimeSpan value)
		{
			return XmlHelper.IntToXml(ValueHelper.TimeSpanToSeconds(value));
		}

		public static T XmlToEnum<T>(this string value)
		{
			return ValueHelper.StringToEnum<T>(value);
		}

		public static string EnumToXml<T>(this object value)
		{
			// The value is written only when its runtime type is exactly T. Any other value gives
			// "0".
			if (value.GetType() == typeof(T))
			{
				try
				{
					// Unboxing to int works only for an int-based enum. Other underlying types
					// throw, which is logged, and "0" is returned.
					return IntToXml((int)value);
				}
				catch(Exception exception)
				{
					Logger.ClassedError("XmlHelper", "EnumToXml: " + exception.Message);
				}
			}

			return "0";
		}

		/// <summary>
		/// Writes the enum's integer value, whatever its underlying type; "0" when it cannot be converted.
		/// </summary>
		public static string EnumToXml(this Enum value)
		{
			try
			{
				return IntToXml(Convert.ToInt32(value));
			}
			catch(Exception exception)
			{
				Logger.ClassedError("XmlHelper", "EnumToXml: " + exception.Message);
			}

			return "0";
		}

		public static string FlagsToXml<T>(object value)
		{
			// The value must be a boxed byte or a byte-based enum. Anything else throws
			// InvalidCastException, which this method does not catch.
			return IntToXml((byte)value);
		}

		public static Guid XmlToGuid(this string value)
		{
			try
			{
				// Null or malformed text gives Guid.Empty.
				return new Guid(value);
			}
			catch
			{
				return Guid.Empty;
			}
		}

		public static string GuidToXml(this Guid value)
		{
			// This is the default format: 32 lower-case hex digits in hyphenated groups, which
			// XmlToGuid parses back.
			return value.ToString();
		}

		public static string XmlToMultiline(string value)
		{
			// Bare "\n" endings become Environment.NewLine only when the text holds no
			// Environment.NewLine already. On Windows, "a\nb" becomes "a\r\nb", but "a\r\nb\nc" is
			// left as it is. Where the new line is "\n", the text never changes.
			if (!value.Contains(Environment.NewLine) && value.Contains("\n"))
			{
				value = value.Replace("\n", Environment.NewLine);
			}

			return value;
		}
	}
}
