/*
 * Cuts the cross-section of a channel at a water level and measures the wetted part. CalcPoints
 * walks a surveyed bed polyline one segment at a time and emits closed outlines of the submerged
 * regions that fall inside a Y range, clipping them at the range borders and at the water line.
 * The shape methods do the same in closed form for circle, rectangle and trapeze items: each takes
 * a height above the item's ZPos and a [left, right] range, appends outline points to caller-owned
 * left and right lists, and returns area, wetted perimeter and water-line width through out
 * parameters. ShapePerimeterConnection adds the horizontal step where an item above index 0 rests
 * on the one below, ShapeShortestDistance measures from a point to the bed or the walls, and
 * RemoveDoubleProfilePoints drops consecutive duplicates. No state is kept between calls, and
 * every branch is chosen through the range and vertical comparison helpers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Values;
using RangeComparison = Melvato.Core.Common.Helpers.Geometry.Constants.RangeComparison;
using VerticalComparison = Melvato.Core.Common.Helpers.Geometry.Constants.VerticalComparison;

namespace Commander.Core.Profile.Helper.Profile
{
    /// <summary>
    /// Stateless helpers that cut profile geometry at a water level. Every method either returns
    /// its results or appends them to lists the caller owns, so callers must pass empty lists when
    /// they want a fresh result.
    /// </summary>
    public class ProfileCalculations
    {
        #region profile discharge area

        /// <summary>
        /// Walks the surveyed bed as a polyline, one segment (lastpoint to point) at a time. It
        /// collects the regions below zpos and inside [left, right] as closed DischargeAreaItem
        /// outlines, and each outline is closed along the water line at zpos. A region still open
        /// when the walk ends, or when the early return below fires, is never added to
        /// dischargeareas. Items are read in collection order, so they must run in the direction of
        /// increasing Y.
        /// </summary>
        public static void CalcPoints(double zpos, double left, double right, ObservableCollection<DischargeAreaItem> dischargeareas, ObservableCollection<ProfileItem> profileitems, ProfileModel profile)
        {
            // Holds the start of the current segment. It only advances past points that differ
            // from it, so runs of equal points collapse into one.
            ProfilePoint lastpoint = null;
            // The region now being built. Null means the walk is above water or outside the range.
            DischargeAreaItem dischargearea = null;

            // Each item yields one point and, from the second item on, one segment from lastpoint
            // to point. The segment is sorted first by where its end lies (exactly on `left`,
            // exactly on `right`, strictly between them, or beyond `right`) and then by where its
            // start lies. An end point left of `left` only meets the above-water check, so such a
            // segment otherwise just advances lastpoint.
            foreach (var item in profileitems)
            {
                // The surveyed Y is first converted into the profile's width coordinates, so left,
                // right and every AddPoint below share one frame with BottomOfYPos.
                ProfilePoint point = new ProfilePoint(ProfileConverterHelper.ProfileWidthConvert(profile, item.YPos), item.ZPos);
                // The first point seeds lastpoint. Nothing else can be classified until there is a
                // segment.
                if (lastpoint == null)
                {
                    lastpoint = new ProfilePoint(point.Y, point.Z);
                    // A first point below water on the left border opens the region as the
                    // left-border branch does, with the water line straight above it.
                    if (ValueHelper.DoubleEqual(point.Y, left) && GeometryComparisonHelpers.GetVerticalComparision(point.Z * profile.ZInversionMult, zpos * profile.ZInversionMult) == VerticalComparison.Bottom)
                    {
                        dischargearea = new DischargeAreaItem(profile);
                        // Example: with zpos 2 and a first point at (left, 0.5), the region starts
                        // with (left, 2) and then (left, 0.5), a vertical edge down the border. A
                        // first point at or above the water line, or one not on `left`, opens
                        // nothing, and the segments that follow decide what is built.
                        dischargearea.AddPoint(point.Y, zpos);
                        dischargearea.AddPoint(point.Y, point.Z);
                    }
                }
                else if (!ValueHelper.DoubleEqual(lastpoint.Y, point.Y) || !ValueHelper.DoubleEqual(lastpoint.Z, point.Z))
                {
                    // Both sides are multiplied by ZInversionMult, so Top and Bottom keep their
                    // meaning when the profile's Z axis points the other way. Bottom means below
                    // the water line in either orientation.
                    VerticalComparison pointlevel = GeometryComparisonHelpers.GetVerticalComparision(point.Z * profile.ZInversionMult, zpos * profile.ZInversionMult);
                    // Two checks run before any border test. A segment with both ends above water,
                    // or with both ends right of `right`, is handled there whatever else is true
                    // of it. The border branches below therefore only see segments with at least
                    // one end at or below the water line and at least one end at or before
                    // `right`.
                    VerticalComparison lastlevel = GeometryComparisonHelpers.GetVerticalComparision(lastpoint.Z * profile.ZInversionMult, zpos * profile.ZInversionMult);

                    // The whole segment is above water and adds nothing. A region that holds at
                    // most one point is still emitted here as a single-point marker where the bed
                    // touched the water line.
                    if (lastlevel == VerticalComparison.Top && pointlevel == VerticalComparison.Top)
                    {
                        // A region with two or more points survives an above-water segment and is
                        // carried on to the following segments. One with at most one point, such
                        // as a seed left on the water line, is emitted here as a marker and the
                        // slot is cleared.
                        if (dischargearea != null && dischargearea.Points.Count <= 1)
                        {
                            dischargeareas.Add(dischargearea);
                            dischargearea = null;
                        }
                    }
                    else if (point.Y > right && lastpoint.Y > right)
                    {
                        // Both exits end the method, because nothing follows the loop. Break and
                        // return differ only in how the loop is left.
                        if (dischargearea == null)
                            break;
                        return;
                    }

                    #region left border

                    else if (point.Y.Equals(left))
                    {
                        // A point on the left border that is above water (Top) neither opens nor
                        // closes anything.
                        switch (pointlevel)
                        {
                            // The bed touches the water line on the border. This either closes the
                            // open region or opens a new one that starts at this point.
                            case VerticalComparison.Equal:
                                // This branch is reached only when point.Y equals `left` exactly
                                // (Equals, not DoubleEqual), so a point merely close to `left` is
                                // sorted into the inside branch or matches no branch. Closing here
                                // makes the border point the last vertex, so the outline ends on
                                // the water line at `left`.
                                if (dischargearea != null)
                                {
                                    dischargearea.AddPoint(point.Y, point.Z);
                                    dischargeareas.Add(dischargearea);
                                    dischargearea = null;
                                }
                                else
                                {
                                    // The seed holds only the touching point on the border. The
                                    // segments that follow either extend it below water or close
                                    // it where the bed rises again.
                                    dischargearea = new DischargeAreaItem(profile);
                                    dischargearea.AddPoint(point.Y, point.Z);
                                }
                                break;
                            // Below water on the left border, a new region starts on the water
                            // line straight above the point, so the outline begins with a vertical
                            // edge.
                            case VerticalComparison.Bottom:
                                // An open region that reaches the left border below water is
                                // continued through the border point rather than closed, so its
                                // outline runs on past `left`.
                                if (dischargearea != null)
                                {
                                    dischargearea.AddPoint(point.Y, point.Z);
                                }
                                else
                                {
                                    dischargearea = new DischargeAreaItem(profile);
                                    dischargearea.AddPoint(point.Y, zpos);

                                    if (!ValueHelper.DoubleEqual(point.Z, zpos)) // prevents 2 equal following points
                                        dischargearea.AddPoint(point.Y, point.Z);
                                }
                                break;
                        }
                    }

                    #endregion

                    #region right border

                    else if (point.Y.Equals(right))
                    {
                        // The segment runs from the left border to the right border, so it spans
                        // the whole range in one step.
                        if (ValueHelper.DoubleEqual(lastpoint.Y, left)) // last point is on the left border
                        {
                            // Reached only when point.Y equals `right` exactly. With the start on
                            // `left`, this single segment is the whole clipped bed, so each case
                            // builds or closes an outline from the two end points alone.
                            switch (pointlevel)
                            {
                                // The segment ends exactly at the water line on the right border.
                                case VerticalComparison.Equal:
                                    if (dischargearea != null)
                                    {
                                        // Only Equal and Bottom are listed for lastlevel. An open
                                        // region whose segment starts above water matches neither
                                        // case and stays open past this segment.
                                        switch (lastlevel)
                                        {
                                            // Both ends lie on the water line. The open region is
                                            // closed as it is, and a single-point marker is added
                                            // for the right border.
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = new DischargeAreaItem(profile);
                                                // A fresh one-point item marks the right border. It
                                                // is added on its own and is not part of the region
                                                // emitted just before it.
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment rises from below water up to the water
                                            // line at the right border, which closes the open
                                            // region.
                                            case VerticalComparison.Bottom:
                                                // The border point on the water line becomes the
                                                // last vertex, so this outline ends on the surface
                                                // at `right` and is then emitted.
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                        }
                                    }
                                    else if (lastlevel == VerticalComparison.Top)
                                    {
                                        // With no open region and the start above water, the bed
                                        // only touches the water line at `right`, which yields a
                                        // one-point marker there and nothing else.
                                        dischargearea = new DischargeAreaItem(profile);
                                        dischargearea.AddPoint(right, zpos);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    break;
                                // The segment ends below water on the right border.
                                case VerticalComparison.Bottom:
                                    // When a region is open but lastlevel is not Bottom, this case
                                    // adds nothing and the region stays open.
                                    if (dischargearea != null)
                                    {
                                        // A region from left border to right border is built fresh
                                        // from the four corners. The outline runs: water line
                                        // above the left end, the left end, the right end, water
                                        // line above the right end.
                                        if (lastlevel == VerticalComparison.Bottom)
                                        {
                                            // The open region is replaced rather than extended:
                                            // its earlier points are dropped and a four-point
                                            // outline is built and emitted. Example: left 0, right
                                            // 4, zpos 2 and ends at (0, 1) and (4, 0.5) give (0,
                                            // 2), (0, 1), (4, 0.5), (4, 2).
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(lastpoint.Y, zpos);
                                            dischargearea.AddPoint(lastpoint.Y, lastpoint.Z);
                                            dischargearea.AddPoint(point.Y, point.Z);
                                            dischargearea.AddPoint(point.Y, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                    }
                                    else
                                    {
                                        // No region is open, so one is started from the left end
                                        // of the segment and closed on the water line above the
                                        // right border.
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                                // Example: lastpoint (0, 2) on the water line, point
                                                // (4, 1) and zpos 2 give the outline (0, 2), (4, 1),
                                                // (4, 2), a triangle whose vertical side stands on
                                                // `right`.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(lastpoint.Y, lastpoint.Z);
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                dischargearea.AddPoint(point.Y, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment enters the water between the borders.
                                            // The outline starts where it crosses zpos.
                                            case VerticalComparison.Top:
                                                {
                                                    dischargearea = new DischargeAreaItem(profile);
                                                    // Because the start is above water and the end
                                                    // below, the crossing lies on this segment and so
                                                    // between `left` and `right`.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargearea.AddPoint(point.Y, point.Z);
                                                    dischargearea.AddPoint(point.Y, zpos);
                                                    dischargeareas.Add(dischargearea);
                                                    dischargearea = null;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment ends above water on the right border, so any open
                                // region is closed here.
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        // lastlevel cannot be Top in this case: a segment with
                                        // both ends above water never gets past the first check,
                                        // so only Equal and Bottom need handling.
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                                // The region is emitted with the points it already
                                                // has. No closing point is added for the border in
                                                // this case.
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment leaves the water between the borders.
                                            // The crossing point closes the outline.
                                            case VerticalComparison.Bottom:
                                                {
                                                    // Example: from (0, 1) to (4, 3) with zpos 2, if the
                                                    // crossing lies at Y 2 the outline gains (2, 2) as
                                                    // its last vertex before it is emitted.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargeareas.Add(dischargearea);
                                                    dischargearea = null;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (lastpoint.Y < left) // last point is outside of the left border
                        {
                            // Here the segment starts left of the range and ends on `right`, so
                            // the clipped part begins at `left`. No surveyed point lies on that
                            // border, so outline points there take the bed height from
                            // BottomOfYPos(left).
                            switch (pointlevel)
                            {
                                case VerticalComparison.Equal:
                                    // With a region already open, this case adds nothing and the
                                    // region stays open.
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // The water line is touched both left of the range and
                                            // on the right border. Only border markers result, one
                                            // at each border.
                                            case VerticalComparison.Equal:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargeareas.Add(dischargearea);

                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                break;
                                            // Entering from below water outside the range, the
                                            // region is the strip from the left border down to the
                                            // bed and across to the point.
                                            case VerticalComparison.Bottom:
                                                // Example: left 1, right 4, zpos 2, lastpoint (0,
                                                // 1.5) and point (4, 2) give (1, 2), (1, bed at 1),
                                                // (4, 2). The right end is the point itself, which
                                                // lies on the water line.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // Descending from above water to the line exactly at
                                            // the right border gives only a right-border marker.
                                            case VerticalComparison.Top:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                        }
                                    }
                                    break;
                                // The segment ends below water on the right border, coming from
                                // outside the left border.
                                case VerticalComparison.Bottom:
                                    // With a region already open, this case adds nothing and the
                                    // region stays open.
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // Both ends are at or below the line, so the whole
                                            // clipped span is submerged. It is closed at the left
                                            // and right borders.
                                            case VerticalComparison.Equal:
                                            case VerticalComparison.Bottom:
                                                // Example: left 1, zpos 2 and point (4, 0.5) on
                                                // `right` give (1, 2), (1, bed at 1), (4, 0.5), (4,
                                                // 2), a region closed on both borders.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                dischargearea.AddPoint(point.Y, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment dives below the water line somewhere
                                            // along its length. Where it crosses decides whether
                                            // the outline starts at `left` or at the crossing.
                                            case VerticalComparison.Top:
                                                {
                                                    // The start lies above water, so the crossing is
                                                    // where the segment first goes under. It may fall
                                                    // left of the range, on `left`, or inside it, and
                                                    // the branches below match those three positions.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    // NaN means a horizontal segment, which cannot cross
                                                    // zpos. This segment then adds no region.
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    // The crossing falls on the left border, so the
                                                    // outline starts there on the water line without a
                                                    // vertical edge down to the bed.
                                                    if (ValueHelper.DoubleEqual(ypos, left))
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                        dischargearea.AddPoint(point.Y, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < left)
                                                    {
                                                        // The crossing lies left of the range, so the
                                                        // segment is already under water at `left` and the
                                                        // outline gets a vertical edge down to the bed
                                                        // there.
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                        dischargearea.AddPoint(point.Y, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos > left)
                                                    {
                                                        // Example: left 1, a crossing at 2, point (4, 0.5)
                                                        // and zpos 2 give the outline (2, 2), (4, 0.5), (4,
                                                        // 2).
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                        dischargearea.AddPoint(point.Y, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment leaves the water before or at the right border,
                                // coming from outside the left border.
                                case VerticalComparison.Top:
                                    // Only a segment rising out of the water is handled, and only
                                    // with no region open; every other combination adds nothing. A
                                    // crossing left of `left`, or at or beyond `right`, matches
                                    // neither branch below and adds nothing either.
                                    if (dischargearea == null && lastlevel == VerticalComparison.Bottom)
                                    {
                                        double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                        if (double.IsNaN(ypos))
                                            break;

                                        // The segment surfaces exactly at the left border, so only
                                        // a marker is left inside the range.
                                        if (ValueHelper.DoubleEqual(ypos, left))
                                        {
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                        else if (ypos >= left && ypos < right)
                                        {
                                            // Example: left 1, a crossing at 3 and zpos 2 give (1,
                                            // 2), (1, bed at 1), (3, 2), the wet wedge between the
                                            // border and the place where the bed surfaces.
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                            dischargearea.AddPoint(ypos, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                    }
                                    break;
                            }
                        }
                        else // last point is inside the range
                        {
                            // The start lies strictly between `left` and `right`. In each case an
                            // open region is closed at or before the right border; with no region
                            // open this block adds nothing.
                            switch (pointlevel)
                            {
                                // The bed reaches the water line at the right border and closes
                                // the open region on the line.
                                case VerticalComparison.Equal:
                                    if (dischargearea != null)
                                    {
                                        // zpos is used instead of point.Z, so the last vertex lies
                                        // exactly on the water line.
                                        dischargearea.AddPoint(point.Y, zpos);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    break;
                                // The bed is still below water at the right border. The outline
                                // drops to the bed point and comes back up to the water line along
                                // the border.
                                case VerticalComparison.Bottom:
                                    if (dischargearea != null)
                                    {
                                        // Example: an open region (2, 2), (3, 1) with point (4,
                                        // 0.5) on `right` and zpos 2 ends as (2, 2), (3, 1), (4,
                                        // 0.5), (4, 2).
                                        dischargearea.AddPoint(point.Y, point.Z);
                                        dischargearea.AddPoint(point.Y, zpos);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    break;
                                // The segment surfaces at or before the right border.
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        // As on the left-border start above, a Top start is
                                        // impossible here, so only Equal and Bottom are listed.
                                        switch (lastlevel)
                                        {
                                            // The previous point sat on the water line, so the
                                            // region was already finished there.
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The surfacing point between the two ends closes the
                                            // outline on the water line.
                                            case VerticalComparison.Bottom:
                                                {
                                                    // Example: from (3, 1) to (4, 3) with zpos 2, if the
                                                    // crossing lies at 3.5 the outline gains (3.5, 2)
                                                    // and is emitted.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargeareas.Add(dischargearea);
                                                    dischargearea = null;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    #endregion

                    #region inside

                    else if (point.Y > left && point.Y < right)
                    {
                        // The segment starts on the left border.
                        if (ValueHelper.DoubleEqual(lastpoint.Y, left)) // beginning at the left border
                        {
                            // The end lies strictly inside the range and the start on `left`
                            // within DoubleEqual, so an outline may begin at the border, at the
                            // start point, or at a crossing, and any region opened here stays open
                            // for later segments.
                            switch (pointlevel)
                            {
                                // The segment ends on the water line inside the range.
                                case VerticalComparison.Equal:
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // Both ends are on the water line. The open region is
                                            // emitted, and a new one is seeded at this point,
                                            // because the bed may go under again after it.
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                break;
                                            // The segment rises back to the water line. The region
                                            // is closed there, and a new one is seeded at the same
                                            // point in case the bed dips again.
                                            case VerticalComparison.Bottom:
                                                // Example: an open region (0, 2), (0, 1) and a
                                                // segment ending at (2, 2) with zpos 2 give the
                                                // outline (0, 2), (0, 1), (2, 2), and a new seed
                                                // starts at (2, 2).
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                break;
                                        }
                                    }
                                    else if (lastlevel == VerticalComparison.Top)
                                    {
                                        // A region opens here only when the segment comes down
                                        // from above water. A segment from the line to the line
                                        // with nothing open, or a rise from below, adds nothing.
                                        dischargearea = new DischargeAreaItem(profile);
                                        dischargearea.AddPoint(point.Y, point.Z);
                                    }
                                    break;
                                // The segment ends below water inside the range.
                                case VerticalComparison.Bottom:
                                    if (dischargearea != null)
                                    {
                                        // The open region gains the end point and stays open for
                                        // the following segments.
                                        dischargearea.AddPoint(point.Y, point.Z);
                                    }
                                    else
                                    {
                                        // Bottom is not listed: a start below water on `left` with
                                        // no open region opens nothing in this segment.
                                        switch (lastlevel)
                                        {
                                            // The left end sat on the line, so the outline starts
                                            // on the water line at the left border.
                                            case VerticalComparison.Equal:
                                                // (left, zpos) is used instead of lastpoint, so the
                                                // outline starts exactly on the water line at the
                                                // border. Example: left 0, zpos 2 and point (1, 1)
                                                // give (0, 2), (1, 1).
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                break;
                                            // The segment dives below water from the left border.
                                            case VerticalComparison.Top:
                                                {
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    // A crossing that is NaN, on the right border, or
                                                    // beyond it cannot start a region inside the range,
                                                    // so none is opened.
                                                    if (double.IsNaN(ypos) || ValueHelper.DoubleEqual(ypos, right) || !(ypos < right))
                                                        break;

                                                    // Example: left 0, a crossing at 0.5, point (1, 1)
                                                    // and zpos 2 open the region with (0.5, 2), (1, 1),
                                                    // and it stays open.
                                                    dischargearea = new DischargeAreaItem(profile);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargearea.AddPoint(point.Y, point.Z);
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment surfaces inside the range. The crossing is added
                                // only when it lies strictly left of `right`, and the region is
                                // closed either way.
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                        if (!double.IsNaN(ypos) && !ValueHelper.DoubleEqual(ypos, right) && ypos < right)
                                            dischargearea.AddPoint(ypos, zpos);

                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    break;
                            }
                        }
                        else if (lastpoint.Y < left) // coming from outside of the left border
                        {
                            // The start lies left of the range and the end inside it, so every
                            // outline point on the border takes its bed height from
                            // BottomOfYPos(left) rather than from a surveyed point.
                            switch (pointlevel)
                            {
                                case VerticalComparison.Equal:
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // The start touches the water line outside the range
                                            // and the end touches it inside. The open strip from
                                            // the left border to the point stays open for later
                                            // segments.
                                            case VerticalComparison.Equal:
                                                // The strip ends with (point.Y, zpos) and is left
                                                // open, so later points are appended after that
                                                // water-line point.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(point.Y, zpos);
                                                break;
                                            // Coming from below water, the strip up to this point
                                            // is complete and is emitted. A fresh region is seeded
                                            // on the water line in case the bed dips again.
                                            case VerticalComparison.Bottom:
                                                // Example: left 1, zpos 2 and point (2, 2) emit the
                                                // strip (1, 2), (1, bed at 1), (2, 2) and keep a
                                                // seed (2, 2) open.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(point.Y, zpos);
                                                dischargeareas.Add(dischargearea);

                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(point.Y, zpos);
                                                break;
                                            // Descending to the line seeds a region at the
                                            // touching point.
                                            case VerticalComparison.Top:
                                                // The seed is placed at zpos rather than point.Z, so
                                                // it sits exactly on the water line.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(point.Y, zpos);
                                                break;
                                        }
                                    }
                                    break;
                                // The segment ends below water inside the range.
                                case VerticalComparison.Bottom:
                                    // A region already open here adds nothing; only a fresh region
                                    // is started in this case.
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // The bed is submerged at `left` as well, so the
                                            // outline starts with a vertical edge at the left
                                            // border.
                                            case VerticalComparison.Equal:
                                            case VerticalComparison.Bottom:
                                                // The region is left open so that later segments
                                                // inside the range extend it.
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                break;
                                            // The segment dives below the line. Where it crosses
                                            // decides the start of the outline, as on the
                                            // right-border branch.
                                            case VerticalComparison.Top:
                                                {
                                                    // The crossing is tested against `left` first and
                                                    // then against `right`. A crossing at or beyond
                                                    // `right` matches none of the branches and opens
                                                    // nothing.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, left))
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                    }
                                                    else if (ypos < left)
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        // Example: left 1, a crossing at 1.5, point (3, 1)
                                                        // and zpos 2 open the region with (1.5, 2), (3, 1),
                                                        // and it stays open.
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargearea.AddPoint(point.Y, point.Z);
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment surfaces inside the range after coming from below
                                // water outside it.
                                case VerticalComparison.Top:
                                    // Only the rising case with no open region is handled. The
                                    // crossing lies between the two ends and so before `right`; a
                                    // crossing left of `left` matches neither branch and adds
                                    // nothing.
                                    if (dischargearea == null && lastlevel == VerticalComparison.Bottom)
                                    {
                                        double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                        if (double.IsNaN(ypos))
                                            break;

                                        if (ValueHelper.DoubleEqual(ypos, left))
                                        {
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                        else if (ypos > left)
                                        {
                                            // Example: left 1, a crossing at 2.5 and zpos 2 emit
                                            // (1, 2), (1, bed at 1), (2.5, 2) at once, with
                                            // nothing left open.
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                            dischargearea.AddPoint(ypos, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                    }
                                    break;
                            }
                        }
                        else // remaining points are in the discharge area
                        {
                            // Both ends lie strictly inside the range, so no border point is ever
                            // added here. Outlines start and end only on the water line or at
                            // surveyed points.
                            switch (pointlevel)
                            {
                                // Reaching the water line closes the region. A new one is seeded
                                // at the same point so that a following dip starts a separate
                                // region.
                                case VerticalComparison.Equal:
                                    if (dischargearea != null)
                                    {
                                        // Example: an open region (1, 2), (2, 1) and point (3, 2)
                                        // with zpos 2 close as (1, 2), (2, 1), (3, 2), and a seed
                                        // (3, 2) stays open.
                                        dischargearea.AddPoint(point.Y, point.Z);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = new DischargeAreaItem(profile);
                                        dischargearea.AddPoint(point.Y, point.Z);
                                    }
                                    else if (lastlevel == VerticalComparison.Top)
                                    {
                                        // Unlike the seeds on the border branches, this one stores
                                        // point.Z, the surveyed height of the touching point.
                                        dischargearea = new DischargeAreaItem(profile);
                                        dischargearea.AddPoint(point.Y, point.Z);
                                    }
                                    break;
                                // The segment is below water. The open region keeps growing point
                                // by point.
                                case VerticalComparison.Bottom:
                                    if (dischargearea != null)
                                    {
                                        // The open region gains the end point and is carried on to
                                        // the next segment.
                                        dischargearea.AddPoint(point.Y, point.Z);
                                    }
                                    else
                                    {
                                        switch (lastlevel)
                                        {
                                            // The start point sat on the line, so the region
                                            // starts there.
                                            case VerticalComparison.Equal:
                                                // Example: lastpoint (2, 2) on the line and point
                                                // (3, 1) open the region with (2, 2), (3, 1).
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(lastpoint.Y, lastpoint.Z);
                                                dischargearea.AddPoint(point.Y, point.Z);
                                                break;
                                            // The segment dives below water. The crossing starts
                                            // the outline.
                                            case VerticalComparison.Top:
                                                {
                                                    // Example: lastpoint (2, 3), point (4, 1) and zpos 2
                                                    // open the region at the crossing on the water line,
                                                    // followed by (4, 1).
                                                    dischargearea = new DischargeAreaItem(profile);
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargearea.AddPoint(point.Y, point.Z);
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment surfaces. The region is closed either where it was
                                // already on the line or at the crossing.
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            case VerticalComparison.Bottom:
                                                {
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    dischargearea.AddPoint(ypos, zpos);
                                                    dischargeareas.Add(dischargearea);
                                                    dischargearea = null;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    #endregion

                    #region beyond right

                    else if (point.Y > right)
                    {
                        // The segment starts on the left border and ends beyond the right one.
                        if (ValueHelper.DoubleEqual(lastpoint.Y, left))
                        {
                            // The start is on `left` and the end past `right`, so this one segment
                            // spans the whole range. Every outline clipped at `right` takes its
                            // bed height there from BottomOfYPos(right).
                            switch (pointlevel)
                            {
                                case VerticalComparison.Equal:
                                    // With no open region, an end on the water line beyond the
                                    // range adds nothing here.
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // Water-line contacts at the left border and beyond
                                            // the right one give two regions: the open one, and a
                                            // marker at the right border.
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The region is closed along the right border: down to
                                            // the bed at `right`, then up to the water line.
                                            case VerticalComparison.Bottom:
                                                // Example: right 4 and zpos 2: the open region gains
                                                // (4, bed at 4) and (4, 2) and is emitted.
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                        }
                                    }
                                    break;
                                // The end is below water, so the clipped span is submerged at
                                // least at `right`.
                                case VerticalComparison.Bottom:
                                    // Only Equal and Bottom are listed for lastlevel, so an open
                                    // region whose segment starts above water stays open.
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                            case VerticalComparison.Bottom:
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                                // Example: lastpoint (0, 2), right 4 and zpos 2 give
                                                // (0, 2), (4, bed at 4), (4, 2).
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(lastpoint.Y, lastpoint.Z);
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // Both ends are submerged, so the region is the full
                                            // range from left border to right border. The left
                                            // side uses the surveyed height of the start point,
                                            // which lies on `left`.
                                            case VerticalComparison.Bottom:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, lastpoint.Z);
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment dives below the line. A crossing at or
                                            // beyond `right` leaves only a border marker, or
                                            // nothing.
                                            case VerticalComparison.Top:
                                                {
                                                    // A crossing beyond `right` matches neither branch
                                                    // and adds nothing, because the bed only goes under
                                                    // after the range.
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, right))
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        // Example: a crossing at 3, right 4 and zpos 2 give
                                                        // (3, 2), (4, bed at 4), (4, 2).
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment surfaces somewhere after the left border.
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            case VerticalComparison.Bottom:
                                                {
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, right))
                                                    {
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos > right)
                                                    {
                                                        // The crossing lies beyond `right`, so the bed is
                                                        // still under water at the border. The outline is
                                                        // closed down to the bed and back up along `right`
                                                        // instead of at the crossing.
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (ValueHelper.DoubleEqual(lastpoint.Y, right))
                        {
                            // Only an end below water with an open region does anything: the
                            // region is emitted unchanged, because this segment lies right of the
                            // range apart from its start.
                            if (pointlevel == VerticalComparison.Bottom && dischargearea != null)
                            {
                                dischargeareas.Add(dischargearea);
                                dischargearea = null;
                            }
                        }
                        else if (lastpoint.Y < left) // crossing the whole range
                        {
                            // The segment spans the whole range with no surveyed point inside it,
                            // so outlines use BottomOfYPos at both borders.
                            switch (pointlevel)
                            {
                                case VerticalComparison.Equal:
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // Water-line touches outside both ends give only one
                                            // marker per border.
                                            case VerticalComparison.Equal:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargeareas.Add(dischargearea);

                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            case VerticalComparison.Bottom:
                                                // Example: left 1, right 4 and zpos 2 give (1, 2),
                                                // (1, bed at 1), (4, bed at 4), (4, 2).
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                        }
                                    }
                                    break;
                                // With a region already open, this case adds nothing.
                                case VerticalComparison.Bottom:
                                    if (dischargearea == null)
                                    {
                                        switch (lastlevel)
                                        {
                                            case VerticalComparison.Equal:
                                            case VerticalComparison.Bottom:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(left, zpos);
                                                dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment dives into the water on its way across.
                                            // The crossing position picks the outline shape.
                                            case VerticalComparison.Top:
                                                {
                                                    // find the cross point
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, left))
                                                    {
                                                        // The crossing is on `left`, so the outline starts
                                                        // on the water line there without a vertical edge
                                                        // and runs straight to the bed at `right`.
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ValueHelper.DoubleEqual(ypos, right))
                                                    {
                                                        // A crossing exactly on `right` leaves no wet span
                                                        // inside the range, only the marker.
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < left)
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(left, zpos);
                                                        dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        // Example: a crossing at 2, right 4 and zpos 2 give
                                                        // (2, 2), (4, bed at 4), (4, 2).
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                // The segment surfaces on its way across.
                                case VerticalComparison.Top:
                                    if (dischargearea == null && lastlevel == VerticalComparison.Bottom)
                                    {
                                        double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                        if (double.IsNaN(ypos))
                                            break;

                                        // Surfacing exactly at `left` means nothing was wet inside
                                        // the range, so only a marker is added.
                                        if (ValueHelper.DoubleEqual(ypos, left)) // on the left border
                                        {
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                        else if (ValueHelper.DoubleEqual(ypos, right))
                                        {
                                            // The bed surfaces exactly at `right`, so the outline
                                            // ends on the water line there and has no vertical
                                            // edge on that side.
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                            dischargearea.AddPoint(right, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                        else if (ypos < left)
                                        {
                                            // A crossing left of the range means the segment is
                                            // above water over the whole of [left, right], so
                                            // nothing is added.
                                            break;
                                        }
                                        else if (ypos < right)
                                        {
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                            dischargearea.AddPoint(ypos, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                        else if (ypos > right)
                                        {
                                            // The crossing lies beyond `right`, so the bed is
                                            // under water across the whole range and the outline
                                            // is the full four-corner box.
                                            dischargearea = new DischargeAreaItem(profile);
                                            dischargearea.AddPoint(left, zpos);
                                            dischargearea.AddPoint(left, BottomOfYPos(left, profile));
                                            dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                            dischargearea.AddPoint(right, zpos);
                                            dischargeareas.Add(dischargearea);
                                            dischargearea = null;
                                        }
                                    }
                                    break;
                            }
                        }
                        else if (lastpoint.Y < right) // the last point is inside the range
                        {
                            // The start is strictly inside the range and the end past `right`. An
                            // outline open from earlier segments is closed on the right border or
                            // at the crossing.
                            switch (pointlevel)
                            {
                                // The water-line touch lies beyond the range, so the open region
                                // is closed along the right border.
                                case VerticalComparison.Equal:
                                    if (dischargearea != null)
                                    {
                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                        dischargearea.AddPoint(right, zpos);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    break;
                                case VerticalComparison.Bottom:
                                    // Example: an open region with right 4 and zpos 2 gains (4,
                                    // bed at 4), (4, 2) and is emitted.
                                    if (dischargearea != null)
                                    {
                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                        dischargearea.AddPoint(right, zpos);
                                        dischargeareas.Add(dischargearea);
                                        dischargearea = null;
                                    }
                                    else
                                    {
                                        switch (lastlevel)
                                        {
                                            // Bottom is not listed: with no open region and a
                                            // start below water, nothing is opened.
                                            case VerticalComparison.Equal:
                                                dischargearea = new DischargeAreaItem(profile);
                                                dischargearea.AddPoint(lastpoint.Y, lastpoint.Z);
                                                dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                dischargearea.AddPoint(right, zpos);
                                                dischargeareas.Add(dischargearea);
                                                dischargearea = null;
                                                break;
                                            // The segment dives below water before leaving the
                                            // range.
                                            case VerticalComparison.Top:
                                                {
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, right))
                                                    {
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        // Example: a crossing at 3.5, right 4 and zpos 2
                                                        // give (3.5, 2), (4, bed at 4), (4, 2).
                                                        dischargearea = new DischargeAreaItem(profile);
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                                case VerticalComparison.Top:
                                    if (dischargearea != null)
                                    {
                                        switch (lastlevel)
                                        {
                                            // The region is closed only when its last stored point
                                            // is already on the water line. Otherwise it stays
                                            // open.
                                            case VerticalComparison.Equal:
                                                if (ValueHelper.DoubleEqual(dischargearea.Points.Last().Z, zpos))
                                                {
                                                    dischargeareas.Add(dischargearea);
                                                    dischargearea = null;
                                                }
                                                break;
                                            case VerticalComparison.Bottom:
                                                {
                                                    double ypos = YIntersectionOfZPos(lastpoint, point, zpos);
                                                    if (double.IsNaN(ypos))
                                                        break;

                                                    if (ValueHelper.DoubleEqual(ypos, right))
                                                    {
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos < right)
                                                    {
                                                        dischargearea.AddPoint(ypos, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                    else if (ypos > right)
                                                    {
                                                        // Example: a crossing at 5 with right 4 and zpos 2
                                                        // closes the region with (4, bed at 4), (4, 2), down
                                                        // and back up the border.
                                                        dischargearea.AddPoint(right, BottomOfYPos(right, profile));
                                                        dischargearea.AddPoint(right, zpos);
                                                        dischargeareas.Add(dischargearea);
                                                        dischargearea = null;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    #endregion

                    // A copy is stored, so a caller reusing ProfilePoint instances cannot move the
                    // start of the next segment.
                    lastpoint = new ProfilePoint(point.Y, point.Z);
                }
            }
        }

        /// <summary>
        /// Returns the bed height at a width-space Y. The Y is converted back to the surveyed frame
        /// first, so it has to be in the same frame as `left` and `right`.
        /// </summary>
        private static double BottomOfYPos(double ypos, ProfileModel profile)
        {
            // The Y is converted back with ProfileWidthConvertBack because CalcPoints applies
            // ProfileWidthConvert to every item's Y before using it.
            return ProfileHelper.UpdateRadarBottom(profile, ProfileConverterHelper.ProfileWidthConvertBack(profile, ypos));
        }

        /// <summary>
        /// Returns the Y where the segment meets zpos. A horizontal segment gives NaN instead of
        /// dividing by a zero height difference, and callers that check for NaN then add no region.
        /// </summary>
        private static double YIntersectionOfZPos(ProfilePoint point1, ProfilePoint point2, double zpos)
        {
            // Only equal Z within DoubleEqual gives NaN; every other pair of points is handed to
            // LinearInterpolationZ.
            return (ValueHelper.DoubleEqual(point1.Z, point2.Z)) ? double.NaN : ProfileEquations.LinearInterpolationZ(point1, point2, zpos);
        }

        #endregion

        #region shapes

        /// <summary>
        /// A circle or circle segment whose lower arc is the wetted boundary. Height is measured
        /// from circle.ZPos. The method appends the water-line points to the caller's lists and
        /// returns the bottom arc function with its end points, so the caller can follow the bed
        /// between them. Outputs are reset first, so every early return leaves zero area and a null
        /// function.
        /// </summary>
        public static void ShapeCircleBasin(ProfileItemCircle circle, double left, double right, double height, out double area, out double perimeter, out double width, List<ProfilePoint> leftpoints, List<ProfilePoint> rightpoints, out Func<double, double> functionbottom, out ProfilePoint functionbottomleftpoint, out ProfilePoint functionbottomrightpoint)
        {
            // All outputs are assigned before any branch because C# requires out parameters to be
            // set on every return path, including the early returns below.
            area = 0.0;
            perimeter = 0.0;
            width = 0.0;
            functionbottom = null;
            functionbottomleftpoint = null;
            functionbottomrightpoint = null;
            // Holds the chord length passed to CalcSegmentArea and CalcSegmentPerimeter; each case
            // computes it from its own end points.
            double segment;
            // The classification uses the circle's top points, which are its widest extent.
            RangeComparison rangecomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, circle.PointLeftTop.Y, circle.PointRightTop.Y);
            // Set before the switch so every wet case shares it. The outside cases and the early
            // returns set it back to null, so a null function goes with a result that has nothing
            // wet.
            functionbottom = new Func<double, double>(circle.ZFunctionBottom);
            switch (rangecomparison)
            {
                // The circle's width lies within the range, so no side is clipped. Each list gets
                // the bottom point and then the water edge or the top point.
                case RangeComparison.Inside:
                case RangeComparison.InsideLeft:
                case RangeComparison.InsideRight:
                case RangeComparison.InsideEqual:
                    // Index 0 of each list is the circle's bottom point on that side and index 1
                    // the water edge, the layout the segment code below reads.
                    leftpoints.Add(circle.PointLeftBottom);
                    // Below the top of the circle, the wetted edge is where the arc meets the
                    // water. At or above the top, the full chord up to the top points is wetted.
                    if (height < circle.Height)
                        leftpoints.Add(new ProfilePoint(circle.YLeftFunction(height), circle.ZPos + height));
                    else
                        leftpoints.Add(circle.PointLeftTop);

                    rightpoints.Add(circle.PointRightBottom);
                    if (height < circle.Height)
                        rightpoints.Add(new ProfilePoint(circle.YRightFunction(height), circle.ZPos + height));
                    else
                        rightpoints.Add(circle.PointRightTop);

                    // Index 1 is the water-line point on each side. The chord between the two
                    // water-line points sets the circular segment.
                    segment = rightpoints[1].Y - leftpoints[1].Y;
                    // Example: water-line points at Y 1 and Y 3 give a chord of 2, so area and
                    // perimeter come from CalcSegmentArea(2) and CalcSegmentPerimeter(2).
                    area += circle.CalcSegmentArea(segment);
                    perimeter += circle.CalcSegmentPerimeter(segment);
                    // width is the same chord as `segment`, the distance between the two water
                    // edges.
                    width += rightpoints[1].Y - leftpoints[1].Y;
                    // The function end points are the water-line points, so the caller follows
                    // ZFunctionBottom only between the two water edges.
                    functionbottomleftpoint = leftpoints[1];
                    functionbottomrightpoint = rightpoints[1];
                    break;
                // The circle sticks out to the right of the range, so the right side is cut at
                // `right`.
                case RangeComparison.AcrossRight:
                // The circle's right side is cut by `right`. The left side is handled as in the
                // unclipped case, and the right side depends on whether the arc at `right` lies
                // above or below the water.
                case RangeComparison.AcrossRightInsideLeft:
                    {
                        // Bed height of the arc at the right border, relative to circle.ZPos.
                        double rightheight = circle.ZFunctionBottom(right) - circle.ZPos;
                        // Only water below the circle's top meets the arc. At or above the top,
                        // the left edge is the top point itself.
                        if (height < circle.Height)
                        {
                            // YLeftFunction receives a height relative to ZPos here, since the
                            // point it builds adds ZPos back.
                            double yleft = circle.YLeftFunction(height);
                            // The water's left edge already lies right of the range, so nothing is
                            // wet inside it. Nothing has been added to the lists yet at this
                            // point.
                            if (yleft > right)
                            {
                                functionbottom = null;
                                return;
                            }
                            leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                        }
                        else
                        {
                            leftpoints.Add(circle.PointLeftTop);
                        }

                        // The bed at `right` is above the water, so the water edge lies on the arc
                        // before the border and rightheight is capped at height.
                        if (rightheight > height)
                        {
                            rightheight = height;
                            // With the arc at `right` above water, the right list holds a single
                            // point, the water edge on the arc. The else branch adds two: the bed
                            // at the border and the water above it.
                            rightpoints.Add(new ProfilePoint(circle.YRightFunction(height), circle.ZPos + rightheight));
                        }
                        else
                        {
                            // The border is wet, so the outline rises vertically at `right` from
                            // the arc to the water line; index 0 is on the arc, index 1 on the
                            // surface.
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + height));
                        }

                        // Index 0 on each side is the first point added, where the arc leaves the
                        // wetted part. The chord between those two points gives the circular
                        // segment.
                        segment = ProfileEquations.LineSegment(leftpoints[0], rightpoints[0]);
                        area += circle.CalcSegmentArea(segment);
                        // Triangle between the chord and the water line on the clipped side. For
                        // example, chord span 2, height 1 and rightheight 0.4 give 2 * 0.6 / 2 =
                        // 0.6.
                        area += (rightpoints[0].Y - leftpoints[0].Y) * (height - rightheight) / 2.0;
                        // Only the arc under the chord adds perimeter; no length is added for the
                        // vertical edge at `right`.
                        perimeter += circle.CalcSegmentPerimeter(segment);
                        // Index 0 on the left is at water level, and on the right either the water
                        // edge on the arc or `right`, so this difference is the water-line width
                        // inside the range.
                        width += rightpoints[0].Y - leftpoints[0].Y;
                        functionbottomleftpoint = leftpoints[0];
                        functionbottomrightpoint = rightpoints[0];
                    }
                    break;
                // Mirror of the case above, with the circle sticking out to the left of the range.
                case RangeComparison.AcrossLeft:
                // Mirror of the AcrossRight case: the left side is cut by `left` and the right
                // side is handled as in the unclipped case.
                case RangeComparison.AcrossLeftInsideRight:
                    {
                        // The arc's bed height at `left`, relative to ZPos, mirroring rightheight
                        // above.
                        double leftheight = circle.ZFunctionBottom(left) - circle.ZPos;
                        if (leftheight > height)
                        {
                            leftheight = height;
                            leftpoints.Add(new ProfilePoint(circle.YLeftFunction(height), circle.ZPos + leftheight));
                        }
                        else
                        {
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + height));
                        }

                        if (height < circle.Height)
                        {
                            double yright = circle.YRightFunction(height);
                            // The water's right edge lies left of the range. The left points were
                            // already added above, so they are cleared to keep the lists empty on
                            // this path.
                            if (yright < left)
                            {
                                leftpoints.Clear();
                                functionbottom = null;
                                return;
                            }
                            rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                        }
                        else
                        {
                            rightpoints.Add(circle.PointRightTop);
                        }

                        segment = ProfileEquations.LineSegment(leftpoints[0], rightpoints[0]);
                        area += circle.CalcSegmentArea(segment);
                        // Triangle between the chord and the water line on the left side, the
                        // mirror of the right-side term above. It is zero when leftheight was
                        // capped to height, because height - leftheight is then 0.
                        area += (rightpoints[0].Y - leftpoints[0].Y) * (height - leftheight) / 2.0;
                        perimeter += circle.CalcSegmentPerimeter(segment);
                        width += rightpoints[0].Y - leftpoints[0].Y;
                        functionbottomleftpoint = leftpoints[0];
                        functionbottomrightpoint = rightpoints[0];
                    }
                    break;
                // The circle is wider than the range on both sides, so both sides are cut.
                case RangeComparison.Across:
                    {
                        // Both borders cut the circle, so each side is handled like the clipped
                        // side of the cases above, and yleft and yright record where the wetted
                        // span ends.
                        double leftheight = circle.ZFunctionBottom(left) - circle.ZPos;
                        double rightheight = circle.ZFunctionBottom(right) - circle.ZPos;
                        double yleft;
                        if (leftheight > height)
                        {
                            leftheight = height;
                            yleft = circle.YLeftFunction(height);
                            leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + leftheight));
                        }
                        else
                        {
                            // The bed at `left` lies below the water, so the border itself is the
                            // left end of the span.
                            yleft = left;
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + height));
                        }

                        double yright;
                        if (rightheight > height)
                        {
                            rightheight = height;
                            yright = circle.YRightFunction(height);
                            rightpoints.Add(new ProfilePoint(yright, circle.ZPos + rightheight));
                        }
                        else
                        {
                            yright = right;
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + height));
                        }

                        segment = ProfileEquations.LineSegment(leftpoints[0], rightpoints[0]);
                        area += circle.CalcSegmentArea(segment);
                        // Trapezoid between the chord and the water line, with a different depth
                        // on each side. For example, a span of 3, height 1, left depth 0.2 and
                        // right depth 0.4 give 3 * (2 - 0.4 - 0.2) / 2 = 2.1.
                        area += (yright - yleft) * (2.0 * height - rightheight - leftheight) / 2.0;
                        perimeter += circle.CalcSegmentPerimeter(segment);
                        // width is yright - yleft, read from the locals because a cut side holds
                        // two points in its list.
                        width += yright - yleft;
                        functionbottomleftpoint = leftpoints[0];
                        functionbottomrightpoint = rightpoints[0];
                    }
                    break;
                // The circle lies outside the range, so nothing is wet. The function is reset
                // because it was set before the switch.
                case RangeComparison.OutsideRight:
                case RangeComparison.OutsideLeft:
                    // No points are added on this path, so both lists stay as the caller passed
                    // them.
                    functionbottom = null;
                    break;
            }
        }

        /// <summary>
        /// A circle whose upper arc forms the boundary, seen from below. The wetted part lies under
        /// the arc, and its floor is the chord at circle.ZPos. The top functions are returned only
        /// for the sides where the arc is actually cut by the range or the water. Each function's
        /// value is the Y where it starts, and NaN marks a side without one.
        /// </summary>
        public static void ShapeCircleTop(ProfileItemCircle circle, double left, double right, double height, out double area, out double perimeter, out double width, List<ProfilePoint> leftpoints, List<ProfilePoint> rightpoints, out Func<double, double> functiontopleft, out Func<double, double> functiontopright, out double functiontopleftvalue, out double functiontoprightvalue)
        {
            // Outputs start at zero, null and NaN. Any combination of comparisons not handled
            // below leaves them so and adds no points.
            area = 0.0;
            perimeter = 0.0;
            width = 0.0;
            functiontopleft = null;
            functiontopright = null;
            functiontopleftvalue = double.NaN;
            functiontoprightvalue = double.NaN;
            double leftheight, rightheight, yleft, yright, segment, segmentleft, segmentright;
            // topcomparison is read only by the floor cases that cross a border; the Inside floor
            // cases use the water-line chord instead.
            RangeComparison topcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, circle.PointLeftTop.Y, circle.PointRightTop.Y);
            // The floor chord, not the top points, decides how much of the circle lies in range.
            // The water-line width comes from the arc.
            RangeComparison bottomcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, circle.PointLeftBottom.Y, circle.PointRightBottom.Y);

            // The outer switch sorts by the floor chord. Each case then decides by the water-line
            // chord or by the top points how the arc and the borders bound the wet part.
            switch (bottomcomparison)
            {
                case RangeComparison.Inside:
                case RangeComparison.InsideLeft:
                case RangeComparison.InsideRight:
                case RangeComparison.InsideEqual:
                    // YLeftFunction and YRightFunction get an absolute Z here. The basin method
                    // passes a relative height, so the two are not interchangeable.
                    yleft = circle.YLeftFunction(circle.ZPos + height);
                    yright = circle.YRightFunction(circle.ZPos + height);
                    // Values not listed in this inner switch, such as InsideLeft or AcrossRight,
                    // add no points and leave area, perimeter and width at zero.
                    switch (GeometryComparisonHelpers.GetRangeComparison(left, right, yleft, yright))
                    {
                        case RangeComparison.Inside:
                        case RangeComparison.InsideEqual:
                            // Below the arc's top, the wet area is the floor segment minus the
                            // segment above the water line. For example, a floor segment of 1.5
                            // and a top segment of 0.4 leave 1.1.
                            if (height < circle.Height)
                            {
                                // Each list holds the floor end first and the water edge second,
                                // so Last() at the end of the method gives the water-line width.
                                leftpoints.Add(circle.PointLeftBottom);
                                leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                rightpoints.Add(circle.PointRightBottom);
                                rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                                // The floor chord is the full width between the two bottom points.
                                segment = circle.PointRightBottom.Y - circle.PointLeftBottom.Y;
                                double topsegment = yright - yleft;
                                // At height 0 the outline points are still added, but no area is
                                // counted.
                                if (height > 0.0)
                                {
                                    area += circle.CalcSegmentArea(segment);
                                    area -= circle.CalcSegmentArea(topsegment);
                                }
                                // The perimeter is the arc perimeter of the floor segment minus
                                // that of the segment above the water line. Unlike the area, it is
                                // counted even at height 0.
                                perimeter += circle.CalcSegmentPerimeter(segment);
                                perimeter -= circle.CalcSegmentPerimeter(topsegment);
                                // Only the lowest item (ItemIndex 0) has a wetted floor. Items
                                // above it are joined through ShapePerimeterConnection.
                                if (circle.ItemIndex == 0)
                                    perimeter += right - left;
                                // Both top functions are the same ZFunctionTop; only their start
                                // values differ, one per floor end.
                                functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                functiontopleftvalue = circle.PointLeftBottom.Y;
                                functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                functiontoprightvalue = circle.PointRightBottom.Y;
                            }
                            else
                            {
                                // At or above the top, the water fills the whole arc, so the
                                // outline runs from each floor end to the top point and no top
                                // segment is subtracted.
                                leftpoints.Add(circle.PointLeftBottom);
                                leftpoints.Add(circle.PointLeftTop);
                                rightpoints.Add(circle.PointRightBottom);
                                rightpoints.Add(circle.PointRightTop);
                                segment = circle.PointRightBottom.Y - circle.PointLeftBottom.Y;
                                if (height > 0.0)
                                    area += circle.CalcSegmentArea(segment);
                                perimeter += circle.CalcSegmentPerimeter(segment);
                                if (circle.ItemIndex == 0)
                                    perimeter += right - left;
                                functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                functiontopleftvalue = circle.PointLeftBottom.Y;
                                functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                functiontoprightvalue = circle.PointRightBottom.Y;
                            }
                            break;
                        // The water-line chord spans the whole range, so the wetted part inside it
                        // is a plain rectangle and the arc is never touched.
                        case RangeComparison.Across:
                            // The floor ends and the arc all lie outside the range, so only the
                            // two borders bound the wet part and no top function is set.
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + height));
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + height));
                            if (height > 0.0)
                                area += (right - left) * height;
                            if (circle.ItemIndex == 0)
                                perimeter += right - left;
                            break;
                        // The floor chord runs past `right`, so the right outline is a vertical
                        // line at the border.
                        case RangeComparison.AcrossRightInsideLeft:
                            // The left side follows the arc from the floor end up to the water
                            // edge or the top point, and the right side is the border `right`.
                            leftpoints.Add(circle.PointLeftBottom);
                            if (height < circle.Height)
                                leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                            else
                                leftpoints.Add(circle.PointLeftTop);
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos + height));
                            if (height < circle.Height)
                                segment = ProfileEquations.LineSegment(new ProfilePoint(yleft, circle.ZPos + height), circle.PointLeftBottom);
                            else
                                segment = ProfileEquations.LineSegment(circle.PointLeftTop, circle.PointLeftBottom);
                            if (height > 0.0)
                            {
                                if (height < circle.Height)
                                {
                                    // The area is summed in pieces: a rectangle from the water
                                    // edge to `right`, a triangle under the arc's chord, and the
                                    // circular segment between chord and arc.
                                    area += (right - yleft) * height;
                                    // Example: left floor end 0, water edge 1, right 3 and height
                                    // 2 give (3 - 1) * 2 = 4 and (1 - 0) * 2 / 2 = 1, plus the
                                    // segment area.
                                    area += (yleft - circle.PointLeftBottom.Y) * height / 2.0;
                                    area += circle.CalcSegmentArea(segment);
                                }
                                else
                                {
                                    area += (left - circle.PointLeftBottom.Y) * height / 2.0;
                                    area += circle.CalcSegmentArea(segment);
                                }
                            }
                            // Only the left arc piece is wetted perimeter; the vertical edge at
                            // `right` adds nothing.
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += right - circle.PointLeftBottom.Y;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = circle.PointLeftBottom.Y;
                            // Only the left function is set, since the right side is the straight
                            // border.
                            break;
                        // Mirror of the case above, with the floor chord running past `left`.
                        case RangeComparison.AcrossLeftInsideRight:
                            // The right side follows the arc and the left side is the border
                            // `left`.
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos + height));
                            rightpoints.Add(circle.PointRightBottom);
                            if (height < circle.Height)
                                rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                            else
                                rightpoints.Add(circle.PointRightTop);
                            if (height < circle.Height)
                                segment = ProfileEquations.LineSegment(circle.PointRightBottom, new ProfilePoint(yright, circle.ZPos + height));
                            else
                                segment = ProfileEquations.LineSegment(circle.PointRightBottom, circle.PointRightTop);
                            if (height > 0.0)
                            {
                                if (height < circle.Height)
                                {
                                    // Example: right floor end 4, water edge 3, left 1 and height
                                    // 2 give (4 - 3) * 2 / 2 = 1 and (3 - 1) * 2 = 4, plus the
                                    // segment area.
                                    area += (circle.PointRightBottom.Y - yright) * height / 2.0;
                                    area += circle.CalcSegmentArea(segment);
                                    area += (yright - left) * height;
                                }
                                else
                                {
                                    area += (circle.PointRightBottom.Y - right) * height / 2.0;
                                    area += circle.CalcSegmentArea(segment);
                                }
                            }
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += circle.PointRightBottom.Y - left;
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            // Only the right function is set, since the left side is the straight
                            // border.
                            functiontoprightvalue = circle.PointRightBottom.Y;
                            break;
                    }
                    break;
                // The floor runs past `right`. The handling depends on where the circle's top
                // lies.
                case RangeComparison.AcrossRight:
                case RangeComparison.AcrossRightInsideLeft:
                    // Top comparisons other than InsideEqual, InsideRight and OutsideRight add
                    // nothing in this case.
                    if (topcomparison == RangeComparison.InsideEqual)
                    {
                        // rightheight is the arc's height above ZPos at `right`; it is replaced by
                        // height when the water's right edge lies beyond the border.
                        rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                        if (height < circle.Height)
                        {
                            yleft = circle.YLeftFunction(circle.ZPos + height);
                            yright = circle.YRightFunction(circle.ZPos + height);
                            // The water reaches the arc beyond the border, so the right side is a
                            // vertical edge of full height and has no arc segment.
                            if (yright > right)
                            {
                                yright = right;
                                rightheight = height;
                            }
                            leftpoints.Add(circle.PointLeftBottom);
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            if (height > 0.0)
                            {
                                leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                // On the border the outline goes up from the floor to the arc at
                                // `right`, or to the water line when rightheight was set to
                                // height.
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                // A third point is added only when the arc meets the water inside
                                // the range. Otherwise it would repeat the border point.
                                if (!ValueHelper.DoubleEqual(rightheight, height))
                                    rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                            }
                            segmentleft = ProfileEquations.LineSegment(circle.PointLeftBottom, new ProfilePoint(yleft, circle.ZPos + height));
                            // The chord from the water edge on the arc down to the arc at `right`;
                            // it is only used when those two points differ.
                            segmentright = ProfileEquations.LineSegment(new ProfilePoint(yright, circle.ZPos + height), new ProfilePoint(right, circle.ZPos + rightheight));
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segmentleft);
                                area += (yleft - circle.PointLeftBottom.Y) * height / 2.0;
                                // The middle rectangle runs between the water edges yleft and
                                // yright, with yright possibly clamped to `right`.
                                area += (yright - yleft) * height;
                                if (!ValueHelper.DoubleEqual(rightheight, height))
                                {
                                    area += circle.CalcSegmentArea(segmentright);
                                    // Trapezoid under the right chord, with width right - yright
                                    // and heights rightheight and height. Example: width 1 with
                                    // heights 0.6 and 1 gives 0.8.
                                    area += (right - yright) * (height + rightheight) / 2.0;
                                }
                            }
                            perimeter += circle.CalcSegmentPerimeter(segmentleft);
                            if (!ValueHelper.DoubleEqual(rightheight, height))
                                perimeter += circle.CalcSegmentPerimeter(segmentright);
                            if (circle.ItemIndex == 0)
                                perimeter += right - circle.PointLeftBottom.Y;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = circle.PointLeftBottom.Y;
                            // The right function is set only when the arc is cut inside the range;
                            // its start is `right`.
                            if (!ValueHelper.DoubleEqual(rightheight, height))
                            {
                                functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                functiontoprightvalue = right;
                            }
                        }
                        else
                        {
                            // At or above the top, the wet part includes the whole arc up to its
                            // top points, and the right side also gets the arc piece from the top
                            // down to `right`.
                            leftpoints.Add(circle.PointLeftBottom);
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            if (height > 0.0)
                            {
                                leftpoints.Add(circle.PointLeftTop);
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                rightpoints.Add(circle.PointRightTop);
                            }
                            segmentleft = ProfileEquations.LineSegment(circle.PointLeftTop, circle.PointLeftBottom);
                            segmentright = ProfileEquations.LineSegment(circle.PointRightTop, new ProfilePoint(right, circle.ZPos + rightheight));
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segmentleft);
                                area += (circle.PointLeftTop.Y - circle.PointLeftBottom.Y) * height / 2.0;
                                area += circle.CalcSegmentArea(segmentright);
                                // Example: with `right` 2 past the right top point and heights 1
                                // and 0.5, the trapezoid is 2 * (1 + 0.5) / 2 = 1.5.
                                area += (right - circle.PointRightTop.Y) * (height + rightheight) / 2.0;
                            }
                            perimeter += circle.CalcSegmentPerimeter(segmentleft);
                            perimeter += circle.CalcSegmentPerimeter(segmentright);
                            if (circle.ItemIndex == 0)
                                perimeter += right - circle.PointLeftBottom.Y;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = circle.PointLeftBottom.Y;
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            functiontoprightvalue = right;
                        }
                    }
                    else if (topcomparison == RangeComparison.InsideRight || topcomparison == RangeComparison.OutsideRight)
                    {
                        // The top lies at or right of `right`, so the range meets only the arc's
                        // left part; the water edge yleft and the arc height at `right` decide
                        // where the wet part ends.
                        yleft = circle.YLeftFunction(circle.ZPos + height);
                        rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                        // Capping rightheight at height makes the later test rightheight < height
                        // pick the case where the arc dips below water at the border.
                        if (rightheight > height)
                            rightheight = height;
                        if (height < circle.Height)
                        {
                            leftpoints.Add(circle.PointLeftBottom);
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            if (height > 0.0)
                            {
                                // The arc at `right` is lower than the water, so the wet section
                                // ends there and the left outline closes at the border instead of
                                // at the water line.
                                if (rightheight < height)
                                    leftpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                else
                                    leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                // When rightheight < height both lists end at `right`, so for
                                // height > 0 the width at the end of the method comes out as 0;
                                // otherwise it is right - yleft.
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                            }
                            if (rightheight < height)
                                segment = ProfileEquations.LineSegment(circle.PointLeftBottom, new ProfilePoint(right, circle.ZPos + rightheight));
                            else
                                segment = ProfileEquations.LineSegment(circle.PointLeftBottom, new ProfilePoint(yleft, circle.ZPos + height));
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segment);
                                if (rightheight < height)
                                {
                                    // Example: left floor end 0, right 4 and rightheight 0.5 give
                                    // 4 * 0.5 / 2 = 1, the triangle under the chord.
                                    area += (right - circle.PointLeftBottom.Y) * rightheight / 2.0;
                                }
                                else
                                {
                                    area += (yleft - circle.PointLeftBottom.Y) * height / 2.0;
                                    // The water reaches the arc inside the range, so the area is a
                                    // triangle up to yleft plus a rectangle from yleft to `right`.
                                    area += (right - yleft) * height;
                                }
                            }
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += right - circle.PointLeftBottom.Y;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = circle.PointLeftBottom.Y;
                        }
                        else
                        {
                            // At or above the top, rightheight is used uncapped, the full arc
                            // height at `right`.
                            rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                            leftpoints.Add(circle.PointLeftBottom);
                            rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                            if (height > 0.0)
                            {
                                // Both lists end on the same point at `right`, so for height > 0
                                // the width at the end of the method is 0.
                                leftpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                            }
                            segment = ProfileEquations.LineSegment(circle.PointLeftBottom, new ProfilePoint(right, circle.ZPos + rightheight));
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segment);
                                area += (right - circle.PointLeftBottom.Y) * rightheight / 2.0;
                            }
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += right - circle.PointLeftBottom.Y;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = circle.PointLeftBottom.Y;
                        }
                    }
                    break;
                // Mirror of the AcrossRight case, with the floor running past `left`.
                case RangeComparison.AcrossLeft:
                case RangeComparison.AcrossLeftInsideRight:
                    if (topcomparison == RangeComparison.InsideEqual)
                    {
                        // leftheight is the arc's height above ZPos at `left`, replaced by height
                        // when the water's left edge lies beyond the border.
                        leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                        if (height < circle.Height)
                        {
                            yleft = circle.YLeftFunction(circle.ZPos + height);
                            yright = circle.YRightFunction(circle.ZPos + height);
                            // The water reaches the arc left of the border, so the left side is a
                            // vertical edge of full height.
                            if (yleft < left)
                            {
                                yleft = left;
                                leftheight = height;
                            }
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            rightpoints.Add(circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                // The left outline rises up the border to leftheight and then,
                                // when the two differ, continues along the arc to the water edge.
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                if (!ValueHelper.DoubleEqual(leftheight, height))
                                    leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                            }
                            segmentleft = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), new ProfilePoint(yleft, circle.ZPos + height));
                            segmentright = ProfileEquations.LineSegment(new ProfilePoint(yright, circle.ZPos + height), circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                if (!ValueHelper.DoubleEqual(leftheight, height))
                                {
                                    area += circle.CalcSegmentArea(segmentleft);
                                    // Trapezoid under the left chord, the mirror of the right-side
                                    // term in the AcrossRight case.
                                    area += (yleft - left) * (height + leftheight) / 2.0;
                                }
                                // The middle rectangle runs between the water edges, with yleft
                                // possibly clamped to `left`.
                                area += (yright - yleft) * height;
                                area += circle.CalcSegmentArea(segmentright);
                                // Triangle from the water edge down to the right floor end.
                                area += (circle.PointRightBottom.Y - yright) * height / 2.0;
                            }
                            if (!ValueHelper.DoubleEqual(leftheight, height))
                                perimeter += circle.CalcSegmentPerimeter(segmentleft);
                            perimeter += circle.CalcSegmentPerimeter(segmentright);
                            if (circle.ItemIndex == 0)
                                perimeter += circle.PointRightBottom.Y - left;
                            if (!ValueHelper.DoubleEqual(leftheight, height))
                            {
                                functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                // The start value is `left`, where the arc enters the range, not
                                // the floor end.
                                functiontopleftvalue = left;
                            }
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            functiontoprightvalue = circle.PointRightBottom.Y;
                        }
                        else
                        {
                            // At or above the top, the left outline runs from the floor at `left`
                            // up to the arc at the border and on to the top point.
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            rightpoints.Add(circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                leftpoints.Add(circle.PointLeftTop);
                                rightpoints.Add(circle.PointRightTop);
                            }
                            segmentleft = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), circle.PointLeftTop);
                            segmentright = ProfileEquations.LineSegment(circle.PointRightTop, circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segmentleft);
                                // Example: with the left top point 2 right of `left` and heights 1
                                // and 0.5, the trapezoid is 2 * (1 + 0.5) / 2 = 1.5.
                                area += (circle.PointLeftTop.Y - left) * (height + leftheight) / 2.0;
                                area += circle.CalcSegmentArea(segmentright);
                                area += (circle.PointRightBottom.Y - circle.PointRightTop.Y) * height / 2.0;
                            }
                            perimeter += circle.CalcSegmentPerimeter(segmentleft);
                            perimeter += circle.CalcSegmentPerimeter(segmentright);
                            if (circle.ItemIndex == 0)
                                perimeter += circle.PointRightBottom.Y - left;
                            functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                            functiontopleftvalue = left;
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            functiontoprightvalue = circle.PointRightBottom.Y;
                        }
                    }
                    else if (topcomparison == RangeComparison.InsideLeft || topcomparison == RangeComparison.OutsideLeft)
                    {
                        // The top lies at or left of `left`, so the range meets only the arc's
                        // right part.
                        yright = circle.YRightFunction(circle.ZPos + height);
                        leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                        // Capping leftheight at height makes the later test leftheight < height
                        // pick the case where the arc dips below water at the border.
                        if (leftheight > height)
                            leftheight = height;
                        if (height < circle.Height)
                        {
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            rightpoints.Add(circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                // When leftheight < height both lists end at (left, leftheight),
                                // so for height > 0 the width at the end of the method is 0.
                                if (leftheight < height)
                                    rightpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                else
                                    rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                            }
                            if (leftheight < height)
                                segment = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), circle.PointRightBottom);
                            else
                                segment = ProfileEquations.LineSegment(new ProfilePoint(yright, circle.ZPos + height), circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                if (leftheight < height)
                                {
                                    // Example: `left` 1, right floor end 5 and leftheight 0.5 give
                                    // 4 * 0.5 / 2 = 1.
                                    area += (circle.PointRightBottom.Y - left) * leftheight / 2.0;
                                }
                                else
                                {
                                    // The water reaches the arc inside the range, so the area is a
                                    // rectangle from `left` to yright plus a triangle down to the
                                    // floor end.
                                    area += (yright - left) * height;
                                    area += (circle.PointRightBottom.Y - yright) * height / 2.0;
                                }
                                area += circle.CalcSegmentArea(segment);
                            }
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += circle.PointRightBottom.Y - left;
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            functiontoprightvalue = circle.PointRightBottom.Y;
                        }
                        else
                        {
                            leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                            rightpoints.Add(circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                // Both lists end at (left, leftheight), so for height > 0 the
                                // width is 0.
                                rightpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                            }
                            segment = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), circle.PointRightBottom);
                            if (height > 0.0)
                            {
                                area += circle.CalcSegmentArea(segment);
                                area += (circle.PointRightBottom.Y - left) * leftheight / 2.0;
                            }
                            perimeter += circle.CalcSegmentPerimeter(segment);
                            if (circle.ItemIndex == 0)
                                perimeter += circle.PointRightBottom.Y - left;
                            functiontopright = new Func<double, double>(circle.ZFunctionTop);
                            functiontoprightvalue = circle.PointRightBottom.Y;
                        }
                    }
                    break;
                // The floor chord is wider than the range on both sides. Both borders are vertical
                // edges up to where they meet the arc or the water.
                case RangeComparison.Across:
                    // Only InsideLeft, InsideRight, InsideEqual, OutsideRight and OutsideLeft are
                    // listed for the top; any other value adds nothing.
                    switch (topcomparison)
                    {
                        case RangeComparison.InsideLeft:
                        case RangeComparison.InsideRight:
                        case RangeComparison.InsideEqual:
                            if (height < circle.Height)
                            {
                                // leftheight and yleft describe the arc at the left border; when
                                // the arc there is above the water, both are replaced so the
                                // border column reaches the water line.
                                leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                                yleft = circle.YLeftFunction(circle.ZPos + height);
                                // The arc at `left` lies above the water, so the water reaches the
                                // border itself. The left edge then has full height and no arc
                                // segment.
                                if (leftheight > height)
                                {
                                    yleft = left;
                                    leftheight = height;
                                }
                                rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                                yright = circle.YRightFunction(circle.ZPos + height);
                                if (rightheight > height)
                                {
                                    yright = right;
                                    rightheight = height;
                                }
                                // Both floor points lie on the borders, because the floor chord is
                                // wider than the range.
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                if (height > 0.0)
                                {
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                    // A point on the arc is added only when the water reaches the
                                    // arc inside the range on that side.
                                    if (leftheight < height)
                                        leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                    if (rightheight < height)
                                        rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                                }
                                segmentleft = ProfileEquations.LineSegment(new ProfilePoint(yleft, circle.ZPos + height), new ProfilePoint(left, circle.ZPos + leftheight));
                                segmentright = ProfileEquations.LineSegment(new ProfilePoint(yright, circle.ZPos + height), new ProfilePoint(right, circle.ZPos + rightheight));
                                if (height > 0.0)
                                {
                                    if (!ValueHelper.DoubleEqual(leftheight, height))
                                    {
                                        area += circle.CalcSegmentArea(segmentleft);
                                        // Trapezoid under the left chord. Example: yleft - left 1
                                        // with heights 0.4 and 1 gives 0.7.
                                        area += (yleft - left) * (leftheight + height) / 2.0;
                                    }
                                    // Example: yleft 1, yright 3 and height 2 give a rectangle of
                                    // 4.
                                    area += (yright - yleft) * height;
                                    if (!ValueHelper.DoubleEqual(rightheight, height))
                                    {
                                        area += circle.CalcSegmentArea(segmentright);
                                        area += (right - yright) * (rightheight + height) / 2.0;
                                    }
                                }
                                if (!ValueHelper.DoubleEqual(leftheight, height))
                                    perimeter += circle.CalcSegmentPerimeter(segmentleft);
                                if (!ValueHelper.DoubleEqual(rightheight, height))
                                    perimeter += circle.CalcSegmentPerimeter(segmentright);
                                if (circle.ItemIndex == 0)
                                    perimeter += right - left;
                                if (!ValueHelper.DoubleEqual(leftheight, height))
                                {
                                    functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                    functiontopleftvalue = left;
                                }
                                if (!ValueHelper.DoubleEqual(rightheight, height))
                                {
                                    functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                    functiontoprightvalue = right;
                                }
                            }
                            else
                            {
                                // At or above the top, both borders meet the arc below its top and
                                // the outline runs from each border up to the top point.
                                leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                                rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                if (height > 0.0)
                                {
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                    leftpoints.Add(circle.PointLeftTop);
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                    rightpoints.Add(circle.PointRightTop);
                                }
                                segmentleft = ProfileEquations.LineSegment(circle.PointLeftTop, new ProfilePoint(left, circle.ZPos + leftheight));
                                segmentright = ProfileEquations.LineSegment(new ProfilePoint(right, circle.ZPos + rightheight), circle.PointRightTop);
                                if (height > 0.0)
                                {
                                    area += circle.CalcSegmentArea(segmentleft);
                                    // Trapezoid from `left` to the left top point, between the arc
                                    // height at the border and the water line.
                                    area += (circle.PointLeftTop.Y - left) * (height + leftheight) / 2.0;
                                    area += circle.CalcSegmentArea(segmentright);
                                    area += (right - circle.PointRightTop.Y) * (height + rightheight) / 2.0;
                                }
                                perimeter += circle.CalcSegmentPerimeter(segmentleft);
                                perimeter += circle.CalcSegmentPerimeter(segmentright);
                                if (circle.ItemIndex == 0)
                                    perimeter += right - left;
                                functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                functiontopleftvalue = left;
                                functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                functiontoprightvalue = right;
                            }
                            break;
                        // The circle's top lies outside the range on one side, so at least one
                        // border meets the arc below its top.
                        case RangeComparison.OutsideRight:
                        // Only one of the two top points lies inside the range, so at least one
                        // border meets the arc below its top.
                        case RangeComparison.OutsideLeft:
                            if (height < circle.Height)
                            {
                                leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                                yleft = circle.YLeftFunction(circle.ZPos + height);
                                if (leftheight > height)
                                {
                                    yleft = left;
                                    leftheight = height;
                                }
                                rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                                yright = circle.YRightFunction(circle.ZPos + height);
                                if (rightheight > height)
                                {
                                    yright = right;
                                    rightheight = height;
                                }

                                // The water's left edge on the arc lies right of the range, so the
                                // range meets only the descending arc. That part is a slanted roof
                                // between the two border heights.
                                if (yleft > right)
                                {
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                    if (height > 0.0)
                                    {
                                        leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                        // Both lists end at `right`, so for height > 0 the width
                                        // at the end of the method is 0.
                                        leftpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                        rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                    }
                                    segment = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), new ProfilePoint(right, circle.ZPos + rightheight));
                                    // When both border heights are equal the roof is flat, and
                                    // neither segment area nor perimeter is counted.
                                    if (height > 0.0 && !ValueHelper.DoubleEqual(leftheight, rightheight))
                                    {
                                        area += circle.CalcSegmentArea(segment);
                                        // Example: range 0 to 2 with border heights 0.4 and 0.8
                                        // gives 2 * 1.2 / 2 = 1.2 plus the segment area.
                                        area += (right - left) * (leftheight + rightheight) / 2.0;
                                    }
                                    if (!ValueHelper.DoubleEqual(leftheight, rightheight))
                                        perimeter += circle.CalcSegmentPerimeter(segment);
                                    if (circle.ItemIndex == 0)
                                        perimeter += right - left;
                                    if (!ValueHelper.DoubleEqual(leftheight, rightheight))
                                    {
                                        functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                        functiontopleftvalue = left;
                                    }
                                }
                                else if (yright < left)
                                {
                                    // Mirror of the branch above for a range lying right of the
                                    // water's right edge. Both lists end at (left, leftheight), so
                                    // for height > 0 the width is 0.
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                    if (height > 0.0)
                                    {
                                        leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                        rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                        rightpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                    }
                                    segment = ProfileEquations.LineSegment(new ProfilePoint(left, circle.ZPos + leftheight), new ProfilePoint(right, circle.ZPos + rightheight));
                                    if (height > 0.0 && !ValueHelper.DoubleEqual(leftheight, rightheight))
                                    {
                                        area += circle.CalcSegmentArea(segment);
                                        area += (right - left) * (leftheight + rightheight) / 2.0;
                                    }
                                    if (!ValueHelper.DoubleEqual(leftheight, rightheight))
                                        perimeter += circle.CalcSegmentPerimeter(segment);
                                    if (circle.ItemIndex == 0)
                                        perimeter += right - left;
                                    if (!ValueHelper.DoubleEqual(leftheight, rightheight))
                                    {
                                        functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                        functiontoprightvalue = right;
                                    }
                                }
                                else
                                {
                                    // The water edges lie on the arc inside the range or are
                                    // clamped to the borders, as in the InsideEqual top case
                                    // above.
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                    if (height > 0.0)
                                    {
                                        leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                        if (leftheight < height)
                                            leftpoints.Add(new ProfilePoint(yleft, circle.ZPos + height));
                                        rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                        if (rightheight < height)
                                            rightpoints.Add(new ProfilePoint(yright, circle.ZPos + height));
                                    }
                                    segmentleft = ProfileEquations.LineSegment(new ProfilePoint(yleft, circle.ZPos + height), new ProfilePoint(left, circle.ZPos + leftheight));
                                    segmentright = ProfileEquations.LineSegment(new ProfilePoint(yright, circle.ZPos + height), new ProfilePoint(right, circle.ZPos + rightheight));
                                    if (height > 0.0)
                                    {
                                        if (!ValueHelper.DoubleEqual(leftheight, height))
                                        {
                                            area += circle.CalcSegmentArea(segmentleft);
                                            // Trapezoid under the left chord, from `left` to the
                                            // water edge yleft.
                                            area += (yleft - left) * (leftheight + height) / 2.0;
                                        }
                                        area += (yright - yleft) * height;
                                        if (!ValueHelper.DoubleEqual(rightheight, height))
                                        {
                                            area += circle.CalcSegmentArea(segmentright);
                                            area += (right - yright) * (rightheight + height) / 2.0;
                                        }
                                    }
                                    if (!ValueHelper.DoubleEqual(leftheight, height))
                                        perimeter += circle.CalcSegmentPerimeter(segmentleft);
                                    if (!ValueHelper.DoubleEqual(rightheight, height))
                                        perimeter += circle.CalcSegmentPerimeter(segmentright);
                                    if (circle.ItemIndex == 0)
                                        perimeter += right - left;
                                    if (!ValueHelper.DoubleEqual(leftheight, height))
                                    {
                                        functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                        functiontopleftvalue = left;
                                    }
                                    if (!ValueHelper.DoubleEqual(rightheight, height))
                                    {
                                        functiontopright = new Func<double, double>(circle.ZFunctionTop);
                                        functiontoprightvalue = right;
                                    }
                                }
                            }
                            else
                            {
                                // At or above the top, the arc is cut only by the borders, and the
                                // roof inside the range is the chord between the two border
                                // heights.
                                leftheight = circle.ZFunctionTop(left) - circle.ZPos;
                                rightheight = circle.ZFunctionTop(right) - circle.ZPos;
                                leftpoints.Add(new ProfilePoint(left, circle.ZPos));
                                rightpoints.Add(new ProfilePoint(right, circle.ZPos));
                                if (height > 0.0)
                                {
                                    leftpoints.Add(new ProfilePoint(left, circle.ZPos + leftheight));
                                    leftpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                    // Both lists end at `right`, so for height > 0 the width at
                                    // the end of the method is 0.
                                    rightpoints.Add(new ProfilePoint(right, circle.ZPos + rightheight));
                                }
                                segment = ProfileEquations.LineSegment(new ProfilePoint(right, circle.ZPos + rightheight), new ProfilePoint(left, circle.ZPos + leftheight));
                                if (height > 0.0)
                                {
                                    area += circle.CalcSegmentArea(segment);
                                    area += (right - left) * (rightheight + leftheight) / 2.0;
                                }
                                perimeter += circle.CalcSegmentPerimeter(segment);
                                if (circle.ItemIndex == 0)
                                    perimeter += right - left;
                                // Only the left function is set, starting at `left`.
                                functiontopleft = new Func<double, double>(circle.ZFunctionTop);
                                functiontopleftvalue = left;
                            }
                            break;
                    }
                    break;
            }

            // The water-line width is the distance between the last points added on each side,
            // which are the topmost points of the outline.
            if (leftpoints.Count > 0 && rightpoints.Count > 0)
                width += rightpoints.Last().Y - leftpoints.Last().Y;
        }

        /// <summary>
        /// Outline, area, wetted perimeter and water-line width of a rectangle cut to [left, right]
        /// at a height above its floor. For example, at width 2 and height 0.5 the area is 1. The
        /// perimeter is 2 * 0.5 = 1, or 3 when ItemIndex is 0, because the floor is then included.
        /// </summary>
        public static void ShapeRectangle(ProfileItemRectangle rectangle, double left, double right, double height, out double area, out double perimeter, out double width, List<ProfilePoint> leftpoints, List<ProfilePoint> rightpoints)
        {
            // InsideEqual and every comparison not listed in the switch leave these zeros and add
            // no points.
            area = 0.0;
            perimeter = 0.0;
            width = 0.0;
            // InsideEqual and the outside cases are not listed, so they leave zero area and empty
            // lists.
            switch (GeometryComparisonHelpers.GetRangeComparison(left, right, rectangle.PointLeftTop.Y, rectangle.PointRightTop.Y))
            {
                case RangeComparison.Inside:
                case RangeComparison.InsideLeft:
                case RangeComparison.InsideRight:
                    // Floor points use the bottom corners and water points the top corners' Y, so
                    // the walls are taken as vertical.
                    leftpoints.Add(new ProfilePoint(rectangle.PointLeftBottom.Y, rectangle.ZPos));
                    rightpoints.Add(new ProfilePoint(rectangle.PointRightBottom.Y, rectangle.ZPos));
                    if (height > 0.0)
                    {
                        leftpoints.Add(new ProfilePoint(rectangle.PointLeftTop.Y, rectangle.ZPos + height));
                        rightpoints.Add(new ProfilePoint(rectangle.PointRightTop.Y, rectangle.ZPos + height));
                    }
                    // width is the rectangle's own Width and is set even at height 0, where area
                    // stays 0 and the perimeter is only the floor for ItemIndex 0.
                    width = rectangle.Width;
                    area += width * height;
                    // Inside the range both vertical walls are wetted.
                    perimeter += 2.0 * height;
                    if (rectangle.ItemIndex == 0)
                        perimeter += width;
                    break;
                // The rectangle reaches past `right`. Only its left wall is wetted, and the border
                // edge does not count toward the perimeter.
                case RangeComparison.AcrossRight:
                case RangeComparison.AcrossRightInsideLeft:
                    leftpoints.Add(new ProfilePoint(rectangle.PointLeftBottom.Y, rectangle.ZPos));
                    // The right side of the outline is the border `right` instead of the
                    // rectangle's right wall.
                    rightpoints.Add(new ProfilePoint(right, rectangle.ZPos));
                    if (height > 0.0)
                    {
                        leftpoints.Add(new ProfilePoint(rectangle.PointLeftTop.Y, rectangle.ZPos + height));
                        rightpoints.Add(new ProfilePoint(right, rectangle.ZPos + height));
                    }
                    // Example: left wall at 1 and `right` at 4 give width 3 and area 3 * height.
                    width = right - rectangle.PointLeftBottom.Y;
                    area += width * height;
                    if (rectangle.ItemIndex == 0)
                        perimeter += width;
                    // Only the left wall adds perimeter, its full height up to the water line.
                    perimeter += height;
                    break;
                case RangeComparison.AcrossLeft:
                case RangeComparison.AcrossLeftInsideRight:
                    // Mirror: the left side of the outline is the border `left` instead of the
                    // left wall.
                    leftpoints.Add(new ProfilePoint(left, rectangle.ZPos));
                    rightpoints.Add(new ProfilePoint(rectangle.PointRightBottom.Y, rectangle.ZPos));
                    if (height > 0.0)
                    {
                        leftpoints.Add(new ProfilePoint(left, rectangle.ZPos + height));
                        rightpoints.Add(new ProfilePoint(rectangle.PointRightTop.Y, rectangle.ZPos + height));
                    }
                    // Example: `left` at 1 and right wall at 5 give width 4 and area 4 * height.
                    width = rectangle.PointRightBottom.Y - left;
                    area += width * height;
                    if (rectangle.ItemIndex == 0)
                        perimeter += width;
                    perimeter += height;
                    break;
                // The rectangle is wider than the range on both sides, so no wall counts and only
                // the floor adds perimeter.
                case RangeComparison.Across:
                    // Both outline sides are the borders, because the rectangle is wider than the
                    // range.
                    leftpoints.Add(new ProfilePoint(left, rectangle.ZPos));
                    rightpoints.Add(new ProfilePoint(right, rectangle.ZPos));
                    if (height > 0.0)
                    {
                        leftpoints.Add(new ProfilePoint(left, rectangle.ZPos + height));
                        rightpoints.Add(new ProfilePoint(right, rectangle.ZPos + height));
                    }
                    // width is the range itself; at height 1 the area equals right - left.
                    width = right - left;
                    area += width * height;
                    if (rectangle.ItemIndex == 0)
                        perimeter += width;
                    break;
            }
        }

        /// <summary>
        /// Trapeze cut to [left, right]. The area starts as the bounding box (maxright - minleft) *
        /// height at the water line, and the wedges outside each wall, or outside the range, are
        /// then subtracted. For example, with a floor from 0 to 2 and walls opening to -1 and 3 at
        /// height 1, the box is 4 * 1 = 4. Subtracting two 0.5 wedges gives 3 = (2 + 4) / 2 * 1.
        /// </summary>
        public static void ShapeTrapeze(ProfileItemTrapeze trapeze, double left, double right, double height, out double area, out double perimeter, out double width, List<ProfilePoint> leftpoints, List<ProfilePoint> rightpoints)
        {
            area = 0.0;
            perimeter = 0.0;
            width = 0.0;
            double leftheight, rightheight, yleft, yright;

            // The range is compared with the trapeze's widest extent over both the floor and the
            // top. Anything else returns with zero outputs.
            switch (GeometryComparisonHelpers.GetRangeComparison(left, right, Math.Min(trapeze.PointLeftTop.Y, trapeze.PointLeftBottom.Y), Math.Max(trapeze.PointRightTop.Y, trapeze.PointRightBottom.Y)))
            {
                // Any listed value falls through to the calculation; every other value returns
                // with zero outputs and no points added.
                case RangeComparison.Across:
                case RangeComparison.Inside:
                case RangeComparison.InsideLeft:
                case RangeComparison.InsideRight:
                case RangeComparison.AcrossLeft:
                case RangeComparison.AcrossLeftInsideRight:
                case RangeComparison.AcrossRight:
                case RangeComparison.AcrossRightInsideLeft:
                case RangeComparison.InsideEqual:
                    break;
                default:
                    return;
            }

            // The water-line width has to be taken at the actual height. Walls that narrow upward
            // make the floor the widest part, and walls that open upward make the water line the
            // widest.
            double minleft = Math.Min(trapeze.PointLeftBottom.Y, trapeze.YLeftFunction(trapeze.ZPos + height));
            // Example: a floor from 0 to 2 with walls narrowing to 0.5 and 1.5 at the water line
            // gives minleft 0 and maxright 2, the floor ends.
            double maxright = Math.Max(trapeze.PointRightBottom.Y, trapeze.YRightFunction(trapeze.ZPos + height));
            // The wetted box lies completely beside the range, so nothing is wet.
            switch (GeometryComparisonHelpers.GetRangeComparison(left, right, minleft, maxright))
            {
                // This second test uses the box from minleft to maxright at the current height,
                // not the item's full extent, so water that does not yet reach into the range
                // returns with zero outputs.
                case RangeComparison.BorderRight:
                case RangeComparison.OutsideRight:
                case RangeComparison.BorderLeft:
                case RangeComparison.OutsideLeft:
                    return;
            }

            // This is cleared whenever a wall crosses the whole range. The floor then lies outside
            // the wetted section inside the range and must not add to the perimeter.
            bool bottomperimeter = true;
            // The box is the full rectangle from minleft to maxright up to the water line. Each
            // wall section below removes what lies outside the wall or outside the range.
            if (height > 0.0)
                area += (maxright - minleft) * height;

            // Each wall is classified by its own horizontal extent. This decides whether the wall
            // itself lies inside the range, crosses a border, or lies outside.
            RangeComparison leftcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, Math.Min(trapeze.PointLeftTop.Y, trapeze.PointLeftBottom.Y), Math.Max(trapeze.PointLeftTop.Y, trapeze.PointLeftBottom.Y));
            if (trapeze.PointLeftTop.Y > trapeze.PointLeftBottom.Y)
                leftcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, Math.Min(trapeze.PointLeftBottom.Y, trapeze.PointLeftTop.Y), Math.Max(trapeze.PointLeftTop.Y, trapeze.PointLeftBottom.Y));
            RangeComparison rightcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, Math.Min(trapeze.PointRightBottom.Y, trapeze.PointRightTop.Y), Math.Max(trapeze.PointRightBottom.Y, trapeze.PointRightTop.Y));
            if (trapeze.PointRightBottom.Y > trapeze.PointRightTop.Y)
                rightcomparison = GeometryComparisonHelpers.GetRangeComparison(left, right, Math.Min(trapeze.PointRightTop.Y, trapeze.PointRightBottom.Y), Math.Max(trapeze.PointRightBottom.Y, trapeze.PointRightTop.Y));

            #region left wall

            // A vertical left wall cuts away no wedge.
            if (ValueHelper.DoubleEqual(trapeze.PointLeftTop.Y, trapeze.PointLeftBottom.Y))
            {
                // A vertical wall is handled only for InsideLeft, InsideEqual and OutsideLeft; for
                // other values no left points are added.
                switch (leftcomparison)
                {
                    case RangeComparison.InsideLeft:
                    case RangeComparison.InsideEqual:
                        leftpoints.Add(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            leftpoints.Add(new ProfilePoint(trapeze.PointLeftTop.Y, trapeze.ZPos + height));
                            // The vertical wall is wet from floor to water line, so its full
                            // height counts as perimeter. Example: height 1.5 adds 1.5.
                            perimeter += height;
                        }
                        break;
                    case RangeComparison.OutsideLeft:
                        // The wall lies left of the range, so the outline runs up the border
                        // `left` instead.
                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                            // The box part left of the range is subtracted. With a vertical wall
                            // this is (left - wallY) * height.
                            area -= (left - trapeze.PointLeftBottom.Y + (left - trapeze.PointLeftTop.Y)) * height / 2.0;
                        }
                        break;
                }
            }
            else if (trapeze.PointLeftTop.Y < trapeze.PointLeftBottom.Y)
            {
                // The wall's top lies left of its floor, so the wall leans outward and its Y at
                // the water line is minleft.
                switch (leftcomparison)
                {
                    case RangeComparison.Inside:
                    case RangeComparison.InsideLeft:
                    case RangeComparison.InsideRight:
                    case RangeComparison.InsideEqual:
                        leftpoints.Add(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                            leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                            // The triangle between the slanted wall and the box edge at minleft,
                            // which here is the wall's Y at the water line.
                            area -= (trapeze.PointLeftBottom.Y - yleft) * height / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos), new ProfilePoint(yleft, trapeze.ZPos + height));
                        }
                        break;
                    // The left wall crosses `left`. The clipped box strip left of the border and
                    // the part of the wedge inside the range are subtracted separately.
                    case RangeComparison.AcrossLeft:
                    case RangeComparison.AcrossLeftInsideRight:
                        leftpoints.Add(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            // leftheight is the wall's height above the floor at `left`.
                            leftheight = trapeze.ZLeftFunction(left) - trapeze.ZPos;
                            // The wall reaches the water line before `left`, so inside the range
                            // the wall ends at the water line.
                            if (leftheight > height)
                            {
                                yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                                leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                                // Since minleft is the wall's Y at the water line here, yleft -
                                // minleft is 0 and only the wedge beside the wall is removed.
                                area -= (yleft - minleft) * height;
                                area -= (trapeze.PointLeftBottom.Y - yleft) * height / 2.0;
                                perimeter += ProfileEquations.LineSegment(trapeze.PointLeftBottom, new ProfilePoint(yleft, trapeze.ZPos + height));
                            }
                            else
                            {
                                // The wall at `left` is below the water, so the outline starts on
                                // the border at the wall's height there.
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                // When the right wall also crosses `left`, the outline at the
                                // border is capped by the lower of the right wall's height and the
                                // water line.
                                if (rightcomparison == RangeComparison.Across || rightcomparison == RangeComparison.AcrossLeft || rightcomparison == RangeComparison.AcrossLeftInsideRight)
                                {
                                    rightheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                    if (rightheight < height)
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + rightheight));
                                    else
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                else
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                // Example: minleft -2, left -1, floor at 0, leftheight 0.5 and
                                // height 1 remove 1 * 1 = 1 and 1 * 0.5 / 2 = 0.25.
                                area -= (left - minleft) * height;
                                area -= (trapeze.PointLeftBottom.Y - left) * leftheight / 2.0;
                                // Only the wall piece from the floor corner up to `left` is wet
                                // inside the range.
                                perimeter += ProfileEquations.LineSegment(trapeze.PointLeftBottom, new ProfilePoint(left, trapeze.ZPos + leftheight));
                            }
                        }
                        break;
                    // The left wall crosses `right`, so the range lies under the wall. The box
                    // strip up to `right` is removed, and the floor is not wetted.
                    case RangeComparison.AcrossRight:
                    case RangeComparison.AcrossRightInsideLeft:
                        if (height > 0.0)
                        {
                            // rightheight here is the left wall's height at `right`, not the right
                            // wall's.
                            rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                            yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                            leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                            // Example: minleft -2, right 1, rightheight 0.4 and height 1 remove 3
                            // * 0.4 = 1.2 and then 3 * 0.6 / 2 = 0.9.
                            area -= (right - minleft) * rightheight;
                            area -= (right - minleft) * (height - rightheight) / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(right, trapeze.ZPos + rightheight), new ProfilePoint(yleft, trapeze.ZPos + height));
                        }
                        bottomperimeter = false;
                        break;
                    // The left wall spans the whole range. The wetted section inside the range
                    // lies between the wall and the water line, and the floor is not wetted.
                    case RangeComparison.Across:
                        if (height > 0.0)
                        {
                            // Both heights are the left wall's, at `left` and at `right`. The wall
                            // slopes up toward `left`, so leftheight is the larger.
                            leftheight = trapeze.ZLeftFunction(left) - trapeze.ZPos;
                            rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                            if (leftheight < height)
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                // The point added above the border point depends on how the right
                                // wall meets the range: capped by the right wall's height at
                                // `left`, at the water line, or paired with points on `right`.
                                if (rightcomparison == RangeComparison.Across)
                                {
                                    double crossheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                    if (crossheight < height)
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + crossheight));
                                    else
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                else if (rightcomparison == RangeComparison.AcrossRight || rightcomparison == RangeComparison.AcrossRightInsideLeft)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                else if (rightcomparison == RangeComparison.BorderRight || rightcomparison == RangeComparison.OutsideRight)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                else
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                    // Only in this last branch is the box strip right of `right`
                                    // removed here as well.
                                    area -= (maxright - right) * height;
                                }
                                area -= (left - minleft) * height;
                                // Example: range 0 to 2 with leftheight 0.8 and rightheight 0.2
                                // gives a wedge under the wall of 2 * 1.0 / 2 = 1.
                                area -= (right - left) * (leftheight + rightheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            else
                            {
                                // The wall at `left` is above water, so the water edge yleft lies
                                // inside the range and the outline starts there.
                                yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                                leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                if (rightcomparison == RangeComparison.BorderRight || rightcomparison == RangeComparison.OutsideRight)
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (yleft - minleft) * height;
                                // Example: yleft 0.5, right 2, height 1 and rightheight 0.4 remove
                                // 1.5 * 1.4 / 2 = 1.05.
                                area -= (right - yleft) * (height + rightheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(yleft, trapeze.ZPos + height), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            bottomperimeter = false;
                        }
                        break;
                    // The left wall lies left of the range, so only the box strip left of `left`
                    // is subtracted. The outline at `left` depends on the right wall.
                    case RangeComparison.BorderLeft:
                    case RangeComparison.OutsideLeft:
                        // When the right wall spans the range, only the strip left of `left` is
                        // removed and no left points are added here; the right-wall section adds
                        // them.
                        if (rightcomparison == RangeComparison.Across)
                        {
                            if (height > 0.0)
                                area -= (left - minleft) * height;
                        }
                        else if (rightcomparison == RangeComparison.AcrossLeft || rightcomparison == RangeComparison.AcrossLeftInsideRight)
                        {
                            if (height > 0.0)
                            {
                                // leftheight is taken from the right wall at `left`, which here
                                // crosses `left`.
                                leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                if (ValueHelper.DoubleEqual(leftheight, height))
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                else if (leftheight < height)
                                {
                                    // The right wall narrows upward, so at `left` the wet column
                                    // runs from the floor to the right wall's height. Otherwise it
                                    // runs from the right wall's height up to the water line.
                                    if (trapeze.PointRightBottom.Y > trapeze.PointRightTop.Y)
                                    {
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    }
                                    else
                                    {
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                        leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    }
                                }
                                else
                                {
                                    // The right wall at `left` is above the water, so the border
                                    // column is wet from floor to water line.
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                }
                                // Every branch of this case removes only the box strip left of
                                // `left`; the right-wall section removes the rest.
                                area -= (left - minleft) * height;
                            }
                        }
                        else
                        {
                            // The right wall does not reach `left`, so the border column is wet
                            // from floor to water line.
                            leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                            if (height > 0.0)
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                            }
                        }
                        break;
                }
            }
            else
            {
                // The wall's top lies right of its floor, so the wall leans inward and minleft is
                // its floor Y.
                switch (leftcomparison)
                {
                    case RangeComparison.Inside:
                    case RangeComparison.InsideLeft:
                    case RangeComparison.InsideRight:
                    case RangeComparison.InsideEqual:
                        leftpoints.Add(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                            leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                            // Example: floor at Y 0, water edge at 0.5 and height 2 remove 0.5 * 2
                            // / 2 = 0.5.
                            area -= (yleft - trapeze.PointLeftBottom.Y) * height / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos), new ProfilePoint(yleft, trapeze.ZPos + height));
                        }
                        break;
                    case RangeComparison.AcrossRight:
                    case RangeComparison.AcrossRightInsideLeft:
                        leftpoints.Add(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            // rightheight is the left wall's height above the floor at `right`.
                            rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                            // The wall reaches `right` below the water line. Inside the range the
                            // area above the wall up to the water is removed: a rectangle plus a
                            // triangle.
                            if (rightheight < height)
                            {
                                leftpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                // Example: minleft 0, right 1, rightheight 0.4 and height 1 remove
                                // 1 * 0.6 = 0.6 and 1 * 0.4 / 2 = 0.2.
                                area -= (right - minleft) * (height - rightheight);
                                area -= (right - minleft) * rightheight / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            else
                            {
                                // The wall reaches the water before `right`, so only the wedge
                                // between the floor corner and the water edge is removed.
                                yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                                leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                                area -= (yleft - trapeze.PointLeftBottom.Y) * height / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointLeftBottom.Y, trapeze.ZPos), new ProfilePoint(yleft, trapeze.ZPos + height));
                            }
                        }
                        break;
                    case RangeComparison.AcrossLeft:
                    case RangeComparison.AcrossLeftInsideRight:
                        // The inward wall crosses `left`: its floor corner lies left of the range
                        // and the wall climbs into it.
                        if (height > 0.0)
                        {
                            // Where the right wall also spans `left`, the outline starts at the
                            // right wall's height on the border and not at the floor.
                            if (rightcomparison == RangeComparison.Across || rightcomparison == RangeComparison.AcrossLeft)
                            {
                                leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                            }
                            else
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                            }
                            // leftheight is reassigned to the left wall's height at `left`; the
                            // value just used came from the right wall.
                            leftheight = trapeze.ZLeftFunction(left) - trapeze.ZPos;
                            if (leftheight < height)
                            {
                                yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                                // Example: minleft -1, left 0, yleft 0.5, leftheight 0.4 and
                                // height 1 remove 1 * 1 = 1 and 0.5 * 0.6 / 2 = 0.15.
                                area -= (yleft - left) * (height - leftheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(yleft, trapeze.ZPos + height));
                            }
                            else
                            {
                                // At `left` the wall is at or above the water, so the border point
                                // lies on the water line.
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                            }
                        }
                        break;
                    case RangeComparison.Across:
                        if (height > 0.0)
                        {
                            // Both heights are the left wall's; it rises toward `right`, so
                            // rightheight is the larger.
                            leftheight = trapeze.ZLeftFunction(left) - trapeze.ZPos;
                            rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                            // Both walls span the whole range. The wet part is bounded by the
                            // lower of the two walls at each border.
                            if (rightcomparison == RangeComparison.Across)
                            {
                                if (leftheight > height)
                                {
                                    // The wall at `left` is above the water, so only the border
                                    // point on the water line is added and the strip left of
                                    // `left` removed.
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    area -= (left - minleft) * height;
                                }
                                else
                                {
                                    // crossheight is the right wall's height at `left`, where the
                                    // left outline starts.
                                    double crossheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + crossheight));
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    if (rightheight < height)
                                    {
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                        area -= (left - minleft) * height;
                                        area -= (right - left) * (rightheight - leftheight) / 2.0;
                                        area -= (right - left) * (height - rightheight);
                                        perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                                    }
                                    else
                                    {
                                        // The left wall crosses the water line inside the range.
                                        // The local variable holds that crossing, taken from
                                        // YLeftFunction.
                                        yright = trapeze.YLeftFunction(trapeze.ZPos + height);
                                        leftpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                        rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                        area -= (left - minleft) * height;
                                        area -= (right - left) * (rightheight - leftheight) / 2.0;
                                        area -= (right - left) * (height - rightheight);
                                        area -= (right - yright) * (rightheight - height) / 2.0;
                                        perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(yright, trapeze.ZPos + height));
                                    }
                                }
                            }
                            else if (rightcomparison == RangeComparison.AcrossRight || rightcomparison == RangeComparison.AcrossRightInsideLeft)
                            {
                                // The right wall crosses `right`, so the left outline starts on
                                // the floor at `left`.
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                if (leftheight < height)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    area -= (left - minleft) * height;
                                    area -= (right - left) * (rightheight - leftheight) / 2.0;
                                    area -= (right - left) * (height - rightheight);
                                    perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                                }
                                else
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    area -= (left - minleft) * height;
                                }
                            }
                            else if (leftheight >= height && rightheight >= height)
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                            }
                            else if (leftheight < height && rightheight < height)
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                area -= (left - minleft) * height;
                                area -= (right - left) * (rightheight - leftheight) / 2.0;
                                area -= (right - left) * (height - rightheight);
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            else
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                if (leftheight < height)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    yleft = trapeze.YLeftFunction(trapeze.ZPos + height);
                                    leftpoints.Add(new ProfilePoint(yleft, trapeze.ZPos + height));
                                    area -= (yleft - left) * (height - leftheight) / 2.0;
                                    perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(yleft, trapeze.ZPos + height));
                                }
                                else
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                }
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                            }
                        }
                        break;
                    // The left wall lies left of the range. When the right wall spans the range as
                    // well, the right-wall section handles the outline instead.
                    case RangeComparison.BorderLeft:
                    case RangeComparison.OutsideLeft:
                        // With the right wall spanning the range this case adds nothing; the
                        // right-wall section adds the left points then.
                        if (rightcomparison != RangeComparison.Across)
                        {
                            leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                            if (height > 0.0)
                            {
                                // leftheight is read from the right wall at `left`, and the border
                                // point is capped at the water line.
                                leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                                if (leftheight < height)
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                else
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                area -= (left - minleft) * height;
                            }
                        }
                        break;
                }
            }

            #endregion

            #region right wall

            // A vertical right wall cuts away no wedge.
            if (ValueHelper.DoubleEqual(trapeze.PointRightBottom.Y, trapeze.PointRightTop.Y))
            {
                // Mirror of the vertical left wall: only InsideRight, InsideEqual and OutsideRight
                // are handled.
                switch (rightcomparison)
                {
                    case RangeComparison.InsideRight:
                    case RangeComparison.InsideEqual:
                        rightpoints.Add(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            rightpoints.Add(new ProfilePoint(trapeze.PointRightTop.Y, trapeze.ZPos + height));
                            // The vertical right wall is wet to the water line, so its full height
                            // is perimeter.
                            perimeter += height;
                        }
                        break;
                    case RangeComparison.OutsideRight:
                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                            // With a vertical wall this equals (wallY - right) * height. Example:
                            // wall at 5, right 4 and height 2 remove 2.
                            area -= (trapeze.PointRightBottom.Y - right + (trapeze.PointRightTop.Y - right)) * height / 2.0;
                        }
                        break;
                }
            }
            else if (trapeze.PointRightBottom.Y < trapeze.PointRightTop.Y)
            {
                // The wall's top lies right of its floor, so it leans outward and maxright is its
                // Y at the water line.
                switch (rightcomparison)
                {
                    case RangeComparison.Inside:
                    case RangeComparison.InsideLeft:
                    case RangeComparison.InsideRight:
                    case RangeComparison.InsideEqual:
                        rightpoints.Add(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            yright = trapeze.YRightFunction(trapeze.ZPos + height);
                            rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                            // Example: floor corner at 3, water edge at 3.5 and height 2 remove
                            // 0.5.
                            area -= (yright - trapeze.PointRightBottom.Y) * height / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos), new ProfilePoint(yright, trapeze.ZPos + height));
                        }
                        break;
                    case RangeComparison.AcrossRight:
                    case RangeComparison.AcrossRightInsideLeft:
                        rightpoints.Add(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            // rightheight is the right wall's height above the floor at `right`.
                            rightheight = trapeze.ZRightFunction(right) - trapeze.ZPos;
                            if (rightheight > height)
                            {
                                yright = trapeze.YRightFunction(trapeze.ZPos + height);
                                rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                // maxright equals yright here, so the first subtraction is 0 and
                                // only the wedge remains.
                                area -= (maxright - yright) * height;
                                area -= (yright - trapeze.PointRightBottom.Y) * height / 2.0;
                                perimeter += ProfileEquations.LineSegment(trapeze.PointRightBottom, new ProfilePoint(yright, trapeze.ZPos + height));
                            }
                            else
                            {
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                // How the outline closes at the `right` border depends on whether
                                // the left wall also reaches that border.
                                switch (leftcomparison)
                                {
                                    case RangeComparison.Across:
                                    case RangeComparison.AcrossLeft:
                                    case RangeComparison.AcrossLeftInsideRight:
                                        leftheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                        if (leftheight < height)
                                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + leftheight));
                                        else
                                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                        break;
                                    case RangeComparison.AcrossRight:
                                        {
                                            double crossheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + crossheight));
                                        }
                                        break;
                                    default:
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                        break;
                                }
                                // Example: maxright 6, right 5, floor corner 4, rightheight 0.5
                                // and height 1 remove 1 * 1 = 1 and 1 * 0.5 / 2 = 0.25.
                                area -= (maxright - right) * height;
                                area -= (right - trapeze.PointRightBottom.Y) * rightheight / 2.0;
                                perimeter += ProfileEquations.LineSegment(trapeze.PointRightBottom, new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                        }
                        break;
                    // The right wall crosses `left`, so the range lies under the wall and the
                    // floor is not wetted.
                    case RangeComparison.AcrossLeft:
                    case RangeComparison.AcrossLeftInsideRight:
                        if (height > 0.0)
                        {
                            // leftheight here is the right wall's height at `left`.
                            leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                            yright = trapeze.YRightFunction(trapeze.ZPos + height);
                            rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                            // Example: maxright 3, left 0, leftheight 0.4 and height 1 remove 3 *
                            // 0.4 = 1.2 and 3 * 0.6 / 2 = 0.9.
                            area -= (maxright - left) * leftheight;
                            area -= (maxright - left) * (height - leftheight) / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(yright, trapeze.ZPos + height));
                        }
                        bottomperimeter = false;
                        break;
                    case RangeComparison.Across:
                        if (height > 0.0)
                        {
                            // Both heights come from the right wall; it rises toward `right`, so
                            // rightheight is the larger.
                            leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                            rightheight = trapeze.ZRightFunction(right) - trapeze.ZPos;
                            if (rightheight < height)
                            {
                                // The list is rebuilt from scratch. Any floor point added for this
                                // wall would otherwise sit below the clipped wall line.
                                rightpoints.Clear();
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                if (leftcomparison == RangeComparison.Across)
                                {
                                    double crossheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                    if (crossheight < height)
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + crossheight));
                                    else
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                else if (leftcomparison == RangeComparison.AcrossLeft || leftcomparison == RangeComparison.AcrossLeftInsideRight)
                                {
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                else if (leftcomparison == RangeComparison.BorderLeft || leftcomparison == RangeComparison.OutsideLeft)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                else
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                    area -= (left - minleft) * height;
                                }
                                area -= (maxright - right) * height;
                                // Example: range 0 to 2 with leftheight 0.2 and rightheight 0.6
                                // gives a wedge under the wall of 2 * 0.8 / 2 = 0.8.
                                area -= (right - left) * (leftheight + rightheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            else
                            {
                                // The wall reaches the water inside the range at yright, where the
                                // outline ends.
                                yright = trapeze.YRightFunction(trapeze.ZPos + height);
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                if (leftcomparison == RangeComparison.BorderLeft || leftcomparison == RangeComparison.OutsideLeft)
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                area -= (maxright - yright) * height;
                                // Example: yright 1.5, left 0, height 1 and leftheight 0.4 remove
                                // 1.5 * 1.4 / 2 = 1.05.
                                area -= (yright - left) * (height + leftheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(yright, trapeze.ZPos + height));
                            }
                            bottomperimeter = false;
                        }
                        break;
                    case RangeComparison.BorderRight:
                    case RangeComparison.OutsideRight:
                        // The right wall lies right of the range, so only the box strip right of
                        // `right` is subtracted.
                        if (leftcomparison == RangeComparison.Across)
                        {
                            if (height > 0.0)
                                area -= (maxright - right) * height;
                        }
                        else if (leftcomparison == RangeComparison.AcrossRight || leftcomparison == RangeComparison.AcrossRightInsideLeft)
                        {
                            if (height > 0.0)
                            {
                                // rightheight is the left wall's height at `right`.
                                rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                if (ValueHelper.DoubleEqual(rightheight, height))
                                {
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                else if (rightheight < height)
                                {
                                    // The left wall leans inward (top right of its floor), so the
                                    // border column runs from the floor to the wall; otherwise it
                                    // runs from the wall up to the water line.
                                    if (trapeze.PointLeftBottom.Y < trapeze.PointLeftTop.Y)
                                    {
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                    }
                                    else
                                    {
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                    }
                                }
                                else
                                {
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                }
                                area -= (maxright - right) * height;
                            }
                        }
                        else
                        {
                            // The left wall does not reach `right`, so the border column is wet
                            // from floor to water line.
                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                            if (height > 0.0)
                            {
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (maxright - right) * height;
                            }
                        }
                        break;
                }
            }
            else
            {
                // Inward right wall: its top lies left of its floor, so maxright is its floor Y.
                switch (rightcomparison)
                {
                    case RangeComparison.Inside:
                    case RangeComparison.InsideLeft:
                    case RangeComparison.InsideRight:
                    case RangeComparison.InsideEqual:
                        rightpoints.Add(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            yright = trapeze.YRightFunction(trapeze.ZPos + height);
                            rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                            // Example: floor corner 4, water edge 3.5 and height 2 remove 0.5.
                            area -= (trapeze.PointRightBottom.Y - yright) * height / 2.0;
                            perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos), new ProfilePoint(yright, trapeze.ZPos + height));
                        }
                        break;
                    case RangeComparison.AcrossLeft:
                    case RangeComparison.AcrossLeftInsideRight:
                        rightpoints.Add(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos));
                        if (height > 0.0)
                        {
                            // leftheight is the right wall's height at `left`.
                            leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                            if (leftheight < height)
                            {
                                rightpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                // Example: maxright 3, left 0, leftheight 0.4 and height 1 remove
                                // 3 * 0.6 = 1.8 and 3 * 0.4 / 2 = 0.6.
                                area -= (maxright - left) * (height - leftheight);
                                area -= (maxright - left) * leftheight / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos), new ProfilePoint(left, trapeze.ZPos + leftheight));
                            }
                            else
                            {
                                yright = trapeze.YRightFunction(trapeze.ZPos + height);
                                rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                area -= (trapeze.PointRightBottom.Y - yright) * height / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(trapeze.PointRightBottom.Y, trapeze.ZPos), new ProfilePoint(yright, trapeze.ZPos + height));
                            }
                        }
                        break;
                    case RangeComparison.AcrossRight:
                    case RangeComparison.AcrossRightInsideLeft:
                        if (height > 0.0)
                        {
                            // When the left wall also reaches `right`, the outline at the border
                            // starts on that wall instead of on the floor.
                            if (leftcomparison == RangeComparison.Across || leftcomparison == RangeComparison.AcrossRight || leftcomparison == RangeComparison.AcrossRightInsideLeft)
                            {
                                rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                            else
                            {
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                            }
                            // rightheight is reassigned to the right wall's own height at `right`.
                            rightheight = trapeze.ZRightFunction(right) - trapeze.ZPos;
                            if (rightheight < height)
                            {
                                yright = trapeze.YRightFunction(trapeze.ZPos + height);
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                area -= (maxright - right) * height;
                                // Example: maxright 5, right 4, yright 3.5, height 1 and
                                // rightheight 0.6 remove 1 * 1 = 1 and 0.5 * 0.4 / 2 = 0.1.
                                area -= (right - yright) * (height - rightheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(right, trapeze.ZPos + rightheight), new ProfilePoint(yright, trapeze.ZPos + height));
                            }
                            else
                            {
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (maxright - right) * height;
                            }
                        }
                        break;
                    case RangeComparison.Across:
                        if (leftcomparison != RangeComparison.Across)
                        {
                            if (leftcomparison == RangeComparison.BorderLeft || leftcomparison == RangeComparison.OutsideLeft)
                            {
                                leftpoints.Add(new ProfilePoint(left, trapeze.ZPos));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                            }
                            else
                            {
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                            }
                        }
                        if (height > 0.0)
                        {
                            // Both heights are the right wall's, at `left` and at `right`; it
                            // rises toward `left`, so leftheight is the larger.
                            leftheight = trapeze.ZRightFunction(left) - trapeze.ZPos;
                            rightheight = trapeze.ZRightFunction(right) - trapeze.ZPos;
                            if (leftheight > height)
                            {
                                if (leftcomparison == RangeComparison.BorderLeft || leftcomparison == RangeComparison.OutsideLeft)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + height));
                                    area -= (left - minleft) * height;
                                }
                                if (ValueHelper.DoubleEqual(rightheight, height) || rightheight > height)
                                {
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                    area -= (maxright - right) * height;
                                }
                                else
                                {
                                    yright = trapeze.YRightFunction(trapeze.ZPos + height);
                                    double crossheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                    // When the left wall's height at `right` is positive, the
                                    // outline starts at that wall and not at the floor.
                                    if (crossheight > 0.0)
                                    {
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + crossheight));
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                        rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                    }
                                    else
                                    {
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                        rightpoints.Add(new ProfilePoint(yright, trapeze.ZPos + height));
                                    }
                                    // Example: right 4, yright 3.5, height 1 and rightheight 0.4
                                    // remove 0.5 * 0.6 / 2 = 0.15, and then the strip right of
                                    // `right`.
                                    area -= (right - yright) * (height - rightheight) / 2.0;
                                    area -= (maxright - right) * height;
                                    perimeter += ProfileEquations.LineSegment(new ProfilePoint(right, trapeze.ZPos + rightheight), new ProfilePoint(yright, trapeze.ZPos + height));
                                }
                            }
                            else
                            {
                                if (leftcomparison == RangeComparison.Across)
                                {
                                    double crossheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                    if (crossheight > 0.0)
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + crossheight));
                                    else
                                        rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                                }
                                else if (leftcomparison == RangeComparison.BorderLeft || leftcomparison == RangeComparison.OutsideLeft)
                                {
                                    leftpoints.Add(new ProfilePoint(left, trapeze.ZPos + leftheight));
                                    area -= (left - minleft) * height;
                                }
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                area -= (maxright - right) * height;
                                // Example: range 0 to 2, height 1, leftheight 0.6 and rightheight
                                // 0.2 remove 2 * (2 - 0.8) / 2 = 1.2, the part above the wall up
                                // to the water.
                                area -= (right - left) * (2.0 * height - leftheight - rightheight) / 2.0;
                                perimeter += ProfileEquations.LineSegment(new ProfilePoint(left, trapeze.ZPos + leftheight), new ProfilePoint(right, trapeze.ZPos + rightheight));
                            }
                        }
                        break;
                    case RangeComparison.BorderRight:
                    case RangeComparison.OutsideRight:
                        if (leftcomparison == RangeComparison.Across)
                        {
                            area -= (maxright - right) * height;
                        }
                        else if (leftcomparison == RangeComparison.AcrossRight || leftcomparison == RangeComparison.AcrossRightInsideLeft)
                        {
                            if (height > 0.0)
                            {
                                rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                // The strip is measured from the floor corner, which for this
                                // inward wall is maxright.
                                area -= (trapeze.PointRightBottom.Y - right) * height;
                            }
                        }
                        else
                        {
                            rightpoints.Add(new ProfilePoint(right, trapeze.ZPos));
                            if (height > 0.0)
                            {
                                // rightheight is the left wall's height at `right`, capped at the
                                // water line for the border point.
                                rightheight = trapeze.ZLeftFunction(right) - trapeze.ZPos;
                                if (rightheight < height)
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + rightheight));
                                else
                                    rightpoints.Add(new ProfilePoint(right, trapeze.ZPos + height));
                                area -= (trapeze.PointRightBottom.Y - right) * height;
                            }
                        }
                        break;
                }
            }

            #endregion

            // The floor adds perimeter only for the lowest item and only when no wall spans the
            // range. It is measured between the first (floor-level) outline points.
            if (leftpoints.Count > 0 && rightpoints.Count > 0 && bottomperimeter && trapeze.ItemIndex == 0)
                perimeter += rightpoints.First().Y - leftpoints.First().Y;

            // The water-line width is the distance between the last points added on each side,
            // which are the topmost points of the outline.
            if (leftpoints.Count > 0 && rightpoints.Count > 0)
                width += rightpoints.Last().Y - leftpoints.Last().Y;
        }

        #endregion

        #region perimeter and distance

        /// <summary>
        /// Extra wetted perimeter where a stacked item starts on top of the one below it. Any
        /// horizontal step between the lower item's top and this item's bottom is counted, clipped
        /// to [left, right]. The lowest item, or a water level below this item, gives 0.
        /// </summary>
        public static double ShapePerimeterConnection(ProfileItem profileitem, double left, double right, double zpos, ObservableCollection<ProfileItem> profileitems)
        {
            double perimeter = 0.0;
            // Item 0 has no item below it and its floor is counted by the shape methods, so it
            // adds nothing here.
            if (profileitem.ItemIndex > 0)
            {
                // Below this item's floor no step is wet yet.
                if (zpos < profileitem.ZPos)
                    return perimeter;

                double bottomleft = 0.0;
                double bottomright = 0.0;
                // Only the bottom corners' Y are read; an ItemType outside these cases leaves both
                // at 0.
                switch (profileitem.ItemType)
                {
                    case Constants.ProfileItemTypes.Circle:
                    case Constants.ProfileItemTypes.CircleSegment:
                        // A basin circle adds no step.
                        if ((profileitem as ProfileItemCircle).Basin)
                            return perimeter;
                        bottomleft = (profileitem as ProfileItemCircle).PointLeftBottom.Y;
                        bottomright = (profileitem as ProfileItemCircle).PointRightBottom.Y;
                        break;
                    case Constants.ProfileItemTypes.Rectangle:
                        bottomleft = (profileitem as ProfileItemRectangle).PointLeftBottom.Y;
                        bottomright = (profileitem as ProfileItemRectangle).PointRightBottom.Y;
                        break;
                    case Constants.ProfileItemTypes.Trapeze:
                        bottomleft = (profileitem as ProfileItemTrapeze).PointLeftBottom.Y;
                        bottomright = (profileitem as ProfileItemTrapeze).PointRightBottom.Y;
                        break;
                }

                double topleft = 0.0;
                double topright = 0.0;
                // This needs profileitems ordered by ItemIndex, with each index matching the
                // item's position.
                ProfileItem previousitem = profileitems[profileitem.ItemIndex - 1];
                // Only the top corners' Y of the item below are read, mirroring the bottom corners
                // above.
                switch (previousitem.ItemType)
                {
                    case Constants.ProfileItemTypes.Circle:
                    case Constants.ProfileItemTypes.CircleSegment:
                        topleft = (previousitem as ProfileItemCircle).PointLeftTop.Y;
                        topright = (previousitem as ProfileItemCircle).PointRightTop.Y;
                        break;
                    case Constants.ProfileItemTypes.Rectangle:
                        topleft = (previousitem as ProfileItemRectangle).PointLeftTop.Y;
                        topright = (previousitem as ProfileItemRectangle).PointRightTop.Y;
                        break;
                    case Constants.ProfileItemTypes.Trapeze:
                        topleft = (previousitem as ProfileItemTrapeze).PointLeftTop.Y;
                        topright = (previousitem as ProfileItemTrapeze).PointRightTop.Y;
                        break;
                }

                // A step exists on a side only when the lower top and this item's bottom differ
                // there.
                if (!ValueHelper.DoubleEqual(topleft, bottomleft))
                {
                    // With the water exactly at the step, only the left step with topleft <
                    // bottomleft counts. Above the step, any nonzero step counts.
                    if (ValueHelper.DoubleEqual(zpos, profileitem.ZPos))
                    {
                        if (topleft < bottomleft)
                            perimeter += ShapePerimeterConnection(left, right, Math.Min(topleft, bottomleft), Math.Max(topleft, bottomleft));
                    }
                    else
                    {
                        perimeter += ShapePerimeterConnection(left, right, Math.Min(topleft, bottomleft), Math.Max(topleft, bottomleft));
                    }
                }

                if (!ValueHelper.DoubleEqual(topright, bottomright))
                {
                    // The same rule on the right side, with the direction mirrored: topright >
                    // bottomright.
                    if (ValueHelper.DoubleEqual(zpos, profileitem.ZPos))
                    {
                        if (topright > bottomright)
                            perimeter += ShapePerimeterConnection(left, right, Math.Min(topright, bottomright), Math.Max(topright, bottomright));
                    }
                    else
                    {
                        perimeter += ShapePerimeterConnection(left, right, Math.Min(topright, bottomright), Math.Max(topright, bottomright));
                    }
                }
            }

            return perimeter;
        }

        /// <summary>
        /// Length of the interval [perimeterleft, perimeterright] that lies inside [left, right].
        /// For example, with a range from 0 to 5 an interval from 1 to 3 gives 2, and one from -1
        /// to 7 gives 5. An interval outside the range gives 0.
        /// </summary>
        private static double ShapePerimeterConnection(double left, double right, double perimeterleft, double perimeterright)
        {
            // Any comparison not listed, such as an interval beside the range, leaves 0.
            double perimeter = 0.0;
            switch (GeometryComparisonHelpers.GetRangeComparison(left, right, perimeterleft, perimeterright))
            {
                case RangeComparison.Inside:
                case RangeComparison.InsideLeft:
                case RangeComparison.InsideRight:
                case RangeComparison.InsideEqual:
                    perimeter += perimeterright - perimeterleft;
                    break;
                case RangeComparison.AcrossRight:
                case RangeComparison.AcrossRightInsideLeft:
                    // Example: range 0 to 5 and interval 3 to 8 give 5 - 3 = 2.
                    perimeter += right - perimeterleft;
                    break;
                case RangeComparison.AcrossLeft:
                case RangeComparison.AcrossLeftInsideRight:
                    // Example: range 2 to 6 and interval 0 to 4 give 4 - 2 = 2.
                    perimeter += perimeterright - left;
                    break;
                case RangeComparison.Across:
                    perimeter += right - left;
                    break;
            }

            return perimeter;
        }

        /// <summary>
        /// Smallest distance from the point (ypos, zpos) to the bed or a wall. The starting value
        /// is the vertical distance to `bottom`. Outside the list's Y range the result is NaN.
        /// </summary>
        public static double ShapeShortestDistance(double ypos, double zpos, double bottom, ProfileListModel profilelist)
        {
            // NaN is returned unchanged when ypos lies outside [YMin, YMax].
            double distance = double.NaN;
            if (ypos >= profilelist.YMin && ypos <= profilelist.YMax)
            {
                // A point above the profile is clamped to ZMax, so the vertical distance never
                // exceeds the profile height.
                if (zpos > profilelist.ZMax)
                    zpos = profilelist.ZMax;

                // Example: zpos 3 over bottom 1 starts at 2; a rectangle wall 0.5 away then lowers
                // it to 0.5.
                distance = zpos - bottom;
                foreach (ProfileItem profileitem in profilelist.ProfileItems)
                {
                    // Items whose floor lies above the point cannot be the nearest wall at this
                    // height.
                    if (!(zpos >= profileitem.ZPos))
                        continue;

                    // The point is rebuilt for each item with the clamped zpos.
                    ProfilePoint point = new ProfilePoint(ypos, zpos);
                    double itemdistance = double.NaN;
                    switch (profileitem.ItemType)
                    {
                        case Constants.ProfileItemTypes.Rectangle:
                            {
                                ProfileItemRectangle rectangle = profileitem as ProfileItemRectangle;
                                // Rectangles only count when the point lies between their walls.
                                // The distance is then horizontal, to the nearer wall.
                                if (ypos >= rectangle.PointLeftBottom.Y && ypos <= rectangle.PointRightBottom.Y)
                                    itemdistance = Math.Min(ypos - rectangle.PointLeftBottom.Y, rectangle.PointRightBottom.Y - ypos);
                            }
                            break;
                        case Constants.ProfileItemTypes.Trapeze:
                            {
                                ProfileItemTrapeze trapeze = profileitem as ProfileItemTrapeze;
                                double leftdistance;
                                double rightdistance;
                                // When the wall top is above the point, only the wall part below
                                // the point's height is measured.
                                if (trapeze.PointLeftTop.Z > zpos)
                                {
                                    // yleft is the left wall's Y at the point's height, so the
                                    // measured piece runs from there down to the floor corner.
                                    double yleft = trapeze.YLeftFunction(zpos);
                                    leftdistance = ProfileEquations.LineDistanceOfPoint(point, new ProfilePoint(yleft, zpos), trapeze.PointLeftBottom);
                                    // A point already on the far side of the wall line gets
                                    // distance 0.
                                    if (trapeze.PointLeftTop.Y <= trapeze.PointLeftBottom.Y)
                                    {
                                        if (yleft <= ypos)
                                            leftdistance = 0.0;
                                    }
                                    else if (yleft >= ypos)
                                    {
                                        leftdistance = 0.0;
                                    }
                                }
                                else
                                {
                                    // The wall top is at or below the point, so the whole wall is
                                    // measured.
                                    leftdistance = ProfileEquations.LineDistanceOfPoint(point, trapeze.PointLeftTop, trapeze.PointLeftBottom);
                                }

                                if (trapeze.PointRightTop.Z > zpos)
                                {
                                    double yright = trapeze.YRightFunction(zpos);
                                    // Mirror for the right wall: the piece runs from the floor
                                    // corner up to the wall's Y at the point's height.
                                    rightdistance = ProfileEquations.LineDistanceOfPoint(point, trapeze.PointRightBottom, new ProfilePoint(yright, zpos));
                                    if (trapeze.PointRightTop.Y >= trapeze.PointRightBottom.Y)
                                    {
                                        if (yright >= ypos)
                                            leftdistance = 0.0;
                                    }
                                    else if (yright <= ypos)
                                    {
                                        leftdistance = 0.0;
                                    }
                                }
                                else
                                {
                                    rightdistance = ProfileEquations.LineDistanceOfPoint(point, trapeze.PointRightBottom, trapeze.PointRightTop);
                                }

                                // The smaller of the two wall distances is the trapeze's
                                // candidate.
                                itemdistance = Math.Min(leftdistance, rightdistance);
                            }
                            break;
                        case Constants.ProfileItemTypes.Circle:
                        // Circles add no candidate. Only rectangles and trapezes shorten the
                        // distance.
                        case Constants.ProfileItemTypes.CircleSegment:
                            break;
                    }

                    // A NaN item result never replaces an existing distance, so items that were
                    // skipped cannot turn the result into NaN.
                    if (!double.IsNaN(itemdistance) && (double.IsNaN(distance) || itemdistance < distance))
                        distance = itemdistance;
                }
            }

            return distance;
        }

        /// <summary>
        /// Removes points equal (within DoubleEqual) to their direct predecessor. Only consecutive
        /// duplicates go: for example, A, A, B, A becomes A, B, A.
        /// </summary>
        public static void RemoveDoubleProfilePoints(ObservableCollection<ProfilePoint> points)
        {
            // An empty collection is left as it is.
            if (points.Count > 0)
            {
                // Indices are collected first and removed afterwards, so the loop never walks a
                // collection that is changing.
                List<int> indices = new List<int>();
                ProfilePoint lastpoint = null;
                for (int i = 0; i < points.Count; i++)
                {
                    ProfilePoint point = points[i];
                    // Example: points (0, 1), (0, 1), (2, 1) mark index 1 only, since (2, 1)
                    // differs in Y.
                    if (lastpoint != null && ValueHelper.DoubleEqual(point.Y, lastpoint.Y) && ValueHelper.DoubleEqual(point.Z, lastpoint.Z))
                        indices.Add(i);
                    // The comparison is always against the original predecessor. A run of three
                    // equal points therefore marks the second and the third.
                    lastpoint = point;
                }

                if (indices.Count > 0)
                {
                    // Removing from the highest index down keeps the lower indices still to be
                    // removed valid.
                    for (int i = indices.Count - 1; i >= 0; i--)
                        points.RemoveAt(indices[i]);
                }
            }
        }

        #endregion
    }
}
