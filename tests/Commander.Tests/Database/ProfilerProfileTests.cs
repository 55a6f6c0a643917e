/*
 * Builds rectangular profiler profiles from four points and checks two things. First, a profile
 * copied with CopyFrom keeps its ID, station and validity, calculates area and discharge for its
 * own cross-section, and is unaffected when the reference's points are moved afterwards. Second,
 * the profiler measurements list, sorted by origin, puts measurements that tie newest first.
 * Rectangle reads StationsTestEnvironment.Config before building, so the test configuration
 * exists.
 */
using System;
using System.Linq;
using System.Reflection;
using Commander.Core.Database.Models.Items.Profiler;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Models.Items;
using Commander.Tests.Stations;
using Melvato.Core.Common.Helpers.Sort;
using Xunit;

namespace Commander.Tests.Database
{
    /// <summary>
    /// A profiler profile copied from another: its cross-section is its own and calculates area
    /// and discharge as ProfileModel does.
    /// </summary>
    [Collection("StationsList")]
    public class ProfilerProfileTests
    {
        /// <summary>A rectangular channel, width wide and 2 m deep, drawn from points.</summary>
        private static ProfilerProfileObject Rectangle(double width)
        {
            _ = StationsTestEnvironment.Config;
            var profile = new ProfilerProfileObject { ID = Guid.NewGuid() };
            profile.Station.StationID = "P007-PR";
            // The points run left top, left bottom, right bottom, right top, so the full section
            // is width × 2 m.
            foreach (var (y, z) in new[] { (0.0, 2.0), (0.0, 0.0), (width, 0.0), (width, 2.0) })
            {
                profile.Profile.ProfileList.AddItem(ProfileItemTypes.Point);
                // AddItem appends the point, so the last item is the one just added and receives
                // the coordinates.
                ProfileItem item = profile.Profile.ProfileList.ProfileItems.Last();
                item.YPos = y;
                item.ZPos = z;
            }
            return profile;
        }

        [Fact]
        public void CopiedProfile_CalculatesAreaAndDischargeOfItsOwnSection()
        {
            ProfilerProfileObject reference = Rectangle(4.0);
            var copy = new ProfilerProfileObject();

            // true is passed as the second argument. The asserts then show that the ID and station
            // were carried over and that the copy is valid and not modified.
            copy.CopyFrom(reference, true);

            Assert.Equal(reference.ID, copy.ID);
            Assert.Equal("P007-PR", copy.Station.StationID);
            Assert.True(copy.Valid);
            Assert.False(copy.Modified);
            // The discharge items' areas are 0 at the bottom and 4 × 2 = 8 at full depth.
            Assert.Equal(new[] { 0.0, 8.0 }, copy.Profile.DischargeList.DischargeItems.Select(d => d.Area).OrderBy(a => a));
            // Every handling step except the k-factor calculation stays on, and the asserted
            // discharge below equals area times velocity.
            copy.Profile.HandlingTypes = ProfileHandlingTypes.All & ~ProfileHandlingTypes.CalcKFactor;
            CalculationItem calc = copy.Profile.DischargeList.CalculationItem;
            // At a level of 1 m the area is 4 × 1 = 4, and 4 × 0.25 gives a discharge of 1.
            calc.ZPos = 1.0;
            calc.Velocity = 0.25;
            Assert.Equal(4.0, calc.Area, 6);
            Assert.Equal(1.0, calc.Discharge, 6);

            // the reference widened to 6 m: the copy keeps its own 4 m section
            foreach (ProfileItem item in reference.Profile.ProfileList.ProfileItems.Where(p => p.YPos > 0))
            {
                // Only the two right-hand points (YPos > 0) move, which widens the reference to 6
                // m.
                item.YPos = 6.0;
            }
            // After recalculation the reference's full area is 6 × 2 = 12, while the copy still
            // reports 8, so the two profiles share no point items.
            reference.UpdateCalculations(true);
            Assert.Equal(12.0, reference.Profile.DischargeList.DischargeItems.Max(d => d.Area), 6);
            Assert.Equal(8.0, copy.Profile.DischargeList.DischargeItems.Max(d => d.Area), 6);
        }

        [Fact]
        public void MeasurementsSortedByOrigin_AllTieAndComeNewestFirst()
        {
            _ = StationsTestEnvironment.Config;
            // The list's constructor is non-public, so it is called through reflection with false
            // as its only argument.
            var list = (ProfilerMeasurementsListObject)Activator.CreateInstance(typeof(ProfilerMeasurementsListObject), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { false }, null);
            var older = new ProfilerMeasurementInfoObject { ID = Guid.NewGuid(), CreationTime = new DateTime(2026, 1, 1) };
            var newer = new ProfilerMeasurementInfoObject { ID = Guid.NewGuid(), CreationTime = new DateTime(2026, 6, 1) };
            list.MeasurementInfoObjects.Add(older.ID, older);
            list.MeasurementInfoObjects.Add(newer.ID, newer);

            // As the test name says, both infos tie under the origin sort. The expected order puts
            // the later CreationTime first, even though the sort is ascending.
            list.SortOrigin = SortOrder.Ascending;

            Assert.Equal(new[] { newer, older }, list.MeasurementInfos);
        }
    }
}
