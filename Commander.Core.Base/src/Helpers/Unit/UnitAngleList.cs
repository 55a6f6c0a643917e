/*
 * Keeps one shared, lazily created list of the angle units, sign and degree, each registered with
 * factor 1 and a display name from LngMng.GetString. Lookups by factor or offset ask the base list
 * first and fall back to AngleDegree when it reports NONE. Lookup by unit text passes the base
 * answer through unchanged.
 */
using Commander.Core.Base.Helpers;
using Melvato.Core.Common.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using System;
using System.Text;

namespace Commander.Core.Base.Helpers.Unit
{
    public class UnitAngleList : UnitList
    {
        #region Singleton

        private static UnitAngleList instance = null;
        public static UnitAngleList Instance
        {
            get
            {
                // Created on the first read; the private constructor runs Update, so callers
                // always get a populated instance.
                if (UnitAngleList.instance == null)
                {
                    UnitAngleList.instance = new UnitAngleList();
                }
                return UnitAngleList.instance;
            }
        }

        #endregion

        private UnitAngleList()
        {
            Update();
        }

        #region Public Methods

        public void Update()
        {
            Type = UnitListTypes.Angle;
            // Clearing first lets a repeated call rebuild the list with freshly looked-up names
            // rather than keeping old entries.
            UnitDictionary.Clear();
            UnitDictionary.AddUnit(UnitTypes.AngleSign, LngMng.GetString("UnitAngle_Sign"), 1, 1);
            UnitDictionary.AddUnit(UnitTypes.AngleDegree, LngMng.GetString("UnitAngle_Degree"), 1, 1);
        }

        public override UnitTypes TypeFromFactor(double value)
        {
            var result = base.TypeFromFactor(value);
            if (result != UnitTypes.NONE)
                return result;
            else
                return UnitTypes.AngleDegree;
        }

        public override UnitTypes TypeFromOffset(double value)
        {
            var result = base.TypeFromOffset(value);
            if (result != UnitTypes.NONE)
                return result;
            else
                return UnitTypes.AngleDegree;
        }

        public override UnitTypes TypeFromUnit(string value)
        {
            var result = base.TypeFromUnit(value);
            if (result != UnitTypes.NONE)
                return result;
            else
                return UnitTypes.NONE;
        }
        #endregion
    }
}
