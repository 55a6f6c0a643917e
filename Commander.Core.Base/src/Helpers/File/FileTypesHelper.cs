/*
 * Adds a FileType extension method on strings that maps a file name's extension to a FileTypes
 * value. Matching ignores case, and blank names, names without an extension and unknown extensions
 * give None. For .csv the result depends on the program session held in ConfigObject.
 */
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using System.IO;

namespace Commander.Core.Base.Helpers.File
{
	public static class FileTypesHelper
	{
		public static FileTypes FileType(this string filename)
		{
			if (string.IsNullOrWhiteSpace(filename))
			{
				return FileTypes.None;
			}

			// GetExtension keeps the leading dot and only the last extension, so
			// "data.backup.xmla" gives ".xmla" and "notes.xml.zip" gives Zip.
			var extension = Path.GetExtension(filename);
			if (string.IsNullOrWhiteSpace(extension))
			{
				return FileTypes.None;
			}

			// Upper-casing both sides makes "PLAN.XMLD" map to XmlParamDevice; ToUpper uses the
			// current culture.
			if (extension.ToUpper() == ".xmld".ToUpper())
			{
				return FileTypes.XmlParamDevice;
			}

			if (extension.ToUpper() == ".xmla".ToUpper())
			{
				return FileTypes.XmlParamDevices;
			}

			if (extension.ToUpper() == ".xmlt".ToUpper())
			{
				return FileTypes.XmlStation;
			}

			if (extension.ToUpper() == ".xmlp".ToUpper())
			{
				return FileTypes.XmlProfile;
			}

			if (extension.ToUpper() == ".xmlw".ToUpper())
			{
				return FileTypes.XmlProfiler;
			}

			if (extension.ToUpper() == ".tqz".ToUpper())
			{
				return FileTypes.Tqz;
			}

			// The first .csv check always returns, so the later .csv check is never reached;
			// outside TQ-Commander a .csv file is read as MelvatoXF.
			if (extension.ToUpper() == ".csv".ToUpper())
			{
				switch (ConfigObject.Instance.ProgramSession)
				{
					case ProgramSession.TQ:
						return FileTypes.Csv;
					default:
						return FileTypes.MelvatoXF;
				}
			}

			// The whole last extension is compared, so ".xmld" never falls through to this plain
			// ".xml" check.
			if (extension.ToUpper() == ".xml".ToUpper())
			{
				return FileTypes.Xml;
			}

			if (extension.ToUpper() == ".zip".ToUpper())
			{
				return FileTypes.Zip;
			}

			if (extension.ToUpper() == ".csv".ToUpper())
			{
				return FileTypes.Csv;
			}

			if (extension.ToUpper() == ".jpg".ToUpper())
			{
				return FileTypes.Jpg;
			}

			if (extension.ToUpper() == ".png".ToUpper())
			{
				return FileTypes.Png;
			}

			if (extension.ToUpper() == ".pdf".ToUpper())
			{
				return FileTypes.Pdf;
			}

			// Also returned for near variants such as ".jpeg".
			return FileTypes.None;
		}
	}
}
