/*
 * Reads the Commander settings XML named by _configfilename and copies its ProgramDirectories and
 * MelvatoData sections into this object, and offers a parameterless Save that writes back to that
 * same file. Folder values go straight into private backing fields, while MelvatoData values are
 * assigned through properties. Each element is looked up on its own, so any subset of the file can
 * be present and only the values it contains are replaced. Some values depend on ProgramSession,
 * so that property must already hold the right session before loading.
 */
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Xml;

using System.Xml.Linq;

namespace Commander.Core.Base.Model.Config
{
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged
    {
        #region Methods
        /// <summary>
        /// Fills the folder fields and the MelvatoData properties from the settings file. A
        /// missing file, an unreadable document or a root not named "Commander" leaves every value
        /// as it was, and each missing element leaves only its own value untouched.
        /// </summary>
        private void LoadFolders()
        {
            // The existence check comes first, so OpenXmlFile is only asked to open a file that is
            // present.
            if (FileHelper.FileExists(_configfilename))
            {
                XDocument xml = XmlHelper.OpenXmlFile(_configfilename);
                // A null document ends loading here, and every field keeps its previous value.
                if (xml != null)
                {
                    XElement cfg = xml.Root;
                    // Comparing the XName with a plain string matches only a root with no XML
                    // namespace, so a namespaced Commander root is ignored just like a wrong name.
                    if (cfg != null && cfg.Name == "Commander")
                    {
                        XElement o = XmlHelper.SelectXElement(cfg, "ProgramDirectories");
                        if (o != null)
                        {
                            XElement x = XmlHelper.SelectXElement(o, "Path");
                            if (x != null)
                            {
                                string str = x.Value;
                                // Path is the only folder value that is checked. An empty string
                                // or a folder that no longer exists keeps the current
                                // _documentdirectory. For example, a Path naming a deleted folder
                                // changes nothing.
                                if (!string.IsNullOrEmpty(str) && FileHelper.FolderExists(str))
                                {
                                    // x.Value is read again here. It is the same text already
                                    // checked as str.
                                    _documentdirectory = x.Value;
                                }
                            }
                            // From here on, values are copied as they are, with no existence
                            // check. An empty element such as <FolderSchema/> sets the field to an
                            // empty string, while a missing element leaves it untouched.
                            x = XmlHelper.SelectXElement(o, "FolderSchema");
                            if (x != null)
                            {
                                _schemadirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderSetup");
                            if (x != null)
                            {
                                _setupdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderParameter");
                            if (x != null)
                            {
                                _parameterdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderFirmware");
                            if (x != null)
                            {
                                _firmwaredirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderConnections");
                            if (x != null)
                            {
                                _connectionsdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderStations");
                            if (x != null)
                            {
                                _stationsdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderData");
                            if (x != null)
                            {
                                _datadirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "SubfolderDataSetup");
                            if (x != null)
                            {
                                _datasetupdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "SubfolderDataImages");
                            if (x != null)
                            {
                                _dataimagesdirectory = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o, "FolderSpectrum");
                            if (x != null)
                            {
                                _spectrumdirectory = x.Value;
                            }
                            // The profile folder is read only for the four sessions listed. Every
                            // other session keeps _profiledirectory as it was, even when the file
                            // has a FolderProfile element.
                            switch (ProgramSession)
                            {
                                case ProgramSession.Commander:
                                case ProgramSession.QCommander:
                                case ProgramSession.RQCommanderOverlay:
                                case ProgramSession.SQCommander:
                                    x = XmlHelper.SelectXElement(o, "FolderProfile");
                                    if (x != null)
                                    {
                                        _profiledirectory = x.Value;
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                        // MelvatoData is read independently of ProgramDirectories, so either
                        // section may be absent without affecting the other.
                        XElement o1 = XmlHelper.SelectXElement(cfg, "MelvatoData");
                        if (o1 != null)
                        {
                            // This x is declared inside the MelvatoData block, separate from the
                            // one used for ProgramDirectories. Path and Folder are taken as they
                            // are, with no folder check.
                            XElement x = XmlHelper.SelectXElement(o1, "Path");
                            if (x != null)
                            {
                                MelvatoDataPath = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o1, "Folder");
                            if (x != null)
                            {
                                MelvatoDataFolder = x.Value;
                            }
                            x = XmlHelper.SelectXElement(o1, "Default");
                            if (x != null)
                            {
                                // The text is turned into a StationFolderDefault by XmlToEnum, so
                                // the element must hold text that this helper can convert.
                                MelvatoDataDefault = XmlHelper.XmlToEnum<Helpers.Database.StationFolderDefault>(x.Value);
                            }
                            x = XmlHelper.SelectXElement(o1, "Infos");
                            if (x != null)
                            {
                                // The Infos flag is stored under a per-session child element. Only
                                // TQ- and RP-Commander read one, so every other session keeps
                                // the current MelvatoDataInfos.
                                switch (ProgramSession)
                                {
                                    case ProgramSession.TQ:
                                        // x is reused to step from the Infos element down to its
                                        // child for this session. A missing child leaves
                                        // MelvatoDataInfos unchanged.
                                        x = XmlHelper.SelectXElement(x, "TQ-Commander");
                                        if (x != null)
                                        {
                                            MelvatoDataInfos = XmlHelper.XmlToBoolean(x.Value);
                                        }
                                        break;
                                    case ProgramSession.Profiler:
                                        // Profiler sessions read the RP-Commander child instead.
                                        // The conversion goes through XmlToBoolean in the same way
                                        // as in the TQ case.
                                        x = XmlHelper.SelectXElement(x, "RP-Commander");
                                        if (x != null)
                                        {
                                            MelvatoDataInfos = XmlHelper.XmlToBoolean(x.Value);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Passes the same _configfilename that LoadFolders reads to Save(string), so loading and
        /// then saving goes back to the same file.
        /// </summary>
        public void Save()
        {
            Save(_configfilename);
        }
        #endregion
    }
}
