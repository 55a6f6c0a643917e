using System;
using System.Collections.Generic;
using System.IO;

namespace Melvato.Core.Common.Helpers.Ini
{
	/// <summary>
	/// Reads an INI file ("[section]" lines, "key=value" lines, ';' or '#' comments). Section and
	/// key names ignore case; the first occurrence of a key in a section counts.
	/// </summary>
	public class IniFile
	{
		private readonly Dictionary<string, Dictionary<string, string>> _sections =
			new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// A missing or unreadable file gives an empty INI.
		/// </summary>
		public IniFile(string filename)
		{
			if (!System.IO.File.Exists(filename))
			{
				return;
			}
			try
			{
				Parse(System.IO.File.ReadAllLines(filename));
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		private void Parse(IEnumerable<string> lines)
		{
			Dictionary<string, string> section = null;
			foreach (string raw in lines)
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
				{
					continue;
				}
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					string name = line.Substring(1, line.Length - 2).Trim();
					if (!_sections.TryGetValue(name, out section))
					{
						section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						_sections.Add(name, section);
					}
					continue;
				}
				int equal = line.IndexOf('=');
				if (section == null || equal <= 0)
				{
					continue;
				}
				string key = line.Substring(0, equal).Trim();
				string value = line.Substring(equal + 1).Trim();
				if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
				{
					value = value.Substring(1, value.Length - 2);
				}
				if (!section.ContainsKey(key))
				{
					section.Add(key, value);
				}
			}
		}

		/// <summary>
		/// The value of the key in the section, or def when either is missing.
		/// </summary>
		public string GetValue(string section, string key, string def)
		{
			if (section != null && key != null && _sections.TryGetValue(section, out Dictionary<string, string> keys) && keys.TryGetValue(key, out string value))
			{
				return value;
			}
			return def;
		}
	}
}
