/*
 * Serves as the base for closed profile shapes: it holds the nominal size list plus the radius and
 * side points that subclasses fill in, and wraps their Calc hooks with sediment handling. Area and
 * Perimeter call CalcArea, CalcPerimeter and CalcWidth, which return zero here, and RadarBottom
 * calls CalcRadarBottom, which returns NaN here, so a subclass overrides them to get real values.
 * The sediment level comes from the owning Profile, and the part of the section below it is left
 * out of area and perimeter.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using Melvato.Core.Common.Helpers.Values;

namespace Commander.Core.Profile.Models.Items
{
    public class ProfileItemFormBase : ProfileItem
    {
        #region Members

        /// <summary>
        /// Created by CreateNominalSizeList with a NaN key and empty label standing for no nominal
        /// size; null before that call.
        /// </summary>
        private Dictionary<double, string> _nominalsizelist;

        /// <summary>
        /// Starts as NaN until a subclass computes it; the four points below are set by a
        /// subclass's CalcPoints.
        /// </summary>
        internal double _radius = double.NaN;
        internal ProfilePoint _pointleftupper = new ProfilePoint();
        internal ProfilePoint _pointrightupper = new ProfilePoint();
        internal ProfilePoint _pointleftlower = new ProfilePoint();
        internal ProfilePoint _pointrightlower = new ProfilePoint();

        #endregion //Members

        #region Properties

        /// <summary>
        /// SelectedNominalSize is computed from Width, so it is announced on every width change.
        /// </summary>
        public override double Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                RaisePropertyChanged(() => SelectedNominalSize); //To inform the UI        
            }
        }

        public double Radius
        {
            get { return _radius; }
        }

        public ProfilePoint PointLeftUpper
        {
            get { return _pointleftupper; }
        }

        public ProfilePoint PointRightUpper
        {
            get { return _pointrightupper; }
        }

        public ProfilePoint PointLeftLower
        {
            get { return _pointleftlower; }
        }

        public ProfilePoint PointRightLower
        {
            get { return _pointrightlower; }
        }

        public Dictionary<double, string> NominalSizeList
        {
            get { return _nominalsizelist; }
        }

        /// <summary>
        /// Looks up the current Width as an exact key; widths not in the list yield (NaN, ""),
        /// matching the placeholder entry. Setting that NaN entry is ignored, so choosing the empty
        /// entry keeps the width.
        /// </summary>
        public KeyValuePair<double, string> SelectedNominalSize
        {
            get
            {
                if (NominalSizeList.ContainsKey(Width))
                {
                    return new KeyValuePair<double, string>(Width, NominalSizeList[Width]);
                }
                else
                {
                    return new KeyValuePair<double, string>(double.NaN, "");
                }
            }
            set
            {
                if (!double.IsNaN(value.Key))
                {
                    Width = value.Key;
                }
            }
        }

        public double Sediment
        {
            get { return Profile.Sediment; }
        }

        /// <summary>
        /// Width of the section at the sediment level, used as the sediment surface; 0 when there
        /// is no sediment.
        /// </summary>
        public double SedimentPerimeter
        {
            get
            {
                if (Sediment > 0)
                {
                    return CalcWidth(Sediment);
                }
                return 0.0;
            }
        }


        #endregion //Properties

        #region Constructors

        public ProfileItemFormBase(ProfileModel profile) : base(profile)
        {

        }

        #endregion //Constructors

        #region Methods

        internal override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Replaces any earlier list, so overrides call this first and then add their entries.
        /// </summary>
        internal virtual void CreateNominalSizeList()
        {
            _nominalsizelist = new Dictionary<double, string> {
            {double.NaN,""}};
        }

        internal override double Area(double zpos, bool full)
        {
            double area;

            // With sediment, the area below its level is subtracted: for Sediment 0.2 and zpos 1.0
            // the result is CalcArea(1.0) − CalcArea(0.2). Levels at or below the sediment give 0.
            if (Sediment > 0.0)
            {
                if (Sediment < zpos)
                {
                    area = CalcArea(zpos, full);
                    area -= CalcArea(Sediment, full);
                }
                else
                {
                    area = 0.0;
                }
            }
            else
            {
                area = CalcArea(zpos, full);
            }
            return area;
        }

        internal virtual double CalcArea(double zpos, bool full)
        {
            return 0.0;
        }

        internal override double Perimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double perimeter;

            // With sediment, the wall below it is replaced by the sediment surface width:
            // perimeter(zpos) − perimeter(Sediment) + width at Sediment. At exactly the sediment
            // level only that width counts, and below it the result is 0.
            if (Sediment > 0.0)
            {
                if (ValueHelper.DoubleEqual(Sediment, zpos))
                {
                    perimeter = CalcWidth(zpos);
                }
                else if (Sediment < zpos)
                {
                    perimeter = CalcPerimeter(zpos, pointleft, pointright);
                    perimeter -= CalcPerimeter(Sediment, pointleft, pointright);
                    perimeter += CalcWidth(Sediment);
                }
                else
                {
                    perimeter = 0.0;
                }
            }
            else
            {
                perimeter = CalcPerimeter(zpos, pointleft, pointright);
            }
            return perimeter;
        }

        internal virtual double CalcPerimeter(double zpos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return 0.0;
        }

        internal virtual double CalcWidth(double zpos)
        {
            return 0.0;
        }

        internal override double RadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            double zbottom = CalcRadarBottom(ypos, pointleft, pointright);
            // Sediment lifts the bottom to its own level where it lies higher; a NaN bottom stays
            // NaN, because comparisons with NaN are false.
            if (Sediment > 0.0 && Sediment > zbottom)
            {
                zbottom = Sediment;
            }
            return zbottom;
        }

        internal virtual double CalcRadarBottom(double ypos, ProfilePoint pointleft, ProfilePoint pointright)
        {
            return double.NaN;
        }

        #region Calculation Functions

        public virtual double ZFunctionBottom(double y)
        {
            return 0.0;
        }

        public virtual double ZFunctionTop(double y)
        {
            return 0.0;
        }

        public virtual double ZFunctionMiddle(double y)
        {
            return 0.0;
        }

        internal virtual double YLeftFunction(double z)
        {
            return 0.0;
        }

        internal virtual double YRightFunction(double z)
        {
            return 0.0;
        }

        #endregion //Calculation Functions

        public override void CopyFrom(ProfileItem reference)
        {
            base.CopyFrom(reference);
            if (reference != null)
            {
                ProfileItemFormBase formarchbase = reference as ProfileItemFormBase;
                // Copies the reference's list into a new dictionary so the two items do not share
                // it; CalcPoints then rebuilds the points.
                _nominalsizelist = new Dictionary<double, string>(formarchbase.NominalSizeList);

                CalcPoints();
                Modified = false; //Should not be marked as modified after CopyFrom();
            }
        }

        #endregion //Methods
    }
}
