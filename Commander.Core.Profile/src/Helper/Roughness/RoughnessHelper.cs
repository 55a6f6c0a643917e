/*
 * Clips a span of Y positions against one item of a profile's roughness list and returns the
 * length of the overlap, or NaN when no overlap is counted. The core overload orders the span and
 * then decides a lower bound and an upper bound, each left NaN when the edge rules reject it. The
 * trapeze and circle overloads first cut a sloping or curved wall segment at the level zpos, then
 * pass the resulting Y span to the core overload. The first item covers any span reaching below
 * its lower edge, and the last item covers any span reaching above its upper edge.
 */
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Helper.Roughness
{
    /// <summary>
    /// Stateless: every method only reads the roughness list of the profile it is given.
    /// </summary>
    internal class RoughnessHelper
    {
        #region RoughnessWidth

        /// <summary>
        /// Returns only the width and discards the clipped bounds.
        /// </summary>
        public static double RoughnessWidth(ProfileModel profile, int index, double from, double to, bool isvertical)
        {
            return RoughnessWidth(profile, index, from, to, isvertical, out _, out _);
        }

        /// <summary>
        /// The returned difference is NaN unless both bounds were set. Example with an item
        /// spanning Y 2 to 5 at index 1, from 1, to 3, not vertical: YFrom 2 lies above from and
        /// not above to, so outfrom is 2; YTo 5 lies above to, so outto is 3, giving 1. At index 0
        /// the lower bound stays at 1, so the result is 2.
        /// </summary>
        public static double RoughnessWidth(ProfileModel profile, int index, double from, double to, bool isvertical, out double outfrom, out double outto)
        {
            outfrom = double.NaN;
            outto = double.NaN;

            // index must be a valid position in RoughnessItems; it is not checked here.
            var item = profile.RoughnessList.RoughnessItems[index];
            // Swapping lets callers pass the span in either direction, as the trapeze and circle
            // overloads do with their Y values.
            if (to < from)
            {
                var help = from;
                from = to;
                to = help;
            }

            // A span starting exactly on the item's lower edge. For vertical spans the shared edge
            // between neighbours is claimed by only one side: an item with positive Width takes it
            // if it is first or if the previous item's Width is nonzero. An item with zero or
            // negative Width takes it only as the last item or if the next item's Width is
            // nonzero.
            if (ValueHelper.DoubleEqual(item.YFrom, from))
            {
                if (isvertical)
                {
                    if (profile.RoughnessList.RoughnessItems[index].Width > 0) // vorderer vertikaler rand
                    {
                        if ((index <= 0) || !ValueHelper.DoubleEqual(profile.RoughnessList.RoughnessItems[index - 1].Width, 0))
                        {
                            outfrom = from;
                        }
                    }
                    else if ((index >= profile.RoughnessList.RoughnessItems.Count - 1) || !ValueHelper.DoubleEqual(profile.RoughnessList.RoughnessItems[index + 1].Width, 0)) // hinterer vertikaler rand
                    {
                        outfrom = from;
                    }
                }
                else
                {
                    outfrom = from;
                }
            }
            else if (ValueHelper.DoubleEqual(item.YTo, from))
            {
                // A vertical span starting on the item's upper edge is counted here only by the
                // last item, which has no next item to take it.
                if (isvertical)
                {
                    if (index == profile.RoughnessList.RoughnessItems.Count - 1)
                    {
                        outfrom = from;
                    }
                }
                else
                {
                    outfrom = from;
                }
            }
            else if (item.YFrom < from)
            {
                // The span starts inside the item, or beyond its upper edge; in the second case
                // the upper bound below is set only for the last item.
                outfrom = from;
            }
            else if (item.YFrom > from)
            {
                // The span starts below the item. The first item keeps from. Any other item starts
                // the overlap at its own lower edge, provided that edge is not above to.
                if ((index == 0) && (item.YFrom > from))
                {
                    // vordere wand
                    outfrom = from;
                }
                else
                {
                    if ((item.YFrom > from) && (item.YFrom <= to))
                    {
                        outfrom = item.YFrom;
                    }
                }
            }

            // An end on the item's upper edge is kept for vertical and non-vertical spans alike.
            if (ValueHelper.DoubleEqual(item.YTo, to))
            {
                if (isvertical)
                {
                    outto = to;
                }
                else
                {
                    outto = to;
                }
            }
            else if (ValueHelper.DoubleEqual(item.YFrom, to))
            {
                // An end on the lower edge is kept by vertical spans only for an item with
                // positive Width or for the first item. Non-vertical spans always keep it.
                if (isvertical)
                {
                    if (profile.RoughnessList.RoughnessItems[index].Width > 0) // vorderer vertikaler rand
                    {
                        outto = to;
                    }
                    else if (index == 0) // hinterer vertikaler rand
                    {
                        outto = to;
                    }
                }
                else
                {
                    outto = to;
                }
            }
            else if (item.YTo > to)
            {
                // The end lies inside the item.
                outto = to;
            }
            else if (item.YTo < to)
            {
                // The end lies beyond the upper edge. The last item keeps to. Any other item stops
                // at its own upper edge, provided that edge is not below from.
                if ((index == profile.RoughnessList.RoughnessItems.Count - 1) && (item.YTo < to))
                {
                    // hintere wand
                    outto = to;
                }
                else
                {
                    if ((item.YTo < to) && (item.YTo >= from))
                    {
                        outto = item.YTo;
                    }
                }
            }

            // NaN minus any value is NaN, so a rejected bound makes the whole result NaN.
            return outto - outfrom;
        }

        /// <summary>
        /// Cuts a straight wall segment at level zpos and measures its Y span against the roughness
        /// item. Returns NaN for a horizontal segment, or when zpos is at or below the lower point.
        /// </summary>
        public static double RoughnessWidthTrapeze(ProfileModel profile, int index, ProfilePoint pointfrom, ProfilePoint pointto, double zpos, out double outfrom, out double outto)
        {
            outfrom = double.NaN;
            outto = double.NaN;

            if (ValueHelper.DoubleEqual(pointfrom.Z, pointto.Z))
            {
                return double.NaN;
            }

            ProfilePoint pminz, pmaxz;
            // pminz is the point with the smaller Z, so the cut can always be made from the bottom
            // upward.
            if (pointfrom.Z < pointto.Z)
            {
                pminz = pointfrom;
                pmaxz = pointto;
            }
            else
            {
                pminz = pointto;
                pmaxz = pointfrom;
            }
            if (ValueHelper.DoubleEqual(zpos, pminz.Z) || zpos < pminz.Z)
            {
                return double.NaN;
            }
            // If zpos is below the upper point, the segment is cut there. If zpos is at or above
            // it, the full segment is used.
            if (!ValueHelper.DoubleEqual(zpos, pmaxz.Z) && !(zpos > pmaxz.Z))
            {
                // The value from LinearInterpolationZ becomes the Y of the cut point, with zpos as
                // its Z.
                pmaxz = new ProfilePoint(ProfileEquations.LinearInterpolationZ(pminz, pmaxz, zpos), zpos);
            }

            // The Y span is clipped as vertical, so the shared-edge rules between neighbouring
            // items apply.
            return RoughnessWidth(profile, index, pminz.Y, pmaxz.Y, true, out outfrom, out outto);
        }

        /// <summary>
        /// Works like the trapeze overload, but the Y at zpos comes from the circle item's left or
        /// right side function, chosen by left. The span is clipped as non-vertical, so edge points
        /// are always kept.
        /// </summary>
        public static double RoughnessWidthCircle(ProfileModel profile, int index, ProfilePoint pointfrom, ProfilePoint pointto, double zpos, ProfileItemCircle profileitem, bool left, out double outfrom, out double outto)
        {
            outfrom = double.NaN;
            outto = double.NaN;

            if (ValueHelper.DoubleEqual(pointfrom.Z, pointto.Z))
            {
                return double.NaN;
            }

            ProfilePoint pminz, pmaxz;
            if (pointfrom.Z < pointto.Z)
            {
                pminz = pointfrom;
                pmaxz = pointto;
            }
            else
            {
                pminz = pointto;
                pmaxz = pointfrom;
            }
            if (ValueHelper.DoubleEqual(zpos, pminz.Z) || zpos < pminz.Z)
            {
                return double.NaN;
            }
            if (!ValueHelper.DoubleEqual(zpos, pmaxz.Z) && !(zpos > pmaxz.Z))
            {
                double inter_y;
                if (left)
                {
                    // The side function is called only when the level lies strictly between the
                    // two points.
                    inter_y = profileitem.YLeftFunction(zpos);
                }
                else
                {
                    inter_y = profileitem.YRightFunction(zpos);
                }
                pmaxz = new ProfilePoint(inter_y, zpos);
            }

            return RoughnessWidth(profile, index, pminz.Y, pmaxz.Y, false, out outfrom, out outto);
        }

        #endregion RoughnessWidth
    }
}
