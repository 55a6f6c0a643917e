/*
 * Tests circle and ellipse segment formulas at the half-filled case, and the classification of an
 * interval against a fixed range. Also tests the round trip of text with control characters
 * through hex, an escaped display form, and back again after editing.
 */
using System;
using Melvato.Core.Common.Helpers.Geometry;
using Melvato.Core.Common.Helpers.Geometry.Constants;
using Melvato.Core.Common.Helpers.Strings;
using Xunit;

namespace Commander.Tests.MelvatoCommonHelpers
{
	public class GeometryStringTests
	{
		[Fact]
		public void HalfFilledCircleAndEllipse()
		{
			// Height 1 in radius 1 is half the circle: the chord is the diameter 2, the area is
			// π/2, the arc is π, and the height recovered from the chord is 1 again.
			double chord = GeometryCircleHelpers.SegmentChord(1, 1);
			Assert.Equal(2, chord, 9);
			Assert.Equal(Math.PI / 2, GeometryCircleHelpers.SegmentArea(1, chord), 9);
			Assert.Equal(Math.PI, GeometryCircleHelpers.SegmentArcLength(1, 1), 9);
			Assert.Equal(1, GeometryCircleHelpers.SegmentHeight(1, chord), 9);
			// An ellipse with equal axes is a circle.
			Assert.Equal(Math.PI / 2, GeometryEllipseHelpers.SegmentArea(1, 1, 1), 9);
			// Compared to six places only, looser than the nine used for the area.
			Assert.Equal(Math.PI, GeometryEllipseHelpers.SegmentArcLength(1, 1, 1), 6);
			Assert.Equal(2 * Math.PI, GeometryEllipseHelpers.Circumference(1, 1), 9);
		}

		[Theory]
		[InlineData(1, 3, RangeComparison.Inside)]
		[InlineData(0, 5, RangeComparison.InsideEqual)]
		[InlineData(0, 3, RangeComparison.InsideLeft)]
		[InlineData(-1, 7, RangeComparison.Across)]
		[InlineData(3, 7, RangeComparison.AcrossRight)]
		[InlineData(-1, 5, RangeComparison.AcrossLeftInsideRight)]
		[InlineData(-2, 0, RangeComparison.BorderLeft)]
		[InlineData(6, 7, RangeComparison.OutsideRight)]
		public void IntervalAgainstRange(double start, double end, RangeComparison expected)
		{
			// The range is fixed at 0..5, and each row names how start..end lies against it; for
			// example, -1..5 sticks out on the left and ends exactly on the right edge.
			Assert.Equal(expected, GeometryComparisonHelpers.GetRangeComparison(0, 5, start, end));
		}

		[Fact]
		public void EditedEscapedTextKeepsItsControlBytes()
		{
			string hex = "410D420A";                        // A <CR> B <LF>
			string ascii = StringHelpers.EscapeString(StringHelpers.HexStringToASCII(hex));
			// Every control character shows as '□', so the display text alone cannot tell CR from
			// LF.
			Assert.Equal("A□B□", ascii);
			Assert.Equal("A<CR>B<LF>", StringHelpers.HexStringToSymbolString(hex));
			// "X" typed after the B: both control characters keep their bytes.
			string value = StringHelpers.UnEscapeString("A□BX□", ascii, hex);
			Assert.Equal("410D42580A", StringHelpers.ASCIIToHexString(value));
			// Lower-case digits become upper case, '*' is kept, and the trailing odd digit is
			// dropped, leaving an even length.
			Assert.Equal("0A1B**", "0a1b**7".CorrectHexString());
		}
	}
}
