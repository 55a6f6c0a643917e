using System.IO;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.File;
using Commander.Core.Database.Models.Items.Database;

namespace Commander.Core.Database.Helper.Database.Station.Xml
{
	internal class XmlDatabaseStationHelper
	{
		internal static string XmlFilename(DatabaseStationObject station)
		{
			// Example: the ID A/1 gives ST_A_1.xml if the invalid character is replaced with an
			// underscore, inside the stations directory.
			string FileName = FileHelper.ReplaceInvalidFileCharacters(station.StationID);
			FileName = "ST_" + FileName;
			// The extension is appended, so any text after a dot in the ID is kept in the
			// file name.
			FileName = FileName + ".xml";
			FileName = Path.Combine(ConfigObject.Instance.MelvatoDataStationsDirectory, FileName);
			return FileName;
		}
	}
}
