/*
 * Turns profile geometry, roughness ranges, discharge sections and section velocities into lists
 * of OxyPlot DataPoints for a profiler chart; it builds point lists and leaves drawing to the
 * caller. Profile coordinates go through ProfilerPlotHelper.ConvertWidth/ConvertHeight or
 * ConvertDistance, and velocities through ConvertVelocity. Several methods take another method's
 * output as input: ProfileRoughness and VelocityArea read a LineSeries built elsewhere,
 * ProfileRadar and ProfileAreaShapesCalculationItem filter an already converted profile polyline,
 * and the multi-list area methods delegate to the per-section ones. The velocity methods share
 * FirstLastIndex and read ConfigObject.Instance.ProfilerPlotType on each call, so their output
 * follows that global setting. Points with NaN coordinates serve throughout as markers where a
 * drawn line is broken.
 */
using Commander.Core.Base.Model.Config;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Converter;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using OxyPlot;
using OxyPlot.Series;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Database.Helper.Profiler.Plot
{
    /// <summary>
    /// Holds no fields: methods build their lists from the arguments and the global plot-type
    /// setting, so they can be called in any order, but any series or converted list passed in must
    /// come from the same profile so the plot coordinates match.
    /// </summary>
    public static class ProfilerPlotCalculations
    {
        /// <summary>
        /// Maps each sorted, active profile item's YPos/ZPos to one plot point, in the order
        /// SortedActiveProfileItems yields them; an empty collection gives an empty list. Unlike
        /// ProfileShapes it uses the item positions rather than corner points and ignores inactive
        /// items.
        /// </summary>
        public static List<DataPoint> ProfilePoints(ProfileModel profile)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            foreach (ProfileItem item in profile.ProfileList.SortedActiveProfileItems)
            {
                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.YPos), ProfilerPlotHelper.ConvertHeight(profile, item.ZPos)));
            }

            return pointlist;
        }

        /// <summary>
        /// Builds one polyline around the profile outline from every item in ProfileItems, active
        /// or not. The first pass collects each item's left wall bottom-to-top and is then
        /// reversed, so the result starts at the last item's top-left and runs down to the first
        /// item's bottom-left; the second pass appends each item's right wall bottom-to-top in item
        /// order. Circle and circle-segment items with non-zero height contribute a sampled arc
        /// instead of a straight wall, and zero-height ones only their top corner.
        /// </summary>
        public static List<DataPoint> ProfileShapes(ProfileModel profile)
        {
            List<DataPoint> pointlist = new List<DataPoint>();
            // points gathers one side at a time; its contents are copied into pointlist (reversed
            // for the left side) and it is cleared between the two passes.
            List<DataPoint> points = new List<DataPoint>();

            foreach (ProfileItem item in profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Circle:
                        // Circle and CircleSegment items are cast to ProfileItemCircle; an item of
                        // these types that is not one makes the cast null and the property access
                        // throws. Basin chooses which arc function is sampled and in which
                        // direction its samples are walked.
                        if ((item as ProfileItemCircle).Basin)
                        {
                            // A zero-height circle (compared with DoubleEqual tolerance) has no
                            // arc to draw, so only its top-left corner is added.
                            if (ValueHelper.DoubleEqual((item as ProfileItemCircle).Height, 0))
                            {
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointLeftTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointLeftTop.Z)));
                            }
                            else
                            {
                                ProfilePoint topleftpoint = item.PointLeftTop;
                                ProfilePoint bottomleftpoint = item.PointLeftBottom;

                                double xvalue;
                                // The step is a 200th of the horizontal span between the two left
                                // corners, floored at 0.001 so a tiny, zero or negative span
                                // cannot give a zero or backwards step. Example: corners at Y 1.0
                                // and 5.0 give a span of 4.0, a step of 0.02 and a half-step
                                // offset of 0.01.
                                xvalue = (bottomleftpoint.Y - topleftpoint.Y) / 200;
                                if (xvalue < 0.001)
                                {
                                    xvalue = 0.001;
                                }

                                double xstart;
                                // Sampling starts and ends half a step inside the corners, so the
                                // function samples do not duplicate the corner points added
                                // explicitly before and after them. With the numbers above,
                                // samples run from 1.01 to 4.99 in steps of 0.02.
                                xstart = xvalue / 2;

                                FunctionSeries fseries;

                                // OxyPlot's FunctionSeries evaluates the given function at
                                // ascending X from start to end with the given step and stores the
                                // results in Points; nothing else of the series is used.
                                fseries = new FunctionSeries((item as ProfileItemCircle).ZFunctionBottom, topleftpoint.Y + xstart, bottomleftpoint.Y - xstart, xvalue);

                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, bottomleftpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, bottomleftpoint.Z)));
                                // The samples are walked from highest to lowest X, so they lead
                                // from the bottom-left corner added just before towards the
                                // top-left corner added just after.
                                for (int i = fseries.Points.Count - 1; i >= 0; i--)
                                {
                                    points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, fseries.Points[i].X), ProfilerPlotHelper.ConvertHeight(profile, fseries.Points[i].Y)));
                                }
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, topleftpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, topleftpoint.Z)));
                            }
                        }
                        else
                        {
                            if (ValueHelper.DoubleEqual((item as ProfileItemCircle).Height, 0))
                            {
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointLeftTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointLeftTop.Z)));
                            }
                            else
                            {
                                ProfilePoint bottomleftpoint = item.PointLeftBottom;
                                ProfilePoint topleftpoint = item.PointLeftTop;

                                double xvalue;
                                // For a non-basin circle the span is measured from bottom-left to
                                // top-left, the reverse of the basin case, and ZFunctionTop is
                                // sampled and walked in ascending order between the two corners.
                                xvalue = (topleftpoint.Y - bottomleftpoint.Y) / 200;
                                if (xvalue < 0.001)
                                {
                                    xvalue = 0.001;
                                }

                                double xstart;
                                xstart = xvalue / 2;

                                FunctionSeries fseries;

                                fseries = new FunctionSeries((item as ProfileItemCircle).ZFunctionTop, bottomleftpoint.Y + xstart, topleftpoint.Y - xstart, xvalue);

                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, bottomleftpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, bottomleftpoint.Z)));
                                foreach (DataPoint point in fseries.Points)
                                {
                                    points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, point.X), ProfilerPlotHelper.ConvertHeight(profile, point.Y)));
                                }
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, topleftpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, topleftpoint.Z)));
                            }
                        }
                        break;
                    default:
                        // Straight-walled items add just their two left corners, bottom first;
                        // after the reversal below they appear top first.
                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointLeftBottom.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointLeftBottom.Z)));
                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointLeftTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointLeftTop.Z)));
                        break;
                }
            }

            // Reversing the left side makes the outline start at the top of the last item's left
            // wall and descend, so it ends at the first item's bottom-left, where the right side,
            // starting at the first item's bottom-right, continues it.
            for (int i = points.Count - 1; i >= 0; i--)
            {
                pointlist.Add(points[i]);
            }

            // Clearing reuses the buffer for the right side; pointlist already holds the left
            // points.
            points.Clear();

            // Second pass over the same items for the right walls, each added bottom-to-top and
            // kept in item order, so the outline rises from the first item to the last.
            foreach (ProfileItem item in profile.ProfileList.ProfileItems)
            {
                switch (item.ItemType)
                {
                    case ProfileItemTypes.CircleSegment:
                    case ProfileItemTypes.Circle:
                        if ((item as ProfileItemCircle).Basin)
                        {
                            if (ValueHelper.DoubleEqual((item as ProfileItemCircle).Height, 0))
                            {
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointRightTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointRightTop.Z)));
                            }
                            else
                            {
                                ProfilePoint bottomrightpoint = item.PointRightBottom;
                                ProfilePoint toprightpoint = item.PointRightTop;

                                double xvalue;
                                // On the right side the basin span runs from bottom-right to
                                // top-right and the ZFunctionBottom samples stay ascending,
                                // mirroring the left side where the same function was walked in
                                // reverse.
                                xvalue = (toprightpoint.Y - bottomrightpoint.Y) / 200;
                                if (xvalue < 0.001)
                                {
                                    xvalue = 0.001;
                                }

                                double xstart;
                                xstart = xvalue / 2;

                                FunctionSeries fseries;

                                fseries = new FunctionSeries((item as ProfileItemCircle).ZFunctionBottom, bottomrightpoint.Y + xstart, toprightpoint.Y - xstart, xvalue);

                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, bottomrightpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, bottomrightpoint.Z)));
                                foreach (DataPoint point in fseries.Points)
                                {
                                    points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, point.X), ProfilerPlotHelper.ConvertHeight(profile, point.Y)));
                                }
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, toprightpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, toprightpoint.Z)));
                            }
                        }
                        else
                        {
                            if (ValueHelper.DoubleEqual((item as ProfileItemCircle).Height, 0))
                            {
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointRightTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointRightTop.Z)));
                            }
                            else
                            {
                                ProfilePoint toprightpoint = item.PointRightTop;
                                ProfilePoint bottomrightpoint = item.PointRightBottom;

                                double xvalue;
                                // Non-basin right side: the span runs from top-right to
                                // bottom-right, and the ZFunctionTop samples are walked from
                                // highest X down, between the bottom-right and top-right corners.
                                xvalue = (bottomrightpoint.Y - toprightpoint.Y) / 200;
                                if (xvalue < 0.001)
                                {
                                    xvalue = 0.001;
                                }

                                double xstart;
                                xstart = xvalue / 2;

                                FunctionSeries fseries;
                                fseries = new FunctionSeries((item as ProfileItemCircle).ZFunctionTop, toprightpoint.Y + xstart, bottomrightpoint.Y - xstart, xvalue);

                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, bottomrightpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, bottomrightpoint.Z)));
                                for (int i = fseries.Points.Count - 1; i >= 0; i--)
                                {
                                    points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, fseries.Points[i].X), ProfilerPlotHelper.ConvertHeight(profile, fseries.Points[i].Y)));
                                }
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, toprightpoint.Y), ProfilerPlotHelper.ConvertHeight(profile, toprightpoint.Z)));
                            }
                        }
                        break;
                    default:
                        // Straight-walled items add their right corners bottom first; this side is
                        // not reversed.
                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointRightBottom.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointRightBottom.Z)));
                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, item.PointRightTop.Y), ProfilerPlotHelper.ConvertHeight(profile, item.PointRightTop.Z)));
                        break;
                }
            }

            // The right side goes in unreversed, so the final list is left walls top-to-bottom
            // followed by right walls bottom-to-top.
            pointlist.AddRange(points);

            return pointlist;
        }

        /// <summary>
        /// Cuts the drawn profile line (profilelineseries, already in plot coordinates) into pieces
        /// that lie within each odd-indexed roughness item's YFrom–YTo range, converted with
        /// ConvertWidth. Pieces are concatenated into one list, each followed by a NaN point so
        /// OxyPlot breaks the line between them; pieces with fewer than two points are dropped.
        /// Where the line enters or leaves a range between two of its points, a boundary point is
        /// made with LinearInterpolationY.
        /// </summary>
        public static List<DataPoint> ProfileRoughness(ProfileModel profile, LineSeries profilelineseries)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            // Nothing is produced unless there are at least two roughness items; with one or none
            // the result is empty.
            if (profile.RoughnessList.RoughnessItems.Count > 1)
            {
                foreach (RoughnessItem roughness in profile.RoughnessList.RoughnessItems)
                {
                    // Only items with an odd ItemIndex get pieces; even-indexed items are skipped.
                    if (roughness.ItemIndex % 2 == 1)
                    {
                        double xfrom = ProfilerPlotHelper.ConvertWidth(profile, roughness.YFrom);
                        double xto = ProfilerPlotHelper.ConvertWidth(profile, roughness.YTo);
                        List<DataPoint> points = new List<DataPoint>();
                        // lastpoint starts as NaN, so the first line point never counts as having
                        // a predecessor on a boundary and never triggers interpolation.
                        DataPoint lastpoint = new DataPoint(double.NaN, double.NaN);

                        foreach (DataPoint plotpoint in profilelineseries.Points)
                        {
                            // A point exactly on the start boundary. If the previous point was
                            // also on it (a vertical stretch at xfrom), the piece so far is
                            // flushed and a new one starts at this point, so the piece begins at
                            // the last of the stacked points; for a zero-width range, where xfrom
                            // equals xto, the whole vertical stretch is kept instead.
                            if (ValueHelper.DoubleEqual(plotpoint.X, xfrom))
                            {
                                if (ValueHelper.DoubleEqual(lastpoint.X, xfrom))
                                {
                                    if (ValueHelper.DoubleEqual(xfrom, xto))
                                    {
                                        points.Add(plotpoint);
                                    }
                                    else
                                    {
                                        if (points.Count > 0)
                                        {
                                            if (points.Count > 1)
                                            {
                                                points.Add(new DataPoint(double.NaN, double.NaN));
                                                pointlist.AddRange(points);
                                            }
                                            points.Clear();
                                        }
                                        points.Add(plotpoint);
                                    }
                                }
                                else
                                {
                                    points.Add(plotpoint);
                                }
                            }
                            else if (plotpoint.X > xfrom)
                            {
                                // A point exactly on the end boundary is kept. When the previous
                                // point was also on xto, the piece so far is flushed and a new one
                                // starts here, so a vertical stretch at xto is kept apart from the
                                // piece before it, except in a zero-width range where it all stays
                                // together.
                                if (ValueHelper.DoubleEqual(plotpoint.X, xto))
                                {
                                    if (ValueHelper.DoubleEqual(lastpoint.X, xto))
                                    {
                                        if (ValueHelper.DoubleEqual(xfrom, xto))
                                        {
                                            points.Add(plotpoint);
                                        }
                                        else
                                        {
                                            if (points.Count > 1)
                                            {
                                                points.Add(new DataPoint(double.NaN, double.NaN));
                                                pointlist.AddRange(points);
                                            }
                                            points.Clear();
                                            points.Add(plotpoint);
                                        }
                                    }
                                    else
                                    {
                                        points.Add(plotpoint);
                                    }
                                }
                                else if (plotpoint.X < xto)
                                {
                                    // Strictly inside the range: if this starts a new piece and
                                    // the previous point lay left of xfrom, a point at X = xfrom
                                    // is interpolated first so the piece begins on the boundary. A
                                    // NaN previous X fails the < test, so the very first series
                                    // point gets no such point.
                                    if (points.Count < 1 && lastpoint.X < xfrom)
                                    {
                                        DataPoint lpoint = new DataPoint(xfrom, ProfileEquations.LinearInterpolationY(lastpoint, plotpoint, xfrom));
                                        points.Add(lpoint);
                                    }
                                    points.Add(plotpoint);
                                }
                                else if (plotpoint.X > xto)
                                {
                                    // Past the end: if the segment from the previous point crosses
                                    // xto, the piece is closed with an interpolated point at xto;
                                    // when that segment also starts left of xfrom (the whole range
                                    // lies between two line points), an xfrom point is added
                                    // first. Example: xfrom 2, xto 5 and line points (0,10),
                                    // (3,4), (6,4) give a piece at X 2, 3 and 5, its ends
                                    // interpolated, followed by a NaN.
                                    if (!double.IsNaN(lastpoint.X) && lastpoint.X < xto)
                                    {
                                        if (!ValueHelper.DoubleEqual(xfrom, xto) && lastpoint.X < xfrom)
                                        {
                                            DataPoint lpoint = new DataPoint(xfrom, ProfileEquations.LinearInterpolationY(lastpoint, plotpoint, xfrom));
                                            points.Add(lpoint);
                                        }
                                        DataPoint lpoint2 = new DataPoint(xto, ProfileEquations.LinearInterpolationY(lastpoint, plotpoint, xto));
                                        points.Add(lpoint2);
                                    }
                                    // Flush rule shared by every branch: a piece of two or more
                                    // points gets a NaN terminator and is appended; a single point
                                    // is discarded; either way the buffer is emptied.
                                    if (points.Count > 0)
                                    {
                                        if (points.Count > 1)
                                        {
                                            points.Add(new DataPoint(double.NaN, double.NaN));
                                            pointlist.AddRange(points);
                                        }
                                        points.Clear();
                                    }
                                }
                            }
                            else if (plotpoint.X < xfrom)
                            {
                                // A point left of xfrom ends any piece in progress, so a line that
                                // leaves the range and comes back yields separate pieces.
                                if (points.Count > 0)
                                {
                                    if (points.Count > 1)
                                    {
                                        points.Add(new DataPoint(double.NaN, double.NaN));
                                        pointlist.AddRange(points);
                                    }
                                    points.Clear();
                                }
                            }
                            // lastpoint is always the previous series point, whichever branch ran,
                            // so boundary interpolation uses the actual neighbouring segment.
                            lastpoint = plotpoint;
                        }
                        // Flushes a piece still open when the series ends inside the range.
                        if (points.Count > 1)
                        {
                            points.Add(new DataPoint(double.NaN, double.NaN));
                            pointlist.AddRange(points);
                        }
                    }
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Collects the discharge-area point lists of every section in the passage, one list per
        /// area, through ProfileSectionPointsMulti. Returns an empty list when the passage is null
        /// or the profile has fewer than two sorted active items; lists without points are left
        /// out.
        /// </summary>
        public static List<List<DataPoint>> ProfileAreaPointsMulti(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();

            if (profile.ProfileList.SortedActiveProfileItems.Count > 1 && passage != null)
            {
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    foreach (List<DataPoint> points in ProfileSectionPointsMulti(profile, section))
                    {
                        if (points.Count > 0)
                        {
                            pointlist.Add(points);
                        }
                    }
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Gathers the passage's sections like ProfileAreaPointsMulti, but through
        /// ProfileSectionAreasMulti, which adds sampled function curves. Requires a non-null
        /// passage and at least one profile item, active or not, else returns an empty list; empty
        /// area lists are left out.
        /// </summary>
        public static List<List<DataPoint>> ProfileAreaShapesMulti(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();

            if (profile.ProfileList.ProfileItems.Count > 0 && passage != null)
            {
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    foreach (List<DataPoint> points in ProfileSectionAreasMulti(profile, section))
                    {
                        if (points.Count > 0)
                        {
                            // Each non-empty list is copied into a fresh list, so the caller
                            // receives lists distinct from those built by
                            // ProfileSectionAreasMulti.
                            List<DataPoint> newpoints = new List<DataPoint>();
                            newpoints.AddRange(points);
                            pointlist.Add(newpoints);
                        }
                    }
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Flattens every discharge area of the calculation item into one list of plot points, X
        /// through ConvertWidth; areas follow one another without a NaN separator, so a line drawn
        /// through the result joins the end of one area to the start of the next.
        /// </summary>
        public static List<DataPoint> ProfileAreaPointsCalculationItem(ProfileModel profile)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            if (profile.DischargeList.CalculationItem.DischargeAreas.Count > 0)
            {
                foreach (DischargeAreaItem area in profile.DischargeList.CalculationItem.DischargeAreas)
                {
                    foreach (ProfilePoint point in area.Points)
                    {
                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, point.Y), ProfilerPlotHelper.ConvertHeight(profile, point.Z)));
                    }
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Filters an already converted profile polyline, keeping points whose Y is at or below the
        /// calculation item's ZPos after ConvertHeight; the DoubleEqual test keeps a point lying on
        /// that level despite rounding. Points above are dropped without interpolating where the
        /// line crosses the level, and kept points stay in their input order.
        /// </summary>
        public static List<DataPoint> ProfileAreaShapesCalculationItem(ProfileModel profile, List<DataPoint> profilelist)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            double zpos = ProfilerPlotHelper.ConvertHeight(profile, profile.DischargeList.CalculationItem.ZPos);

            foreach (DataPoint item in profilelist)
            {
                if (ValueHelper.DoubleEqual(item.Y, zpos))
                {
                    pointlist.Add(item);
                }
                else if (item.Y < zpos)
                {
                    pointlist.Add(item);
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Returns one list per discharge area of the section, X through ConvertDistance and Y
        /// through ConvertHeight. Points with a NaN Y or Z are skipped, areas left without points
        /// produce no list, and a null section gives an empty result.
        /// </summary>
        public static List<List<DataPoint>> ProfileSectionPointsMulti(ProfileModel profile, ProfilerSectionObject section)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();
            List<DataPoint> points = new List<DataPoint>();

            if (section != null)
            {
                foreach (DischargeAreaItem area in section.DischargeAreas)
                {
                    foreach (ProfilePoint point in area.Points)
                    {
                        if (!double.IsNaN(point.Y) && !double.IsNaN(point.Z))
                        {
                            points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, point.Y), ProfilerPlotHelper.ConvertHeight(profile, point.Z)));
                        }
                    }
                    if (points.Count > 0)
                    {
                        pointlist.Add(points);
                    }

                    // A fresh list after each area, because the previous one now belongs to
                    // pointlist; clearing it instead would empty the stored list.
                    points = new List<DataPoint>();
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Builds one outline per discharge area, adding sampled curves from the section's optional
        /// functions: the FunctionTopLeft curve after the area's first point, the FunctionTopRight
        /// curve before its last point, and the FunctionBottom curve in place of the point matching
        /// FunctionBottomLeftPoint. Without any of the three functions the area points are copied
        /// as converted. Unlike ProfileSectionPointsMulti, NaN points are not filtered and an empty
        /// area still yields an empty list.
        /// </summary>
        public static List<List<DataPoint>> ProfileSectionAreasMulti(ProfileModel profile, ProfilerSectionObject section)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();
            List<DataPoint> points = new List<DataPoint>();

            if (section != null)
            {
                foreach (DischargeAreaItem area in section.DischargeAreas)
                {
                    List<DataPoint> newpoints = new List<DataPoint>();
                    DataPoint newpoint;

                    // belldone is reset per area: once the bottom curve is inserted, later points
                    // of that area are dropped unless their Z is above FunctionBottomRightPoint.Z,
                    // so the stretch the curve covers is not drawn again from the area points.
                    bool belldone = false;
                    foreach (ProfilePoint point in area.Points)
                    {
                        newpoint = new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, point.Y), ProfilerPlotHelper.ConvertHeight(profile, point.Z));

                        if (section.FunctionBottom != null || section.FunctionTopLeft != null || section.FunctionTopRight != null)
                        {
                            // btransfer decides whether the area point itself is added after the
                            // function handling; each function branch may clear it.
                            bool btransfer = true;

                            if (section.FunctionTopLeft != null)
                            {
                                // First point: it is added ahead of its curve, and btransfer is
                                // cleared so it is not added a second time. The FunctionTopLeft
                                // curve spans FunctionTopLeftValue to the point's Y, sampled half
                                // a step inside both ends, and is reversed so it runs from the
                                // point towards lower X.
                                if (point == area.Points.First())
                                {
                                    // Add ProfilePoint on Top Left
                                    newpoints.Add(newpoint);

                                    btransfer = false;

                                    double xvalue;
                                    // The step is a 200th of the span, floored at 0.001. Example:
                                    // point Y 10 and FunctionTopLeftValue 6 give a step of 0.02
                                    // and samples from 6.01 to 9.99, which after the reversal are
                                    // walked from 9.99 down.
                                    xvalue = (point.Y - section.FunctionTopLeftValue) / 200;
                                    if (xvalue < 0.001)
                                    {
                                        xvalue = 0.001;
                                    }

                                    double xstart;
                                    xstart = xvalue / 2;

                                    FunctionSeries f = new FunctionSeries(section.FunctionTopLeft, section.FunctionTopLeftValue + xstart, point.Y - xstart, xvalue);
                                    f.Points.Reverse();

                                    foreach (DataPoint tplpoint in f.Points)
                                    {
                                        newpoints.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, tplpoint.X), ProfilerPlotHelper.ConvertHeight(profile, tplpoint.Y)));
                                    }

                                }
                            }

                            if (section.FunctionTopRight != null)
                            {
                                // Last point: the FunctionTopRight curve between the point's Y and
                                // FunctionTopRightValue is sampled and reversed, so it runs from
                                // FunctionTopRightValue back towards the point, and btransfer
                                // stays set so the point itself follows the curve. An area with a
                                // single point gets both curves, and that point is added once,
                                // before them.
                                if (point == area.Points.Last())
                                {
                                    double xvalue;
                                    xvalue = (section.FunctionTopRightValue - point.Y) / 200;
                                    if (xvalue < 0.001)
                                    {
                                        xvalue = 0.001;
                                    }

                                    double xstart;
                                    xstart = xvalue / 2;

                                    FunctionSeries f = new FunctionSeries(section.FunctionTopRight, point.Y + xstart, section.FunctionTopRightValue - xstart, xvalue);
                                    f.Points.Reverse();

                                    foreach (DataPoint topoint in f.Points)
                                    {
                                        newpoints.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, topoint.X), ProfilerPlotHelper.ConvertHeight(profile, topoint.Y)));
                                    }
                                }
                            }

                            if (section.FunctionBottom != null)
                            {
                                if (!belldone)
                                {
                                    // The bottom curve replaces the area point matching
                                    // FunctionBottomLeftPoint in both Y and Z (DoubleEqual). It is
                                    // sampled from that point's Y to FunctionBottomRightPoint.Y
                                    // without the half-step offset, so the first sample is taken
                                    // at the left point's Y; the matching point is not added
                                    // separately.
                                    if (ValueHelper.DoubleEqual(point.Y, section.FunctionBottomLeftPoint.Y) && ValueHelper.DoubleEqual(point.Z, section.FunctionBottomLeftPoint.Z))
                                    {
                                        double xvalue;
                                        xvalue = (section.FunctionBottomRightPoint.Y - section.FunctionBottomLeftPoint.Y) / 200;
                                        if (xvalue < 0.001)
                                        {
                                            xvalue = 0.001;
                                        }

                                        FunctionSeries f = new FunctionSeries(section.FunctionBottom, section.FunctionBottomLeftPoint.Y, section.FunctionBottomRightPoint.Y, xvalue);

                                        foreach (DataPoint bellpoint in f.Points)
                                        {
                                            newpoints.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, bellpoint.X), ProfilerPlotHelper.ConvertHeight(profile, bellpoint.Y)));
                                        }

                                        belldone = true;
                                        btransfer = false;
                                    }
                                }
                                else if (belldone)
                                {
                                    // After the curve, points are skipped unless their Z exceeds
                                    // FunctionBottomRightPoint.Z, which lets the outline resume
                                    // only above the right end of the curve.
                                    btransfer = false;
                                    if (point.Z > section.FunctionBottomRightPoint.Z)
                                    {
                                        btransfer = true;
                                    }
                                }
                            }

                            if (btransfer)
                            {
                                newpoints.Add(newpoint);
                            }
                        }
                        else
                        {
                            newpoints.Add(newpoint);
                        }
                    }

                    // points is empty at this moment, so the area's list is just newpoints; a new
                    // buffer follows for the next area.
                    points.AddRange(newpoints);

                    pointlist.Add(points);

                    points = new List<DataPoint>();
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Used by ProfileSections for Point-type profiles: returns a vertical line at ypos from
        /// the section's water level down to the value UpdateRadarBottom gives there, or an empty
        /// list. ypos is converted back with ProfileWidthConvertBack for the range test and the
        /// lookup, while the plot X is made from ypos itself with ConvertDistance.
        /// </summary>
        public static List<DataPoint> ProfileSectionLinePoint(ProfileModel profile, ProfilerSectionObject section, double ypos)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            double ynormanalized = ProfileConverterHelper.ProfileWidthConvertBack(profile, ypos);

            // Outside the profile's YMin–YMax span nothing is drawn.
            if (ynormanalized >= profile.ProfileList.YMin && ynormanalized <= profile.ProfileList.YMax)
            {
                double top = ProfileHelper.UpdateRadarBottom(profile, ynormanalized);
                double wlvl = section.WaterLevel;

                // Multiplying both sides by ZInversionMult lets one comparison serve either Z
                // direction: with a multiplier of 1 the line is drawn when top lies below the
                // water level, with -1 when it lies above. A NaN in either value yields no line.
                if ((top * profile.ZInversionMult) < (wlvl * profile.ZInversionMult) && !double.IsNaN(top) && !double.IsNaN(wlvl))
                {
                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, ypos), ProfilerPlotHelper.ConvertHeight(profile, wlvl)));
                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, ypos), ProfilerPlotHelper.ConvertHeight(profile, top)));
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Used by ProfileSections for circle, circle-segment, trapeze and rectangle profiles:
        /// returns a vertical line at ypos from a top value down to UpdateRadarBottom's value, or
        /// an empty list. The top is UpdateRadarTop's value capped at the section's water level,
        /// and the water level itself when that value is NaN.
        /// </summary>
        public static List<DataPoint> ProfileSectionLineShapes(ProfileModel profile, ProfilerSectionObject section, double ypos)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            double ynormanalized = ProfileConverterHelper.ProfileWidthConvertBack(profile, ypos);

            if (ynormanalized >= profile.ProfileList.YMin && ynormanalized <= profile.ProfileList.YMax)
            {
                double bottom = ProfileHelper.UpdateRadarBottom(profile, ynormanalized);
                double top = ProfileHelper.UpdateRadarTop(profile, ynormanalized);

                // No line without a bottom or a water level, or when the bottom is above the water
                // level; these are plain comparisons without ZInversionMult, unlike
                // ProfileSectionLinePoint.
                if (double.IsNaN(bottom))
                {
                    return pointlist;
                }
                else if (double.IsNaN(section.WaterLevel))
                {
                    return pointlist;
                }
                else if (bottom > section.WaterLevel)
                {
                    return pointlist;
                }

                // Caps the top at the water level. Example: bottom 1.2, UpdateRadarTop NaN and
                // water level 2.0 give points at heights 2.0 then 1.2; with UpdateRadarTop 1.8 the
                // top stays 1.8.
                if (double.IsNaN(top))
                {
                    top = section.WaterLevel;
                }
                else if (top > section.WaterLevel)
                {
                    top = section.WaterLevel;
                }

                // Top first, then bottom; a bottom equal to the top within DoubleEqual still
                // yields a zero-length line.
                if (!double.IsNaN(bottom) && !double.IsNaN(top) && (bottom < top || ValueHelper.DoubleEqual(bottom, top)))
                {
                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, ypos), ProfilerPlotHelper.ConvertHeight(profile, top)));
                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, ypos), ProfilerPlotHelper.ConvertHeight(profile, bottom)));
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Makes one two-point vertical line per active section at section.YPos, choosing the line
        /// builder by the profile's ItemType; types not listed in the switch produce nothing
        /// because pointsbylist stays empty. Only the first two points of the builder's result are
        /// kept, sections giving fewer are skipped, and a null passage returns an empty list.
        /// </summary>
        public static List<List<DataPoint>> ProfileSections(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();

            if (passage != null)
            {
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    if (section.Active)
                    {
                        List<DataPoint> pointsbylist = new List<DataPoint>();

                        switch (profile.ItemType)
                        {
                            case ProfileItemTypes.CircleSegment:
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.Trapeze:
                            case ProfileItemTypes.Rectangle:
                                pointsbylist = ProfileSectionLineShapes(profile, section, section.YPos);
                                break;
                            case ProfileItemTypes.Point:
                                pointsbylist = ProfileSectionLinePoint(profile, section, section.YPos);
                                break;
                        }

                        if (pointsbylist.Count > 1)
                        {
                            List<DataPoint> points = new List<DataPoint>() { pointsbylist[0], pointsbylist[1] };
                            pointlist.Add(points);
                        }
                    }
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Builds water-level polylines. For Point-type profiles each discharge area contributes
        /// its first and last point, and consecutive areas are chained into one polyline while the
        /// next area starts at exactly the X where the previous ended. For other types every area
        /// point whose Z equals its section's water level is collected into one polyline. If that
        /// yields nothing, a null passage included, each calculation-item area with two or more
        /// points gives a line from its first to its last point.
        /// </summary>
        public static List<List<DataPoint>> ProfileWaterLevel(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();
            List<DataPoint> points = new List<DataPoint>();

            if (passage != null)
            {
                if (profile.ItemType == ProfileItemTypes.Point)
                {
                    // Fewer than two sorted active items returns at once, which also skips the
                    // calculation-item fallback.
                    if (profile.ProfileList.SortedActiveProfileItems.Count < 2)
                    {
                        return pointlist;
                    }

                    foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                    {
                        foreach (DischargeAreaItem area in section.DischargeAreas)
                        {
                            // nur von ersten und letzten DischargePoint ausgehen
                            if (area.Points.Count > 0)
                            {
                                // Example: areas spanning X 0–3, 3–7 and 9–12 give [0,3,3,7] and
                                // [9,12]; 3 equals the previous end so the second area joins, 9
                                // does not so the pending line is stored and a new one starts. The
                                // test uses exact Equals, not DoubleEqual.
                                DataPoint point = new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, area.Points[0].Y), ProfilerPlotHelper.ConvertHeight(profile, area.Points[0].Z));
                                if (points.Count > 0)
                                {
                                    if (!point.X.Equals(points[points.Count - 1].X))
                                    {
                                        // The pending points are copied before being stored
                                        // because the points buffer is then cleared and reused.
                                        List<DataPoint> lpoints = new List<DataPoint>();
                                        lpoints.AddRange(points);
                                        pointlist.Add(lpoints);
                                        points.Clear();
                                    }
                                }
                                points.Add(point);
                                points.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, area.Points[area.Points.Count - 1].Y), ProfilerPlotHelper.ConvertHeight(profile, area.Points[area.Points.Count - 1].Z)));
                            }
                        }
                    }
                }
                else
                {
                    // For other profile types an empty ProfileItems list also returns at once and
                    // skips the fallback.
                    if (profile.ProfileList.ProfileItems.Count < 1)
                    {
                        return pointlist;
                    }

                    foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                    {
                        foreach (DischargeAreaItem area in section.DischargeAreas)
                        {
                            foreach (ProfilePoint point in area.Points)
                            {
                                // Water-level points are those whose Z matches section.WaterLevel
                                // within DoubleEqual; X goes through ConvertWidth here, whereas
                                // the Point-type branch uses ConvertDistance.
                                if (ValueHelper.DoubleEqual(point.Z, section.WaterLevel))
                                {
                                    points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, point.Y), ProfilerPlotHelper.ConvertHeight(profile, point.Z)));
                                }
                            }
                        }
                    }
                }

                // Stores the last pending polyline (Point type) or the single collected one (other
                // types); the copy again protects it from the buffer being cleared.
                if (points.Count > 0)
                {
                    List<DataPoint> lpoints = new List<DataPoint>();
                    lpoints.AddRange(points);
                    pointlist.Add(lpoints);
                    points.Clear();
                }
            }

            // Runs only when the passage produced no water-level line; each calculation-item area
            // becomes its own two-point line, from its first to its last point.
            if (pointlist.Count < 1 && profile.DischargeList.CalculationItem.DischargeAreas.Count > 0)
            {
                foreach (DischargeAreaItem area in profile.DischargeList.CalculationItem.DischargeAreas)
                {
                    if (area.Points.Count > 1)
                    {
                        points.Clear();

                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, area.Points[0].Y), ProfilerPlotHelper.ConvertHeight(profile, area.Points[0].Z)));
                        points.Add(new DataPoint(ProfilerPlotHelper.ConvertWidth(profile, area.Points[area.Points.Count - 1].Y), ProfilerPlotHelper.ConvertHeight(profile, area.Points[area.Points.Count - 1].Z)));

                        List<DataPoint> lprofpoints = new List<DataPoint>();
                        lprofpoints.AddRange(points);
                        pointlist.Add(lprofpoints);
                        points.Clear();
                    }
                }
            }


            return pointlist;
        }

        /// <summary>
        /// Finds where the vertical line at the section's YPos (through ConvertDistance) meets the
        /// already converted profile polyline, then turns those hits into a vertical segment. Hits
        /// are points lying on that X (DoubleEqual) or crossings interpolated between consecutive
        /// points; the first point can only hit exactly. A null section gives an empty list.
        /// </summary>
        public static List<DataPoint> ProfileRadar(ProfileModel profile, ProfilerSectionObject section, List<DataPoint> profilelist)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            if (section != null)
            {
                // Add YPosPoint
                double ypos = ProfilerPlotHelper.ConvertDistance(profile, section.YPos);
                DataPoint lasypoint = new DataPoint(double.NaN, double.NaN);
                foreach (DataPoint item in profilelist)
                {
                    // While lasypoint.X is NaN there is no previous point to interpolate from;
                    // this also holds right after a NaN point in profilelist, since lasypoint
                    // takes that point's value.
                    if (double.IsNaN(lasypoint.X))
                    {
                        if (ValueHelper.DoubleEqual(ypos, item.X))
                        {
                            pointlist.Add(new DataPoint(ypos, item.Y));
                        }
                    }
                    else
                    {
                        if (ValueHelper.DoubleEqual(ypos, item.X))
                        {
                            pointlist.Add(new DataPoint(ypos, item.Y));
                        }
                        else if (lasypoint.X > ypos && item.X < ypos)
                        {
                            pointlist.Add(new DataPoint(ypos, ProfileEquations.LinearInterpolationY(lasypoint, item, ypos)));
                        }
                        else if (lasypoint.X < ypos && item.X > ypos)
                        {
                            pointlist.Add(new DataPoint(ypos, ProfileEquations.LinearInterpolationY(lasypoint, item, ypos)));
                        }
                    }

                    lasypoint = item;
                }

                // For Point-type profiles only the first hit is kept.
                if (profile.ItemType == ProfileItemTypes.Point)
                {
                    while (pointlist.Count > 1)
                    {
                        pointlist.RemoveAt(1);
                    }
                }

                // The hit count decides the shape: none gives no line, one hit is extended up to a
                // top value, two hits are used as they are unless equal in height, and three or
                // more are reduced to distinct heights.
                switch (pointlist.Count)
                {
                    case 0:
                        break;
                    case 1:
                        switch (profile.ItemType)
                        {
                            case ProfileItemTypes.CircleSegment:
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.Trapeze:
                            case ProfileItemTypes.Rectangle:
                                // With one hit the top comes from UpdateRadarTop at ypos, falling
                                // back to the profile's ZMax when that is NaN; Point profiles
                                // always use ZMax.
                                double top = ProfileHelper.UpdateRadarTop(profile, ypos);
                                if (double.IsNaN(top))
                                {
                                    pointlist.Add(new DataPoint(pointlist[0].X, ProfilerPlotHelper.ConvertHeight(profile, profile.ProfileList.ZMax)));
                                }
                                else
                                {
                                    pointlist.Add(new DataPoint(pointlist[0].X, ProfilerPlotHelper.ConvertHeight(profile, top)));
                                }
                                break;
                            case ProfileItemTypes.Point:
                                pointlist.Add(new DataPoint(pointlist[0].X, ProfilerPlotHelper.ConvertHeight(profile, profile.ProfileList.ZMax)));
                                break;
                        }
                        break;
                    case 2:
                        switch (profile.ItemType)
                        {
                            case ProfileItemTypes.CircleSegment:
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.Trapeze:
                            case ProfileItemTypes.Rectangle:
                                // Two hits at the same height count as one: the second is replaced
                                // by a top point as in the single-hit case. The pair is then
                                // ordered by ascending Y.
                                if (ValueHelper.DoubleEqual(pointlist[0].Y, pointlist[1].Y))
                                {
                                    pointlist.RemoveAt(1);

                                    double top = ProfileHelper.UpdateRadarTop(profile, ypos);
                                    if (double.IsNaN(top))
                                    {
                                        pointlist.Add(new DataPoint(pointlist[0].X, ProfilerPlotHelper.ConvertHeight(profile, profile.ProfileList.ZMax)));
                                    }
                                    else
                                    {
                                        pointlist.Add(new DataPoint(pointlist[0].X, ProfilerPlotHelper.ConvertHeight(profile, top)));
                                    }
                                }
                                pointlist = pointlist.OrderBy(item => item.Y).ToList();
                                break;
                            case ProfileItemTypes.Point:
                                break;
                        }
                        break;
                    default:
                        switch (profile.ItemType)
                        {
                            case ProfileItemTypes.CircleSegment:
                            case ProfileItemTypes.Circle:
                            case ProfileItemTypes.Trapeze:
                            case ProfileItemTypes.Rectangle:
                                // Three or more hits: GroupBy on the exact Y keeps the first hit
                                // for each distinct height, and the result is sorted by ascending
                                // Y. Example: hits at Y 4, 1, 4, 2 become 1, 2, 4.
                                pointlist = pointlist.GroupBy(item => item.Y).Select(y => { return y.First(); }).ToList();

                                pointlist = pointlist.OrderBy(item => item.Y).ToList();
                                break;
                            case ProfileItemTypes.Point:
                                break;
                        }
                        break;
                }
            }

            return pointlist;
        }



        /// <summary>
        /// Builds the velocity polyline of a passage from the sections between the first and last
        /// active sections with a velocity, as FirstLastIndex finds them. In Line mode each section
        /// with a velocity adds its peak at YPos, and the outermost ones also a zero point at a
        /// section edge or passage bound; in Bars mode each adds a horizontal step between its
        /// edges. Sections without a velocity leave gaps marked by NaN points. The mode comes from
        /// ConfigObject.Instance.ProfilerPlotType; other modes add nothing.
        /// </summary>
        public static List<DataPoint> VelocityPoints(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            if (passage != null)
            {
                // berechne von welchem Index bis zu welchem Index gerechnet werden soll
                FirstLastIndex(passage.SectionsList.SectionItems, true, out double firstindex, out double lastindex);
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    // Sections are matched by Index against that range; inactive ones and those
                    // outside it add nothing.
                    if (section.Index >= firstindex && section.Index <= lastindex && section.Active)
                    {
                        switch (ConfigObject.Instance.ProfilerPlotType)
                        {
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Line:
                                if (!double.IsNaN(section.Velocity))
                                {
                                    // A section that is both first and last gets a zero point on
                                    // each side. The left one sits at SectionLeft when the section
                                    // lies wholly left of passage.Left or starts right of it, else
                                    // at passage.Left, which then lies within the section. A NaN
                                    // passage.Left adds no left zero, whereas a NaN passage.Right
                                    // still gives a right zero at SectionRight.
                                    if (section.Index == firstindex && section.Index == lastindex)
                                    {
                                        // aller Letzter
                                        if (!double.IsNaN(passage.Left))
                                        {
                                            if (section.SectionRight < passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            }
                                            else if (section.SectionLeft > passage.Left)

                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                            }
                                        }
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                                        if (!double.IsNaN(passage.Right))
                                        {
                                            if (section.SectionLeft > passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else if (section.SectionRight < passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                        }
                                    }
                                    else if (section.Index == firstindex)
                                    {
                                        // erster
                                        if (!double.IsNaN(passage.Left))
                                        {
                                            if (section.SectionRight < passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            }
                                            else if (section.SectionLeft > passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            }
                                            else if (section.YPos < passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                            }
                                        }

                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                                    }
                                    else if (section.Index == lastindex)
                                    {
                                        // letzter
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                                        // The last section mirrors the first: the right zero sits
                                        // at passage.Right only when that lies within the section
                                        // and not left of YPos, else at SectionRight, and also at
                                        // SectionRight when passage.Right is NaN.
                                        if (!double.IsNaN(passage.Right))
                                        {
                                            if (section.SectionLeft > passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else if (section.SectionRight < passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else if (section.YPos > passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                        }
                                    }
                                    else
                                    {
                                        // Sections strictly between the first and last contribute
                                        // just their peak, so the line runs from peak to peak.
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                    }
                                }
                                else
                                {
                                    // A section without a velocity inside the range breaks the
                                    // line. Looking left, only the nearest active section counts:
                                    // without a velocity the left end is skipped; otherwise the
                                    // next active section with a velocity on the right is found
                                    // and the value at SectionLeft is interpolated between the
                                    // two. The line then ends there and a NaN point breaks it.
                                    // section.Index is used as a position in SectionItems, so
                                    // Index must equal each section's place in that list.
                                    double winkel = double.NaN;
                                    for (int i = section.Index - 1; i >= 0; i--)
                                    {
                                        if (passage.SectionsList.SectionItems[i].Active)
                                        {
                                            if (double.IsNaN(passage.SectionsList.SectionItems[i].Velocity))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                for (int j = section.Index + 1; j < passage.SectionsList.SectionItems.Count; j++)
                                                {
                                                    if (passage.SectionsList.SectionItems[j].Active && !double.IsNaN(passage.SectionsList.SectionItems[j].Velocity))
                                                    {
                                                        winkel = ProfileEquations.LinearInterpolationY(new ProfilePoint(passage.SectionsList.SectionItems[i].YPos, passage.SectionsList.SectionItems[i].Velocity),
                                                            new ProfilePoint(passage.SectionsList.SectionItems[j].YPos, passage.SectionsList.SectionItems[j].Velocity), section.SectionLeft);
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (!double.IsNaN(winkel))
                                    {
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(winkel)));
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), double.NaN));
                                    }

                                    winkel = double.NaN;

                                    // Right end, mirrored: the nearest active section to the right
                                    // must have a velocity, then the nearest active one with a
                                    // velocity to the left supplies the other interpolation point,
                                    // and after a NaN break the line resumes at SectionRight with
                                    // the interpolated value.
                                    for (int i = section.Index + 1; i < passage.SectionsList.SectionItems.Count; i++)
                                    {
                                        if (passage.SectionsList.SectionItems[i].Active)
                                        {
                                            if (double.IsNaN(passage.SectionsList.SectionItems[i].Velocity))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                for (int j = section.Index - 1; j >= 0; j--)
                                                {
                                                    if (passage.SectionsList.SectionItems[j].Active && !double.IsNaN(passage.SectionsList.SectionItems[j].Velocity))
                                                    {
                                                        winkel = ProfileEquations.LinearInterpolationY(new ProfilePoint(passage.SectionsList.SectionItems[i].YPos, passage.SectionsList.SectionItems[i].Velocity),
                                                            new ProfilePoint(passage.SectionsList.SectionItems[j].YPos, passage.SectionsList.SectionItems[j].Velocity), section.SectionRight);
                                                        break;
                                                    }
                                                }

                                                break;
                                            }
                                        }
                                    }

                                    if (!double.IsNaN(winkel))
                                    {
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), double.NaN));
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(winkel)));
                                    }
                                }
                                break;
                            // Bars mode draws steps: each section with a velocity is a horizontal
                            // segment at its converted velocity between its edges, the first
                            // rising from 0 and the last falling back to 0, with those outer edges
                            // moved to passage.Left/Right when these lie within the section.
                            // Example with edges 0–2, 2–4, 4–6, velocities a, b, c and no passage
                            // bounds: (0,0), (0,a), (2,a), (2,b), (4,b), (4,c), (6,c), (6,0), X
                            // and velocities converted.
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Bars:
                                if (!double.IsNaN(section.Velocity))
                                {
                                    if (section.Index == firstindex && section.Index == lastindex)
                                    {
                                        // aller Letzter
                                        if (!double.IsNaN(passage.Left))
                                        {
                                            if (section.SectionRight < passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                            else if (section.SectionLeft > passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                        }

                                        if (!double.IsNaN(passage.Right))
                                        {
                                            if (section.SectionLeft > passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else if (section.SectionRight < passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                        }
                                    }
                                    else if (section.Index == firstindex)
                                    {
                                        // erster
                                        if (!double.IsNaN(passage.Left))
                                        {
                                            if (section.SectionRight < passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                            else if (section.SectionLeft > passage.Left)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                        }

                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                                    }
                                    else if (section.Index == lastindex)
                                    {
                                        // letzter
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                                        if (!double.IsNaN(passage.Right))
                                        {
                                            if (section.SectionLeft > passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else if (section.SectionRight < passage.Right)
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                            }
                                            else
                                            {
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                            }
                                        }
                                        else
                                        {
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                        }
                                    }
                                    else
                                    {
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                    }
                                }
                                else
                                {
                                    // ignore NaN because they are half values
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), double.NaN));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), double.NaN));
                                }
                                break;
                        }
                    }
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Makes a vertical marker from velocity 0 to the section's velocity at YPos for each
        /// active section with a velocity. In Bars mode the first section is skipped when its YPos
        /// lies left of passage.Left while its right edge reaches past it, and the last when its
        /// YPos lies right of passage.Right while its left edge reaches back before it; a passage
        /// bound then cuts the section and YPos lies beyond it. NaN bounds make those tests false,
        /// so every marker is written.
        /// </summary>
        public static List<List<DataPoint>> VelocitySections(ProfileModel profile, ProfilerPassageObject passage)
        {
            List<List<DataPoint>> pointlist = new List<List<DataPoint>>();

            if (passage != null)
            {
                // berechne von welchem Index bis zu welchem Index gerechnet werden soll
                FirstLastIndex(passage.SectionsList.SectionItems, true, out double firstindex, out double lastindex);
                foreach (ProfilerSectionObject section in passage.SectionsList.SectionItems)
                {
                    if (section.Active && !double.IsNaN(section.Velocity))
                    {
                        bool writesection = true;

                        if (ConfigObject.Instance.ProfilerPlotType == Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Bars)
                        {
                            if (section.YPos < passage.Left)
                            {
                                if (section.Index == firstindex)
                                {
                                    if (section.SectionRight > passage.Left)
                                    {
                                        writesection = false;
                                    }
                                }
                            }
                            else if (section.YPos > passage.Right)
                            {
                                if (section.Index == lastindex)
                                {
                                    if (section.SectionLeft < passage.Right)
                                    {
                                        writesection = false;
                                    }
                                }
                            }
                        }

                        if (writesection)
                        {
                            // Both ends go through ConvertVelocity, so the marker starts at the
                            // converted zero rather than at a raw 0.
                            List<DataPoint> points = new List<DataPoint>() { new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(0)),
                            new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity))};
                            pointlist.Add(points);
                        }
                    }
                }
            }

            return pointlist;
        }


        /// <summary>
        /// Looks up the passage's line series by passage.Index; a missing entry passes null on,
        /// which the other overload turns into two empty lists. passage is read here, so it must
        /// not be null for this overload.
        /// </summary>
        public static Tuple<List<DataPoint>, List<DataPoint>> VelocityArea(ProfileModel profile, ProfilerPassageObject passage, Dictionary<int, LineSeries> lineserieslist)
        {
            LineSeries lineseries = null;

            if (lineserieslist.ContainsKey(passage.Index))
            {
                lineseries = lineserieslist[passage.Index];
            }

            return VelocityArea(profile, passage, lineseries);
        }

        /// <summary>
        /// Splits a passage's velocity line into two closed fill outlines: Item1 collects the parts
        /// left of passage.Left and right of passage.Right, Item2 the part between them, each
        /// dropping to Y 0 at the bounds. Bound points come from the line where a point lies
        /// exactly on a bound, else are interpolated in Line mode or take a neighbouring point's Y
        /// otherwise. A NaN Y in the series closes both outlines at that X and starts new ones; a
        /// null passage or series gives two empty lists.
        /// </summary>
        public static Tuple<List<DataPoint>, List<DataPoint>> VelocityArea(ProfileModel profile, ProfilerPassageObject passage, LineSeries lineseries)
        {
            List<DataPoint> pointlist = new List<DataPoint>();
            List<DataPoint> pointlistbottom = new List<DataPoint>();

            if (passage != null && lineseries != null)
            {
                List<DataPoint> pointtmplist = new List<DataPoint>();
                List<DataPoint> pointtmplistbottom = new List<DataPoint>();

                // Bereich bis zur Stelle berechnen
                System.Collections.ObjectModel.ObservableCollection<ProfileItem> profileitems;

                // Point profiles check their sorted active items, other types all items; only
                // whether the collection is empty matters here.
                if (profile.ItemType == ProfileItemTypes.Point)
                {
                    profileitems = profile.ProfileList.SortedActiveProfileItems;
                }
                else
                {
                    profileitems = profile.ProfileList.ProfileItems;
                }

                if (profileitems.Count > 0)
                {
                    // The bounds are converted with ConvertDistance so they can be compared with
                    // the series points' X values.
                    double passageleft = ProfilerPlotHelper.ConvertDistance(profile, passage.Left);
                    double passageright = ProfilerPlotHelper.ConvertDistance(profile, passage.Right);

                    // hasleftpoint and hasrightpoint record whether the line has already met each
                    // bound; they are not reset at NaN breaks, so later pieces are classified
                    // against bounds already passed.
                    bool hasleftpoint = false;
                    bool hasrightpoint = false;

                    for (int i = 0; i < lineseries.Points.Count; i++)
                    {
                        DataPoint point = lineseries.Points[i];

                        if (!double.IsNaN(point.Y))
                        {
                            // A point exactly on passage.Left closes the outer outline with a drop
                            // to 0 and opens the inner one with a rise from 0, so both share the
                            // vertical edge at the bound.
                            if (ValueHelper.DoubleEqual(point.X, passageleft))
                            {
                                pointtmplist.Add(point);
                                pointtmplist.Add(new DataPoint(point.X, 0));

                                pointtmplistbottom.Add(new DataPoint(point.X, 0));
                                pointtmplistbottom.Add(point);

                                hasleftpoint = true;
                            }
                            else if (ValueHelper.DoubleEqual(point.X, passageright))
                            {
                                pointtmplist.Add(new DataPoint(point.X, 0));
                                pointtmplist.Add(point);

                                pointtmplistbottom.Add(point);
                                pointtmplistbottom.Add(new DataPoint(point.X, 0));

                                hasrightpoint = true;
                            }
                            else if (point.X < passageleft)
                            {
                                // Left of the left bound: part of the outer outline, but only
                                // until the left bound has been met.
                                if (!hasleftpoint)
                                {
                                    pointtmplist.Add(point);
                                }
                            }
                            else if (point.X > passageright)
                            {
                                // Right of the right bound once that bound has been met: continues
                                // the outer outline.
                                if (hasrightpoint)
                                {
                                    pointtmplist.Add(point);
                                }
                                else
                                {
                                    // The series jumped from left of passage.Left straight past
                                    // passage.Right with no point in between. The left bound edge
                                    // is made first, using the previous point's Y, or this point's
                                    // Y when it is the first point.
                                    if (!hasleftpoint)
                                    {
                                        if (i > 0)
                                        {
                                            pointtmplist.Add(new DataPoint(passageleft, lineseries.Points[i - 1].Y));
                                            pointtmplist.Add(new DataPoint(passageleft, 0));

                                            pointtmplistbottom.Add(new DataPoint(passageleft, 0));
                                            pointtmplistbottom.Add(new DataPoint(passageleft, lineseries.Points[i - 1].Y));
                                        }
                                        else
                                        {
                                            pointtmplist.Add(new DataPoint(passageleft, point.Y));
                                            pointtmplist.Add(new DataPoint(passageleft, 0));

                                            pointtmplistbottom.Add(new DataPoint(passageleft, 0));
                                            pointtmplistbottom.Add(new DataPoint(passageleft, point.Y));
                                        }

                                        hasleftpoint = true;
                                    }

                                    // Right bound point: in Line mode interpolated on the segment
                                    // from the previous point at passageright, otherwise this
                                    // point's Y. The outer outline gets the rise at the bound only
                                    // when the previous Y is not NaN, and the inner outline gets
                                    // the drop.
                                    DataPoint linearpoint = new DataPoint(passageright, point.Y);

                                    if (ConfigObject.Instance.ProfilerPlotType == Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Line)
                                    {
                                        if (i > 0)
                                        {
                                            linearpoint = new DataPoint(passageright, ProfileEquations.LinearInterpolationY(lineseries.Points[i - 1], point, passageright));
                                        }
                                    }

                                    if (i == 0 || (i > 0 && !double.IsNaN(lineseries.Points[i - 1].Y)))
                                    {
                                        pointtmplist.Add(new DataPoint(passageright, 0));
                                        pointtmplist.Add(linearpoint);
                                    }

                                    if (!double.IsNaN(linearpoint.Y))
                                    {
                                        pointtmplistbottom.Add(linearpoint);
                                    }

                                    pointtmplistbottom.Add(new DataPoint(passageright, 0));

                                    pointtmplist.Add(point);

                                    hasrightpoint = true;
                                }
                            }
                            else
                            {
                                // Between the bounds after the left bound has been met: part of
                                // the inner outline.
                                if (hasleftpoint)
                                {
                                    pointtmplistbottom.Add(point);
                                }
                                else
                                {
                                    // First point between the bounds: the line crossed
                                    // passage.Left between the previous point and this one, so a
                                    // bound point is made (interpolated in Line mode) where the
                                    // outer outline drops to 0 and the inner one starts from 0.
                                    DataPoint linearpoint = new DataPoint(passageleft, point.Y);

                                    if (ConfigObject.Instance.ProfilerPlotType == Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Line)
                                    {
                                        if (i > 0)
                                        {
                                            linearpoint = new DataPoint(passageleft, ProfileEquations.LinearInterpolationY(lineseries.Points[i - 1], point, passageleft));
                                        }
                                    }

                                    if (!double.IsNaN(linearpoint.Y))
                                    {
                                        pointtmplist.Add(linearpoint);
                                    }
                                    pointtmplist.Add(new DataPoint(passageleft, 0));

                                    if (i == 0 || (i > 0 && !double.IsNaN(lineseries.Points[i - 1].Y)))
                                    {
                                        pointtmplistbottom.Add(new DataPoint(passageleft, 0));
                                        if (!double.IsNaN(linearpoint.Y))
                                        {
                                            pointtmplistbottom.Add(linearpoint);
                                        }
                                    }

                                    pointtmplistbottom.Add(point);

                                    hasleftpoint = true;
                                }
                            }
                        }
                        else
                        {
                            // A NaN Y breaks both outlines. Each open outline is closed: a 0 point
                            // at this X is appended, a 0 point under its first point is inserted
                            // if it does not already start at 0, and a copy of the final (this X,
                            // 0) point goes to the front. Example: pending (1,2), (3,4) with NaN
                            // at X 5 becomes (5,0), (1,0), (1,2), (3,4), (5,0).
                            if (pointtmplist.Count > 0)
                            {
                                pointtmplist.Add(new DataPoint(point.X, 0));

                                if (pointtmplist[0].Y != 0)
                                {
                                    pointtmplist.Insert(0, new DataPoint(pointtmplist[0].X, 0));
                                }

                                pointtmplist.Insert(0, new DataPoint(pointtmplist[pointtmplist.Count - 1].X, 0));

                                pointlist.AddRange(pointtmplist);

                                pointtmplist.Clear();
                            }

                            if (pointtmplistbottom.Count > 0)
                            {
                                pointtmplistbottom.Add(new DataPoint(point.X, 0));

                                if (pointtmplistbottom[0].Y != 0)
                                {
                                    pointtmplistbottom.Insert(0, new DataPoint(pointtmplistbottom[0].X, 0));
                                }

                                pointtmplistbottom.Insert(0, new DataPoint(pointtmplistbottom[pointtmplistbottom.Count - 1].X, 0));

                                pointlistbottom.AddRange(pointtmplistbottom);

                                pointtmplistbottom.Clear();
                            }
                        }
                    }
                }
                else
                {
                    // simply points with ignore of NaN values
                    foreach (DataPoint point in lineseries.Points)
                    {
                        // Without profile items the whole non-NaN series becomes the Item2 outline
                        // and Item1 stays empty.
                        if (!double.IsNaN(point.Y))
                        {
                            pointtmplistbottom.Add(point);
                        }
                    }

                }

                // Any outline still open after the loop is closed: a 0 point under its first point
                // if needed, and when its last point is not on 0, a 0 point after it plus a
                // matching one at the front. Unlike at a NaN break, an outline already ending on 0
                // gets no front point.
                if (pointtmplist.Count > 0)
                {
                    if (pointtmplist[0].Y != 0)
                    {
                        pointtmplist.Insert(0, new DataPoint(pointtmplist[0].X, 0));
                    }

                    if (pointtmplist[pointtmplist.Count - 1].Y != 0)
                    {
                        pointtmplist.Add(new DataPoint(pointtmplist[pointtmplist.Count - 1].X, 0));
                        pointtmplist.Insert(0, new DataPoint(pointtmplist[pointtmplist.Count - 1].X, 0));
                    }

                    pointlist.AddRange(pointtmplist);
                }

                if (pointtmplistbottom.Count > 0)
                {
                    if (pointtmplistbottom[0].Y != 0)
                    {
                        pointtmplistbottom.Insert(0, new DataPoint(pointtmplistbottom[0].X, 0));
                    }

                    if (pointtmplistbottom[pointtmplistbottom.Count - 1].Y != 0)
                    {
                        pointtmplistbottom.Add(new DataPoint(pointtmplistbottom[pointtmplistbottom.Count - 1].X, 0));
                        pointtmplistbottom.Insert(0, new DataPoint(pointtmplistbottom[pointtmplistbottom.Count - 1].X, 0));
                    }

                    pointlistbottom.AddRange(pointtmplistbottom);
                }
            }

            return new Tuple<List<DataPoint>, List<DataPoint>>(pointlist, pointlistbottom);
        }

        /// <summary>
        /// Merges the velocity lines of all active passages that have a series in lineserieslist
        /// into one upper envelope keyed by X in a SortedList, so the result is ordered by
        /// ascending X. When exactly one passage is active, the first active passage with a series
        /// returns that series' Points list directly. Bars mode keeps two values per X, the levels
        /// before and after the vertical step there; Line mode keeps one. Each key yields one point
        /// per stored value, NaN values included, which break the drawn line.
        /// </summary>
        public static List<DataPoint> VelocityAreaCombined(ProfilerMeasurementObject measurement, Dictionary<int, LineSeries> lineserieslist)
        {
            SortedList<double, List<double>> newpoints = new SortedList<double, List<double>>();

            foreach (ProfilerPassageObject passage in measurement.PassagesList.PassageItems)
            {
                if (passage.Active && lineserieslist.ContainsKey(passage.Index))
                {
                    LineSeries item = lineserieslist[passage.Index];

                    if (measurement.PassagesList.ActiveCount == 1)
                    {
                        return item.Points;
                    }
                    else
                    {
                        // lastpoint restarts as Undefined (NaN X) for every passage, so the first
                        // point of a series is never paired with the last point of the previous
                        // series.
                        DataPoint lastpoint = DataPoint.Undefined;

                        switch (ConfigObject.Instance.ProfilerPlotType)
                        {
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Bars:
                                foreach (DataPoint point in item.Points)
                                {
                                    // Each new X gets two NaN slots: [0] for the level before the
                                    // step at that X, [1] for the level after it.
                                    if (!newpoints.ContainsKey(point.X))
                                    {
                                        newpoints.Add(point.X, new List<double>());
                                        newpoints[point.X].Add(double.NaN);
                                        newpoints[point.X].Add(double.NaN);
                                    }

                                    if (!double.IsNaN(lastpoint.X))
                                    {
                                        // Only two consecutive points at the same X, a vertical
                                        // step of a bar series, update the slots; a lone point
                                        // just registers its X. Rising or falling, the earlier
                                        // point's Y goes to slot 0 and the later point's Y to slot
                                        // 1, each keeping the largest value seen across passages.
                                        // Example: steps 2→5 and 3→4 at the same X give slots 3
                                        // and 5.
                                        if (lastpoint.X == point.X)
                                        {
                                            var newlist = newpoints[point.X];

                                            if (lastpoint.Y < point.Y)
                                            {
                                                if (double.IsNaN(newlist[0]) || lastpoint.Y > newlist[0])
                                                {
                                                    newlist[0] = lastpoint.Y;
                                                }

                                                if (double.IsNaN(newlist[1]) || point.Y > newlist[1])
                                                {
                                                    newlist[1] = point.Y;
                                                }
                                            }
                                            else if (lastpoint.Y > point.Y)
                                            {
                                                if (double.IsNaN(newlist[0]) || lastpoint.Y > newlist[0])
                                                {
                                                    newlist[0] = lastpoint.Y;
                                                }

                                                if (double.IsNaN(newlist[1]) || point.Y > newlist[1])
                                                {
                                                    newlist[1] = point.Y;
                                                }
                                            }
                                            else
                                            {
                                                // Equal Y values land here, and so does any pair
                                                // containing a NaN, since NaN comparisons are false;
                                                // two NaNs change nothing.
                                                if (!double.IsNaN(point.Y) || !double.IsNaN(lastpoint.Y))
                                                {
                                                    // The step drops into NaN: slot 0 takes the earlier
                                                    // Y. An empty slot 1 borrows slot 0 of the next
                                                    // higher stored X when stored keys exist on both
                                                    // sides of this X, otherwise it repeats the earlier
                                                    // Y. The key scan walks the sorted keys and passes
                                                    // over this X itself.
                                                    if (double.IsNaN(point.Y))
                                                    {
                                                        if (double.IsNaN(newlist[0]) || lastpoint.Y > newlist[0])
                                                        {
                                                            newlist[0] = lastpoint.Y;
                                                        }

                                                        if (double.IsNaN(newlist[1]))
                                                        {
                                                            double newkeylower = double.NaN;
                                                            double newkeyhigher = double.NaN;

                                                            foreach (var lnewpoint in newpoints)
                                                            {
                                                                if (lnewpoint.Key < point.X)
                                                                {
                                                                    newkeylower = lnewpoint.Key;
                                                                    continue;
                                                                }
                                                                else if (lnewpoint.Key > point.X)
                                                                {
                                                                    newkeyhigher = lnewpoint.Key;
                                                                    break;
                                                                }
                                                            }

                                                            if (!double.IsNaN(newkeylower) && !double.IsNaN(newkeyhigher))
                                                            {
                                                                var lowerpoint = newpoints[newkeylower];
                                                                var higherpoint = newpoints[newkeyhigher];

                                                                newlist[1] = higherpoint[0];
                                                            }
                                                            else
                                                            {
                                                                newlist[1] = lastpoint.Y;
                                                            }
                                                        }
                                                    }
                                                    else if (double.IsNaN(lastpoint.Y))
                                                    {
                                                        if (double.IsNaN(newlist[1]) || point.Y > newlist[1])
                                                        {
                                                            newlist[1] = point.Y;
                                                        }

                                                        if (double.IsNaN(newlist[0]))
                                                        {
                                                            double newkeylower = double.NaN;
                                                            double newkeyhigher = double.NaN;

                                                            foreach (var lnewpoint in newpoints)
                                                            {
                                                                if (lnewpoint.Key < point.X)
                                                                {
                                                                    newkeylower = lnewpoint.Key;
                                                                    continue;
                                                                }
                                                                else if (lnewpoint.Key > point.X)
                                                                {
                                                                    newkeyhigher = lnewpoint.Key;
                                                                    break;
                                                                }
                                                            }

                                                            if (!double.IsNaN(newkeylower) && !double.IsNaN(newkeyhigher))
                                                            {
                                                                var lowerpoint = newpoints[newkeylower];
                                                                var higherpoint = newpoints[newkeyhigher];

                                                                newlist[0] = lowerpoint[1];
                                                            }
                                                            else
                                                            {
                                                                newlist[0] = point.Y;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Equal non-NaN values raise both slots to the
                                                        // largest value seen.
                                                        if (double.IsNaN(newlist[0]) || point.Y > newlist[0])
                                                        {
                                                            newlist[0] = point.Y;
                                                        }

                                                        if (double.IsNaN(newlist[1]) || point.Y > newlist[1])
                                                        {
                                                            newlist[1] = point.Y;
                                                        }
                                                    }
                                                }
                                            }

                                            newpoints[point.X] = newlist;
                                        }
                                    }
                                    lastpoint = point;
                                }
                                break;
                            // Line mode keeps one value per X: the first Y stored for it, raised
                            // by any later larger Y. The first point of each passage's series only
                            // registers a new X and never raises an existing one, because
                            // lastpoint is still undefined then. Example: series (0,1), (2,3) and
                            // (0,2), (2,2.5) give (0,1) and (2,3).
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Line:
                                foreach (DataPoint point in item.Points)
                                {
                                    if (!newpoints.ContainsKey(point.X))
                                    {
                                        newpoints.Add(point.X, new List<double>() { point.Y });
                                    }
                                    else
                                    {
                                        List<double> newlist = newpoints[point.X];

                                        if (!double.IsNaN(lastpoint.X))
                                        {
                                            // A NaN slot is replaced by any value, NaN included; a
                                            // NaN point never replaces a number because the
                                            // comparison is false.
                                            if (double.IsNaN(newlist[0]) || point.Y > newlist[0])
                                            {
                                                newlist[0] = point.Y;
                                            }
                                        }
                                    }
                                    lastpoint = point;
                                }
                                break;
                        }
                    }
                }
            }

            List<DataPoint> pointlist = new List<DataPoint>();

            // Enumerating the SortedList yields keys in ascending X; Bars mode emits two points
            // per X, Line mode one.
            foreach (var item in newpoints)
            {
                foreach (var value in item.Value)
                {
                    pointlist.Add(new DataPoint(item.Key, value));
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Outline of one section's velocity. Nothing is built unless the section is non-null,
        /// active and has a velocity, and passage must not be null since its sections are read. In
        /// Line mode it is a peak at YPos flanked by values interpolated at the section edges, each
        /// dropping to 0; in Bars mode a rectangle from 0 to the velocity between the section
        /// edges, with the outer edges of the first and last sections moved to passage bounds lying
        /// within them.
        /// </summary>
        public static List<DataPoint> VelocitySectionPoints(ProfileModel profile, ProfilerPassageObject passage, ProfilerSectionObject section)
        {
            List<DataPoint> pointlist = new List<DataPoint>();

            if (section != null && section.Active && !double.IsNaN(section.Velocity))
            {
                FirstLastIndex(passage.SectionsList.SectionItems, true, out double firstindex, out double lastindex);

                switch (ConfigObject.Instance.ProfilerPlotType)
                {
                    case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Line:
                        double winkel = double.NaN;

                        // Left edge: the nearest active section to the left with a velocity,
                        // passing over those without one, unlike VelocityPoints, and this section
                        // give the value at SectionLeft; the edge runs from ConvertVelocity(0) up
                        // to that value.
                        for (int i = section.Index - 1; i >= 0; i--)
                        {
                            if (passage.SectionsList.SectionItems[i].Active && !double.IsNaN(passage.SectionsList.SectionItems[i].Velocity))
                            {
                                winkel = ProfileEquations.LinearInterpolationY(new ProfilePoint(passage.SectionsList.SectionItems[i].YPos, passage.SectionsList.SectionItems[i].Velocity),
                                                    new ProfilePoint(section.YPos, section.Velocity), section.SectionLeft);
                                break;
                            }
                        }

                        if (!double.IsNaN(winkel))
                        {
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(0)));
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(winkel)));
                        }
                        else
                        {
                            // Without such a neighbour the outline starts at 0 on the left, at
                            // SectionLeft or passage.Left by the same rules as the first section
                            // in VelocityPoints; a NaN passage.Left adds no start point.
                            if (!double.IsNaN(passage.Left))
                            {
                                if (section.SectionRight < passage.Left)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                }
                                else if (section.SectionLeft > passage.Left)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                }
                                else if (section.YPos < passage.Left)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                }
                                else
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                }
                            }
                        }

                        pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.YPos), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));

                        winkel = double.NaN;

                        // Right edge mirrors the left with the nearest usable section to the
                        // right, interpolating at SectionRight and dropping to ConvertVelocity(0);
                        // without a neighbour the passage.Right rules of VelocityPoints apply.
                        for (int i = section.Index + 1; i < passage.SectionsList.SectionItems.Count; i++)
                        {
                            if (passage.SectionsList.SectionItems[i].Active && !double.IsNaN(passage.SectionsList.SectionItems[i].Velocity))
                            {
                                winkel = ProfileEquations.LinearInterpolationY(new ProfilePoint(section.YPos, section.Velocity),
                                                    new ProfilePoint(passage.SectionsList.SectionItems[i].YPos, passage.SectionsList.SectionItems[i].Velocity), section.SectionRight);
                                break;
                            }
                        }

                        if (!double.IsNaN(winkel))
                        {
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(winkel)));
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(0)));
                        }
                        else
                        {
                            if (!double.IsNaN(passage.Right))
                            {
                                if (section.SectionLeft > passage.Right)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                }
                                else if (section.SectionRight < passage.Right)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                }
                                else if (section.YPos > passage.Right)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                }
                                else
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                }
                            }
                        }
                        break;
                    case Commander.Core.Base.Helpers.Profiler.ProfilerPlotTypes.Bars:
                        // Bars: the bar rises at its left edge and falls at its right edge; only
                        // the first and last sections of the range may use passage.Left/Right as
                        // those edges. Example: an inner section with edges 2 and 4 gives (2,0),
                        // (2,v), (4,v), (4,0) before conversion of X.
                        if (section.Index == firstindex)
                        {
                            if (!double.IsNaN(passage.Left))
                            {
                                if (section.SectionRight < passage.Left)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                }
                                else if (section.SectionLeft > passage.Left)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                }
                                else
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), 0));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Left), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                }
                            }
                            else
                            {
                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                            }
                        }
                        else
                        {
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), 0));
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionLeft), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                        }

                        if (section.Index == lastindex)
                        {
                            if (!double.IsNaN(passage.Right))
                            {
                                if (section.SectionLeft > passage.Right)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                }
                                else if (section.SectionRight < passage.Right)
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                                }
                                else
                                {
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                    pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, passage.Right), 0));
                                }
                            }
                            else
                            {
                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                                pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                            }
                        }
                        else
                        {
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), ProfilerPlotHelper.ConvertVelocity(section.Velocity)));
                            pointlist.Add(new DataPoint(ProfilerPlotHelper.ConvertDistance(profile, section.SectionRight), 0));
                        }
                        break;
                }
            }

            return pointlist;
        }

        /// <summary>
        /// Finds the Index of the first and last active sections in collection order, counting only
        /// those with a velocity when checkvelocity is set. With no match, firstindex stays 0 and
        /// lastindex is the collection's Count. Example: indices 0–4 where 0 is inactive and 4
        /// lacks a velocity give 1 and 3.
        /// </summary>
        private static void FirstLastIndex(System.Collections.ObjectModel.ObservableCollection<ProfilerSectionObject> sectionitems, bool checkvelocity, out double firstindex, out double lastindex)
        {
            bool first = true;
            firstindex = 0;
            lastindex = sectionitems.Count;

            foreach (ProfilerSectionObject section in sectionitems)
            {
                if (section.Active)
                {
                    if (!checkvelocity || !double.IsNaN(section.Velocity))
                    {
                        if (first)
                        {
                            firstindex = section.Index;
                            first = false;
                        }

                        lastindex = section.Index;
                    }
                }
            }
        }
    }
}
