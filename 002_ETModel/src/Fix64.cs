using System;
using System.Globalization;

/// <summary>
/// Deterministic fixed-point number for battle logic: Q32.32 on a long, so every peer computes
/// the same bits. internal_value is the raw scaled value (1.0 is 1 &lt;&lt; 32); New(long) takes
/// such a raw value, New(int) and New(double) take plain numbers.
/// </summary>
public struct Fix64 : IEquatable<Fix64>
{
	private const int FRACTIONAL_BITS = 32;
	private const long ONE = 1L << FRACTIONAL_BITS;

	public readonly long internal_value;

	public static readonly Fix64 zero = new Fix64(0);
	public static readonly Fix64 Zero = zero;
	public static readonly Fix64 one = new Fix64(ONE);
	public static readonly Fix64 _one = new Fix64(-ONE);
	public static readonly Fix64 hundred = new Fix64(100 * ONE);
	public static readonly Fix64 maximum = new Fix64(long.MaxValue);
	public static readonly Fix64 inverse_1_2 = new Fix64(ONE / 2);
	public static readonly Fix64 inverse_1_3 = new Fix64(ONE / 3);
	public static readonly Fix64 inverse_1_4 = new Fix64(ONE / 4);
	public static readonly Fix64 inverse_1_5 = new Fix64(ONE / 5);
	public static readonly Fix64 DECIMAL_DOT_1 = new Fix64(ONE / 10);
	public static readonly Fix64 DECIMAL_DOT_2 = new Fix64(ONE * 2 / 10);
	public static readonly Fix64 DECIMAL_DOT_3 = new Fix64(ONE * 3 / 10);
	public static readonly Fix64 DECIMAL_DOT_4 = new Fix64(ONE * 4 / 10);

	private Fix64(long raw)
	{
		internal_value = raw;
	}

	public static Fix64 New(long raw)
	{
		return new Fix64(raw);
	}

	public static Fix64 New(int value)
	{
		return new Fix64((long)value << FRACTIONAL_BITS);
	}

	public static Fix64 New(double value)
	{
		// A double times a power of two is exact, so the raw value is the same on every
		// machine; the cast drops what lies below 2^-32, toward zero.
		return new Fix64((long)(value * ONE));
	}

	/// <summary>
	/// The integer part, cut toward zero like a cast: 2.7 gives 2 and -2.7 gives -2.
	/// </summary>
	public int int_value => (int)(internal_value / ONE);

	public float flt_value => (float)((double)internal_value / ONE);

	public int RawInt()
	{
		return int_value;
	}

	public float ToFloat()
	{
		return flt_value;
	}

	/// <summary>
	/// The value for logs, rounded to digits decimal places; with trim, trailing zeros go.
	/// </summary>
	public string Format(int digits = 2, bool trim = true)
	{
		string text = Math.Round((double)internal_value / ONE, digits, MidpointRounding.AwayFromZero)
			.ToString("F" + digits, CultureInfo.InvariantCulture);
		if (trim && text.Contains('.'))
		{
			text = text.TrimEnd('0').TrimEnd('.');
		}
		return text;
	}

	/// <summary>
	/// A fraction shown as a percentage for logs: 0.125 gives "12.5%".
	/// </summary>
	public string ToPercent()
	{
		return (this * 100).Format() + "%";
	}

	public static implicit operator Fix64(int value)
	{
		return New(value);
	}

	public static implicit operator Fix64(double value)
	{
		return New(value);
	}

	public static explicit operator int(Fix64 value)
	{
		return value.int_value;
	}

	public static Fix64 operator +(Fix64 a, Fix64 b)
	{
		return new Fix64(a.internal_value + b.internal_value);
	}

	public static Fix64 operator -(Fix64 a, Fix64 b)
	{
		return new Fix64(a.internal_value - b.internal_value);
	}

	public static Fix64 operator -(Fix64 a)
	{
		return new Fix64(-a.internal_value);
	}

	public static Fix64 operator ++(Fix64 a)
	{
		return new Fix64(a.internal_value + ONE);
	}

	public static Fix64 operator *(Fix64 a, Fix64 b)
	{
		return new Fix64((long)(((Int128)a.internal_value * b.internal_value) >> FRACTIONAL_BITS));
	}

	/// <summary>
	/// The quotient is cut toward zero; a zero divisor throws DivideByZeroException.
	/// </summary>
	public static Fix64 operator /(Fix64 a, Fix64 b)
	{
		return new Fix64((long)(((Int128)a.internal_value << FRACTIONAL_BITS) / b.internal_value));
	}

	/// <summary>
	/// The remainder of a / b on the raw values, signed as a (7 % 3 is 1); a zero divisor throws
	/// DivideByZeroException.
	/// </summary>
	public static Fix64 operator %(Fix64 a, Fix64 b)
	{
		return new Fix64(a.internal_value % b.internal_value);
	}

	public static bool operator ==(Fix64 a, Fix64 b)
	{
		return a.internal_value == b.internal_value;
	}

	public static bool operator !=(Fix64 a, Fix64 b)
	{
		return a.internal_value != b.internal_value;
	}

	public static bool operator <(Fix64 a, Fix64 b)
	{
		return a.internal_value < b.internal_value;
	}

	public static bool operator >(Fix64 a, Fix64 b)
	{
		return a.internal_value > b.internal_value;
	}

	public static bool operator <=(Fix64 a, Fix64 b)
	{
		return a.internal_value <= b.internal_value;
	}

	public static bool operator >=(Fix64 a, Fix64 b)
	{
		return a.internal_value >= b.internal_value;
	}

	public static Fix64 Abs(Fix64 value)
	{
		return value.internal_value < 0 ? -value : value;
	}

	public static Fix64 Min(Fix64 a, Fix64 b)
	{
		return a < b ? a : b;
	}

	public static Fix64 Max(Fix64 a, Fix64 b)
	{
		return a > b ? a : b;
	}

	public static Fix64 Clamp(Fix64 value, Fix64 min, Fix64 max)
	{
		if (value < min)
		{
			return min;
		}
		return value > max ? max : value;
	}

	public static Fix64 Clamp01(Fix64 value)
	{
		return Clamp(value, zero, one);
	}

	/// <summary>
	/// The largest whole number not above the value: -2.5 gives -3.
	/// </summary>
	public static Fix64 Floor(Fix64 value)
	{
		return new Fix64(value.internal_value & ~(ONE - 1));
	}

	/// <summary>
	/// Square root, rounded down to the last raw bit. A negative value throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static Fix64 Sqrt(Fix64 value)
	{
		if (value.internal_value < 0)
		{
			throw new ArgumentOutOfRangeException(nameof(value), "Sqrt of a negative Fix64");
		}
		// sqrt(raw / 2^32) * 2^32 = sqrt(raw * 2^32), taken as an integer square root.
		return new Fix64((long)ISqrt((UInt128)value.internal_value << FRACTIONAL_BITS));
	}

	private static ulong ISqrt(UInt128 n)
	{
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
		return (ulong)result;
	}

	public bool Equals(Fix64 other)
	{
		return internal_value == other.internal_value;
	}

	public override bool Equals(object obj)
	{
		return obj is Fix64 other && internal_value == other.internal_value;
	}

	public override int GetHashCode()
	{
		return internal_value.GetHashCode();
	}

	public override string ToString()
	{
		return ((double)internal_value / ONE).ToString(CultureInfo.InvariantCulture);
	}
}
