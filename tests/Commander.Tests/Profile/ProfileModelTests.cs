using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Commander.Core.Profile.Helper.Constants;
using Commander.Core.Profile.Helper.Profile;
using Commander.Core.Profile.Models;
using Commander.Core.Profile.Models.Items;
using Commander.Tests.Stations;
using Xunit;

namespace Commander.Tests.Profile
{
    /// <summary>
    /// A point profile drawn into a ProfileModel: the discharge lines and the calculation at a
    /// water level give the wetted area and the discharge.
    /// </summary>
    [Collection("StationsList")]
    public class ProfileModelTests
    {
        /// <summary>A profile from (width, height) points.</summary>
        private static ProfileModel PointProfile(params double[] points)
        {
            var config = StationsTestEnvironment.Config;
            var profile = new ProfileModel();
            for (int i = 0; i < points.Length; i += 2)
            {
                profile.ProfileList.AddItem(ProfileItemTypes.Point);
                ProfileItem item = profile.ProfileList.ProfileItems.Last();
                item.YPos = points[i];
                item.ZPos = points[i + 1];
            }
            return profile;
        }

        [Fact]
        public void RectangularChannel_AreaAndDischargeAtLevel()
        {
            // 4 m wide, 2 m deep
            ProfileModel profile = PointProfile(0, 2, 0, 0, 4, 0, 4, 2);

            Assert.Equal(ProfileModes.Points, profile.ProfileMode);
            Assert.Equal(new[] { 0.0, 8.0 }, profile.DischargeList.DischargeItems.Select(d => d.Area).OrderBy(a => a));

            CalculationItem calc = profile.DischargeList.CalculationItem;
            calc.ZPos = 1.0;
            calc.Velocity = 0.5;

            Assert.Equal(4.0, calc.Area, 6);
            // with the k-factor calculation on: Q = A * k * v
            Assert.Equal(calc.Area * calc.KFactor * 0.5, calc.Discharge, 6);

            profile.HandlingTypes = ProfileHandlingTypes.All & ~ProfileHandlingTypes.CalcKFactor;
            calc.Velocity = 0.25;
            Assert.Equal(1.0, calc.Discharge, 6);
        }

        [Fact]
        public void VShapedChannel_AreaOfTheFullSection()
        {
            ProfileModel profile = PointProfile(0, 2, 2, 0, 4, 2);

            DischargeItem top = profile.DischargeList.DischargeItems.OrderBy(d => d.ZPos).Last();
            Assert.Equal(2.0, top.ZPos, 6);
            Assert.Equal(4.0, top.Area, 6);
        }

        [Theory]
        [InlineData(-1.0, 4.0, 6.0)] // wider on top: 4 m bed on the sediment and its ledges
        [InlineData(0.5, 1.0, 3.0)]  // narrower on top: 1 m bed on the sediment
        public void SedimentUpToTheNextRectangle_WettedPerimeterHasTheUpperBed(double upperypos, double upperwidth, double perimeter)
        {
            var config = StationsTestEnvironment.Config;
            var profile = new ProfileModel();
            profile.ProfileList.AddItem(ProfileItemTypes.Rectangle);
            ProfileItem lower = profile.ProfileList.ProfileItems.Last();
            lower.YPos = 0; lower.ZPos = 0; lower.Width = 2; lower.Height = 1;
            profile.ProfileList.AddItem(ProfileItemTypes.Rectangle);
            ProfileItem upper = profile.ProfileList.ProfileItems.Last();
            upper.YPos = upperypos; upper.Width = upperwidth; upper.Height = 1;

            // the sediment fills the lower rectangle, its surface is the upper one's base
            profile.Sediment = 1.0;

            DischargeItem top = profile.DischargeList.DischargeItems.Single(d => d.ZPos == 2.0);
            // the bed on the sediment plus both walls 1 m high
            Assert.Equal(perimeter, top.Perimeter, 6);
        }

        [Fact]
        public void SavedProfileOpensWithTheSameLines()
        {
            ProfileModel profile = PointProfile(0, 2, 2, 0, 4, 2);
            string file = Path.Combine(StationsTestEnvironment.Root, "Profile_" + System.Guid.NewGuid().ToString("N") + ".xmlp");
            try
            {
                Assert.Equal(0, profile.SaveFile(file, null));

                var opened = new ProfileModel();
                Assert.Equal(0, opened.OpenFile(file));

                Assert.Equal(profile.ProfileList.ProfileItems.Select(p => (p.YPos, p.ZPos)), opened.ProfileList.ProfileItems.Select(p => (p.YPos, p.ZPos)));
                Assert.Equal(profile.DischargeList.SortedDischargeItems.Select(d => d.Area), opened.DischargeList.SortedDischargeItems.Select(d => d.Area));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingFileIsRefused()
        {
            var profile = new ProfileModel();
            Assert.NotEqual(0, profile.OpenFile(Path.Combine(StationsTestEnvironment.Root, "missing.xmlp")));
            Assert.Empty(profile.ProfileList.ProfileItems);
        }

        [Fact]
        public void SectionStartingBelowWaterOnItsLeftBorder_KeepsTheWetArea()
        {
            ProfileModel profile = PointProfile(0, 0, 2, 0, 4, 2);
            var areas = new ObservableCollection<DischargeAreaItem>();

            ProfileCalculations.CalcPoints(1.0, 0.0, 4.0, areas, profile.ProfileList.ProfileItems, profile);

            // water line from 0 to 3 over a floor from 0 to 2, 1 m deep
            Assert.Equal(2.5, areas.Sum(a => a.Area), 6);
        }
    }
}
