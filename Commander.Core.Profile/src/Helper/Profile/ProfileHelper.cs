/*
 * Finds the height Z where the radar position ypos meets the profile's bottom and top. The entry
 * methods pick a strategy by ProfileMode. Points walks the sorted active points, Shape and Form
 * ask each item for its own intersection, and unhandled modes give NaN. The parameterless
 * overloads read profile.RadarYPos and store the result in RadarBottom or RadarTop. NaN means no
 * result, for example when ypos lies outside YMin to YMax.
 */
using System;
using System.Linq;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Equations;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;

namespace Commander.Core.Profile.Helper.Profile
{
    public static class ProfileHelper
    {
        public static void UpdateRadarBottom(ProfileModel profile)
        {
            profile.RadarBottom = UpdateRadarBottom(profile, profile.RadarYPos);
        }

        public static double UpdateRadarBottom(ProfileModel profile, double ypos)
        {
            switch (profile.ProfileMode)
            {
                case ProfileModes.Points:
                    return UpdatePointRadarBottom(profile, ypos);

                case ProfileModes.Shape:
                    return UpdateShapeRadarBottom(profile, ypos);

                case ProfileModes.Form:
                    return UpdateFormRadarBottom(profile, ypos);
            }

            return double.NaN;
        }

        /// <summary>
        /// Walks the active points in sorted order, and a point exactly at ypos gives its Z. The
        /// first point beyond ypos ends the loop by interpolating from the point before it. For
        /// example, points at Y 0, 2 and 4 with ypos 3 use the points at 2 and 4. If no earlier
        /// point exists, the first point's Z is used as is. If no point lies beyond ypos, the last
        /// match, or NaN, remains.
        /// </summary>
        private static double UpdatePointRadarBottom(ProfileModel profile, double ypos)
        {
            if (profile.ProfileList.YMin > ypos)
            {
                return double.NaN;
            }

            if (profile.ProfileList.YMax < ypos)
            {
                return double.NaN;
            }

            double RadarBottom = double.NaN;
            ProfileItem ProfileItemLast = null;
            foreach (ProfileItem ProfileItem in profile.ProfileList.SortedActiveProfileItems)
            {
                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(ProfileItem.YPos, ypos))
                {
                    if (double.IsNaN(RadarBottom))
                    {
                        RadarBottom = ProfileItem.ZPos;
                    }
                    else
                    {
                        // With several points at ypos, a point replaces the result if its Z times
                        // ZInversionMult exceeds that of the point just before it. A later point
                        // beyond ypos then interpolates from the last matching point.
                        if (ProfileItem.ZPos * profile.ZInversionMult > ProfileItemLast.ZPos * profile.ZInversionMult)
                        {
                            RadarBottom = ProfileItem.ZPos;
                        }
                    }
                }
                else if (ProfileItem.YPos > ypos)
                {
                    if (ProfileItemLast != null)
                    {
                        RadarBottom = ProfileEquations.LinearInterpolationY(
                            new ProfilePoint(ProfileItemLast.YPos, ProfileItemLast.ZPos),
                            new ProfilePoint(ProfileItem.YPos, ProfileItem.ZPos),
                            ypos);
                    }
                    else
                    {
                        RadarBottom = ProfileItem.ZPos;
                    }
                    break; // for
                }
                ProfileItemLast = ProfileItem;
            }
            return RadarBottom;
        }

        private static double UpdateShapeRadarBottom(ProfileModel profile, double ypos)
        {
            if (profile.ProfileList.YMin > ypos)
            {
                return double.NaN;
            }

            if (profile.ProfileList.YMax < ypos)
            {
                return double.NaN;
            }

            double RadarBottom = double.NaN;
            ProfilePoint LastLeftBottom = new ProfilePoint();
            ProfilePoint LastRightBottom = new ProfilePoint();
            foreach (ProfileItem ProfileItem in profile.ProfileList.ProfileItems)
            {
                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(ypos, ProfileItem.PointLeftBottom.Y))
                {
                    // Sediment raises the floor to at least ZMin plus Sediment. With ZMin 0 and
                    // Sediment 0.5, a corner Z of 0.2 returns 0.5, while a corner Z of 0.7 returns
                    // 0.7.
                    if (profile.Sediment > 0 &&
                        profile.ProfileList.ZMin + profile.Sediment > ProfileItem.PointLeftBottom.Z)
                    {
                        return profile.ProfileList.ZMin + profile.Sediment;
                    }

                    return ProfileItem.PointLeftBottom.Z;
                }

                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(ypos, ProfileItem.PointRightBottom.Y))
                {
                    if (profile.Sediment > 0 &&
                        profile.ProfileList.ZMin + profile.Sediment > ProfileItem.PointRightBottom.Z)
                    {
                        return profile.ProfileList.ZMin + profile.Sediment;
                    }

                    return ProfileItem.PointRightBottom.Z;
                }

                // Between corners, each item reports its own intersection or NaN, and the last
                // non-NaN answer wins. Each item receives the previous item's top corners, which
                // the lines below store; the first item gets default points.
                double RadarBottomResult = ProfileItem.RadarBottom(ypos, LastLeftBottom, LastRightBottom);
                if (!double.IsNaN(RadarBottomResult))
                {
                    RadarBottom = RadarBottomResult;
                }

