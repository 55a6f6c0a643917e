/*
 * Looks up the calibration-factor uncertainty of the reference solution from two fixed tables
 * keyed by the number of additions. UncertaintyTableCalibrationFactorProtocol chooses the
 * two-percent or the five-percent table by comparing the operator uncertainty with the two
 * operator constants and their midpoint. It then reads the entry for the given count. Both tables
 * are nested dictionary singletons, built on first access and shared by every later call.
 */
using Commander.Core.Base.Helpers.TQ;
using Melvato.Core.Common.Helpers.Values;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Database.Helper.TQ.Uncertainty
{
    /// <summary>
    ///  Uncertainty of the reference solution
    /// </summary>
    public static class UncertaintyTables
    {
        /// <summary>
        /// These fields hold the entries for the even addition counts 2, 4, 6 and 8, while the odd
        /// counts are literals in the table constructors. In each table the value falls as
        /// additions rise, e.g. 0.023 for 2 and 0.013 for 8 additions in the two-percent table.
        /// </summary>
        private const double TABLE_CALIBRATIONFACTOR_2_OPERATOR_2_ADDITIONS = 0.023;
        private const double TABLE_CALIBRATIONFACTOR_5_OPERATOR_2_ADDITIONS = 0.052000000000000005;
        private const double TABLE_CALIBRATIONFACTOR_2_OPERATOR_4_ADDITIONS = 0.016;
        private const double TABLE_CALIBRATIONFACTOR_5_OPERATOR_4_ADDITIONS = 0.031;
        private const double TABLE_CALIBRATIONFACTOR_2_OPERATOR_6_ADDITIONS = 0.013999999999999999;
        private const double TABLE_CALIBRATIONFACTOR_5_OPERATOR_6_ADDITIONS = 0.025;
        private const double TABLE_CALIBRATIONFACTOR_2_OPERATOR_8_ADDITIONS = 0.013000000000000001;
        private const double TABLE_CALIBRATIONFACTOR_5_OPERATOR_8_ADDITIONS = 0.022000000000000002;

        /// <summary>
        /// Uncertaincy Awareness [2(5) percent]
        /// </summary>
        /// <param name="addings">additions</param>
        /// <param name="uncertaintyoperator">0,02(0,05)</param>
        /// <returns>Uncertainty of the reference solution</returns>
        public static double UncertaintyTableCalibrationFactorProtocol(int addings, double uncertaintyoperator)
        {
            // 0.0 is returned when no entry applies: for an operator value of NaN, or for fewer
            // than 2 additions, including zero and negative counts.
            double result = 0.0;
            Dictionary<int, double> tableadditions;
            // Any value at or below the midpoint of the two operator constants takes the
            // two-percent table, so a value exactly halfway between them still counts as two
            // percent.
            if ((ValueHelper.DoubleEqual(uncertaintyoperator, TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT)) ||
                (uncertaintyoperator < TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT) ||
                (uncertaintyoperator <= ((TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT + TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT) / 2)))
            {
                tableadditions = CalibrationFactorAdditionList_2_Percent.Instance;
            }
            else if ((ValueHelper.DoubleEqual(uncertaintyoperator, TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT)) ||
                (uncertaintyoperator > TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT) ||
                (uncertaintyoperator >= ((TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_2_PERCENT + TQUncertaintyListConstants.UNCERTAINTYLIST_OPERATOR_5_PERCENT) / 2)))
            {
                // Any value above the midpoint lands here, including values beyond the
                // five-percent constant.
                tableadditions = CalibrationFactorAdditionList_5_Percent.Instance;
            }
            else
            {
                // Every non-NaN value is either at or below the midpoint or above it, so only NaN
                // can reach this return.
                return result;
            }
            // Counts 2 to 8 are keys in both tables and return their exact entry, e.g. 3 additions
            // in the five-percent table give 0.0415.
            if (tableadditions.ContainsKey(addings))
            {
                return tableadditions[addings];
            }
            // Counts above 8 reuse the entry for the largest count rather than extrapolating.
            // Last() takes the entry the dictionary enumerates last, which for these tables,
            // filled by Add only, is the 8-addition entry. For example, 12 additions in the
            // two-percent table give 0.013.
            if (addings > 2)
            {
                return tableadditions.Last().Value;
            }
            return result;
        }

        #region additions on two percent 

        /// <summary>
        /// The two-percent table is created once, on the first read of Instance, and reused after
        /// that; the private constructor keeps other code from building another copy.
        /// </summary>
        class CalibrationFactorAdditionList_2_Percent : Dictionary<int, double>
        {
            /// <summary>
            /// CalibrationFactorAdditionList_2_Percent singleton.
            /// </summary>
            private static CalibrationFactorAdditionList_2_Percent instance;

            /// <summary>
            /// CalibrationFactorAdditionList_2_Percent singleton.
            /// </summary>
            internal static CalibrationFactorAdditionList_2_Percent Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = new CalibrationFactorAdditionList_2_Percent();
                    }
                    return instance;
                }
            }

            /// <summary>
            /// Keys 2 to 8 are filled in ascending order, so the last entry is the 8-addition value
            /// that the lookup falls back to for larger counts.
            /// </summary>
            private CalibrationFactorAdditionList_2_Percent()
            {
                this.Add(2, TABLE_CALIBRATIONFACTOR_2_OPERATOR_2_ADDITIONS);
                this.Add(3, 0.0195);
                this.Add(4, TABLE_CALIBRATIONFACTOR_2_OPERATOR_4_ADDITIONS);
                this.Add(5, 0.015);
                this.Add(6, TABLE_CALIBRATIONFACTOR_2_OPERATOR_6_ADDITIONS);
                this.Add(7, 0.0135);
                this.Add(8, TABLE_CALIBRATIONFACTOR_2_OPERATOR_8_ADDITIONS);
            }
        }

        #endregion

        #region additions on five percent 

        /// <summary>
        /// The five-percent table uses the same lazy singleton access and the same keys 2 to 8 as
        /// the two-percent table.
        /// </summary>
        class CalibrationFactorAdditionList_5_Percent : Dictionary<int, double>
        {
            /// <summary>
            /// CalibrationFactorAdditionList_5_Percent singleton.
            /// </summary>
            private static CalibrationFactorAdditionList_5_Percent instance;

            /// <summary>
            /// CalibrationFactorAdditionList_5_Percent singleton.
            /// </summary>
            internal static CalibrationFactorAdditionList_5_Percent Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = new CalibrationFactorAdditionList_5_Percent();
                    }
                    return instance;
                }
            }

            /// <summary>
            /// Each count holds a higher value than in the two-percent table, e.g. 0.052 against
            /// 0.023 for 2 additions.
            /// </summary>
            private CalibrationFactorAdditionList_5_Percent()
            {
                this.Add(2, TABLE_CALIBRATIONFACTOR_5_OPERATOR_2_ADDITIONS);
                this.Add(3, 0.0415);
                this.Add(4, TABLE_CALIBRATIONFACTOR_5_OPERATOR_4_ADDITIONS);
                this.Add(5, 0.028);
                this.Add(6, TABLE_CALIBRATIONFACTOR_5_OPERATOR_6_ADDITIONS);
                this.Add(7, 0.0235);
                this.Add(8, TABLE_CALIBRATIONFACTOR_5_OPERATOR_8_ADDITIONS);
            }
        }

        #endregion
    }
}
