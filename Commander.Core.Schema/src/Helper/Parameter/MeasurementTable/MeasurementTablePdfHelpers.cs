/*
 * Finds and opens a sensor's PDF data sheet. ShowPdf first lists the candidate language folders
 * under the sensor database directory: the configured language comes first, then English. It then
 * picks a model subfolder from the schema's device type. It opens the first file whose name
 * matches the sensor ID prefix, using the resolved PDF viewer. If no file matches, it returns
 * without showing anything.
 */
using Commander.Core.Base.Helpers.Device;
using Commander.Core.Base.Model.Config;
using Commander.Core.Base.Services;
using Commander.Core.Schema.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.File;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Commander.Core.Schema.Helper.Parameter.MeasurementTable
{
	public class MeasurementTablePdfHelpers
	{
		public static void ShowPdf(ushort sensorid, SchemaObject schema)
		{
			string path = Mvx.IoCProvider.Resolve<IUIEnvironment>().SensorDatabaseDirectory();

			List<string> folder = new List<string>();
			string lan = ConfigObject.Instance.Language.ToUpper();
			string path2;
			// English is skipped here so it is added once, last, as the fallback; for example,
			// language "de" gives folders "Pdf_DE" then "Pdf_EN".
			if (lan != "en".ToUpper())
			{
				path2 = Path.Combine(path, string.Format("{0}_{1}", "Pdf", lan.ToUpper()));
				if (FileHelper.FolderExists(path2))
				{
					folder.Add(path2);
				}
			}
			path2 = Path.Combine(path, string.Format("{0}_{1}", "Pdf", "en".ToUpper()));
			if (FileHelper.FolderExists(path2))
			{
				folder.Add(path2);
			}

			// Device types not listed in the switch keep "MRL-7".
			string deviceModel = "MRL-7";
			switch (schema.DeviceTypeID)
			{
				case DeviceConstants.DEV_BYTE_MRL6:
				case DeviceConstants.DEV_BYTE_MRL7:
				case DeviceConstants.DEV_BYTE_MRL8:
					{
						deviceModel = "MRL-7";
					}
					break;
				case DeviceConstants.DEV_BYTE_MAE:
					{
						deviceModel = "MRL-IE";
					}
					break;
			}
			// Name prefix, e.g. sensorid 7 gives "SDB_ID007"; D3 pads to at least three digits, so
			// 1234 gives "SDB_ID1234". Matching is by prefix not followed by a digit, so "SDB_ID100"
			// does not match "SDB_ID1000.pdf".
			string fileName = string.Format("{0}_{1}{2:D3}", "SDB", "ID", sensorid);
			foreach (var item in folder)
			{
				var folders = FileHelper.GetFoldersIn(item).ToList();
				foreach (var filePath1 in folders)
				{
					// The subfolder name must equal the model name, ignoring case.
					if (Path.GetFileName(filePath1).Equals(deviceModel, System.StringComparison.OrdinalIgnoreCase))
					{
						var files = FileHelper.GetFilesIn(filePath1).ToList();
						foreach (var filePath2 in files)
						{
							string name = Path.GetFileName(filePath2);
							if (name.IndexOf(fileName) == 0 && (name.Length == fileName.Length || !char.IsDigit(name[fileName.Length])))
							{
								// The first match wins, so a file in the language folder takes
								// precedence over one in the English folder.
								Mvx.IoCProvider.Resolve<IPdf>().ShowPdf(filePath2);
								return;
							}
						}
					}
				}
			}
		}
	}
}
