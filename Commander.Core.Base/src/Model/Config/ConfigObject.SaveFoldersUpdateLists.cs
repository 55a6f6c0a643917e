/*
 * Saves the document folder and the default station id into the config XML file, converts
 * directories to and from a placeholder prefix, and raises property-changed notifications after
 * lists or units change. Both save methods open the config file or start an empty document, make
 * sure the root is named Commander, set one branch under it, and write the whole document back to
 * the same file. SaveStation picks which id to store by the program session. UpdateLists refreshes
 * the singleton lists before notifying the properties bound to them, while UpdateValues only
 * raises notifications.
 */
using Commander.Core.Base.Helpers.ProgramMode;
using Commander.Core.Base.Helpers.Roughness;
using Commander.Core.Base.Helpers.Spectrum.Constants;
using Commander.Core.Base.Helpers.Spectrum.Lists;
using Commander.Core.Base.Helpers.Unit;
using MvvmCross.ViewModels;
using Melvato.Core.Common.Helpers.Lists;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Melvato.Core.Common.Helpers.Xml;
using Melvato.Core.Connection.Helper.Bluetooth;
using System;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace Commander.Core.Base.Model.Config {
    /// <summary>
    /// Config object for side data
    /// </summary>
    public sealed partial class ConfigObject : MvxNotifyPropertyChanged {
        #region Public Methods

        /// <summary>Save folder</summary>
        private void SaveFolders() {
            var doc = XmlHelper.OpenXmlFile(_configfilename) ?? new XDocument();
            var rootnode = doc.Root;
            // A missing file or missing root gives a new Commander element, so the writes below
            // always target that root.
            if (rootnode == null || rootnode.Name != "Commander") {
                rootnode = new XElement("Commander");
                doc.Add(rootnode);
            }

            // Only the ProgramDirectories branch is set here; the document folder is stored as its
            // Path value.
            var root = XmlHelper.SelectAddXElement(rootnode, "ProgramDirectories");
            XmlHelper.SelectAddXElement(root, "Path", _documentdirectory);
            XmlHelper.StoreXmlFile(doc, _configfilename);
        }

        /// <summary>Save station</summary>
        public void SaveStation() {
            var doc = XmlHelper.OpenXmlFile(_configfilename) ?? new XDocument();
            var rootnode = doc.Root;
            if (rootnode == null || rootnode.Name != "Commander") {
                rootnode = new XElement("Commander");
                doc.Add(rootnode);
            }
            
            var station = XmlHelper.SelectAddXElement(rootnode, "Station");
            // A Profiler session stores _defaultstationid_rp under Station/RP-Commander/Default.
            // Any other session stores _defaultstationid under Station/Default, so each session
            // keeps its own default.
            if (ProgramSession == ProgramSession.Profiler)
                XmlHelper.SelectAddXElement(XmlHelper.SelectAddXElement(station, "RP-Commander"), "Default", XmlHelper.GuidToXml(_defaultstationid_rp));
            else {
                XmlHelper.SelectAddXElement(station, "Default", XmlHelper.GuidToXml(_defaultstationid));
            }
            XmlHelper.StoreXmlFile(doc, _configfilename);
        }
        #endregion

        #region Private Methods (files)

        /// <summary>Set directory (Placeholder)</summary>
        private string SetDirectory(string directory) {
            // Null input returns null. For example, with _documentdirectory "C:\Docs",
            // "C:\Docs\Data" becomes the placeholder followed by "\Data", and "D:\Other" is
            // returned unchanged, so stored paths do not depend on the document folder.
            return directory?.StartsWith(_documentdirectory, StringComparison.OrdinalIgnoreCase) == true ? directory.Replace(_documentdirectory, ConfigConstants.FOLDER_PLACEHOLDER) : directory;
        }

        /// <summary>Get directory (Placeholder)</summary>
        private string GetDirectory(string directory) {
            // Reverses SetDirectory by putting _documentdirectory back in place of the
            // placeholder. Unlike SetDirectory, it calls StartsWith directly, so the argument must
            // not be null.
            return directory.StartsWith(ConfigConstants.FOLDER_PLACEHOLDER, StringComparison.OrdinalIgnoreCase) ? directory.Replace(ConfigConstants.FOLDER_PLACEHOLDER, _documentdirectory) : directory;
        }
        #endregion

        #region Public Methods (lists)

        /// <summary>Force update of some lists</summary>
        public void UpdateLists() {
            // Each list is updated before the property notifications that depend on it, so bound
            // views read the new entries when they refresh.
            SpectrumDisplayModeList.Instance.Update();

            SpectrumUSHSpectrumXAxisList.Instance.Update();
            RaisePropertyChanged(() => SpectrumUSHXAxisType);
            RaisePropertyChanged(() => SelectedUSHSpectrumXAxis);

            // The unit lists are refreshed here, but no unit property is notified, since
            // UpdateValues does that separately.
            UnitDistanceList.Instance.Update();
            UnitVelocityList.Instance.Update();
            UnitDischargeList.Instance.Update();
            UnitAreaList.Instance.Update();

            RaisePropertyChanged(() => SpectrumDisplayMode);
            RaisePropertyChanged(() => SelectedSpectrumDisplayMode);

            // The roughness list is refreshed before ProfileRoughnessType is notified, keeping the
            // selected value consistent with its list.
            RoughnessTypesList.Instance.Update();
            RaisePropertyChanged(() => ProfileRoughnessType);

            BluetoothScanTypesList.Instance.Update();
            StartUpTypesList.Instance.Update();
            ShowHideList.Instance.Update();
        }

        #endregion

        #region Public Methods (Units)

        /// <summary>Update unit values</summary>
        public void UpdateValues() {
            // Nothing is recomputed here. Each notification only makes bindings read the unit
            // getter again.
            RaisePropertyChanged(() => UnitTypeDistance);
            RaisePropertyChanged(() => UnitTypeVelocity);
            RaisePropertyChanged(() => UnitTypeDischarge);
            RaisePropertyChanged(() => UnitTypeArea);
            RaisePropertyChanged(() => UnitTypeVoltage);
            RaisePropertyChanged(() => UnitConductivity);
            RaisePropertyChanged(() => UnitTypePercent);
            RaisePropertyChanged(() => UnitTypeTime);
            
            // This second group covers the TQ-prefixed unit properties and is raised in the same
            // call as the general units above.
            RaisePropertyChanged(() => UnitTypeTQDistanceLevel);
            RaisePropertyChanged(() => UnitTypeTQDistanceDissolution);
            RaisePropertyChanged(() => UnitTypeTQDischarge);
            RaisePropertyChanged(() => UnitTypeTQVolume);
            RaisePropertyChanged(() => UnitTypeTQConcentrationConductivity);
            RaisePropertyChanged(() => UnitTypeTQConcentrationAdditionConductivity);
            RaisePropertyChanged(() => UnitTypeTQConcentrationFluorescence);
            RaisePropertyChanged(() => UnitTypeTQConcentrationAdditionFluorescence);
            RaisePropertyChanged(() => UnitTypeTQMassConductivity);
            RaisePropertyChanged(() => UnitTypeTQMassFluorescence);
            RaisePropertyChanged(() => UnitTypeTQConductivity);
            RaisePropertyChanged(() => UnitTypeTQVoltage);
            RaisePropertyChanged(() => UnitTypeTQTime);
            RaisePropertyChanged(() => UnitTypeTQTemperature);
        }
        #endregion
    }
}
