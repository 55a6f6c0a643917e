/*
 * Builds a station's .xmlt path under the configured stations directory and resolves a "number-id"
 * key from the station data file back to a loaded station.
 */
using System;
using System.Collections.Generic;

using Commander.Core.Base.Model.Config;
using Commander.Core.Stations.Helper.Station;
using Commander.Core.Stations.Models;
using Commander.Core.Base.Helpers.Archive;
using Melvato.Core.Common.Helpers.File;

namespace Commander.Core.Stations.Helper.Xml
{
	internal class XmlStationHelper
	{
		internal static string XmlFilename( StationObject station )
		{
			string filename = StationsHelper.FileName(station);
			filename = System.IO.Path.ChangeExtension(filename, ".xmlt");

			filename = System.IO.Path.Combine(ConfigObject.Instance.StationsDirectory, filename);

			return filename;
		}

		internal static StationObject Station(string filename, Dictionary<Guid, StationObject> stationobjects)
		{
			// For "123-45" the number becomes "00000123" and the id 45; a non-numeric prefix stays
			// unpadded. A match needs both parts, with the number compared case-insensitively, and
			// the first match wins.
			if (filename.Contains("-"))
			{
				string stationnumber = filename.Substring(0, filename.IndexOf("-"));

				int number;
				if (int.TryParse(stationnumber, out number))
				{
					stationnumber = number.ToString("D8");
				}

				// Convert.ToUInt32 throws on a non-numeric id part rather than giving null.
				UInt32 sommerid = Convert.ToUInt32(filename.Remove(0, filename.IndexOf("-") + "-".Length));

				foreach (KeyValuePair<Guid, StationObject> pair in stationobjects)
				{
					if (stationnumber.ToUpper() == pair.Value.StationNumber.ToUpper() && sommerid == pair.Value.MelvatoID)
					{
						return pair.Value;
					}
				}
			}
			return null;
		}
	}
}
