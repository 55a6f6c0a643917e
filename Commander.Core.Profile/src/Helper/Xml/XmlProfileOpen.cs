/*
 * Loads a profile from an XML file into an existing ProfileModel. OpenProfileXmlFile checks that
 * the file exists and that its root element is named Profile, then hands the root to
 * OpenProfileXml. On success it applies session-specific limits on the discharge-line mode,
 * records the file name and clears the modified flag. OpenProfileXml clears the model and reads
 * the Version, Info, Param, Items, Lines, Compound and Reference sections in that order. It
 * interleaves recalculation calls so that later steps see the shape extents and discharge items
 * built by earlier ones. Both methods report errors as negative integers and success as 0.
 */
using Commander.Core.Base.Helpers.Unit;
using Commander.Core.Base.Model.Config;
using Commander.Core.Profile.Helper.Discharge;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers.File;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Melvato.Core.Common.Helpers.Xml;
using System.Xml.Linq;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Helper.Xml
{
    /// <summary>
    /// Holds only static methods; the ProfileModel passed in carries all state between the steps.
    /// </summary>
    public class XmlProfileOpen
    {
        /// <summary>
        /// Returns -14 when the file is missing. Returns -13 when the file cannot be opened as XML,
        /// has no root, or has a root not named Profile. Otherwise it returns whatever
        /// OpenProfileXml returns. The model is only touched once the root passes these checks, so
        /// a failed check leaves it unchanged; once parsing starts, the model has already been
        /// cleared.
        /// </summary>
        internal static int OpenProfileXmlFile(string filename, ProfileModel profile)
        {
            if (FileHelper.FileExists(filename) == false) { return -14; }
            var doc = XmlHelper.OpenXmlFile(filename);
            if (doc == null) { return -13; }

            var xroot = doc.Root;
            if (xroot == null) { return -13; }

            if (xroot.Name != "Profile") { return -13; }

            var res = OpenProfileXml(xroot, profile);
            // The session adjustments and the FileName/Modified update run only on a 0 result.
            if (res == 0)
            {
                switch (ConfigObject.Instance.ProgramSession)
                {
                    case ProgramSession.Commander:
                        // When the configuration limits Commander sessions to standard lines, any
                        // other mode read from the file is replaced, the discharge list is cleared
                        // and all items are reactivated.
                        if (ConfigSession.Instance.CommanderProfileStandardOnly && profile.DischargeLinesMode != DischargeLinesModes.Standard)
                        {
                            // The caller's Loading value is captured and restored in finally, so
                            // it comes back even if clearing or reactivating the list throws; the
                            // changes themselves run with Loading false.
                            var loading = profile.Loading;
                            try
                            {
                                profile.DischargeLinesMode = DischargeLinesModes.Standard;
                                profile.Loading = false;
                                profile.DischargeList.Clear();
                                profile.DischargeList.ActivateAllItems(true);
                            }
                            finally
                            {
                                profile.Loading = loading;
                            }
                        }
                        break;
                    case ProgramSession.RQCommanderOverlay:
                        // RQ-Commander overlay sessions that allow only mouse-move lines switch to MouseMove
                        // and redistribute the lines. Here Loading is cleared before the mode
                        // changes, the reverse of the order used in the Commander branch.
                        if (ConfigSession.Instance.OverlayProfileMouseMoveOnly && profile.DischargeLinesMode != DischargeLinesModes.MouseMove)
                        {
                            var loading = profile.Loading;
                            try
                            {
                                profile.Loading = false;
                                profile.DischargeLinesMode = DischargeLinesModes.MouseMove;
                                profile.DischargeList.DistributeAllItems();
                            }
                            finally
                            {
                                profile.Loading = loading;
                            }
                        }
                        break;
                }

                // Set last, after the session adjustments, so the opened profile is marked
                // unmodified even though those adjustments changed its properties.
                profile.FileName = filename;
                profile.Modified = false;
            }

            return res;
        }

        /// <summary>
        /// Fills profile from a Profile root element and returns -13 for a null root; in every
        /// other case it returns 0, since result is never changed. Missing sections and elements
        /// are skipped and leave the value profile.Clear gave them, except where an explicit
        /// default is written below. The order of calls matters: shape items must exist before
        /// UpdateMinMax, extents before the radar and sediment checks, and discharge lines before
        /// the automatic-line and calculation updates.
        /// </summary>
        public static int OpenProfileXml(XElement xroot, ProfileModel profile)
        {
            if (xroot == null) { return -13; }
            var result = 0;

            // Defaults to true and only Param/Automatic changes it. It is passed to each discharge
            // line's OpenItemXml, so it must be read before the Lines section.
            var zposauto = true;

            // Cleared first so nothing from a previously loaded profile mixes with the file's
            // content.
            profile.Clear();

            // Version
            var xversion = XmlHelper.SelectXElement(xroot, "Version");
            // A missing Version section or Version/Profile element yields 1.0, and XmlToFloat also
            // gets 1.0 as its fallback. The version is tested later against 2.3 to decide whether
            // automatic lines are deactivated.
            if (xversion != null)
            {
                var xprofileversion = XmlHelper.SelectXElement(xversion, "Profile");
                if (xprofileversion != null)
                {
                    profile.Version = XmlHelper.XmlToFloat(xprofileversion.Value, 1.0);
                }
                else { profile.Version = 1.0; }
            }
            else { profile.Version = 1.0; }

            // Info
            var xInfo = XmlHelper.SelectXElement(xroot, "Info");
            if (xInfo != null)
            {
                var xtitle = XmlHelper.SelectXElement(xInfo, "Title");
                if (xtitle != null)
                {
                    profile.Title = xtitle.Value;
                }
            }

            // Settings
            var xparam = XmlHelper.SelectXElement(xroot, "Param");
            if (xparam != null)
            {
                var xsession = XmlHelper.SelectXElement(xparam, "Session");
                if (xsession != null)
                {
                    // Without a Session element the enum's default value is stored.
                    profile.ProgramSession = XmlHelper.XmlToEnum<ProgramSession>(xsession.Value);
                }
                else { profile.ProgramSession = default(ProgramSession); }

                xsession = XmlHelper.SelectXElement(xparam, "Unit");
                if (xsession != null)
                {
                    // The file stores the reciprocal of the factor, so a Unit value of 1000 makes
                    // the lookup receive 1.0 / 1000 = 0.001.
                    profile.UnitDistance = UnitDistanceList.Instance.TypeFromFactor(1.0 / XmlHelper.XmlToFloat(xsession.Value));
                }

                xsession = XmlHelper.SelectXElement(xparam, "Automatic");
                if (xsession != null)
                {
                    zposauto = XmlHelper.XmlToBoolean(xsession.Value);
                }

                xsession = XmlHelper.SelectXElement(xparam, "ZInversion");
                if (xsession != null)
                {
                    profile.ZInversion = XmlHelper.XmlToBoolean(xsession.Value);
                }
                else
                {
                    // Old (V3.0.0.5 und kleiner)
                    xsession = XmlHelper.SelectXElement(xparam, "ZDistance");
                    if (xsession != null)
                    {
                        profile.ZInversion = XmlHelper.XmlToBoolean(xsession.Value);
                        profile.WInversion = profile.ZInversion;
                    }
                }

                xsession = XmlHelper.SelectXElement(xparam, "WInversion");
                if (xsession != null)
                {
                    profile.WInversion = XmlHelper.XmlToBoolean(xsession.Value);
                }
                else if (XmlHelper.SelectXElement(xparam, "ZInversion") != null || XmlHelper.SelectXElement(xparam, "ZDistance") == null) { profile.WInversion = false; }

                xsession = XmlHelper.SelectXElement(xparam, "HInput");
                if (xsession != null)
                {
                    profile.HInput = XmlHelper.XmlToBoolean(xsession.Value);
                }
                else { profile.HInput = false; }

                xsession = XmlHelper.SelectXElement(xparam, "ZCorr");
                if (xsession != null)
                {
                    profile.ZCorr = XmlHelper.XmlToFloat(xsession.Value);
                }

                xsession = XmlHelper.SelectXElement(xparam, "HCorr");
                if (xsession != null)
                {
                    profile.HCorr = XmlHelper.XmlToFloat(xsession.Value);
                }

                // Runs whenever Param exists, even if ZCorr or HCorr were absent, and folds ZCorr
                // into HCorr according to HeightInput as it stands on the model at this point.
                // With HCorr 0.5 and ZCorr 0.2: Height gives -0.5 - 0.2 = -0.7, DistanceToGround
                // gives 0.5 + 0.2 = 0.7, and any other input type gives 0.5 - 0.2 = 0.3.
                switch (profile.HeightInput)
                {
                    case ProfileInputTypes.Height: profile.HCorr = -profile.HCorr - profile.ZCorr; break;
                    case ProfileInputTypes.DistanceToGround: profile.HCorr = profile.HCorr + profile.ZCorr; break;
                    default: profile.HCorr = profile.HCorr - profile.ZCorr; break;
                }

                xsession = XmlHelper.SelectXElement(xparam, "YCorr");
                if (xsession != null)
                {
                    profile.YCorr = XmlHelper.XmlToFloat(xsession.Value);
                }

                xsession = XmlHelper.SelectXElement(xparam, "YInversion");
                if (xsession != null)
                {
                    profile.YInversion = XmlHelper.XmlToBoolean(xsession.Value);
                }

                xsession = XmlHelper.SelectXElement(xparam, "WallRoughness");
                if (xsession != null)
                {
                    profile.Roughness = XmlHelper.XmlToFloat(xsession.Value);
                }

                xsession = XmlHelper.SelectXElement(xparam, "Slope");
                if (xsession != null)
                {
                    profile.Slope = XmlHelper.XmlToFloat(xsession.Value);
                }

                // A PosWidth read here is overwritten further down when the program runs a
                // Profiler session.
                xsession = XmlHelper.SelectXElement(xparam, "Radar");
                if (xsession != null)
                {
                    var xradar = XmlHelper.SelectXElement(xsession, "PosWidth");
                    if (xradar != null)
                    {
                        profile.RadarYPos = XmlHelper.XmlToFloat(xradar.Value);
                    }

                    xradar = XmlHelper.SelectXElement(xsession, "PosHeight");
                    if (xradar != null)
                    {
                        profile.RadarZPos = XmlHelper.XmlToFloat(xradar.Value);
                    }

                    xradar = XmlHelper.SelectXElement(xsession, "Cone");
                    if (xradar != null)
                    {
                        profile.RadarCone = XmlHelper.XmlToFloat(xradar.Value);
                    }
                }

                // The mode read here later decides which discharge calculations run and whether
                // automatic lines stay active. OpenProfileXmlFile may replace it after loading.
                xsession = XmlHelper.SelectXElement(xparam, "DischargeLines");
                if (xsession != null)
                {
                    var xsetting = XmlHelper.SelectXElement(xsession, "Type");
                    if (xsetting != null)
                    {
                        profile.DischargeLinesMode = XmlHelper.XmlToEnum<DischargeLinesModes>(xsetting.Value);
                    }

                    xsetting = XmlHelper.SelectXElement(xsession, "Number");
                    if (xsetting != null)
                    {
                        profile.DischargeLinesCount = XmlHelper.XmlToInt(xsetting.Value);
                    }

                    xsetting = XmlHelper.SelectXElement(xsession, "Maximum");
                    if (xsetting != null)
                    {
                        profile.DischargeLinesMaximum = XmlHelper.XmlToFloat(xsetting.Value);
                    }

                    xsetting = XmlHelper.SelectXElement(xsession, "Minimum");
                    if (xsetting != null)
                    {
                        profile.DischargeLinesMinimum = XmlHelper.XmlToFloat(xsetting.Value);
                    }
                }

                // A missing LineSpacing section turns line spacing off, while a present section
                // without Active leaves the value as cleared.
                xsession = XmlHelper.SelectXElement(xparam, "LineSpacing");
                if (xsession != null)
                {
                    var xsetting = XmlHelper.SelectXElement(xsession, "Maximum");
                    if (xsetting != null)
                    {
                        profile.LineSpacingMaximum = XmlHelper.XmlToFloat(xsetting.Value);
                    }

                    xsetting = XmlHelper.SelectXElement(xsession, "Active");
                    if (xsetting != null)
                    {
                        profile.LineSpacingActive = XmlHelper.XmlToBoolean(xsetting.Value);
                    }
                }
                else { profile.LineSpacingActive = false; }
                
                // Sediment defaults to 0.0 when absent. Only a positive value lets a loaded line
                // be recognised as the sediment line below.
                xsession = XmlHelper.SelectXElement(xparam, "Sediment");
                if (xsession != null)
                {
                    profile.Sediment = XmlHelper.XmlToFloat(xsession.Value);
                }
                else { profile.Sediment = 0.0; }

                xsession = XmlHelper.SelectXElement(xparam, "SedimentRoughness");
                if (xsession != null)
                {
                    profile.SedimentRoughness = XmlHelper.XmlToFloat(xsession.Value);
                }
            }

            // Profile
            var xshape = XmlHelper.SelectXElement(xroot, "Items");
            if (xshape != null)
            {
                // Only children named Item that have a Type element are used, and a Type value not
                // in this chain is skipped without error. Each item class reads its own settings
                // from the XElement it receives. Circle and Circlesegment share one class and
                // differ only in the item type passed in.
                foreach (var xitem in xshape.Elements())
                {
                    if (xitem != null && xitem.Name == "Item")
                    {
                        var xtype = XmlHelper.SelectXElement(xitem, "Type");
                        if (xtype != null)
                        {
                            if (xtype.Value == "Circle")
                            {
                                var newitem = new Models.Items.ProfileItemCircle(profile, xitem, ProfileItemTypes.Circle);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "Circlesegment")
                            {
                                var newitem = new Models.Items.ProfileItemCircle(profile, xitem, ProfileItemTypes.CircleSegment);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "Rectangle")
                            {
                                var newitem = new Models.Items.ProfileItemRectangle(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "Trapeze")
                            {
                                var newitem = new Models.Items.ProfileItemTrapeze(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "Point")
                            {
                                var newitem = new Models.Items.ProfileItemPoint(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormCircle")
                            {
                                var newitem = new Models.Items.ProfileItemFormCircle(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormOvoid")
                            {
                                var newitem = new Models.Items.ProfileItemFormOvoid(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormOvoidLinzer")
                            {
                                var newitem = new Models.Items.ProfileItemFormOvoidLinzer(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormArch")
                            {
                                var newitem = new Models.Items.ProfileItemFormArch(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormHorseshoe")
                            {
                                var newitem = new Models.Items.ProfileItemFormHorseshoe(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                            else if (xtype.Value == "FormEllipse")
                            {
                                var newitem = new Models.Items.ProfileItemFormEllipse(profile, xitem);
                                profile.ProfileList.AddItem(newitem, false);
                            }
                        }
                    }
                }
            }

            // Recomputes extents from the items just added. YZMin for the radar position and ZMin
            // for the sediment check below both read these values.
            profile.ProfileList.UpdateMinMax();

            // Under an RP-Commander (profiler) session the radar width position is moved to the profile's YZMin,
            // which overrides any PosWidth read from the file. UpdateMinMax must run before this
            // so that YZMin covers the items just added.
            if (ConfigObject.Instance.ProgramSession == ProgramSession.Profiler)
            {
                profile.RadarYPos = profile.ProfileList.YZMin;
            }
            // Both run after UpdateMinMax and after the possible RadarYPos override, so they see
            // the final position and extents.
            ProfileHelper.UpdateRadarBottom(profile);
            ProfileHelper.UpdateRadarTop(profile);

            // Selects the first item only when at least one active item exists; with none, the
            // selection is not set here.
            if (profile.ProfileList.SortedActiveProfileItems.Count > 0)
            {
                profile.ProfileList.SelectedIndex = 0;
            }

            // Builds discharge items from the shapes before the file's own lines are inserted.
            DischargeHelper.UpdateDischargeItems(profile);

            // Discharge-Lines
            var xdischargelines = XmlHelper.SelectXElement(xroot, "Lines");
            if (xdischargelines != null)
            {
                foreach (var xitem in xdischargelines.Elements())
                {
                    if (xitem != null && xitem.Name == "Item")
                    {
                        var xpos = XmlHelper.SelectXElement(xitem, "Height");
                        if (xpos != null)
                        {
                            var zpos = XmlHelper.XmlToFloat(xpos.Value);
                            var type = DischargeItemTypes.None;
                            var mode = DischargeItemModes.Manual;

                            // A line counts as the sediment line when its height equals ZMin plus
                            // Sediment under DoubleEqual. With ZMin 1.0 and Sediment 0.2, a line
                            // at 1.2 becomes an automatic Sediment item, and a line at any other
                            // height becomes a manual item with type None. Lines without a Height
                            // element are skipped.
                            if (profile.Sediment > 0.0 && ValueHelper.DoubleEqual(zpos, profile.ProfileList.ZMin + profile.Sediment))
                            {
                                type = DischargeItemTypes.Sediment;
                                mode = DischargeItemModes.Automatic;
                            }

                            var newitem = profile.DischargeList.InsertItem(type, mode, zpos);
                            // The item is created at zpos first and then reads its remaining
                            // settings, receiving the Automatic flag from Param.
                            newitem.OpenItemXml(xitem, zposauto);
                        }
                    }
                }
            }

            // DistanceToGround selects the first discharge item and any other input type selects
            // the last; the same rule picks the calculation height further down.
            if (profile.DischargeList.DischargeItems.Count > 0)
            {
                if (profile.HeightInput == ProfileInputTypes.DistanceToGround)
                {
                    profile.DischargeList.SelectedIndex = 0;
                }
                else { profile.DischargeList.SelectedIndex = profile.DischargeList.DischargeItems.Count - 1; }
            }

            // Compound
            var xcompound = XmlHelper.SelectXElement(xroot, "Compound");
            if (xcompound != null)
            {
                foreach (var xitem in xcompound.Elements())
                {
                    if (xitem != null && xitem.Name == "Item")
                    {
                        var newitem = new RoughnessItem(profile);
                        newitem.OpenItemXml(xitem);
                        profile.RoughnessList.AddItem(newitem);
                    }
                }
            }

            if (profile.RoughnessList.RoughnessItems.Count > 0)
            {
                profile.RoughnessList.SelectedIndex = 0;
            }

            // In Shape mode the discharge items are rebuilt again, now that the file's lines are
            // present; Form mode switches Distortion off.
            switch (profile.ProfileMode)
            {
                case ProfileModes.Shape: DischargeHelper.UpdateDischargeItems(profile); break;
                case ProfileModes.Form: profile.Distortion = false; break;
            }

            // Division and MouseMove get an extra calculation pass before the automatic items are
            // updated; every mode gets the pass that follows.
            switch (profile.DischargeLinesMode)
            {
                case DischargeLinesModes.Division:
                case DischargeLinesModes.MouseMove: DischargeHelper.UpdateDischargeCalculations(profile); break;
            }

            DischargeHelper.UpdateAutomaticDischargeItems(profile); // Sedimentlinie wird hier erzeugt
            DischargeHelper.UpdateDischargeCalculations(profile);

            // The count is checked again after the automatic update. The calculation item's height
            // is copied from the first or last item by the same rule as the selection above.
            if (profile.DischargeList.DischargeItems.Count > 0)
            {
                if (profile.HeightInput == ProfileInputTypes.DistanceToGround)
                {
                    profile.DischargeList.CalculationItem.ZPos = profile.DischargeList.DischargeItems[0].ZPos;
                }
                else
                {
                    profile.DischargeList.CalculationItem.ZPos = profile.DischargeList.DischargeItems[profile.DischargeList.DischargeItems.Count - 1].ZPos;
                }
            }

            // For files of version 2.3 or later, in any mode other than Division or MouseMove,
            // automatic items of type Point, Shape or Sediment are deactivated. Manual items and
            // other types keep their state. ItemMode is tested with HasFlag, so an item whose mode
            // combines Automatic with other flags also qualifies. Older files and the two excluded
            // modes leave all items as loaded.
            if (profile.Version >= 2.3)
            {
                switch (profile.DischargeLinesMode)
                {
                    case DischargeLinesModes.Division:
                    case DischargeLinesModes.MouseMove:
                        break;
                    default:
                        foreach (var discharge in profile.DischargeList.DischargeItems)
                        {
                            if (discharge.ItemMode.HasFlag(DischargeItemModes.Automatic))
                            {
                                switch (discharge.ItemType)
                                {
                                    case DischargeItemTypes.Point:
                                    case DischargeItemTypes.Shape:
                                    case DischargeItemTypes.Sediment:
                                        discharge.Active = false;
                                        break;
                                }
                            }
                        }
                        break;
                }
            }

            // Reference
            var xreference = XmlHelper.SelectXElement(xroot, "Reference");
            // Reference items are read after the discharge calculations, so none of the steps
            // above use them.
            if (xreference != null)
            {
                foreach (var xitem in xreference.Elements())
                {
                    if (xitem != null && xitem.Name == "Item")
                    {
                        var newitem = new ReferenceItem(profile);
                        newitem.OpenItemXml(xitem);
                        profile.ReferenceList.AddItem(newitem);
                    }
                }
            }

            if (profile.ReferenceList.ReferenceItems.Count > 0)
            {
                profile.ReferenceList.SelectedIndex = 0;
            }

            // Outside AreaRedMode, a profile with no active shape items loses all its discharge
            // items, including those read from Lines.
            if (!profile.AreaRedMode)
            {
                if (profile.ProfileList.SortedActiveProfileItems.Count < 1) { profile.DischargeList.DischargeItems.Clear(); }
            }

            // Ends by updating the plots and raising change notifications for all properties,
            // after every value has been set.
            profile.UpdateOxyPlots(true);
            profile.RaiseAllPropertiesChanged();

            return result;
        }
    }
}
