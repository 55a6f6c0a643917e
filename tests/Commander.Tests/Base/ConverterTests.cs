/*
 * Checks the value converters that format numbers for display: zero-padded digits, file sizes, and
 * distances and volumes shown in the unit chosen on the shared ConfigObject. Tests that change
 * units or the session save the old values first and restore them in finally, because later tests
 * use that same config.
 */
using System.Globalization;
using Commander.Core.Base.Converters;
using Commander.Core.Base.Model.Config;
using Melvato.Core.Common.Helpers.Program;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Xunit;

namespace Commander.Tests.Base
{
	[Collection("Base")]
	public class ConverterTests
	{
		/// <summary>
		/// Besides plain padding, these cases pin three rules: a negative value prints only zeros,
		/// a negative width gives eight digits, and a width of 40 stops at sixteen.
		/// </summary>
		[Theory]
		[InlineData(42, 5, "00042")]
		[InlineData(-3, 2, "00")]
		[InlineData(7, -1, "00000007")]
		[InlineData(7, 40, "0000000000000007")]
		public void DigitsArePadded(int value, int width, string text)
		{
			Assert.Equal(text, new DigitsValueConverter().Convert(value, typeof(string), width, CultureInfo.InvariantCulture));
		}

		[Fact]
		public void FileSizesPickTheirUnit()
		{
			var converter = new FileSizeValueConverter();
			// With parameter 0, 2500 is scaled to 2.5 and 999 stays as it is. Parameter 1 keeps
			// 2500 unscaled, and NaN gives an empty string.
			Assert.StartsWith("2.5 ", (string)converter.Convert(2500.0, typeof(string), 0, CultureInfo.InvariantCulture));
			Assert.StartsWith("999 ", (string)converter.Convert(999.0, typeof(string), 0, CultureInfo.InvariantCulture));
			Assert.StartsWith("2500 ", (string)converter.Convert(2500.0, typeof(string), 1, CultureInfo.InvariantCulture));
			Assert.Equal("", converter.Convert(double.NaN, typeof(string), null, CultureInfo.InvariantCulture));
		}

		[Fact]
		public void DistancesShowInTheConfiguredUnit()
		{
			var config = ConfigObject.Instance;
			var old = config.UnitTypeDistance;
			try
			{
				config.UnitTypeDistance = UnitTypes.Feet;
				var converter = new DistanceValueConverter();
				// 0.9144 is 3 × 0.3048, so in feet it shows as 3. ConvertBack turns "3" back into
				// the same value, checked to nine decimals.
				Assert.Equal("3", converter.Convert(0.9144, typeof(string), null, CultureInfo.InvariantCulture));
				Assert.Equal(0.9144, (double)converter.ConvertBack("3", typeof(double), null, CultureInfo.InvariantCulture), 9);
				Assert.Equal("", converter.Convert(double.PositiveInfinity, typeof(string), null, CultureInfo.InvariantCulture));
			}
			finally
			{
				config.UnitTypeDistance = old;
			}
		}

		[Fact]
		public void VolumesWithATrimFlagShowInTheVolumeUnit()
		{
			var config = ConfigObject.Instance;
			var session = config.ProgramSession;
			var volume = config.UnitTypeTQVolume;
			var conductivity = config.UnitTypeTQConductivity;
			try
			{
				config.ProgramSession = ProgramSession.TQ;
				config.UnitTypeTQVolume = UnitTypes.VolumeL;
				config.UnitTypeTQConductivity = UnitTypes.CONDUCTIVITY_US_PER_CM;
				var converter = new VolumeValueConverter();
				Assert.Equal("5", converter.Convert(0.005, typeof(string), true, CultureInfo.InvariantCulture));
			}
			finally
			{
				config.UnitTypeTQVolume = volume;
				config.UnitTypeTQConductivity = conductivity;
				config.ProgramSession = session;
			}
		}
	}
}
