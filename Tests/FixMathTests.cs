/*
 * Tests for the fixed-point types the battle runs on: Fix64 results are compared value for value,
 * so every peer gets the same bits. Float's trig, log, power and root results are held against
 * System.Math doubles within a set tolerance.
 */
using System;
using ETHotfix;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The fixed-point arithmetic the battle rests on: every peer must get the same bits.
	/// </summary>
	public class FixMathTests
	{
		/// <summary>
		/// F wraps Fix64.New so an expected value written as a decimal becomes the same kind of
		/// fixed value the operators return.
		/// </summary>
		private static Fix64 F(double v) => Fix64.New(v);

		[Fact]
		public void MultiplyAndDivideAreExactOnBinaryFractionsAndCutTheRest()
		{
			// 1.5, 0.5, 0.75 and 3.5 are binary fractions, so products and quotients of them come
			// out exact; an int on either side of an operator gives a Fix64.
			Assert.Equal(F(3), F(1.5) * 2);
			Assert.Equal(F(-0.75), F(-1.5) * F(0.5));
			Assert.Equal(F(3.5), F(7) / 2);
			// The sign carries through division: -7 / 2 is exactly -3.5.
			Assert.Equal(F(-3.5), F(-7) / 2);
			// A third is cut, so three of them fall one raw bit short of one.
			Assert.Equal(Fix64.one.internal_value - 1, (Fix64.one / 3 * 3).internal_value);
			Assert.Throws<DivideByZeroException>(() => Fix64.one / Fix64.zero);
			// The remainder keeps the dividend's sign; an attack count hits every third attack.
			Assert.Equal(F(1), F(7) % 3);
			Assert.Equal(F(-1), F(-7) % 3);
			Assert.Equal(Fix64.zero, 6 % F(3));
			Assert.Equal(F(0.5), F(2.5) % 1);
			Assert.Throws<DivideByZeroException>(() => Fix64.one % Fix64.zero);
		}

		[Fact]
		public void ConversionsGiveFixedBitsAndCutTowardZero()
		{
			Assert.Equal(429496729L, F(0.1).internal_value);
			// int_value and an int cast both drop the fraction toward zero (2.7 gives 2, -2.7
			// gives -2), while Floor goes down, so -2.5 gives -3.
			Assert.Equal(2, F(2.7).int_value);
			Assert.Equal(-2, (int)F(-2.7));
			Assert.Equal(F(-3), Fix64.Floor(F(-2.5)));
			// 1.2345 gives 1234, not 1235, because what lies past the third place is cut.
			Assert.Equal(1234, FixHelper.MicroSec(1.2345f));
			// A long is a raw value, so what the writer sends comes back unchanged.
			Assert.Equal(F(-2.7), Fix64.New(F(-2.7).internal_value));
		}

		[Fact]
		public void SqrtIsExactOnSquaresAndRefusesNegatives()
		{
			Assert.Equal(F(2), Fix64.Sqrt(F(4)));
			Assert.Equal(F(0.5), Fix64.Sqrt(F(0.25)));
			// The root of 2 is not exact, so it is checked through flt_value within 1e-6.
			Assert.Equal(Math.Sqrt(2), Fix64.Sqrt(F(2)).flt_value, 1e-6);
			Assert.Throws<ArgumentOutOfRangeException>(() => Fix64.Sqrt(F(-1)));
		}

		[Fact]
		public void ComparisonsClampAndOverlapFollowTheValue()
		{
			Assert.True(F(-0.5) < Fix64.zero && Fix64.zero < Fix64.inverse_1_2);
			// Comparisons also take a float or a double on the right.
			Assert.True(F(0.5) == Fix64.inverse_1_2 && F(0.5) >= 0.5f && F(0.5) <= 0.5);
			Assert.Equal(Fix64.one, Fix64.Clamp01(F(1.2)));
			Assert.Equal(F(2), Fix64.Max(Fix64.Abs(F(-2)), Fix64.Min(F(1), F(3))));
			// A second span that starts at 2, where the first ends, counts as overlapping; one
			// that starts at 2.01 does not.
			Assert.True(MathUtil.IsOverlapping(0, 0, 2, 2, 2, 1, 3, 3));
			Assert.False(MathUtil.IsOverlapping(0, 0, 2, 2, F(2.01), 1, 3, 3));
		}

		[Fact]
		public void LengthIsTakenInTheBattlePlaneAndNormaliseUsesAllAxes()
		{
			Fix3 a = Fix3.New(0, 0, 5);
			Fix3 b = Fix3.New(3, 4, 9);
			// The difference here is (3, 4, 4), and a distance of 5 means one axis is left out;
			// all three would give the root of 41.
			Assert.Equal(F(5), Fix3.Distance2(a, b));
			Assert.Equal(F(5), (b - a).magnitude2);
			// normalized uses all axes, so (3, 0, 4) gives 0.6 and 0.8, and the zero vector stays
			// zero.
			Fix3 n = Fix3.New(3, 0, 4).normalized;
			Assert.Equal(0.6, n.x.flt_value, 1e-6);
			Assert.Equal(0.8, n.z.flt_value, 1e-6);
			Assert.Equal(Fix3.zero, Fix3.zero.normalized);
		}

		[Theory]
		[InlineData(30)]
		[InlineData(-126)]
		[InlineData(390)]
		[InlineData(-690)]
		public void FloatTrigTakesDegreesAndWrapsRound(int angle)
		{
			// The angles are in degrees; 390 and -690 both wrap round to 30, and FastSin and
			// FastCos get the looser 1e-4.
			double rad = angle * Math.PI / 180;
			Assert.Equal(Math.Sin(rad), Float.Sin(Float.New(angle), 5).db_value, 1e-5);
			Assert.Equal(Math.Cos(rad), Float.Cos(Float.New(angle), 5).db_value, 1e-5);
			Assert.Equal(Math.Sin(rad), Float.FastSin(Float.New(angle), true).db_value, 1e-4);
			Assert.Equal(Math.Cos(rad), Float.FastCos(Float.New(angle)).db_value, 1e-4);
		}

		[Fact]
		public void FloatInverseTrigLogsAndPowersMatchDoubles()
		{
			Assert.Equal(Math.PI / 2, Float.Asin(Float.unit, 5).db_value, 1e-5);
			Assert.Equal(Math.Acos(-0.3), Float.Acos(Float.New(-0.3), 5).db_value, 1e-5);
			Assert.Equal(Math.Atan(200), Float.Atan(Float.New(200), 5).db_value, 1e-5);
			Assert.Equal(Math.Log(1234.567), Float.LogE(Float.New(1234.567), 30).db_value, 1e-6);
			Assert.Equal(Math.Log(1234.3, 4), Float.Log(Float.New(4), Float.New(1234.3), 30).db_value, 1e-6);
			Assert.Equal(Math.Exp(2.34), Float.Exp(Float.New(2.34), 5).db_value, 1e-3);
			// 0.34 to the power -12 runs into the hundreds of thousands, so it is checked within
			// 1.
			Assert.Equal(Math.Pow(0.34, -12), Float.Pow(Float.New(0.34), Float.New(-12)).db_value, 1);
			Assert.Equal(Math.Sqrt(123456.789), Float.Sqrt(Float.New(123456.789)).db_value, 1e-6);
		}
	}
}
