/*
 * Rebuilds and recalculates the discharge lines held in a ProfileModel's DischargeList from its
 * profile geometry. UpdateDischargeItems reconciles the existing items with the profile items; the
 * reconciliation is chosen by profile mode (points, shape or form) and by DischargeLinesMode.
 * UpdateAutomaticDischargeItems derives a clamped maximum and minimum, places the sediment line
 * and generates automatic lines. UpdateDischargeCalculations then refreshes geometry, velocities
 * and k-factors for every item. Items are told apart by ItemType and by the Profile, Manual and
 * Automatic flags in ItemMode, and removals are gathered first and applied after enumeration.
 * Height comparisons are multiplied by ZInversionMult so one inequality serves both z directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commander.Core.Base.Model.Config;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Values;
using Commander.Core.Profile.Helper.Constants;

namespace Commander.Core.Profile.Helper.Discharge
{
    /// <summary>
    /// Holds no fields. Every method reads and changes only the ProfileModel it is given, its
    /// DischargeList and its ProfileList, apart from the global ConfigObject session check in the
    /// point calculations.
    /// </summary>
    public static class DischargeHelper
    {
        /**
        * Update the Discharge Items.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        public static void UpdateDischargeItems(ProfileModel profile)
        {
            // The caller's Loading value is kept so that the finally block restores it instead of
            // forcing it to false, which keeps an outer caller that already set Loading
            // unaffected.
            var oldLoading = profile.Loading;
            try
            {
                // Loading stays true for the whole rebuild and is reset in the finally block even
                // when a branch throws or returns early.
                profile.Loading = true;
                // Each profile mode has its own reconciliation. Any other mode falls into the
                // default branch, which does not touch the profile items.
                switch (profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        UpdatePointItems(profile);
                        break;
                    case ProfileModes.Shape:
                        UpdateShapeItems(profile);
                        break;
                    case ProfileModes.Form:
                        UpdateFormItems(profile);
                        break;
                    default:
                        // In an unhandled profile mode the list is emptied unless AreaRedMode is
                        // set. With AreaRedMode set the items are kept exactly as they are, and
                        // only the selection below is recomputed.
                        if (!profile.AreaRedMode)
                        {
                            profile.DischargeList.DischargeItems.Clear();
                            // This return still runs the finally block, so Loading is restored,
                            // but SelectedIndex keeps its old value even though the list is now
                            // empty.
                            return;
                        }

                        break;
                }

                // After reconciliation one end of the list is selected, and the end depends on the
                // z direction.
                if (profile.DischargeList.DischargeItems.Count > 0)
                {
                    // With ZInversion the first entry is selected; otherwise the last. For
                    // example, five items without inversion give SelectedIndex 4.
                    if (profile.ZInversion)
                    {
                        profile.DischargeList.SelectedIndex = 0;
                    }
                    else
                    {
                        profile.DischargeList.SelectedIndex = profile.DischargeList.DischargeItems.Count - 1;
                    }
                }
                else
                {
                    // An empty list is marked with -1 so that no stale index points past the end.
                    profile.DischargeList.SelectedIndex = -1;
                }
            }
            finally
            {
                profile.Loading = oldLoading;
            }
        }

        /**
        * Update the Discharge Point Items.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdatePointItems(ProfileModel profile)
        {
            // Removals are collected here and applied after the loops, because removing from
            // DischargeItems while a foreach enumerates it would invalidate the enumerator.
            var deleteItems = new List<DischargeItem>();
            switch (profile.DischargeLinesMode)
            {
                // Division mode starts from scratch: the list is cleared and rebuilt with one
                // point per active profile height, so no deletion pass is needed and deleteItems
                // stays empty.
                case DischargeLinesModes.Division:
                    profile.DischargeList.DischargeItems.Clear();
                    foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                    {
                        // Every profile-derived point starts inactive in this mode. The item
                        // returned by InsertItem is changed directly.
                        profile.DischargeList.InsertItem(DischargeItemTypes.Point, DischargeItemModes.Profile, pi.ZPos).Active = false;
                    }
                    break;
                // MouseMove mode keeps user-placed points and merges them with the current profile
                // heights instead of clearing the list.
                case DischargeLinesModes.MouseMove:
                    // One Profile point is inserted per active profile height before the pass
                    // below, so the reconciliation sees a point at each current profile z.
                    foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                    {
                        profile.DischargeList.InsertItem(DischargeItemTypes.Point, DischargeItemModes.Profile, pi.ZPos);
                    }

                    // One pass decides, for each Point item, whether to keep, reflag or remove it.
                    // Items of other types are never removed here.
                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        var removeItem = false;
                        if (di.ItemType == DischargeItemTypes.Point)
                        {
                            // A Profile-flagged point is presumed stale and survives only if some
                            // active profile item still has the same z.
                            if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
                            {
                                removeItem = true;
                                foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                                {
                                    if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                    {
                                        removeItem = false;
                                        break;
                                    }
                                }

                                // A surviving profile point becomes active only if the user also
                                // marked it Manual and it lies inside the allowed range.
                                if (!removeItem)
                                {
                                    if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                                    {
                                        // The range test used throughout: a z is out of range when
                                        // it lies beyond DischargeLinesMaximum, before
                                        // DischargeLinesMinimum, or below the sediment level ZMin
                                        // + Sediment. Multiplying by ZInversionMult flips each
                                        // inequality when it is -1. For example, with multiplier
                                        // -1, maximum 2 and z 1, the test is -1 > -2, which is
                                        // true, so the point is out. An out-of-range manual
                                        // profile point loses Manual and goes inactive.
                                        if (di.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                        {
                                            di.ItemMode &= ~DischargeItemModes.Manual;
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                        {
                                            di.ItemMode &= ~DischargeItemModes.Manual;
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                        {
                                            di.ItemMode &= ~DischargeItemModes.Manual;
                                            di.Active = false;
                                        }
                                        else
                                        {
                                            di.Active = true;
                                        }
                                    }
                                    else
                                    {
                                        // A profile point that was never marked Manual stays
                                        // inactive in MouseMove mode.
                                        di.Active = false;
                                    }

                                    // A profile-backed point never keeps the Automatic flag, so it
                                    // cannot be mistaken for a generated line that the Automatic
                                    // branch below would delete.
                                    if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                    {
                                        di.ItemMode &= ~DischargeItemModes.Automatic;
                                    }
                                }
                            }
                            else if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                            {
                                // A purely manual point is deleted, rather than deactivated, when
                                // it leaves the allowed range, using the same three-way range test
                                // as above.
                                if (di.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                {
                                    removeItem = true;
                                }
                                else if (di.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                {
                                    removeItem = true;
                                }
                                else if (di.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                {
                                    removeItem = true;
                                }
                                else
                                {
                                    // A manual point that lands on an active profile height is
                                    // deleted, because the Profile point inserted above already
                                    // covers that z.
                                    foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                                    {
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                        {
                                            removeItem = true;
                                            break;
                                        }
                                    }

                                    if (!removeItem)
                                    {
                                        // A surviving manual point is activated, and
                                        // AllItemsDistributed is cleared to record that the user
                                        // has placed a line.
                                        di.Active = true;
                                        profile.DischargeList.AllItemsDistributed = false;
                                    }
                                }
                            }
                            else if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                            {
                                // Generated points are dropped on every MouseMove reconciliation;
                                // UpdateAutomaticPointItems can insert them again.
                                removeItem = true;
                            }
                        }

                        if (removeItem)
                        {
                            deleteItems.Add(di);
                        }
                    }

                    break;
                default:
                    // In the other lines modes the profile heights are inserted again without
                    // clearing, so manual items are kept.
                    foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                    {
                        profile.DischargeList.InsertItem(DischargeItemTypes.Point, DischargeItemModes.Profile, pi.ZPos);
                    }

                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        var removeItem = false;
                        if (di.ItemType == DischargeItemTypes.Point)
                        {
                            if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
                            {
                                removeItem = true;
                                foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                                {
                                    if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                    {
                                        removeItem = false;
                                        break;
                                    }
                                }

                                if (!removeItem)
                                {
                                    if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                    {
                                        di.ItemMode &= ~DischargeItemModes.Automatic;
                                    }
                                }
                            }
                            else if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                            {
                                // A manual point outside the span between the first and last
                                // entries of DischargeItems is deleted, which treats the list's
                                // order as its z order.
                                if (di.ZPos < profile.DischargeList.DischargeItems[0].ZPos)
                                {
                                    removeItem = true;
                                }
                                else if (di.ZPos > profile.DischargeList.DischargeItems[profile.DischargeList.DischargeItems.Count - 1].ZPos)
                                {
                                    removeItem = true;
                                }
                                else
                                {
                                    foreach (var pi in profile.ProfileList.SortedActiveProfileItems)
                                    {
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                        {
                                            removeItem = true;
                                            break;
                                        }
                                    }

                                    if (!removeItem)
                                    {
                                        // A manual point that repeats a z already present in part
                                        // of the list is deleted. With DistanceToGround the scan
                                        // runs from the end downwards: with Count 10 and ItemIndex
                                        // 3 it checks indices 9 and 8, because the loop stops at i
                                        // > 7.
                                        if (profile.HeightInput == ProfileInputTypes.DistanceToGround)
                                        {
                                            for (var i = profile.DischargeList.DischargeItems.Count - 1; i > (profile.DischargeList.DischargeItems.Count - di.ItemIndex); i--)
                                            {
                                                if (ValueHelper.DoubleEqual(di.ZPos, profile.DischargeList.DischargeItems[i].ZPos))
                                                {
                                                    removeItem = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // For the other height inputs the scan covers indices
                                            // 0 up to ItemIndex - 1; for example, ItemIndex 3
                                            // checks entries 0, 1 and 2.
                                            for (var i = 0; i < di.ItemIndex; i++)
                                            {
                                                if (ValueHelper.DoubleEqual(di.ZPos, profile.DischargeList.DischargeItems[i].ZPos))
                                                {
                                                    removeItem = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!removeItem)
                                        {
                                            // A manual point that survives every check loses
                                            // Automatic, so it is treated as user-placed only.
                                            if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                            {
                                                di.ItemMode &= ~DischargeItemModes.Automatic;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                            {
                                removeItem = true;
                            }
                        }

                        if (removeItem)
                        {
                            deleteItems.Add(di);
                        }
                    }

                    break;
            }

            // The deferred removals are applied now that enumeration has finished.
            foreach (var item in deleteItems)
            {
                profile.DischargeList.RemoveItem(item);
            }
        }

        /**
        * Update the Discharge Shape Items.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateShapeItems(ProfileModel profile)
        {
            // Removals are deferred for the same enumeration reason as in the point update.
            var deleteItems = new List<DischargeItem>();
            switch (profile.DischargeLinesMode)
            {
                // Division mode: Profile-backed shape and sediment lines are kept only where the
                // geometry still has an edge, and all other shape and sediment lines are removed.
                case DischargeLinesModes.Division:
                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        var removeItem = false;
                        // Only Shape and Sediment items are examined here; Point and Form items
                        // pass through untouched because the switch has no case for them.
                        switch (di.ItemType)
                        {
                            case DischargeItemTypes.Shape:
                            case DischargeItemTypes.Sediment:
                                if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
                                {
                                    removeItem = true;
                                    // A Profile item survives if its z matches some profile item's
                                    // bottom (ZPos), its top (ZPos + Height), or the sediment
                                    // level.
                                    foreach (var pi in profile.ProfileList.ProfileItems)
                                    {
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos + pi.Height))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        // The sediment match sits inside the loop, so it only
                                        // counts when ProfileItems has at least one entry.
                                        if (ValueHelper.DoubleEqual(di.ZPos, profile.ProfileList.ZMin + profile.Sediment))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                    }

                                    // A kept Profile line is activated or deactivated purely by
                                    // the range test, and any Manual flag is stripped.
                                    if (!removeItem)
                                    {
                                        if (di.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else
                                        {
                                            di.Active = true;
                                        }

                                        if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                                        {
                                            di.ItemMode &= ~DischargeItemModes.Manual;
                                        }
                                    }
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                                {
                                    // In Division mode manual shape lines are not kept; only
                                    // geometry-derived lines survive.
                                    removeItem = true;
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                {
                                    // Automatic lines are removed here; the edge-insertion step
                                    // below and UpdateAutomaticShapeItems can recreate lines.
                                    removeItem = true;
                                }

                                break;
                        }

                        if (removeItem)
                        {
                            deleteItems.Add(di);
                        }
                    }

                    break;
                // MouseMove mode keeps Profile lines at edges, at the sediment level and also at
                // ZMax, and lets manual lines survive where they do not collide with an edge.
                case DischargeLinesModes.MouseMove:
                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        var removeItem = false;
                        switch (di.ItemType)
                        {
                            case DischargeItemTypes.Shape:
                            case DischargeItemTypes.Sediment:
                                if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
                                {
                                    removeItem = true;
                                    foreach (var pi in profile.ProfileList.ProfileItems)
                                    {
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos + pi.Height))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        if (ValueHelper.DoubleEqual(di.ZPos, profile.ProfileList.ZMin + profile.Sediment))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        // ZMax counts as a valid edge only in this mode.
                                        if (ValueHelper.DoubleEqual(di.ZPos, profile.ProfileList.ZMax))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                    }

                                    // Activation follows the range test, but the Manual and
                                    // Automatic flags of kept Profile lines are left as they are.
                                    if (!removeItem)
                                    {
                                        if (di.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else if (di.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                        {
                                            di.Active = false;
                                        }
                                        else
                                        {
                                            di.Active = true;
                                        }
                                    }
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                                {
                                    // A manual line outside the allowed range is deleted, using
                                    // the same multiplier-aware three-way test as the point
                                    // update.
                                    if (di.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                    {
                                        removeItem = true;
                                    }
                                    else if (di.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                    {
                                        removeItem = true;
                                    }
                                    else if (di.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                    {
                                        removeItem = true;
                                    }
                                    else
                                    {
                                        // A manual line sitting exactly on a profile bottom, top
                                        // or the sediment level is deleted, because a Profile line
                                        // already occupies that z.
                                        foreach (var pi in profile.ProfileList.ProfileItems)
                                        {
                                            if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                            {
                                                removeItem = true;
                                                break;
                                            }
                                            if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos + pi.Height))
                                            {
                                                removeItem = true;
                                                break;
                                            }
                                            if (ValueHelper.DoubleEqual(di.ZPos, profile.ProfileList.ZMin + profile.Sediment))
                                            {
                                                removeItem = true;
                                                break;
                                            }
                                        }

                                        if (!removeItem)
                                        {
                                            // A surviving manual line is activated, and
                                            // AllItemsDistributed is cleared.
                                            di.Active = true;
                                            profile.DischargeList.AllItemsDistributed = false;
                                        }
                                    }
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                {
                                    // Generated shape lines are dropped and may be rebuilt by
                                    // UpdateAutomaticShapeItems.
                                    removeItem = true;
                                }

                                break;
                        }

                        if (removeItem)
                        {
                            deleteItems.Add(di);
                        }
                    }

                    break;
                // For other lines modes, Profile lines must match a bottom or top edge; neither
                // the sediment level nor ZMax counts here.
                default:
                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        var removeItem = false;
                        switch (di.ItemType)
                        {
                            case DischargeItemTypes.Shape:
                            case DischargeItemTypes.Sediment:
                                if (di.ItemMode.HasFlag(DischargeItemModes.Profile))
                                {
                                    removeItem = true;
                                    foreach (var pi in profile.ProfileList.ProfileItems)
                                    {
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                        if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos + pi.Height))
                                        {
                                            removeItem = false;
                                            break;
                                        }
                                    }

                                    if (!removeItem)
                                    {
                                        // A kept Profile line loses Automatic so it is not treated
                                        // as generated.
                                        if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                        {
                                            di.ItemMode &= ~DischargeItemModes.Automatic;
                                        }
                                    }
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Manual))
                                {
                                    // This bound uses plain ZMin and ZMax without ZInversionMult;
                                    // a manual line outside that interval is deleted.
                                    if (di.ZPos > profile.ProfileList.ZMax || di.ZPos < profile.ProfileList.ZMin)
                                    {
                                        removeItem = true;
                                    }
                                    else
                                    {
                                        foreach (var pi in profile.ProfileList.ProfileItems)
                                        {
                                            // A manual line on any profile edge is deleted because
                                            // the edge already carries a Profile line.
                                            if (ValueHelper.DoubleEqual(di.ZPos, pi.ZPos) || ValueHelper.DoubleEqual(di.ZPos, pi.ZPos + pi.Height))
                                            {
                                                removeItem = true;
                                                break;
                                            }
                                        }

                                        if (!removeItem)
                                        {
                                            // A manual line that repeats the z of an entry at a
                                            // lower index than its ItemIndex is deleted.
                                            for (var i = 0; i < di.ItemIndex; i++)
                                            {
                                                if (ValueHelper.DoubleEqual(di.ZPos, profile.DischargeList.DischargeItems[i].ZPos))
                                                {
                                                    removeItem = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (profile.DischargeLinesMode != DischargeLinesModes.MouseMove)
                                        {
                                            if (!removeItem)
                                            {
                                                // Automatic is stripped from a surviving manual line
                                                // only while that line is active.
                                                if (di.ItemMode.HasFlag(DischargeItemModes.Automatic) && di.Active)
                                                {
                                                    di.ItemMode &= ~DischargeItemModes.Automatic;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                {
                                    removeItem = true;
                                }

                                break;
                        }

                        if (removeItem)
                        {
                            deleteItems.Add(di);
                        }
                    }

                    break;
            }

            // Deferred removals are applied before edges are inserted, so the lookup below sees
            // the reduced list.
            foreach (var item in deleteItems)
            {
                profile.DischargeList.RemoveItem(item);
            }

            // Every distinct profile edge gets a Profile shape line, so the geometry stays
            // represented after the reconciliation above.
            if (profile.ProfileList.ProfileItems.Count > 0)
            {
                var zPosList = new List<double>();
                foreach (var pi in profile.ProfileList.ProfileItems)
                {
                    // Bottom and top edges are collected once each using exact equality. Items
                    // spanning 0 to 1 and 1 to 3 yield the edges 0, 1 and 3.
                    if (!zPosList.Contains(pi.ZPos))
                    {
                        zPosList.Add(pi.ZPos);
                    }
                    if (!zPosList.Contains(pi.ZPos + pi.Height))
                    {
                        zPosList.Add(pi.ZPos + pi.Height);
                    }
                }

                foreach (var zPos in zPosList)
                {
                    var found = false;
                    foreach (var di in profile.DischargeList.DischargeItems)
                    {
                        // found is set only when an existing item has exactly this z; it affects
                        // only the MouseMove flagging below.
                        if (zPos.Equals(di.ZPos))
                        {
                            found = true;
                            break;
                        }

                        if (found)
                        {
                            break;
                        }
                    }

                    {
                        // The insert runs for every edge whether or not found is set, and the
                        // switch below adjusts the returned item according to the lines mode.
                        var item = profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Profile, zPos);
                        switch (profile.DischargeLinesMode)
                        {
                            // In Division mode the edge line becomes Automatic and is deactivated
                            // when it is out of range. An in-range line keeps whatever Active
                            // value InsertItem returned it with.
                            case DischargeLinesModes.Division:
                                item.ItemMode |= DischargeItemModes.Automatic;
                                if (item.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                {
                                    item.Active = false;
                                }
                                else if (item.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                {
                                    item.Active = false;
                                }
                                else if (item.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                {
                                    item.Active = false;
                                }
                                break;
                            // In MouseMove mode the line is first marked Automatic and then
                            // reflagged according to the range test.
                            case DischargeLinesModes.MouseMove:
                                item.ItemMode |= DischargeItemModes.Automatic;
                                var active = true;
                                if (item.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                                {
                                    active = false;
                                }
                                else if (item.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                                {
                                    active = false;
                                }
                                else if (item.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                                {
                                    active = false;
                                }

                                // An out-of-range edge line ends up with neither Manual nor
                                // Automatic and is inactive, leaving only its Profile flag.
                                if (!active)
                                {
                                    if (item.ItemMode.HasFlag(DischargeItemModes.Manual))
                                    {
                                        item.ItemMode &= ~DischargeItemModes.Manual;
                                    }

                                    if (item.ItemMode.HasFlag(DischargeItemModes.Automatic))
                                    {
                                        item.ItemMode &= ~DischargeItemModes.Automatic;
                                    }

                                    item.Active = false;
                                }
                                else
                                {
                                    // An in-range edge line with no item already at that z is made
                                    // Manual and active. If an item was found, the flags and
                                    // Active value are left as returned.
                                    if (!found)
                                    {
                                        item.ItemMode |= DischargeItemModes.Manual;
                                        item.Active = true;
                                    }
                                }

                                break;
                        }
                    }
                }
            }
        }

        /**
        * Update the Discharge Form Items.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateFormItems(ProfileModel profile)
        {
            // Manual Form lines are saved by z before the list is cleared, so they can be re-added
            // on top of the regenerated form lines. The value is the edited k-factor, or NaN when
            // none was edited.
            var manualItems = new Dictionary<double, double>();
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                // Only manual lines strictly between ZMin and ZMax are saved; any others are lost
                // in the rebuild below.
                if (item.ZPos < profile.ProfileList.ZMax && item.ZPos > profile.ProfileList.ZMin)
                {
                    if (item.ItemType == DischargeItemTypes.Form && item.ItemMode.HasFlag(DischargeItemModes.Manual))
                    {
                        if (item.KFactorType == KFactorTypes.Edit)
                        {
                            // Dictionary.Add throws if two saved manual lines share exactly the
                            // same ZPos.
                            manualItems.Add(item.ZPos, item.KFactor);
                        }
                        else
                        {
                            manualItems.Add(item.ZPos, double.NaN);
                        }
                    }
                }
            }

            // Form lines are fully regenerated from the first profile item's shape each time.
            profile.DischargeList.DischargeItems.Clear();
            if (profile.ProfileList.ProfileItems.Count > 0)
            {
                // Only the first profile item's type, Height and ZPos drive the form lines, and
                // any further profile items are ignored here.
                switch (profile.ProfileList.ProfileItems[0].ItemType)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormEllipse:
                        {
                            var height = profile.ProfileList.ProfileItems[0].Height;
                            var bottom = profile.ProfileList.ProfileItems[0].ZPos;
                            foreach (var item in Enum.GetValues(typeof(FormPercentCircle)))
                            {
                                // Each enum value is read as a percentage of the height above the
                                // bottom. For example, a value of 50 with height 2 and bottom 10
                                // gives z = 11.
                                var percent = (uint)((FormPercentCircle)item) / 100.0;
                                var value = height * percent + bottom;
                                profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                            }
                        }
                        break;
                    case ProfileItemTypes.FormOvoid:
                        {
                            var height = profile.ProfileList.ProfileItems[0].Height;
                            var bottom = profile.ProfileList.ProfileItems[0].ZPos;
                            // Ovoid forms use the same percentage rule, except for the two members
                            // handled as fractions.
                            foreach (FormPercentOvoid item in Enum.GetValues(typeof(FormPercentOvoid)))
                            {
                                switch (item)
                                {
                                    case FormPercentOvoid.F1_15:
                                        // One fifteenth of the height; with height 1.5 and bottom
                                        // 0 the line sits at 0.1, while F2_3 gives 1.0.
                                        profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, (height / 15) + bottom);
                                        break;
                                    case FormPercentOvoid.F2_3:
                                        profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, (2 * height / 3) + bottom);
                                        break;
                                    default:
                                        {
                                            var percent = (uint)(item) / 100.0;
                                            var value = height * percent + bottom;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case ProfileItemTypes.FormOvoidLinzer:
                        {
                            var height = profile.ProfileList.ProfileItems[0].Height;
                            var bottom = profile.ProfileList.ProfileItems[0].ZPos;
                            // Linzer ovoids derive the lower lines from a fixed fraction of a
                            // quarter of the height, and the upper lines from thirds of the top
                            // quarter.
                            foreach (FormPercentOvoidLinzer item in Enum.GetValues(typeof(FormPercentOvoidLinzer)))
                            {
                                switch (item)
                                {
                                    case FormPercentOvoidLinzer.F_LOW:
                                        {
                                            // With height 2.6 and bottom 0 this gives low = 0.2;
                                            // F_LOW_1_3 gives about 0.0667 and F_LOW_2_3 about
                                            // 0.1333.
                                            var low = 0.3076923076923077 * height / 4;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, low + bottom);
                                        }
                                        break;
                                    case FormPercentOvoidLinzer.F_LOW_1_3:
                                        {
                                            var low = 0.3076923076923077 * height / 4;
                                            low = low / 3.0 * 1.0;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, low + bottom);
                                        }
                                        break;
                                    case FormPercentOvoidLinzer.F_LOW_2_3:
                                        {
                                            var low = 0.3076923076923077 * height / 4;
                                            low = low / 3.0 * 2.0;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, low + bottom);

                                        }
                                        break;
                                    case FormPercentOvoidLinzer.F_TOP_1_3:
                                        {
                                            // The top lines are measured down from the crown. With
                                            // height 2.4 the quarter is 0.6, so F_TOP_1_3 gives
                                            // 2.4 - 0.2 = 2.2 and F_TOP_2_3 gives 2.0.
                                            var top = height / 4;
                                            top = top / 3.0 * 1.0;
                                            top = height - top;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, top + bottom);
                                        }
                                        break;
                                    case FormPercentOvoidLinzer.F_TOP_2_3:
                                        {
                                            var top = height / 4;
                                            top = top / 3.0 * 2.0;
                                            top = height - top;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, top + bottom);
                                        }
                                        break;
                                    default:
                                        {
                                            var percent = (uint)(item) / 100.0;
                                            var value = height * percent + bottom;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                    case ProfileItemTypes.FormArch:
                        {
                            var height = profile.ProfileList.ProfileItems[0].Height;
                            var bottom = profile.ProfileList.ProfileItems[0].ZPos;
                            foreach (var item in Enum.GetValues(typeof(FormPercentArch)))
                            {
                                switch ((FormPercentArch)item)
                                {
                                    case FormPercentArch.F_LOW:
                                        // With height 3 and bottom 0, F_LOW gives about 0.3077 and
                                        // F1_3 gives 1.0.
                                        profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, (0.1538462 * height / 1.5) + bottom);
                                        break;
                                    case FormPercentArch.F1_3:
                                        profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, height / 3 + bottom);
                                        break;
                                    default:
                                        var percent = (uint)((FormPercentArch)item) / 100.0;
                                        var value = height * percent + bottom;
                                        profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                                        break;
                                }
                            }
                        }
                        break;
                    case ProfileItemTypes.FormHorseshoe:
                        {                            
                            // In a horseshoe, top marks the ratio line, and z_pos_bottom and
                            // z_pos_top are its nearest neighbours; all three start at bottom
                            // until F_RATIO is processed.
                            var height = profile.ProfileList.ProfileItems[0].Height;
                            var bottom = profile.ProfileList.ProfileItems[0].ZPos;
                            var top = bottom;
                            var z_pos_bottom = bottom;
                            var z_pos_top = bottom;
                            foreach (var item in Enum.GetValues(typeof(FormPercentHorseshoe)))
                            {
                                switch ((FormPercentHorseshoe)item)
                                {
                                    //Bellow Ratio
                                    case FormPercentHorseshoe.F_BELLOW_RATIO:
                                        {
                                            // The member's value minus 10000, plus one, is the
                                            // number of equal intervals between the lower
                                            // neighbour and the ratio line. A value of 10003 gives
                                            // count 4 and three lines at 1, 2 and 3 steps.
                                            var count = ((uint)(item)) - 10000.0 + 1.0;
                                            // This relies on F_RATIO having been handled earlier
                                            // in the Enum.GetValues order, which is ascending by
                                            // value. Otherwise top and z_pos_bottom both still
                                            // equal bottom, and every line lands at bottom.
                                            var step = (top - z_pos_bottom) / count;
                                            for (var i = 1; i < count; i++)
                                            {
                                                profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, z_pos_bottom + i * step);
                                            }
                                        }
                                        break;
                                    //Above Ratio
                                    case FormPercentHorseshoe.F_ABOVE_RATIO:
                                        {
                                            // Same scheme above the ratio line, offset by 20000,
                                            // spacing lines between top and the next line up.
                                            var count = ((uint)(item)) - 20000.0 + 1.0;
                                            var step = (z_pos_top - top) / count;
                                            for (var i = 1; i < count; i++)
                                            {
                                                profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, top + i * step);
                                            }
                                        }
                                        break;
                                    //Ratio
                                    case FormPercentHorseshoe.F_RATIO:
                                        {
                                            // The first profile item must be a
                                            // ProfileItemFormHorseshoe or the cast throws. With
                                            // height 2, RadiusRatio_ZPosBottom 0.5 and bottom 0,
                                            // the ratio line is at 0.5.
                                            var value = ((height / 2.0) * ((Commander.Core.Profile.Models.Items.ProfileItemFormHorseshoe)profile.ProfileList.ProfileItems[0]).RadiusRatio_ZPosBottom) + bottom;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                                            top = value;
                                            // The scan takes as z_pos_bottom the last item below
                                            // the ratio line that appears before the first item
                                            // above it, and takes that first item above as
                                            // z_pos_top, so it depends on the list order.
                                            foreach (Models.Items.DischargeItem item0 in profile.DischargeList.DischargeItems)
                                            {
                                                if (top > item0.ZPos)
                                                {
                                                    z_pos_bottom = item0.ZPos;
                                                }
                                                //Break after first element has been found
                                                if (top < item0.ZPos)
                                                {
                                                    z_pos_top = item0.ZPos;
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    default:
                                        {
                                            // The value is scaled down by tens until it is at most
                                            // 1. For example, 250 becomes 2.5 and then 0.25,
                                            // giving a quarter of the height.
                                            var percent = (uint)(item) / 100.0;
                                            while (percent > 1)
                                            {
                                                percent = percent / 10.0;
                                            }
                                            var value = (height * percent) + bottom;
                                            profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Profile, value);
                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }
                // All regenerated form lines are marked Automatic, and each is active exactly when
                // it passes the range test.
                foreach (var item in profile.DischargeList.DischargeItems)
                {
                    item.ItemMode |= DischargeItemModes.Automatic;
                    if (item.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                    {
                        item.Active = false;
                    }
                    else if (item.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                    {
                        item.Active = false;
                    }
                    else if (item.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                    {
                        item.Active = false;
                    }
                    else
                    {
                        item.Active = true;
                    }
                }
            }

            // Saved manual lines are inserted after the automatic ones, so they are added on top
            // of the regenerated form lines.
            foreach (var manual in manualItems)
            {
                var item = profile.DischargeList.InsertItem(DischargeItemTypes.Form, DischargeItemModes.Manual, manual.Key);
                // An edited k-factor is restored only when one was saved (not NaN) and the
                // returned item carries Manual.
                if (item.ItemMode.HasFlag(DischargeItemModes.Manual) && !double.IsNaN(manual.Value))
                {
                    item.KFactorType = KFactorTypes.Edit;
                    item.KFactor = manual.Value;
                }
            }
        }

        /// <summary>
        /// Runs as a unit under Loading: it clamps the lines range, places the sediment line,
        /// generates mode-specific automatic lines and then selects a line.
        /// </summary>
        internal static void UpdateAutomaticDischargeItems(ProfileModel profile)
        {
            var oldLoading = profile.Loading;
            try
            {
                profile.Loading = true;
                // The maximum is clamped in a fixed order, and a later clamp overrides an earlier
                // one. If the list is empty, the raw DischargeLinesMaximum, possibly NaN, is
                // passed on.
                var maximum = profile.DischargeLinesMaximum;
                if (profile.DischargeList.DischargeItems.Count > 0)
                {
                    // With no configured maximum, the first sorted item's z is used.
                    if (double.IsNaN(maximum))
                    {
                        maximum = profile.DischargeList.SortedDischargeItems.First().ZPos;
                    }

                    // These two clamps keep the maximum inside the radar window between
                    // RadarBottom and RadarTop, in multiplier-aware terms.
                    if (maximum * profile.ZInversionMult > profile.RadarTop * profile.ZInversionMult)
                    {
                        maximum = profile.RadarTop;
                    }

                    if (maximum * profile.ZInversionMult < profile.RadarBottom * profile.ZInversionMult)
                    {
                        maximum = profile.RadarBottom;
                    }

                    // The maximum is not allowed below the sediment level ZMin + Sediment.
                    if (maximum * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                    {
                        maximum = profile.ProfileList.ZMin + profile.Sediment;
                    }

                    // The last two clamps confine the value to the span of existing items,
                    // treating the first sorted item as the upper end and the last as the lower
                    // end. With multiplier 1, a first item at 6, a last item at 1 and a candidate
                    // of 8 give 6.
                    if (maximum * profile.ZInversionMult > profile.DischargeList.SortedDischargeItems.First().ZPos * profile.ZInversionMult)
                    {
                        maximum = profile.DischargeList.SortedDischargeItems.First().ZPos;
                    }

                    if (maximum * profile.ZInversionMult < profile.DischargeList.SortedDischargeItems.Last().ZPos * profile.ZInversionMult)
                    {
                        maximum = profile.DischargeList.SortedDischargeItems.Last().ZPos;
                    }
                }

                // The minimum goes through the same clamp sequence, but defaults to the last
                // sorted item's z when unset.
                var minimum = profile.DischargeLinesMinimum;
                if (profile.DischargeList.DischargeItems.Count > 0)
                {
                    if (double.IsNaN(minimum))
                    {
                        minimum = profile.DischargeList.SortedDischargeItems.Last().ZPos;
                    }

                    if (minimum * profile.ZInversionMult > profile.RadarTop * profile.ZInversionMult)
                    {
                        minimum = profile.RadarTop;
                    }

                    if (minimum * profile.ZInversionMult < profile.RadarBottom * profile.ZInversionMult)
                    {
                        minimum = profile.RadarBottom;
                    }

                    if (minimum * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult)
                    {
                        minimum = profile.ProfileList.ZMin + profile.Sediment;
                    }

                    if (minimum * profile.ZInversionMult > profile.DischargeList.SortedDischargeItems.First().ZPos * profile.ZInversionMult)
                    {
                        minimum = profile.DischargeList.SortedDischargeItems.First().ZPos;
                    }

                    if (minimum * profile.ZInversionMult < profile.DischargeList.SortedDischargeItems.Last().ZPos * profile.ZInversionMult)
                    {
                        minimum = profile.DischargeList.SortedDischargeItems.Last().ZPos;
                    }
                }

                // The sediment line is placed before the mode-specific generation, so the Shape
                // generator counts it as a manual or Profile line where its flags qualify.
                UpdateAutomaticSedimentItems(profile);
                switch (profile.ProfileMode)
                {
                    case ProfileModes.Points:
                        UpdateAutomaticPointItems(profile, maximum, minimum);
                        break;
                    case ProfileModes.Shape:
                        UpdateAutomaticShapeItems(profile, maximum, minimum);
                        break;
                    // Form mode adds nothing here because UpdateFormItems already generated its
                    // automatic lines.
                    case ProfileModes.Form:
                        break;
                }

                // The last active line is selected, unlike UpdateDischargeItems, which chooses by
                // ZInversion.
                if (profile.DischargeList.ActiveDischargeItems.Count > 0)
                {
                    profile.DischargeList.SelectedItem = profile.DischargeList.ActiveDischargeItems.Last();
                }
                else
                {
                    profile.DischargeList.SelectedIndex = -1;
                }
            }
            finally
            {
                profile.Loading = oldLoading;
            }
        }

        /**
        * Update the Discharge Automatic Point Items.
        *
        * @param ProfileModel profile
        * @param double maximum
        * @param double minimum
        *
        * @return void
        */
        private static void UpdateAutomaticPointItems(ProfileModel profile, double maximum, double minimum)
        {
            // Enabled manual lines count against DischargeLinesCount, so the generators only add
            // the lines still missing.
            var manualItems = 0;
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                if (item.ItemMode.HasFlag(DischargeItemModes.Manual) && item.IsEnabled)
                {
                    manualItems++;
                }
            }

            switch (profile.DischargeLinesMode)
            {
                case DischargeLinesModes.Division:
                    {
                    // A NaN height, meaning the maximum or minimum is unset, skips generation
                    // entirely.
                    var height = maximum - minimum;
                    if (!double.IsNaN(height))
                    {
                        if (height.Equals(0))
                        {
                            // When the maximum equals the minimum, a single automatic line is
                            // placed there.
                            profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, minimum);
                        }
                        else
                        {
                            // First a grid of 4·N inactive lines covering minimum to maximum
                            // inclusive. With N = 3, minimum 0 and maximum 1.1, the step is 1.1/11
                            // = 0.1, giving lines at 0 through 1.1.
                            height = (maximum - minimum) / ((profile.DischargeLinesCount * 4) - 1);
                            for (var i = 0; i < profile.DischargeLinesCount * 4; i++)
                            {
                                profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, minimum + (i * height)).Active = false;
                            }

                            // Then N active lines are spread over the same span; with N = 3 this
                            // gives 0, 0.55 and 1.1. Math.Max makes N = 1 give a single line at
                            // the minimum instead of dividing by zero.
                            height = (maximum - minimum) / Math.Max(1.0, profile.DischargeLinesCount - 1);
                            for (var i = 0; i < profile.DischargeLinesCount; i++)
                            {
                                profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, minimum + (i * height)).Active = true;
                            }
                        }
                    }
                    }
                    break;
                case DischargeLinesModes.MouseMove:
                    // A pending MouseMoveShift suppresses generation for this one call, and the
                    // flag is reset just below.
                    if (!profile.DischargeList.MouseMoveShift)
                    {
                        // Only the lines not already covered by manual ones are generated. For
                        // example, N = 5 with one manual line, minimum 0 and maximum 3 gives four
                        // lines at 0, 1, 2 and 3.
                        var count = profile.DischargeLinesCount - manualItems;
                        if (count > 0)
                        {
                            var height = maximum - minimum;
                            height /= Math.Max(1.0, count - 1);
                            for (var i = 0; i < count; i++)
                            {
                                profile.DischargeList.InsertItem(DischargeItemTypes.Point, DischargeItemModes.Automatic, minimum + (i * height)).ItemMode |= DischargeItemModes.Automatic;
                            }
                        }
                    }

                    // The flag is cleared on every MouseMove call, so a shift skips at most one
                    // generation.
                    profile.DischargeList.MouseMoveShift = false;
                    break;
                default:
                    // The other lines modes only fill gaps: between each adjacent pair in list
                    // order, lines are added so that no spacing exceeds LineSpacingMaximum.
                    if (profile.LineSpacingActive)
                    {
                        //New items.
                        var zPosList = new List<double>();
                        DischargeItem lastDischargeItem = null;
                        foreach (var discharge in profile.DischargeList.DischargeItems)
                        {
                            //Create new items if there are empty spaces.
                            if (lastDischargeItem != null)
                            {
                                // The line count is the number of whole spacings in the gap, minus
                                // one when the gap is an exact multiple. A gap of 1.0 with spacing
                                // 0.3 gives 3 lines; with spacing 0.25 it gives 4 - 1 = 3. Either
                                // way the gap is split into quarters of 0.25.
                                var numberLines = (int)(Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) / profile.LineSpacingMaximum);
                                if (ValueHelper.DoubleEqual((Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) % profile.LineSpacingMaximum), 0.0))
                                {
                                    --numberLines;
                                }
                                if (numberLines > 0)
                                {
                                    // New positions are offset upward from the earlier item of
                                    // each pair, by equal steps of gap / (lines + 1).
                                    var lineSpacing = Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) / (numberLines + 1);
                                    for (var i = 1; i <= numberLines; i++)
                                    {
                                        if (numberLines > 0)
                                        {
                                            // Positions are collected first and inserted after the
                                            // loop, because inserting while enumerating
                                            // DischargeItems would modify the collection being
                                            // iterated.
                                            zPosList.Add(lastDischargeItem.ZPos + (lineSpacing * i));
                                        }
                                    }
                                }
                            }

                            lastDischargeItem = discharge;
                        }

                        //New items.
                        foreach (var zPos in zPosList)
                        {
                            //Create the new item.
                            profile.DischargeList.InsertItem(DischargeItemTypes.Point, DischargeItemModes.Automatic, zPos);
                        }
                    }
                    break;
            }
        }

        /**
        * Update the Discharge Automatic Shape Items.
        *
        * @param ProfileModel profile
        * @param double maximum
        * @param double minimum
        *
        * @return void
        */
        private static void UpdateAutomaticShapeItems(ProfileModel profile, double maximum, double minimum)
        {
            // This first pass counts the lines that already occupy slots (enabled in-range Profile
            // lines and enabled manual lines) and normalises the Profile lines' flags.
            var manualItems = 0;
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                if (item.ItemMode.HasFlag(DischargeItemModes.Profile))
                {
                    // Same three-way range test as elsewhere, written as one conjunction of
                    // negated out-of-range checks.
                    var inRange = !(item.ZPos * profile.ZInversionMult > profile.DischargeLinesMaximum * profile.ZInversionMult)
                        && !(item.ZPos * profile.ZInversionMult < profile.DischargeLinesMinimum * profile.ZInversionMult)
                        && !(item.ZPos * profile.ZInversionMult < profile.ProfileList.ZMin * profile.ZInversionMult + profile.Sediment * profile.ZInversionMult);

                    if (inRange)
                    {
                        if (item.IsEnabled)
                        {
                            manualItems++;
                        }
                        else
                        {
                            // A disabled in-range Profile line is not counted and loses Automatic.
                            item.ItemMode &= ~DischargeItemModes.Automatic;
                        }
                    }

                    if (item.ItemMode.HasFlag(DischargeItemModes.Manual))
                    {
                        // Profile lines never keep Manual after this pass, whether or not they are
                        // in range.
                        item.ItemMode &= ~DischargeItemModes.Manual;
                    }
                }
                else if (item.ItemMode.HasFlag(DischargeItemModes.Manual) && item.IsEnabled)
                {
                    manualItems++;
                }
            }

            switch (profile.DischargeLinesMode)
            {
                case DischargeLinesModes.Division:
                case DischargeLinesModes.MouseMove:
                    if (!profile.DischargeList.MouseMoveShift)
                    {
                        // Lines still to distribute equal the requested count minus the ones
                        // counted above; nothing is generated if none remain.
                        var count = profile.DischargeLinesCount - manualItems;
                        if (count > 0)
                        {
                            //Ignoring Minimum, Maximum
                            var dict = new SortedDictionary<int, int>();
                            foreach (var item in profile.ProfileList.ProfileItems)
                            {
                                // The dictionary maps each profile item that has height and
                                // overlaps the open interval from minimum to maximum to its share
                                // of lines, keyed by ItemIndex. The loops below look keys up by
                                // list position, so ItemIndex must equal the item's position in
                                // ProfileItems.
                                if (item.Height > 0 && item.ZPos < maximum && (item.ZPos + item.Height) > minimum)
                                {
                                    dict.Add(item.ItemIndex, 0);
                                    // An item cut by the minimum or maximum uses up one line for
                                    // each cut side, because the range boundary becomes one of its
                                    // lines.
                                    if (item.ZPos < minimum)
                                    {
                                        manualItems++;
                                        count--;
                                    }
                                    if (item.ZPos + item.Height > maximum)
                                    {
                                        manualItems++;
                                        count--;
                                    }
                                }
                            }

                            if (dict.Count > 0)
                            {
                                // Lines are dealt out round-robin while a full round is
                                // affordable. For example, 7 lines over 3 items gives two rounds
                                // of one each, with 1 left over.
                                var countDouble = count;
                                //First round with equal number of lines.
                                while (countDouble >= dict.Count)
                                {
                                    for (var i = 0; i < profile.ProfileList.ProfileItems.Count; i++)
                                    {
                                        if (dict.ContainsKey(i))
                                        {
                                            ++dict[i];
                                            --countDouble;
                                        }
                                    }
                                }

                                // added records whether any overlapping item is a circle or
                                // ellipse; such items take the leftover lines first.
                                var added = false;
                                foreach (var item in profile.ProfileList.ProfileItems)
                                {
                                    switch (item.ItemType)
                                    {
                                        case ProfileItemTypes.FormCircle:
                                        case ProfileItemTypes.FormEllipse:
                                            if (dict.Keys.Contains(item.ItemIndex))
                                            {
                                                added = true;
                                            }
                                            break;
                                    }

                                    if (added)
                                    {
                                        break;
                                    }
                                }

                                //Other rounds with decreasing number of lines.
                                while (countDouble > 0)
                                {
                                    // Leftover lines go one at a time to circle and ellipse items.
                                    // Other items get leftovers only when no circle or ellipse
                                    // overlaps, so with one leftover over {0 rectangle, 1 circle,
                                    // 2 rectangle}, item 1 gets it.
                                    for (var i = 0; i < profile.ProfileList.ProfileItems.Count; i++)
                                    {
                                        if (dict.Keys.Contains(i))
                                        {
                                            if (profile.ProfileList.ProfileItems[i].ItemType == ProfileItemTypes.FormEllipse
                                                || profile.ProfileList.ProfileItems[i].ItemType == ProfileItemTypes.FormCircle)
                                            {
                                                if (countDouble > 0)
                                                {
                                                    ++dict[i];
                                                    --countDouble;
                                                }
                                            }
                                            else
                                            {
                                                if (!added && countDouble > 0)
                                                {
                                                    ++dict[i];
                                                    --countDouble;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Every list position gets an entry, zero for non-overlapping
                                // items, so the dict[k] lookups below never hit a missing key.
                                for (var i = 0; i < profile.ProfileList.ProfileItems.Count; i++)
                                {
                                    if (!dict.ContainsKey(i))
                                    {
                                        dict.Add(i, 0);
                                    }
                                }

                                for (var i = 0; i < profile.ProfileList.ProfileItems.Count; i++)
                                {
                                    if (dict.Keys.Contains(i))
                                    {
                                        if (dict[i] > 0)
                                        {
                                            //Ignoring Intersections.
                                            var bottom = double.NaN;
                                            var top = double.NaN;
                                            // Each item's span is clamped to the radar window and
                                            // to the minimum and maximum: bottom is raised to
                                            // RadarBottom and the minimum, top is lowered to
                                            // RadarTop and the maximum.
                                            switch (profile.ProfileList.ProfileItems[i].ItemType)
                                            {
                                                case ProfileItemTypes.FormCircle:
                                                case ProfileItemTypes.FormEllipse:
                                                    // Both circle and ellipse items are cast to
                                                    // ProfileItemCircle, so an ellipse item must also be
                                                    // that type or the cast throws.
                                                    if (((Commander.Core.Profile.Models.Items.ProfileItemCircle)(profile.ProfileList.ProfileItems[i])).Basin)
                                                    {
                                                        bottom = profile.ProfileList.ProfileItems[i].ZPos;
                                                        if (bottom < profile.RadarBottom)
                                                        {
                                                            bottom = profile.RadarBottom;
                                                        }
                                                        if (bottom < minimum)
                                                        {
                                                            bottom = minimum;
                                                        }
                                                        top = profile.ProfileList.ProfileItems[i].ZPos + profile.ProfileList.ProfileItems[i].Height;
                                                        if (!double.IsNaN(profile.RadarTop) && top > profile.RadarTop)
                                                        {
                                                            top = profile.RadarTop;
                                                        }
                                                        if (top > maximum)
                                                        {
                                                            top = maximum;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bottom = profile.ProfileList.ProfileItems[i].ZPos;
                                                        if (bottom < profile.RadarBottom)
                                                        {
                                                            bottom = profile.RadarBottom;
                                                        }
                                                        if (bottom < minimum)
                                                        {
                                                            bottom = minimum;
                                                        }
                                                        top = profile.ProfileList.ProfileItems[i].ZPos + profile.ProfileList.ProfileItems[i].Height;
                                                        if (!double.IsNaN(profile.RadarTop) && top > profile.RadarTop)
                                                        {
                                                            top = profile.RadarTop;
                                                        }
                                                        if (top > maximum)
                                                        {
                                                            top = maximum;
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    bottom = profile.ProfileList.ProfileItems[i].ZPos;
                                                    if (bottom < profile.RadarBottom)
                                                    {
                                                        bottom = profile.RadarBottom;
                                                    }
                                                    if (bottom < minimum)
                                                    {
                                                        bottom = minimum;
                                                    }
                                                    top = profile.ProfileList.ProfileItems[i].ZPos + profile.ProfileList.ProfileItems[i].Height;
                                                    if (!double.IsNaN(profile.RadarTop) && top > profile.RadarTop)
                                                    {
                                                        top = profile.RadarTop;
                                                    }
                                                    if (top > maximum)
                                                    {
                                                        top = maximum;
                                                    }
                                                    break;
                                            }

                                            //Possible Intersection.
                                            var height = top - bottom;
                                            // An item with n lines gets n + 2 inserts, with both
                                            // ends included. With bottom 1, top 2 and n = 3, the
                                            // step is 0.25 and lines fall at 1, 1.25, 1.5, 1.75
                                            // and 2.
                                            height /= (dict[i] + 1);
                                            for (var j = 0; j <= dict[i] + 1; j++)
                                            {
                                                //Manual in this case is also an Automatic Item.
                                                var dischargeItem = profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, bottom + (j * height));
                                                //Add New Possible Intersection;
                                                if (dischargeItem.ItemMode.HasFlag(DischargeItemModes.Manual))
                                                {
                                                    // When the returned item carries Manual, a later
                                                    // item k > i gets one extra line. index moves to k
                                                    // whenever dict[k] exceeds the current index value,
                                                    // so with i = 1 and dict {2: 1, 3: 5}, index becomes
                                                    // 2 and then 3.
                                                    var index = -1;
                                                    for (var k = i + 1; k < dict.Count; k++)
                                                    {
                                                        if (dict[k] > index)
                                                        {
                                                            index = k;
                                                        }
                                                    }
                                                    if (index > 0)
                                                    {
                                                        ++dict[index];
                                                    }
                                                }

                                                // Every line placed by this distribution is forced
                                                // active and Automatic, whatever flags the returned
                                                // item had.
                                                dischargeItem.Active = true;
                                                dischargeItem.ItemMode |= DischargeItemModes.Automatic;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //Fill to 5.
                        for (var i = 1; i < profile.DischargeList.ActiveDischargeItems.Count; i++)
                        {
                            // Between each pair of consecutive active lines, four inactive lines
                            // are added at fifths of the gap. For example, 1.0 and 2.0 gain 1.2,
                            // 1.4, 1.6 and 1.8.
                            var step = profile.DischargeList.ActiveDischargeItems[i].ZPos - profile.DischargeList.ActiveDischargeItems[i - 1].ZPos;
                            step /= 5;
                            for (var j = 1; j <= 4; j++)
                            {
                                var item = profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, profile.DischargeList.ActiveDischargeItems[i - 1].ZPos + (j * step));
                                item.Active = false;
                                // ItemMode is overwritten rather than OR-ed, so the returned item
                                // keeps only the Automatic flag.
                                item.ItemMode = DischargeItemModes.Automatic;
                            }
                        }
                    }

                    // As in the point generator, a MouseMoveShift suppresses only the current
                    // call.
                    profile.DischargeList.MouseMoveShift = false;
                    break;
                default:
                    // The other lines modes fill gaps exactly as the point generator does, but
                    // insert Shape lines.
                    if (profile.LineSpacingActive)
                    {
                        //New items.
                        var zPosList = new List<double>();
                        DischargeItem lastDischargeItem = null;
                        foreach (var discharge in profile.DischargeList.DischargeItems)
                        {
                            //Create new items if there are empty spaces.
                            if (lastDischargeItem != null)
                            {
                                var numberLines = (int)(Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) / profile.LineSpacingMaximum);
                                if (ValueHelper.DoubleEqual((Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) % profile.LineSpacingMaximum), 0.0))
                                {
                                    --numberLines;
                                }
                                if (numberLines > 0)
                                {
                                    var lineSpacing = Math.Abs(lastDischargeItem.ZPos - discharge.ZPos) / (numberLines + 1);
                                    for (var i = 1; i <= numberLines; i++)
                                    {
                                        if (numberLines > 0)
                                        {
                                            zPosList.Add(lastDischargeItem.ZPos + (lineSpacing * i));
                                        }
                                    }
                                }
                            }

                            lastDischargeItem = discharge;
                        }

                        //New items.
                        foreach (var zPos in zPosList)
                        {
                            //Create the new item.
                            profile.DischargeList.InsertItem(DischargeItemTypes.Shape, DischargeItemModes.Automatic, zPos);
                        }
                    }
                    break;
            }
        }

        /**
        * Update the Discharge Automatic Sediment Items.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateAutomaticSedimentItems(ProfileModel profile)
        {
            // A sediment line exists only in Shape and Form modes and only when Sediment is
            // positive; Points mode never gets one.
            switch (profile.ProfileMode)
            {
                case ProfileModes.Shape:
                case ProfileModes.Form:
                    if (profile.Sediment > 0)
                    {
                        DischargeItem oldItem = null;
                        // The last automatic sediment line in list order is remembered so that it
                        // can be dropped if the level moved.
                        foreach (var di in profile.DischargeList.DischargeItems)
                        {
                            if (di.ItemType == DischargeItemTypes.Sediment
                                && di.ItemMode.HasFlag(DischargeItemModes.Automatic))
                            {
                                oldItem = di;
                            }
                        }

                        var item = profile.DischargeList.InsertItem(DischargeItemTypes.Sediment, DischargeItemModes.Automatic, profile.ProfileList.ZMin + profile.Sediment);
                        // The old line is removed only when the new one landed at a different z
                        // (exact comparison). If the level is unchanged, nothing is removed.
                        if (oldItem != null && item.ZPos != oldItem.ZPos)
                        {
                            profile.DischargeList.RemoveItem(oldItem);
                        }
                    }
                    break;
            }
        }

        public static void UpdateDischargeCalculations(ProfileModel profile)
        {
            // The radar y position is copied into every item first, because the mode calculations
            // below run on each item.
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.RadarYPos = profile.RadarYPos;
            }

            // Each mode updates geometry first, then velocities, then k-factors; an unhandled mode
            // only receives the radar y copy.
            switch (profile.ProfileMode)
            {
                case ProfileModes.Points:
                    UpdatePointCalculations(profile);
                    UpdateVelocities(profile);
                    UpdateKFactors(profile);
                    break;
                case ProfileModes.Shape:
                    UpdateShapeCalculations(profile);
                    UpdateVelocities(profile);
                    UpdateKFactors(profile);
                    break;
                case ProfileModes.Form:
                    UpdateFormCalculations(profile);
                    UpdateVelocities(profile);
                    UpdateKFactors(profile);
                    break;
                default:
                    break;
            }
        }

        /**
        * Update the Discharge Points Calculations.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdatePointCalculations(ProfileModel profile)
        {
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                // Areas are computed from the active profile items, sorted, before any pruning,
                // because the pruning below reads Area and DischargeAreas.
                item.UpdatePointAreas(profile.ProfileList.SortedActiveProfileItems);
            }

            var deleteItems = new List<DischargeItem>();
            // In the NACTR session only two lines are kept: the first line in reversed sorted
            // order and the line with the largest area. All others are removed.
            if (Commander.Core.Base.Model.Config.ConfigObject.Instance.ProgramSession == ProgramSession.NACTR)
            {
                DischargeItem minimumItem = null;
                DischargeItem maximumItem = null;
                var maximum = double.NaN;
                foreach (var item in profile.DischargeList.SortedDischargeItems.Reverse())
                {
                    if (minimumItem == null)
                    {
                        minimumItem = item;
                        maximum = item.Area;
                    }
                    // Ties use >=, so the largest area found latest in the reversed order wins. A
                    // single item is both the minimum and the maximum.
                    if (item.Area >= maximum)
                    {
                        maximumItem = item;
                        maximum = item.Area;
                    }
                }
                if (minimumItem != null)
                {
                    minimumItem.Active = true;
                }
                if (maximumItem != null)
                {
                    maximumItem.Active = true;
                }
                foreach (var item in profile.DischargeList.SortedDischargeItems)
                {
                    if (item != minimumItem && item != maximumItem)
                    {
                        deleteItems.Add(item);
                    }
                }
            }
            else
            {
                // Otherwise the leading sorted lines without any discharge area are removed,
                // stopping at the first line that has one.
                foreach (var item in profile.DischargeList.SortedDischargeItems)
                {
                    if (item.DischargeAreas.Count < 1)
                    {
                        deleteItems.Add(item);
                    }
                    else
                    {
                        break;
                    }
                }
                {
                    var maximum = double.MinValue;
                    // Walking the sorted list in reverse, any line whose area is below the running
                    // maximum is removed, so only lines with non-decreasing area survive. Areas 1,
                    // 3, 2, 4 in that order lose the 2.
                    foreach (var item in profile.DischargeList.SortedDischargeItems.Reverse())
                    {
                        if (item.Area < maximum)
                        {
                            if (!deleteItems.Contains(item))
                            {
                                deleteItems.Add(item);
                            }
                        }
                        else
                        {
                            maximum = item.Area;
                        }
                    }
                }
            }

            foreach (var item in deleteItems)
            {
                profile.DischargeList.RemoveItem(item);
            }

            // The remaining per-item values are updated only after pruning, with the perimeter
            // updated before the hydraulic radius.
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdatePointRadarDevice();
                item.UpdatePointPerimeter();
                item.UpdateHydraulicRadius();
                item.UpdatePointRoughness();
            }
        }

        /**
        * Update the Discharge Shapes Calculations.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateShapeCalculations(ProfileModel profile)
        {
            // Two passes: every item's area is updated before any radar device, perimeter,
            // hydraulic radius or roughness update runs.
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdateShapeAreas(profile.ProfileList.ProfileItems);
            }

            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdateShapeRadarDevice(profile.ProfileList.ProfileItems);
                item.UpdateShapePerimeter(profile.ProfileList.ProfileItems);
                item.UpdateHydraulicRadius();
                item.UpdateShapeRoughness(profile.ProfileList.ProfileItems);
            }
        }

        /**
        * Update the Discharge Form Calculations.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateFormCalculations(ProfileModel profile)
        {
            // Same two-pass order as the shape calculations, using the form geometry methods.
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdateFormAreas(profile.ProfileList.ProfileItems);
            }

            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdateFormRadarDevice(profile.ProfileList.ProfileItems);
                item.UpdateFormPerimeter(profile.ProfileList.ProfileItems);
                item.UpdateHydraulicRadius();
                item.UpdateFormRoughness(profile.ProfileList.ProfileItems);
            }
        }

        /**
        * Update the Discharge Velocities.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        private static void UpdateVelocities(ProfileModel profile)
        {
            // Each item updates its own velocities; this runs after geometry and before k-factors
            // in every mode.
            foreach (var item in profile.DischargeList.DischargeItems)
            {
                item.UpdateVelocities();
            }
        }

        /**
        * Update the Discharge KFactors.
        *
        * @param ProfileModel profile
        *
        * @return void
        */
        internal static void UpdateKFactors(ProfileModel profile)
        {
            //Calculate from radar to bottom,
            if (profile.HeightInput == ProfileInputTypes.DistanceToGround)
            {
                // With DistanceToGround the k-factors are updated in list order.
                foreach (var item in profile.DischargeList.DischargeItems)
                {
                    item.UpdateKFactor();
                }
            }
            else
            {
                //Calculate from bottom to radar.
                for (var i = profile.DischargeList.DischargeItems.Count - 1; i >= 0; i--)
                {
                    // For other height inputs the list is walked from the end back to index 0.
                    profile.DischargeList.DischargeItems[i].UpdateKFactor();
                }

                //Calculate from top to radar for some specific cases.
                switch (profile.ProfileMode)
                {
                    case ProfileModes.Shape:
                    case ProfileModes.Form:
                        foreach (var item in profile.DischargeList.DischargeItems)
                        {
                            // In Shape and Form modes, a line whose model k-factor is still about
                            // zero takes the value TopKFactor returns for its z. A NaN result
                            // keeps it at 0 and marks it as not extrapolated.
                            if (ValueHelper.DoubleEqual(item.KFactorModel, 0))
                            {
                                var value = profile.DischargeList.TopKFactor(item.ZPos);
                                if (double.IsNaN(value))
                                {
                                    item.KFactorModel = 0;
                                    item.Extrapolation = false;
                                }
                                else
                                {
                                    item.KFactorModel = value;
                                    item.Extrapolation = true;
                                }
                            }
                        }
                        break;
                }
            }

            // The summary calculation runs last in every branch, after all item k-factors are
            // final.
            profile.DischargeList.CalculationItem.UpdateCalculation();
        }

        /**
        * Update the Mose Move Manual Item.
        *
        * @param ProfileModel profile
        * @param DischargeItem dischargeitem
        * @param double newvalue
        * @param double oldvalue
        *
        * @return double
        */
        internal static double UpdateMouseMoveMinMax(ProfileModel profile, DischargeItem dischargeitem, double newvalue, double oldvalue)
        {
            // Clamping applies only to Point lines being dragged in MouseMove mode; anything else
            // returns newvalue unchanged.
            if (profile.DischargeLinesMode == DischargeLinesModes.MouseMove && dischargeitem.ItemType == DischargeItemTypes.Point)
            {
                switch (profile.HeightInput)
                {
                    case ProfileInputTypes.Height:
                        // For Height input, values at or below RadarBottom snap to it and set
                        // MouseMoveMin to negative infinity. With RadarBottom 0 and a first sorted
                        // z of 3, -0.5 gives 0, 4 gives 3 and 2 passes through.
                        if (newvalue <= profile.RadarBottom)
                        {
                            profile.DischargeList.MouseMoveMin = double.NegativeInfinity;
                            return profile.RadarBottom;
                        }
                        // Values at or beyond the first sorted line snap to its z and set
                        // MouseMoveMax to positive infinity; First() throws if the sorted list is
                        // empty.
                        if (newvalue >= profile.DischargeList.SortedDischargeItems.First().ZPos)
                        {
                            profile.DischargeList.MouseMoveMax = double.PositiveInfinity;
                            return profile.DischargeList.SortedDischargeItems.First().ZPos;
                        }
                        return newvalue;
                    case ProfileInputTypes.DistanceToGround:
                        // DistanceToGround mirrors the Height case with the comparisons reversed,
                        // because that input runs in the opposite direction.
                        if (newvalue >= profile.RadarBottom)
                        {
                            profile.DischargeList.MouseMoveMin = double.NegativeInfinity;
                            return profile.RadarBottom;
                        }
                        if (newvalue <= profile.DischargeList.SortedDischargeItems.First().ZPos)
                        {
                            profile.DischargeList.MouseMoveMax = double.PositiveInfinity;
                            return profile.DischargeList.SortedDischargeItems.First().ZPos;
                        }
                        return newvalue;
                }
            }

            // Other height inputs, and drags outside MouseMove Point lines, return the requested
            // value unchanged.
            return newvalue;
        }
    }
}
