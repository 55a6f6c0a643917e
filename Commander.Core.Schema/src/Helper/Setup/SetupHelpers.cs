/*
 * Stores and restores a device setup as an XML file in the configured setup directory, keyed by an
 * ID and a CRC. Both public methods reject a CRC of 0xFFFF and any schema whose SystemID is below
 * 40500, then build the same path through SetupFileName. Saving clears older files for the same ID
 * before writing. Loading fills the given schema in place. On success both clear the schema's file
 * name and mark its source as the device.
 */
using System;
using System.IO;
using Commander.Core.Base.Model.Config;
using Commander.Core.Schema.Helper.Schema.Constants;
using Commander.Core.Schema.Helper.Xml;
using Commander.Core.Schema.Models;
using Melvato.Core.Common.Helpers.File;
using AuthorizationType = Commander.Core.Base.Helpers.ProgramMode.AuthorizationType;

namespace Commander.Core.Schema.Helper.Setup
{
    /// <summary>
    /// Additional methods that use a project "Schema". 
    /// </summary>
    public class SetupHelpers
    {
        public static bool SaveSetup(SchemaObject schema, uint sommerid, ushort crc)
        {
            // A ushort can only meet this test at 0xFFFF, so that one value counts as no valid
            // CRC.
            if (crc >= 0xFFFF) { return false; }

            if (!CheckSchema(schema)) { return false; }

            // Example offline: sommerid 123 with crc 0x1A gives "00000123_001A.xmld" inside the
            // setup directory.
            string fileName = SetupFileName(sommerid, crc);

            // we can assume the setup is saved correctly, if the file exists!
            if (FileHelper.FileExists(fileName)) { return false; }

            // remove old setups
            OldFiles(sommerid);

            // OldFiles runs first, so the file written here is not removed by it, even though its
            // name shares the same ID prefix.
            int result = XmlParamSave.SaveParamXmlFile(fileName, schema);
            // Only a zero result counts as a successful save.
            if (result == 0)
            {
                schema.FileName = "";
                schema.Source = SchemaSource.Device;

                return true;
            }

            return false;
        }

        public static bool CheckOpenSetup(SchemaObject schema, uint sommerid, ushort crc)
        {
            // online version doesn't read/save setups
            if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Online) { return false; }

            if (crc >= 0xFFFF) { return false; }

            if (!CheckSchema(schema)) { return false; }

            string fileName = SetupFileName(sommerid, crc);

            // file doesn't exist
            if (!FileHelper.FileExists(fileName)) { return false; }

            // The load overwrites fields of the schema, so the overlay number is saved first and
            // put back afterwards.
            byte orgOverlayNumber = schema.OverlayNumber;

            int result = XmlParamLoad.LoadParamXmlFile(fileName, schema, true);
            // Both 0 and -35 are treated as a usable loaded setup, while -34 causes the stored
            // file to be deleted.
            if (result == 0 || result == (-35))
            {
                schema.FileName = "";
                schema.Source = SchemaSource.Device;

                // info: don't overwrite the overlay number
                schema.OverlayNumber = orgOverlayNumber;

                return true;
            }
            else if (result == (-34))
            {
                // remove setup
                FileHelper.DeleteFile(fileName);
            }
            return false;
        }

        #region private methods 

        private static bool CheckSchema(SchemaObject schema)
        {
            // Schemas with a SystemID below 40500 are never saved or loaded.
            if (schema.SystemID < 40500) { return false; }

            return true;
        }

        /// <summary>
        /// Returns the filename with an extension. 
        /// Adds "_S" (Online-Version) to the filename. 
        /// </summary>
        private static string SetupFileName(uint sommerid, ushort crc)
        {
            // "D8" pads the ID to eight digits and "X4" writes the CRC as four uppercase hex
            // digits.
            string fileName = sommerid.ToString("D8") + "_" + crc.ToString("X4");
            if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Online)
            {
                fileName += "_" + "S";
            }

            // extension
            fileName = Path.ChangeExtension(fileName, ".xmld");
            // filename and setup directory 
            fileName = Path.Combine(ConfigObject.Instance.SetupDirectory, fileName);

            return fileName;
        }

        /// <summary>
        /// Deletes or backup old setup files depending on the mode. 
        /// </summary>
        private static void OldFiles(uint sommerid)
        {
            foreach (string file in FileHelper.GetFilesIn(ConfigObject.Instance.SetupDirectory))
            {
                // Both sides are uppercased, so the extension check ignores case.
                if (Path.GetExtension(file).ToUpper() == (".xmld").ToUpper())
                {
                    string name = Path.GetFileName(file);

                    // file found
                    if (name.StartsWith(sommerid.ToString("D8")))
                    {
                        bool delete;

                        if (ConfigObject.Instance.AuthorizationType == AuthorizationType.Online)
                        {
                            // In online mode only "_S" files for this ID are cleared; the branch
                            // below clears only the files without "_S", so each mode leaves the
                            // other mode's setups alone.
                            delete = Path.GetFileNameWithoutExtension(name).EndsWith("_S") ? true : false;
                        }
                        else
                        {
                            delete = Path.GetFileNameWithoutExtension(name).EndsWith("_S") ? false/*not delete*/ : true;
                        }

                        if (delete)
                        {
                            if (ConfigObject.Instance.SetupBackup)
                            {
                                // The backup gets the extension ".~xmld", so later scans for
                                // ".xmld" skip it.
                                name = Path.ChangeExtension(file, ".~" + "xmld");
                                FileHelper.TryMove(file, name, true);
                            }
                            else
                            {
                                FileHelper.DeleteFile(file);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
