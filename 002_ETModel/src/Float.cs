using System;
using System.Globalization;

/// <summary>
/// Deterministic fixed-point number for model data: Q32.32 on a long, with the math functions
/// worked out in fixed point only. Sin, Cos and Tan take degrees; Asin, Acos and Atan give
/// radians. A precision argument is the number of decimal places a series is carried to.
/// </summary>
public struct Float
{
	private const int FRACTIONAL_BITS = 32;
	private const long ONE = 1L << FRACTIONAL_BITS;
	// Raw values of pi, pi / 2, e, ln 2 and ln 10, rounded to the nearest 2^-32.
	private const long RAW_PI = 13493037705L;
	private const long RAW_HALF_PI = 6746518852L;
	private const long RAW_E = 11674931555L;
	private const long RAW_LN2 = 2977044472L;
	private const long RAW_LN10 = 9889527671L;
	// The precision used where the caller gives none.
	private const int DEFAULT_PRECISION = 9;

	public long internal_value;

	public static readonly Float zero = new Float(0);
	public static readonly Float unit = new Float(ONE);
	public static readonly Float __E = new Float(RAW_E);

	private static readonly Float s_Pi = new Float(RAW_PI);
	private static readonly Float s_HalfPi = new Float(RAW_HALF_PI);
	private static readonly Float s_Ln2 = new Float(RAW_LN2);
	private static readonly Float s_Ln10 = new Float(RAW_LN10);
	// sin of every whole degree from 0 to 90, for FastSin.
	private static readonly Float[] s_SinTable = BuildSinTable();

	private Float(long raw)
	{
		internal_value = raw;
	}

	public static Float New(long raw)
	{
		return new Float(raw);
	}

	public static Float New(int value)
	{
		return new Float((long)value << FRACTIONAL_BITS);
	}

	public static Float New(double value)
	{
		return new Float((long)(value * ONE));
	}

	public double db_value
	{
		get => (double)internal_value / ONE;
		set => internal_value = (long)(value * ONE);
	}

	public static implicit operator Float(int value)
	{
		return New(value);
	}

	public static Float operator +(Float a, Float b)
	{
		return new Float(a.internal_value + b.internal_value);
	}

	public static Float operator -(Float a, Float b)
	{
		return new Float(a.internal_value - b.internal_value);
	}

	public static Float operator -(Float a)
	{
		return new Float(-a.internal_value);
	}

	public static Float operator *(Float a, Float b)
	{
		return new Float((long)(((Int128)a.internal_value * b.internal_value) >> FRACTIONAL_BITS));
	}

	public static Float operator /(Float a, Float b)
	{
		return new Float((long)(((Int128)a.internal_value << FRACTIONAL_BITS) / b.internal_value));
	}

	public static bool operator <(Float a, Float b)
	{
		return a.internal_value < b.internal_value;
	}

	public static bool operator >(Float a, Float b)
	{
		return a.internal_value > b.internal_value;
	}

	public static Float Abs(Float a)
	{
		return a.internal_value < 0 ? -a : a;
	}

	public static Float Floor(Float a)
	{
		return new Float(a.internal_value & ~(ONE - 1));
	}

	public static Float Ceil(Float a)
	{
		return -Floor(-a);
	}

	/// <summary>
	/// What lies above the floor, so always in [0, 1): -1.25 gives 0.75.
	/// </summary>
	public static Float Frac(Float a)
	{
		return new Float(a.internal_value & (ONE - 1));
	}

	public static Float Lerp(Float from, Float to, Float t)
	{
		return from + (to - from) * t;
	}

	public static Float Clamp(Float value, Float high, Float low)
	{
		if (value > high)
		{
			return high;
		}
		return value < low ? low : value;
	}

	/// <summary>
	/// Square root, rounded down to the last raw bit. A negative value throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static Float Sqrt(Float a)
	{
		if (a.internal_value < 0)
		{
			throw new ArgumentOutOfRangeException(nameof(a), "Sqrt of a negative Float");
		}
		UInt128 n = (UInt128)a.internal_value << FRACTIONAL_BITS;
		UInt128 result = 0;
		UInt128 bit = (UInt128)1 << 126;
		while (bit > n)
		{
			bit >>= 2;
		}
		while (bit != 0)
		{
			if (n >= result + bit)
			{
				n -= result + bit;
				result = (result >> 1) + bit;
			}
			else
			{
				result >>= 1;
			}
			bit >>= 2;
		}
		return new Float((long)result);
	}

