/*
 * Assigns a water level to every section of each passage in a profiler measurement, then rolls
 * passage results up into measurement-wide averages and discharge spread. For each passage,
 * UpdateDischargeCalculations picks a strategy from the measurement's WaterLevelType: a single
 * start, end or mean value, or interpolation over time or over lateral position. It then lets the
 * passage recompute and averages the active passages, skipping NaN values. UpdateDirection
 * separately derives an undefined passage direction from section timestamps, and the temporal
 * interpolation uses that direction to order the sections. The class keeps no state, and every
 * result is written back onto the measurement, passage and section objects.
 */
using Commander.Core.Base.Helpers.Profiler;
using Commander.Core.Database.Models.Items.Profiler;
using Melvato.Core.Common.Helpers.Maths;
using Melvato.Core.Common.Helpers.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Commander.Core.Database.Helper.Profiler.Measurement
{
    /// <summary>
    /// Has no access modifier, so it is internal, and it holds only static methods working on the
    /// objects passed in.
    /// </summary>
    class ProfilerMeasurementDischargeHelper
    {
        /// <summary>
        /// Rewrites the section water levels of every passage first and then recomputes the
        /// measurement aggregates, so the averages below read passage values produced in this same
        /// call.
        /// </summary>
        internal static void UpdateDischargeCalculations(ProfilerMeasurementObject measurement)
        {
            foreach (var passageitem in measurement.PassagesList.PassageItems)
            {
                // Each passage's sections get their levels before that passage's
                // UpdateDischargeCalculations runs, one passage at a time.
                UpdateWaterLevel(measurement, passageitem);
                passageitem.UpdateDischargeCalculations();
            }

            // Only passages with Active true count. NaN values are removed next, so one passage
            // without a result cannot turn the whole mean into NaN.
            var tmp = (from item in measurement.PassagesList.PassageItems where item.Active == true select item.Area).ToList();
            tmp.RemoveAll(value => double.IsNaN(value));
            // With no usable value left, the aggregate is set to NaN rather than kept from an
            // earlier call, so stale figures never survive a recalculation.
            if (tmp.Count > 0)
            {
                measurement.AreaMean = MathsStatisticsHelpers.Mean(tmp);
            }
            else
            {
                measurement.AreaMean = double.NaN;
            }

            tmp = (from item in measurement.PassagesList.PassageItems where item.Active == true select item.Discharge).ToList();
            tmp.RemoveAll(value => double.IsNaN(value));
            if (tmp.Count > 0)
            {
                measurement.DischargeMean = MathsStatisticsHelpers.Mean(tmp);
                measurement.DischargeStandardDeviation = MathsStatisticsHelpers.StandardDeviation(tmp);
                // The coefficient of variation is given in percent. For example, a mean of 2.0 and
                // a standard deviation of 0.1 give 5.0.
                measurement.DischargeCoefficientOfVariation = (measurement.DischargeStandardDeviation / measurement.DischargeMean) * 100.0;
            }
            else
            {
                measurement.DischargeMean = double.NaN;
                measurement.DischargeStandardDeviation = double.NaN;
                measurement.DischargeCoefficientOfVariation = double.NaN;
            }

            // WaterLevelMean is taken from each passage's ZPos, not from its WaterLevel. The
            // WaterLevel values feed ProfileLevelMean below.
            tmp = (from item in measurement.PassagesList.PassageItems where item.Active == true select item.ZPos).ToList();
            tmp.RemoveAll(value => double.IsNaN(value));
            if (tmp.Count > 0)
            {
                measurement.WaterLevelMean = MathsStatisticsHelpers.Mean(tmp);
            }
            else
            {
                measurement.WaterLevelMean = double.NaN;
            }

            tmp = (from item in measurement.PassagesList.PassageItems where item.Active == true select item.WaterLevel).ToList();
            tmp.RemoveAll(value => double.IsNaN(value));
            if (tmp.Count > 0)
            {
                measurement.ProfileLevelMean = MathsStatisticsHelpers.Mean(tmp);
            }
            else
            {
                measurement.ProfileLevelMean = double.NaN;
            }
        }

        /// <summary>
        /// The two interpolation types write a level per section through the helpers. Every other
        /// type computes one value for the passage and sets it as WaterLevel on all sections.
        /// </summary>
        private static void UpdateWaterLevel(ProfilerMeasurementObject measurement, ProfilerPassageObject passageitem)
        {
            double waterlevelnew;

            switch (measurement.WaterLevelType)
            {
                case ProfilerWaterLevelTypes.InterpolationTemporal:
                    UpdateWaterLevelInterpolationTemporal(passageitem);
                    break;
                case ProfilerWaterLevelTypes.InterpolationSpatial:
                    UpdateWaterLevelInterpolationSpatial(passageitem);
                    break;
                default:
                    // This inner switch is reached only for the non-interpolation types. Any
                    // unknown type ends in its default and uses the start value.
                    switch (measurement.WaterLevelType)
                    {
                        // Falls back to whichever end is present. Both present, such as 10.2 and
                        // 10.6, give 10.4. If both are NaN, the sections get NaN.
                        case ProfilerWaterLevelTypes.Mean:
                            // mean from start and end
                            if (Double.IsNaN(passageitem.WaterLevelStart))
                            {
                                waterlevelnew = passageitem.WaterLevelEnd;
                            }
                            else if (Double.IsNaN(passageitem.WaterLevelEnd))
                            {
                                waterlevelnew = passageitem.WaterLevelStart;
                            }
                            else
                            {
                                waterlevelnew = (passageitem.WaterLevelStart + passageitem.WaterLevelEnd) / 2;
                            }
                            break;
                        case ProfilerWaterLevelTypes.StartValue:
                            // start
                            waterlevelnew = passageitem.WaterLevelStart;
                            break;
                        case ProfilerWaterLevelTypes.EndValue:
                            // end
                            waterlevelnew = passageitem.WaterLevelEnd;
                            break;
                        default:
                            // start
                            waterlevelnew = passageitem.WaterLevelStart;
                            break;
                    }

                    // The same single value goes to every section regardless of its position or
                    // time.
                    foreach (var sectionitem in passageitem.SectionsList.SectionItems)
                    {
                        sectionitem.WaterLevel = waterlevelnew;
                    }
                    break;
            }
        }

        /// <summary>
        /// Direction-free temporal interpolation, used when a passage's direction is neither
        /// RightToLeft nor LeftToRight. It interpolates between the passage's own start and end
        /// times and treats the section list order as the walk order.
        /// </summary>
        private static void UpdateWaterLevelInterpolationTemporal_old(ProfilerPassageObject passageitem)
        {
            double waterlevelnew = Double.NaN;
            // The guards give every section one constant WaterLevel when an end level is missing,
            // when both levels are equal, or when start and end times coincide. The last case also
            // keeps the tick span below from being zero.
            if (Double.IsNaN(passageitem.WaterLevelStart))
            {
                waterlevelnew = passageitem.WaterLevelEnd;
                foreach (var sc in passageitem.SectionsList.SectionItems)
                {
                    sc.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (Double.IsNaN(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var add in passageitem.SectionsList.SectionItems)
                {
                    add.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (passageitem.WaterLevelStart.Equals(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var or in passageitem.SectionsList.SectionItems)
                {
                    or.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (passageitem.DateTimeStart.Equals(passageitem.DateTimeEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var add in passageitem.SectionsList.SectionItems)
                {
                    add.WaterLevel = waterlevelnew;
                }
                return;
            }
            // verwende time interpolation --> berechne wasserstand abhängig von section zeit
            foreach (var sectionitem in passageitem.SectionsList.SectionItems)
            {
                // A section still carrying the default timestamp has no time, so it gets NaN here
                // and is filled in by the gap pass further down.
                if (sectionitem.DateTime.Equals(ValueConstants.DEFAULT_DATETIME))
                {
                    waterlevelnew = Double.NaN;
                }
                else
                {
                    try
                    {
                        // Linear in ticks from the passage start. With start level 10.0, end level
                        // 10.4 and a 100 s passage, a section 25 s after the start gets 10.1. If
                        // the block throws, the value from the previous section is kept.
                        long ticks_total = passageitem.DateTimeEnd.Ticks - passageitem.DateTimeStart.Ticks;
                        waterlevelnew = ((passageitem.WaterLevelEnd - passageitem.WaterLevelStart) /
                           ticks_total) *
                           (sectionitem.DateTime.Ticks - passageitem.DateTimeStart.Ticks) +
                           passageitem.WaterLevelStart;
                    }
                    catch
                    {
                    }
                }
                // Results go into the _zpos field directly, while the constant-level branches
                // above set the WaterLevel property.
                sectionitem._zpos = waterlevelnew;
            }
            // wenn erste(r) section items keinen wasserstand hat --> ersten vorhandenen wasserstand benutzen
            waterlevelnew = Double.NaN;
            // Finds the first section that has a level. It is the seed for the gap pass, or it
            // shows that none has one.
            foreach (var sectionitem in passageitem.SectionsList.SectionItems)
            {
                if (!Double.IsNaN(sectionitem._zpos))
                {
                    waterlevelnew = sectionitem._zpos;
                    break;
                }
            }
            // With no section level at all, every section gets the mean of the passage start and
            // end levels.
            if (Double.IsNaN(waterlevelnew))
            {
                if (Double.IsNaN(passageitem.WaterLevelStart))
                {
                    waterlevelnew = passageitem.WaterLevelEnd;
                }
                else if (Double.IsNaN(passageitem.WaterLevelEnd))
                {
                    waterlevelnew = passageitem.WaterLevelStart;
                }
                else
                {
                    waterlevelnew = (passageitem.WaterLevelStart + passageitem.WaterLevelEnd) / 2;
                }
                foreach (var sectionitem in passageitem.SectionsList.SectionItems)
                {
                    sectionitem._zpos = waterlevelnew;
                }
            }
            // verbleibende section items ohne wasserstand (vor erstem mit wasserstand) erhalten wasserstand von danach
            else
            {
                // Walks in list order, carrying the last level seen. A gap with a known level
                // after it gets the mean of the carried level and the next known one, and that
                // mean becomes the new carried level. For example, [10.0, NaN, NaN, 10.4] becomes
                // [10.0, 10.2, 10.3, 10.4]. Leading gaps get the first known level, because the
                // carry starts as that level.
                for (int a = 0; a < passageitem.SectionsList.SectionItems.Count; a++)
                {
                    if (!Double.IsNaN(passageitem.SectionsList.SectionItems[a]._zpos))
                    {
                        waterlevelnew = passageitem.SectionsList.SectionItems[a]._zpos;
                    }
                    else
                    {
                        for (int z = a + 1; z < passageitem.SectionsList.SectionItems.Count; z++)
                        {
                            if (!Double.IsNaN(passageitem.SectionsList.SectionItems[z]._zpos))
                            {
                                waterlevelnew = (waterlevelnew + passageitem.SectionsList.SectionItems[z]._zpos) / 2;
                                passageitem.SectionsList.SectionItems[a]._zpos = waterlevelnew;
                                break;
                            }
                        }
                        // No known level follows this gap, so the carried level is copied into it.
                        if (Double.IsNaN(passageitem.SectionsList.SectionItems[a]._zpos))
                        {
                            passageitem.SectionsList.SectionItems[a]._zpos = waterlevelnew;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates in time along the passage's walking order, spanning the earliest to the
        /// latest section timestamp rather than the passage's own start and end times. When the
        /// direction is undefined, it defers to UpdateWaterLevelInterpolationTemporal_old.
        /// </summary>
        private static void UpdateWaterLevelInterpolationTemporal(ProfilerPassageObject passageitem)
        {
            double waterlevelnew;
            List<ProfilerSectionObject> sections;

            // Same guards as the older variant, except that equal start and end times are not
            // checked, because the time span comes from the section timestamps here.
            if (Double.IsNaN(passageitem.WaterLevelStart))
            {
                waterlevelnew = passageitem.WaterLevelEnd;
                foreach (var sc in passageitem.SectionsList.SectionItems)
                {
                    sc.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (Double.IsNaN(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var add in passageitem.SectionsList.SectionItems)
                {
                    add.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (passageitem.WaterLevelStart.Equals(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var or in passageitem.SectionsList.SectionItems)
                {
                    or.WaterLevel = waterlevelnew;
                }
                return;
            }

            switch (passageitem.Direction)
            {
                // RightToLeft keeps the list order as the walk order, and LeftToRight reverses it.
                // This matches UpdateDirection, which sets LeftToRight when the last timed section
                // in the list is earlier than the first.
                case ProfilerPassageDirections.RightToLeft:
                    sections = passageitem.SectionsList.SectionItems.ToList<ProfilerSectionObject>();
                    break;
                case ProfilerPassageDirections.LeftToRight:
                    sections = passageitem.SectionsList.SectionItems.Reverse<ProfilerSectionObject>().ToList<ProfilerSectionObject>();
                    break;
                default:
                    UpdateWaterLevelInterpolationTemporal_old(passageitem);
                    return;
            }

            // Minimum and maximum over all timed sections, so the result does not depend on the
            // order of the sections list.
            DateTime startsection = ValueConstants.DEFAULT_DATETIME;
            DateTime endsection = ValueConstants.DEFAULT_DATETIME;
            foreach (var s in sections)
            {
                if (!s.DateTime.Equals(ValueConstants.DEFAULT_DATETIME))
                {
                    if (startsection.Equals(ValueConstants.DEFAULT_DATETIME) || startsection > s.DateTime)
                    {
                        startsection = s.DateTime;
                    }
                    if (endsection.Equals(ValueConstants.DEFAULT_DATETIME) || endsection < s.DateTime)
                    {
                        endsection = s.DateTime;
                    }
                }
            }

            // Seeds the carry with the start level, so untimed sections at the head of the walk
            // get WaterLevelStart. Later untimed sections get the level of the last timed section
            // before them.
            waterlevelnew = passageitem.WaterLevelStart;

            // verwende time interpolation --> berechne wasserstand abhängig von section zeit
            foreach (var sectionitem in sections)
            {
                if (!sectionitem.DateTime.Equals(ValueConstants.DEFAULT_DATETIME))
                {
                    try
                    {
                        // Seconds from the earliest to the latest section time. For example, with
                        // levels 10.0 to 10.4 over 100 s, a section 25 s after the earliest gets
                        // 10.1. If only one distinct timestamp exists, the span is zero and the
                        // division yields NaN for the timed sections.
                        double ticks_total = endsection.Subtract(startsection).TotalSeconds;
                        waterlevelnew = ((passageitem.WaterLevelEnd - passageitem.WaterLevelStart) /
                           ticks_total) *
                           (sectionitem.DateTime.Subtract(startsection).TotalSeconds) +
                           passageitem.WaterLevelStart;
                    }
                    catch
                    {
                    }
                }
                sectionitem._zpos = waterlevelnew;
            }

            // wenn erste(r) section items keinen wasserstand hat --> ersten vorhandenen wasserstand benutzen
            waterlevelnew = double.NaN;
            // This and the following gap pass read the sections in list order, not in the
            // direction-ordered copy used above.
            foreach (var sectionitem in passageitem.SectionsList.SectionItems)
            {
                if (!Double.IsNaN(sectionitem._zpos))
                {
                    waterlevelnew = sectionitem._zpos;
                    break;
                }
            }
            // When no section has a level, every section gets WaterLevelStart. That differs from
            // the older variant, which used the mean of start and end.
            if (Double.IsNaN(waterlevelnew))
            {
                if (Double.IsNaN(passageitem.WaterLevelStart))
                {
                    waterlevelnew = passageitem.WaterLevelEnd;
                }
                else if (Double.IsNaN(passageitem.WaterLevelEnd))
                {
                    waterlevelnew = passageitem.WaterLevelStart;
                }
                else
                {
                    waterlevelnew = passageitem.WaterLevelStart;
                }
                foreach (var sectionitem in passageitem.SectionsList.SectionItems)
                {
                    sectionitem._zpos = waterlevelnew;
                }
            }
            // verbleibende section items ohne wasserstand (vor erstem mit wasserstand) erhalten wasserstand von danach
            else
            {
                // The carry starts as NaN here. A gap after a known level gets the mean of that
                // level and the next known one, and a gap with no known level after it copies the
                // last level.
                waterlevelnew = Double.NaN;
                for (int a = 0; a < passageitem.SectionsList.SectionItems.Count; a++)
                {
                    if (!Double.IsNaN(passageitem.SectionsList.SectionItems[a]._zpos))
                    {
                        waterlevelnew = passageitem.SectionsList.SectionItems[a]._zpos;
                    }
                    else
                    {
                        for (int z = a + 1; z < passageitem.SectionsList.SectionItems.Count; z++)
                        {
                            if (!Double.IsNaN(passageitem.SectionsList.SectionItems[z]._zpos))
                            {
                                waterlevelnew = (waterlevelnew + passageitem.SectionsList.SectionItems[z]._zpos) / 2;
                                passageitem.SectionsList.SectionItems[a]._zpos = waterlevelnew;
                                break;
                            }
                        }
                        if (Double.IsNaN(passageitem.SectionsList.SectionItems[a]._zpos))
                        {
                            passageitem.SectionsList.SectionItems[a]._zpos = waterlevelnew;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates linearly across lateral position: WaterLevelStart belongs to the
        /// first-walked active section and WaterLevelEnd to the last-walked one.
        /// </summary>
        private static void UpdateWaterLevelInterpolationSpatial(ProfilerPassageObject passageitem)
        {
            double waterlevelnew;

            // The same guards as the temporal variants: a missing or unchanged end level gives
            // every section one constant WaterLevel.
            if (Double.IsNaN(passageitem.WaterLevelStart))
            {
                waterlevelnew = passageitem.WaterLevelEnd;
                foreach (var sc in passageitem.SectionsList.SectionItems)
                {
                    sc.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (Double.IsNaN(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var sc in passageitem.SectionsList.SectionItems)
                {
                    sc.WaterLevel = waterlevelnew;
                }
                return;
            }
            else if (passageitem.WaterLevelStart.Equals(passageitem.WaterLevelEnd))
            {
                waterlevelnew = passageitem.WaterLevelStart;
                foreach (var add in passageitem.SectionsList.SectionItems)
                {
                    add.WaterLevel = waterlevelnew;
                }
                return;
            }

            // Only the two known directions are kept. Anything else stays Undefined, which leaves
            // both end positions NaN, so every section then gets NaN.
            ProfilerPassageDirections direction = ProfilerPassageDirections.Undefined;
            switch (passageitem.Direction)
            {
                case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft:
                    direction = passageitem.Direction;
                    break;
                case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight:
                    direction = passageitem.Direction;
                    break;
            }

            double posystart = Double.NaN;
            double posyend = Double.NaN;
            bool first = true;
            // Only active sections define the end positions. RightToLeft takes the first active
            // YPos as the start and the last as the end, and LeftToRight takes them the other way
            // round.
            foreach (var sectionitem in passageitem.SectionsList.SectionItems)
            {
                if (sectionitem.Active)
                {
                    if (first)
                    {
                        first = false;
                        switch (direction)
                        {
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft:
                                posystart = sectionitem.YPos;
                                break;
                            case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight:
                                posyend = sectionitem.YPos;
                                break;
                        }
                    }
                    switch (direction)
                    {
                        case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.RightToLeft:
                            posyend = sectionitem.YPos;
                            break;
                        case Commander.Core.Base.Helpers.Profiler.ProfilerPassageDirections.LeftToRight:
                            posystart = sectionitem.YPos;
                            break;
                    }
                }
            }

            // If no section is active, both positions stay NaN and so does the difference.
            double posydiff = posyend - posystart;
            double wldiff = passageitem.WaterLevelEnd - passageitem.WaterLevelStart;

            // All sections are interpolated, including inactive ones, so inactive sections beyond
            // the active range are extrapolated. For example, with RightToLeft, first active YPos
            // 2.0, last 12.0 and levels 10.0 to 10.5, YPos 7.0 gives 10.25.
            foreach (var sectionitem in passageitem.SectionsList.SectionItems)
            {
                waterlevelnew = ((wldiff / posydiff) * (sectionitem.YPos - posystart)) + passageitem.WaterLevelStart;
                sectionitem._zpos = waterlevelnew;
            }
        }

        /// <summary>
        /// Fills in the direction only for passages where it is neither RightToLeft nor
        /// LeftToRight, judging from the order of section timestamps. When this runs before
        /// UpdateDischargeCalculations, such passages take the direction-aware temporal path
        /// instead of UpdateWaterLevelInterpolationTemporal_old.
        /// </summary>
        public static void UpdateDirection(ProfilerMeasurementObject measurement)
        {
            foreach (var passage in measurement.PassagesList.PassageItems)
            {
                switch (passage.Direction)
                {
                    case ProfilerPassageDirections.RightToLeft:
                    case ProfilerPassageDirections.LeftToRight:
                        break;
                    default:
                        DateTime firstsection = ValueConstants.DEFAULT_DATETIME;
                        // The first timed section in list order, followed by the last one found by
                        // scanning the reversed list. A section with the default timestamp counts
                        // as untimed.
                        foreach (var s in passage.SectionsList.SectionItems.ToList<ProfilerSectionObject>())
                        {
                            if (!s.DateTime.Equals(ValueConstants.DEFAULT_DATETIME))
                            {
                                firstsection = s.DateTime;
                                break;
                            }
                        }

                        DateTime lastsection = ValueConstants.DEFAULT_DATETIME;
                        foreach (var s in passage.SectionsList.SectionItems.Reverse<ProfilerSectionObject>().ToList<ProfilerSectionObject>())
                        {
                            if (!s.DateTime.Equals(ValueConstants.DEFAULT_DATETIME))
                            {
                                lastsection = s.DateTime;
                                break;
                            }
                        }

                        // Without at least one timed section, the direction is left as it was.
                        if (!firstsection.Equals(ValueConstants.DEFAULT_DATETIME) && !lastsection.Equals(ValueConstants.DEFAULT_DATETIME))
                        {
                            // A decreasing time along the list means the list was walked
                            // backwards, so the direction becomes LeftToRight. Increasing or equal
                            // times, including a single timed section, give RightToLeft.
                            if (lastsection < firstsection)
                            {
                                passage.Direction = ProfilerPassageDirections.LeftToRight;
                            }
                            else
                            {
                                passage.Direction = ProfilerPassageDirections.RightToLeft;
                            }
                        }
                        break;
                }
            }
        }
    }
}
