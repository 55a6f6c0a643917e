/*
 * Checks the unit lists' conversions against worked numbers in both directions, comparing floating
 * results to nine decimal places.
 */
using Commander.Core.Base.Helpers.Unit;
using Melvato.Core.Common.Helpers.Unit.Constants;
using Xunit;

namespace Commander.Tests.Base
{
	[Collection("Base")]
	public class UnitListTests
	{
		[Theory]
		[InlineData(UnitTypes.Feet, 3.0, 0.9144)]
		[InlineData(UnitTypes.Kilometer, 1.5, 1500.0)]
		[InlineData(UnitTypes.Miles, 1.0, 1609.344)]
		[InlineData(UnitTypes.Meter, 2.5, 2.5)]
		public void DistanceToBaseAndBack(UnitTypes type, double value, double inbase)
		{
			var list = UnitDistanceList.Instance;
			Assert.Equal(inbase, list.ValueToBaseAsFloat(value, type), 9);
			Assert.Equal(value, list.ValueFromBaseAsFloat(inbase, type), 9);
		}

		[Fact]
		public void PartsPerThousandToBasePpm()
		{
			var list = UnitPartsPerNotationList.Instance;
			// 1.5 ppt × 1000 = 1500 ppm, and back again.
			Assert.Equal(1500.0, list.ValueToBaseAsFloat(1.5, UnitTypes.Ppt), 9);
			Assert.Equal(1.5, list.ValueFromBaseAsFloat(1500.0, UnitTypes.Ppt), 9);
		}

		[Fact]
		public void DensityShowsAndConvertsInKgPerCubicMetre()
		{
			var list = UnitDensityList.Instance;
			Assert.Equal(list.UnitOfType(UnitTypes.DENSITY_KG_PER_M3), list.Unit);
			Assert.NotEqual("", list.Unit);
			Assert.Equal(0, list.DecimalPlaces);
			Assert.Equal(998.2, list.ValueToBaseAsFloat(998.2), 9);
			// With zero decimal places, 998.2 is shown as "998".
			Assert.Equal("998", list.ValueFromBaseAsString(998.2));
		}

		[Fact]
		public void TemperatureUsesFactorAndOffset()
		{
			var list = UnitTemperatureList.Instance;
			// From base, 20 × 1.8 + 32 = 68; to base, (68 − 32) / 1.8 = 20.
			Assert.Equal(68.0, list.ValueFromBaseAsFloat(20.0, UnitTypes.Fahrenheit), 9);
			Assert.Equal(20.0, list.ValueToBaseAsFloat(68.0, UnitTypes.Fahrenheit), 9);
			Assert.Equal(20.0, list.ValueFromBaseAsFloat(20.0, UnitTypes.Celsius), 9);
			// NaN goes through the factor and the offset and comes out as NaN.
			Assert.True(double.IsNaN(list.ValueFromBaseAsFloat(double.NaN, UnitTypes.Fahrenheit)));
		}

		[Fact]
		public void TypesFromFactorSymbolAndLabel()
		{
			var list = UnitDistanceList.Instance;
			// The reverse lookup finds miles by the same factor, 1609.344, that the first theory
			// converts with.
			Assert.Equal(UnitTypes.Miles, list.TypeFromFactor(1609.344));
			Assert.Equal(UnitTypes.Feet, list.TypeFromUnit("ft"));
			Assert.Equal(UnitTypes.Feet, list.TypeFromUnit(list.UnitOfType(UnitTypes.Feet)));
			Assert.NotEqual(list.UnitOfType(UnitTypes.Meter), list.UnitOfType(UnitTypes.Feet));
			// Metre values are formatted with three decimals here, so 2.5 becomes "2.500".
			Assert.Equal("2.500", list.ValueFromBaseAsString(2.5, UnitTypes.Meter, false));
		}
	}
}
