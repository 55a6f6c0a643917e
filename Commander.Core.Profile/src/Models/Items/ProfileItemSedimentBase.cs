/*
 * Shared base for profile elements that sediment can partly fill, with the sediment depth
 * Profile.Sediment measured up from the profile list's ZMin. The Area, Perimeter and RadarBottom
 * entries call the shape-specific CalcArea, CalcPerimeter and CalcRadarBottom hooks and remove
 * whatever lies below the sediment level. Perimeters then put back the sediment surface, measured
 * by CalcWidth between RadarLeft and RadarRight. With no positive sediment the hook results pass
 * through unchanged, and the hooks here return 0 or NaN until a derived shape overrides them.
 */
using Commander.Core.Profile.Helper.Roughness;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemSedimentBase : ProfileItem
    {
        #region properties

        public double Sediment
        {
            get
            {
                return this.Profile.Sediment;
            }
        }

        /// <summary>
        /// Width of the sediment surface, or 0 when the sediment depth is not positive.
        /// </summary>
        public double SedimentPerimeter
        {
            get
            {
                if (Sediment > 0)
                {
                    // Adding ZMin turns the depth into an absolute level; e.g. ZMin 0 and sediment
                    // 3 give level 3.
                    var z = Sediment + this.Profile.ProfileList.ZMin;

                    return CalcWidth(z, new ProfilePoint(), new ProfilePoint());
                }
                return 0d;
            }
        }

        #endregion

        #region init

        public ProfileItemSedimentBase(ProfileModel profile) : base(profile)
        {
        }

        #endregion

        #region calc

        internal override double Area(double zpos, bool full)
        {
            double result;

            if (Sediment > 0)
            {
                var sedimenth = Sediment + this.Profile.ProfileList.ZMin;

                // Sediment below this element's bottom does not reach it.
                if (sedimenth < _zpos)
                {
                    result = CalcArea(zpos, full);
                }
                else if (sedimenth < zpos)
                {
                    // Only the band between the sediment level and zpos counts; e.g. rectangle
                    // bottom 2, width 3, sediment level 3, zpos 5: 9 - 3 = 6.
                    result = CalcArea(zpos, full);
                    result -= CalcArea(sedimenth, full);
                }
                else
                {
                    // Sediment at or above zpos leaves no area.
                    result = 0d;
                }
            }
            else
            {
                result = CalcArea(zpos, full);
            }

            return result;
        }

        internal virtual double CalcArea(double zpos, bool full)
        {
            return 0d;
        }

        internal override double Perimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result;

            if (Sediment > 0)
            {
                var sedimenth = Sediment + this.Profile.ProfileList.ZMin;

                if (sedimenth < _zpos)
                {
                    result = CalcPerimeter(zpos, pointleft, pointright);
                }
                else if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, zpos))
                {
                    // With the level exactly at the sediment surface, only that surface is wetted,
                    // unless it lies at the element's top.
                    result = Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, _zpos + _height) ? 0d : CalcWidth(zpos, pointleft, pointright);
                }
                else if (sedimenth < zpos)
                {
                    // Keeps the wetted length above the sediment; e.g. rectangle bottom 2, width
                    // 3, height 4, sediment level 3, zpos 5: 9 - 5 = 4 of wall, then the surface
                    // adds 3 for 7.
                    result = CalcPerimeter(zpos, pointleft, pointright);
                    result -= CalcPerimeter(sedimenth, pointleft, pointright);

                    // A sediment surface at this element's top is the bed of the element above,
                    // which adds its own width at its base, so it is not added here as well.
                    if (!Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, _zpos + _height))
                    {
                        result += CalcWidth(sedimenth, pointleft, pointright);
                    }
                }
                else
                {
                    // Sediment above the level buries the whole wetted part.
                    result = 0d;
                }

            }
            else
            {
                result = CalcPerimeter(zpos, pointleft, pointright);
            }

            return result;
        }

        /// <summary>
        /// Same branching as the overload above, using the roughness-indexed perimeter and width so
        /// sediment is removed from the indexed length in the same way.
        /// </summary>
        internal override double Perimeter(double zpos, int roughnessindex, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result;

            if (Sediment > 0)
            {
                var sedimenth = Sediment + this.Profile.ProfileList.ZMin;

                if (sedimenth < _zpos)
                {
                    result = CalcPerimeter(zpos, roughnessindex, pointleft, pointright);
                }
                else if (Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, zpos))
                {
                    result = Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, _zpos + _height) ? 0d : CalcWidth(zpos, roughnessindex, pointleft, pointright);
                }
                else if (sedimenth < zpos)
                {
                    result = CalcPerimeter(zpos, roughnessindex, pointleft, pointright);
                    result -= CalcPerimeter(sedimenth, roughnessindex, pointleft, pointright);

                    if (!Melvato.Core.Common.Helpers.Values.ValueHelper.DoubleEqual(sedimenth, _zpos + _height))
                    {
                        result += CalcWidth(sedimenth, roughnessindex, pointleft, pointright);
                    }
                }
                else
                {
                    result = 0d;
                }

            }
            else
            {
                result = CalcPerimeter(zpos, roughnessindex, pointleft, pointright);
            }

            return result;
        }

        /// <summary>
        /// Hooks for derived shapes; both return 0 here.
        /// </summary>
        internal virtual double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return 0;
        }

        internal virtual double CalcPerimeter(double zpos, int index, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return 0;
        }

        /// <summary>
        /// The clipped height serves only to reject levels below the bottom; the width itself comes
        /// from the radar edges.
        /// </summary>
        internal virtual double CalcWidth(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double height;
            if (zpos < _zpos + _height) { height = zpos - _zpos; }
            else { height = _height; }

            double result;

            if (height < 0d)
            {
                result = 0d;
            }
            else
            {
                result = RadarRight(zpos, pointleft, pointright) - RadarLeft(zpos, pointleft, pointright);

                // A NaN edge, such as a level the radar rejects, gives a width of 0.
                if (double.IsNaN(result)) { result = 0d; }
            }

            return result;
        }

        /// <summary>
        /// Roughness-indexed width of the span between the radar edges at zpos; a NaN result adds
        /// nothing, and unlike the overload above there is no check against the bottom.
        /// </summary>
        internal virtual double CalcWidth(double zpos, int index, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result = 0d;

            double width;

            double left = RadarLeft(zpos, pointleft, pointright);
            double right = RadarRight(zpos, pointleft, pointright);

            width = RoughnessHelper.RoughnessWidth(this.Profile, index, left, right, false);
            if (!double.IsNaN(width))
            {
                result += width;
            }

            return result;
        }

        /// <summary>
        /// Raises the shape's bottom to the sediment level where the sediment lies higher; a NaN
        /// bottom stays NaN because a comparison with NaN is false.
        /// </summary>
        internal override double RadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double result = CalcRadarBottom(ypos, pointleft, pointright);

            if (Sediment > 0)
            {
                var sedimenth = Sediment + this.Profile.ProfileList.ZMin;
                if (sedimenth > result)
                {
                    result = sedimenth;
                }
            }

            return result;
        }

        /// <summary>
        /// Hook for derived shapes; NaN here means no bottom at ypos.
        /// </summary>
        internal virtual double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return double.NaN;
        }

        #endregion
    }
}