	/// <summary>
	/// Sine of an angle in degrees, by its Taylor series on the angle brought into [-180, 180].
	/// </summary>
	public static Float Sin(Float degree, int precision)
	{
		Float x = ToRadian(degree);
		Float term = x;
		Float sum = x;
		Float x2 = x * x;
		Float limit = Epsilon(precision);
		for (int n = 1; Abs(term) > limit; n++)
		{
			term = -term * x2 / New((2 * n) * (2 * n + 1));
			sum += term;
		}
		return sum;
	}

	public static Float Cos(Float degree, int precision)
	{
		Float x = ToRadian(degree);
		Float term = unit;
		Float sum = unit;
		Float x2 = x * x;
		Float limit = Epsilon(precision);
		for (int n = 1; Abs(term) > limit; n++)
		{
			term = -term * x2 / New((2 * n - 1) * (2 * n));
			sum += term;
		}
		return sum;
	}

	/// <summary>
	/// Sin over Cos; at 90 degrees the series cosine is a few raw bits from zero, so the result
	/// is very large rather than infinite.
	/// </summary>
	public static Float Tan(Float degree, int precision)
	{
		return Sin(degree, precision) / Cos(degree, precision);
	}

	/// <summary>
	/// Sine of an angle in degrees from a table of whole degrees. With interpolate the value
	/// lies on the line between the two nearest whole degrees, without it the nearest whole
	/// degree is taken.
	/// </summary>
	public static Float FastSin(Float degree, bool interpolate)
	{
		Float d = WrapDegree(degree);
		bool negative = d.internal_value < 0;
		if (negative)
		{
			d = -d;
		}
		// sin(180 - d) = sin(d), so the table only needs 0 to 90.
		if (d > New(90))
		{
			d = New(180) - d;
		}
		int whole = Floor(d).int_value;
		Float result;
		if (interpolate)
		{
			Float low = s_SinTable[whole];
			Float high = s_SinTable[Math.Min(whole + 1, 90)];
			result = Lerp(low, high, Frac(d));
		}
		else
		{
			result = s_SinTable[Frac(d).internal_value >= ONE / 2 ? Math.Min(whole + 1, 90) : whole];
		}
		return negative ? -result : result;
	}

	public static Float FastCos(Float degree)
	{
		return FastSin(degree + New(90), true);
	}

	/// <summary>
	/// At 90 and -90 degrees the table cosine is exactly zero, and the result is the largest
	/// Float with the sign of the sine.
	/// </summary>
	public static Float FastTan(Float degree)
	{
		Float sin = FastSin(degree, true);
		Float cos = FastCos(degree);
		if (cos.internal_value == 0)
		{
			return new Float(sin.internal_value < 0 ? long.MinValue : long.MaxValue);
		}
		return sin / cos;
	}

	/// <summary>
	/// Arcsine in radians; 1 and -1 give pi / 2 and -pi / 2.
	/// </summary>
	public static Float Asin(Float a, int precision)
	{
		if (Abs(a).internal_value == ONE)
		{
			return a.internal_value > 0 ? s_HalfPi : -s_HalfPi;
		}
		return Atan(a / Sqrt(unit - a * a), precision);
	}

	public static Float Acos(Float a, int precision)
	{
		return s_HalfPi - Asin(a, precision);
	}

