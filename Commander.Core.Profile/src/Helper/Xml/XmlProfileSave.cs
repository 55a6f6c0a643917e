/*
 * Writes a profile model to an XML file. SaveProfileXmlFile builds the document in memory with a
 * root Profile element and a Version block. It then lets SaveProfileXml append the title,
 * parameters, profile items, discharge lines, compound roughness and reference measurements, and
 * only then stores the file. SaveProfileXml appends to whatever root it is given. Saving also
 * changes the model: the version is set, active automatic point and shape lines gain the Manual
 * flag, and calculations are rerun. After a successful write, the file name is recorded and the
 * modified flag is cleared.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Services;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models;
using MvvmCross;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System;
using System.Xml.Linq;

namespace Commander.Core.Profile.Helper.Xml
{
    /// <summary>
    /// Holds no state; both methods are static.
    /// </summary>
    public class XmlProfileSave
    {
        #region SaveProfileXmlFile

        /// <summary>
        /// Returns 0 on success and -10 when storing the file throws. Only exceptions from storing
        /// are caught. Any exception thrown while SaveProfileXml builds the content reaches the
        /// caller, and the model's file name and modified flag are left unchanged.
        /// </summary>
        internal static int SaveProfileXmlFile(string filename, ProfileModel profile)
        {
            XDocument xDocument = new XDocument();

            XElement xroot = new XElement("Profile");
            xDocument.Add(xroot);

            // save software version
            profile.Version = 2.9;
            // The environment supplies the assembly name and version written to Info.
            IUIEnvironment environment = Mvx.IoCProvider.Resolve<IUIEnvironment>();
            var node = XmlHelper.AddXElement(xroot, "Version");
            // Time records the local time of saving.
            XmlHelper.AddXElement(node, "Time", ValueHelper.DateTimeToISO8601(DateTime.Now));
            XmlHelper.AddXElement(node, "Info", $"{environment.AssemblyName()} {environment.AssemblyVersion()}");
            // ToString("0.0") follows the current culture, which may use a comma as the decimal
            // separator. The replace keeps the stored text as 2.9 in that case.
            XmlHelper.AddXElement(node, "Profile", 2.9.ToString("0.0").Replace(",", "."));

            // save profile
            SaveProfileXml(xroot, profile);

            int result;

            try
            {
                XmlHelper.StoreXmlFile(xDocument, filename);

                result = 0;
            }
            catch
            {
                result = -10;
            }

            // Only a successful store moves the model to the new file name and clears its modified
            // mark, so after a failed save the model still counts as unsaved.
            if (result == 0)
            {
                profile.FileName = filename;
                profile.Modified = false;
            }

            return result;
        }

        #endregion SaveProfileXmlFile

        #region XML

        public static int SaveProfileXml(XElement xroot, ProfileModel profile)
        {
            var node = XmlHelper.AddXElement(xroot, "Info");
            XmlHelper.AddXElement(node, "Title", profile.Title);

            node = XmlHelper.AddXElement(xroot, "Param");
            XmlHelper.AddXElement(node, "Session", XmlHelper.EnumToXml<ProgramSession>(profile.ProgramSession));
            // Unit stores the reciprocal of the unit's factor, so a factor of 0.01 is written as
            // 100. UnitDistance has to be a key of UnitDictionary.
            XmlHelper.AddXElement(node, "Unit", XmlHelper.FloatToXml(1 / UnitDistanceList.Instance.UnitDictionary[profile.UnitDistance].Factor));
            XmlHelper.AddXElement(node, "ZCorr", XmlHelper.FloatToXml(profile.ZCorr));
            // The stored HCorr combines HCorr and ZCorr, with signs chosen by the height input
            // type. With HCorr 1.5 and ZCorr 0.5, Height writes -2.0, DistanceToGround writes 1.0
            // and any other input type writes 2.0.
            switch (profile.HeightInput)
            {
                case ProfileInputTypes.Height:
                    XmlHelper.AddXElement(node, "HCorr", XmlHelper.FloatToXml(-profile.HCorr - profile.ZCorr));
                    break;

                case ProfileInputTypes.DistanceToGround:
                    XmlHelper.AddXElement(node, "HCorr", XmlHelper.FloatToXml(profile.HCorr - profile.ZCorr));
                    break;

                default:
                    XmlHelper.AddXElement(node, "HCorr", XmlHelper.FloatToXml(profile.HCorr + profile.ZCorr));
                    break;
            }
            XmlHelper.AddXElement(node, "YCorr", XmlHelper.FloatToXml(profile.YCorr));
            XmlHelper.AddXElement(node, "YInversion", XmlHelper.BooleanToXml(profile.YInversion));
            XmlHelper.AddXElement(node, "ZInversion", XmlHelper.BooleanToXml(profile.ZInversion));
            XmlHelper.AddXElement(node, "WInversion", XmlHelper.BooleanToXml(profile.WInversion));
            XmlHelper.AddXElement(node, "HInput", XmlHelper.BooleanToXml(profile.HInput));
            XmlHelper.AddXElement(node, "WallRoughness", XmlHelper.FloatToXml(profile.Roughness));
            XmlHelper.AddXElement(node, "Slope", XmlHelper.FloatToXml(profile.Slope));

            // Radar position and cone are nested under Param.
            var nodevel = XmlHelper.AddXElement(node, "Radar");
            XmlHelper.AddXElement(nodevel, "PosWidth", XmlHelper.FloatToXml(profile.RadarYPos));
            XmlHelper.AddXElement(nodevel, "PosHeight", XmlHelper.FloatToXml(profile.RadarZPos));
            XmlHelper.AddXElement(nodevel, "Cone", XmlHelper.FloatToXml(profile.RadarCone));

            var nodelines = XmlHelper.AddXElement(node, "DischargeLines");
            XmlHelper.AddXElement(nodelines, "Type", XmlHelper.EnumToXml<DischargeLinesModes>(profile.DischargeLinesMode));
            XmlHelper.AddXElement(nodelines, "Number", XmlHelper.IntToXml(profile.DischargeLinesCount));
            XmlHelper.AddXElement(nodelines, "Maximum", XmlHelper.FloatToXml(profile.DischargeLinesMaximum));
            XmlHelper.AddXElement(nodelines, "Minimum", XmlHelper.FloatToXml(profile.DischargeLinesMinimum));

            var nodelinespacing = XmlHelper.AddXElement(node, "LineSpacing");
            XmlHelper.AddXElement(nodelinespacing, "Maximum", XmlHelper.FloatToXml(profile.LineSpacingMaximum));
            XmlHelper.AddXElement(nodelinespacing, "Active", XmlHelper.BooleanToXml(profile.LineSpacingActive));

            // Sediment values are written only in the Points and Shape modes. Other modes
            // leave these elements out entirely.
            if ((profile.ProfileMode == ProfileModes.Points) || (profile.ProfileMode == ProfileModes.Shape))
            {
                XmlHelper.AddXElement(node, "Sediment", XmlHelper.FloatToXml(profile.Sediment));
                XmlHelper.AddXElement(node, "SedimentRoughness", XmlHelper.FloatToXml(profile.SedimentRoughness));
            }

            node = XmlHelper.AddXElement(xroot, "Items");
            // Each profile item writes its own element under Items, in list order.
            foreach (var item in profile.ProfileList.ProfileItems)
            {
                item.SaveItemXml(node);
            }

            node = XmlHelper.AddXElement(xroot, "Lines");
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                bool notsave = false;
                // Automatic point and shape lines are written only when active. An active one gets
                // the Manual flag on the model item itself, so the flag stays set after saving;
                // ItemMode itself is not written to the file. Automatic lines of other types are
                // written without any change.
                if (item.ItemMode.HasFlag(DischargeItemModes.Automatic))
                {
                    switch (item.ItemType)
                    {
                        case DischargeItemTypes.Point:
                        case DischargeItemTypes.Shape:
                            {
                                if (item.Active)
                                {
                                    item.ItemMode |= DischargeItemModes.Manual;
                                }
                                else
                                {
                                    notsave = true;
                                }
                            }
                            break;
                    }
                }
                if (!notsave)
                {
                    // AreaRed lines store Area. Every other type stores KFactor and KFactorType
                    // instead. Both forms store Active and the height ZPos.
                    switch (item.ItemType)
                    {
                        case DischargeItemTypes.AreaRed:
                            {
                                var nodeitem = XmlHelper.AddXElement(node, "Item");
                                XmlHelper.AddXElement(nodeitem, "Active", XmlHelper.BooleanToXml(item.Active));
                                XmlHelper.AddXElement(nodeitem, "Height", XmlHelper.FloatToXml(item.ZPos));
                                XmlHelper.AddXElement(nodeitem, "Area", XmlHelper.FloatToXml(item.Area));
                            }
                            break;

                        default:
                            {
                                var nodeitem = XmlHelper.AddXElement(node, "Item");
                                XmlHelper.AddXElement(nodeitem, "Active", XmlHelper.BooleanToXml(item.Active));
                                XmlHelper.AddXElement(nodeitem, "Height", XmlHelper.FloatToXml(item.ZPos));
                                XmlHelper.AddXElement(nodeitem, "KFactor", XmlHelper.FloatToXml(item.KFactor));
                                XmlHelper.AddXElement(nodeitem, "KFactorType", XmlHelper.EnumToXml<KFactorTypes>(item.KFactorType));
                            }
                            break;
                    }
                }
            }

            // An empty roughness list produces no Compound element at all, rather than an empty
            // one.
            if (profile.RoughnessList.RoughnessItems.Count > 0)
            {
                node = XmlHelper.AddXElement(xroot, "Compound");
                foreach (var item in profile.RoughnessList.RoughnessItems)
                {
                    // Only YFrom, YTo and Roughness are written per item; Width is not.
                    var nodeitem = XmlHelper.AddXElement(node, "Item");
                    XmlHelper.AddXElement(nodeitem, "YFrom", XmlHelper.FloatToXml(item.YFrom));
                    XmlHelper.AddXElement(nodeitem, "YTo", XmlHelper.FloatToXml(item.YTo));
                    XmlHelper.AddXElement(nodeitem, "Roughness", XmlHelper.FloatToXml(item.Roughness));
                }
            }

            // Like Compound, Reference is left out when there are no reference items.
            if (profile.ReferenceList.ReferenceItems.Count > 0)
            {
                node = XmlHelper.AddXElement(xroot, "Reference");
                foreach (var item in profile.ReferenceList.ReferenceItems)
                {
                    // Each reference item stores its radar height, the velocity and the discharge.
                    var nodeitem = XmlHelper.AddXElement(node, "Item");
                    XmlHelper.AddXElement(nodeitem, "PosHeight", XmlHelper.FloatToXml(item.RadarZPos));
                    XmlHelper.AddXElement(nodeitem, "Velocity", XmlHelper.FloatToXml(item.RadarVelocity));
                    XmlHelper.AddXElement(nodeitem, "Discharge", XmlHelper.FloatToXml(item.ReferenceDischarge));
                }
            }

            // dies nicht sparen, da Berechnung teilweise falsch gespeichert ist
            ProfileModel.Instance.UpdateCalculations(false);

            // The recalculation just above runs on the shared ProfileModel.Instance, not on the
            // profile passed in. The method returns 0 on every path.
            return 0;
        }

        #endregion XML
    }
}