                LastLeftBottom = ProfileItem.PointLeftTop;
                LastRightBottom = ProfileItem.PointRightTop;
            }

            return RadarBottom;
        }

        /// <summary>
        /// Only form item types take part, and each overwrites the result even with NaN, so the
        /// last form item decides. The previous-corner points stay at their defaults.
        /// </summary>
        private static double UpdateFormRadarBottom(ProfileModel profile, double ypos)
        {
            if (profile.ProfileList.YMin > ypos)
            {
                return double.NaN;
            }

            if (profile.ProfileList.YMax < ypos)
            {
                return double.NaN;
            }

            double RadarBottom = double.NaN;
            ProfilePoint LastLeftBottom = new ProfilePoint();
            ProfilePoint LastRightBottom = new ProfilePoint();
            foreach (ProfileItem ProfileItem in profile.ProfileList.ProfileItems)
            {
                ProfileItemTypes type = ProfileItem.ItemType;
                switch (type)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                    case ProfileItemTypes.FormEllipse:
                        RadarBottom = ProfileItem.RadarBottom(ypos, LastLeftBottom, LastRightBottom);
                        break;
                }
            }

            return RadarBottom;
        }

        public static void UpdateRadarTop(ProfileModel profile)
        {
            profile.RadarTop = UpdateRadarTop(profile, profile.RadarYPos);
        }

        /// <summary>
        /// Points mode has no top, so it gives NaN.
        /// </summary>
        public static double UpdateRadarTop(ProfileModel profile, double ypos)
        {
            switch (profile.ProfileMode)
            {
                case ProfileModes.Points:
                    return double.NaN;

                case ProfileModes.Shape:
                    return UpdateShapeRadarTop(profile, ypos);

                case ProfileModes.Form:
                    return UpdateFormRadarTop(profile, ypos);
            }

            return double.NaN;
        }

        /// <summary>
        /// Searches from the last item to the first, and the first item covering ypos answers. An
        /// exact match on a top corner returns that corner's Z. An item whose Y span, from its
        /// smaller left Y to its larger right Y, excludes ypos is skipped and passes its bottom
        /// corners to the next item checked. The result is NaN if no item covers ypos.
        /// </summary>
        private static double UpdateShapeRadarTop(ProfileModel profile, double ypos)
        {
            if (profile.ProfileList.YMin > ypos)
            {
                return double.NaN;
            }

            if (profile.ProfileList.YMax < ypos)
            {
                return double.NaN;
            }

            ProfilePoint LastLeftBottom = new ProfilePoint();
            ProfilePoint LastRightBottom = new ProfilePoint();
            foreach (ProfileItem ProfileItem in profile.ProfileList.ProfileItems.Reverse<ProfileItem>())
            {
                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(ypos, ProfileItem.PointLeftTop.Y))
                {
                    return ProfileItem.PointLeftTop.Z;
                }

                if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(ypos, ProfileItem.PointRightTop.Y))
                {
                    return ProfileItem.PointRightTop.Z;
                }
                double MinVal = Math.Min(ProfileItem.PointLeftBottom.Y, ProfileItem.PointLeftTop.Y);
                double MaxVal = Math.Max(ProfileItem.PointRightBottom.Y, ProfileItem.PointRightTop.Y);
                if (MinVal > ypos || MaxVal < ypos)
                {
                    LastLeftBottom = ProfileItem.PointLeftBottom;
                    LastRightBottom = ProfileItem.PointRightBottom;
                    continue;
                }
                return ProfileItem.RadarTop(ypos, LastLeftBottom, LastRightBottom);
            }
            return double.NaN;
        }

        /// <summary>
        /// The first form item found from the end answers, even with NaN, and receives default
        /// previous-corner points. The result is NaN when no form item exists.
        /// </summary>
        private static double UpdateFormRadarTop(ProfileModel profile, double ypos)
        {
            if (profile.ProfileList.YMin > ypos)
            {
                return double.NaN;
            }

            if (profile.ProfileList.YMax < ypos)
            {
                return double.NaN;
            }

            double RadarTop = double.NaN;
            ProfilePoint LastLeftBottom = new ProfilePoint();
            ProfilePoint LastRightBottom = new ProfilePoint();
            foreach (ProfileItem ProfileItem in profile.ProfileList.ProfileItems.Reverse<ProfileItem>())
            {
                ProfileItemTypes type = ProfileItem.ItemType;
                switch (type)
                {
                    case ProfileItemTypes.FormCircle:
                    case ProfileItemTypes.FormOvoid:
                    case ProfileItemTypes.FormOvoidLinzer:
                    case ProfileItemTypes.FormArch:
                    case ProfileItemTypes.FormHorseshoe:
                    case ProfileItemTypes.FormEllipse:
                        RadarTop = ProfileItem.RadarTop(ypos, LastLeftBottom, LastRightBottom);
                        return RadarTop;
                }
            }
            return RadarTop;
        }
    }
}