	/// <summary>
	/// Arctangent in radians. Beyond 1 it uses atan(x) = pi / 2 - atan(1 / x); the argument is
	/// then halved twice by atan(x) = 2 atan(x / (1 + sqrt(1 + x^2))) before the series, so the
	/// series is below 0.2 and short.
	/// </summary>
	public static Float Atan(Float a, int precision)
	{
		bool negative = a.internal_value < 0;
		Float x = Abs(a);
		bool inverted = x > unit;
		if (inverted)
		{
			x = unit / x;
		}
		x = x / (unit + Sqrt(unit + x * x));
		x = x / (unit + Sqrt(unit + x * x));
		Float x2 = x * x;
		Float power = x;
		Float sum = x;
		Float limit = Epsilon(precision);
		for (int n = 1; power > limit; n++)
		{
			power = power * x2;
			Float term = power / New(2 * n + 1);
			sum = n % 2 == 1 ? sum - term : sum + term;
		}
		sum = sum * New(4);
		if (inverted)
		{
			sum = s_HalfPi - sum;
		}
		return negative ? -sum : sum;
	}

	/// <summary>
	/// e to the power a: e to the whole part by multiplication, times the series of the
	/// fraction, which lies in [0, 1).
	/// </summary>
	public static Float Exp(Float a, int precision)
	{
		Float whole = Floor(a);
		Float frac = a - whole;
		Float term = unit;
		Float sum = unit;
		Float limit = Epsilon(precision);
		for (int n = 1; term > limit; n++)
		{
			term = term * frac / New(n);
			sum += term;
		}
		int count = whole.int_value;
		for (int i = 0; i < count; i++)
		{
			sum = sum * __E;
		}
		for (int i = 0; i > count; i--)
		{
			sum = sum / __E;
		}
		return sum;
	}

	/// <summary>
	/// a to the power b as e^(b ln a), so a must be positive.
	/// </summary>
	public static Float Pow(Float a, Float b)
	{
		return Exp(b * LogE(a, DEFAULT_PRECISION), DEFAULT_PRECISION);
	}

	/// <summary>
	/// Natural logarithm: a = m * 2^k with m in [1, 2), then ln a = k ln 2 + 2 atanh((m - 1) /
	/// (m + 1)). A value of zero or below throws ArgumentOutOfRangeException.
	/// </summary>
	public static Float LogE(Float a, int precision)
	{
		if (a.internal_value <= 0)
		{
			throw new ArgumentOutOfRangeException(nameof(a), "Log of a Float that is not positive");
		}
		long raw = a.internal_value;
		int k = 0;
		while (raw >= 2 * ONE)
		{
			raw >>= 1;
			k++;
		}
		while (raw < ONE)
		{
			raw <<= 1;
			k--;
		}
		Float m = new Float(raw);
		Float z = (m - unit) / (m + unit);
		Float z2 = z * z;
		Float power = z;
		Float sum = z;
		Float limit = Epsilon(precision);
		for (int n = 1; power > limit; n++)
		{
			power = power * z2;
			sum += power / New(2 * n + 1);
		}
		return sum * New(2) + s_Ln2 * New(k);
	}

	/// <summary>
	/// Logarithm of b to the base a.
	/// </summary>
	public static Float Log(Float a, Float b, int precision)
	{
		return LogE(b, precision) / LogE(a, precision);
	}

	public static Float Log10(Float a, int precision)
	{
		return LogE(a, precision) / s_Ln10;
	}

	public override string ToString()
	{
		return db_value.ToString(CultureInfo.InvariantCulture);
	}

	private int int_value => (int)(internal_value / ONE);

	/// <summary>
	/// 10^-precision, and never below one raw bit so that a series always ends.
	/// </summary>
	private static Float Epsilon(int precision)
	{
		long raw = ONE;
		for (int i = 0; i < precision && raw > 1; i++)
		{
			raw /= 10;
		}
		return new Float(Math.Max(raw, 1));
	}

	private static Float WrapDegree(Float degree)
	{
		long full = 360 * ONE;
		long raw = degree.internal_value % full;
		if (raw > full / 2)
		{
			raw -= full;
		}
		else if (raw < -full / 2)
		{
			raw += full;
		}
		return new Float(raw);
	}

	private static Float ToRadian(Float degree)
	{
		return WrapDegree(degree) * s_Pi / New(180);
	}

	private static Float[] BuildSinTable()
	{
		Float[] table = new Float[91];
		for (int i = 0; i <= 90; i++)
		{
			table[i] = Sin(New(i), DEFAULT_PRECISION);
		}
		return table;
	}
}
