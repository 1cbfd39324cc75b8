using System;

/// <summary>
/// Deterministic 3D position or offset on Fix64 components. The battle plane is x and y; z is a
/// depth for drawing order.
/// </summary>
public struct Fix3 : IEquatable<Fix3>
{
	public Fix64 x;
	public Fix64 y;
	public Fix64 z;

	public static readonly Fix3 zero = New(0, 0, 0);
	public static readonly Fix3 one = New(1, 1, 1);
	public static readonly Fix3 up = New(0, 1, 0);
	public static readonly Fix3 left = New(-1, 0, 0);
	public static readonly Fix3 right = New(1, 0, 0);

	public Fix3(Fix64 x, Fix64 y, Fix64 z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Fix3(Fix64 x, Fix64 y) : this(x, y, Fix64.zero)
	{
	}

	public static Fix3 New(Fix64 x, Fix64 y, Fix64 z)
	{
		return new Fix3(x, y, z);
	}

	public static Fix3 New(Fix64 x, Fix64 y)
	{
		return new Fix3(x, y);
	}

	public UnityEngine.Vector3 Vector3 => new UnityEngine.Vector3(x.flt_value, y.flt_value, z.flt_value);

	public UnityEngine.Vector2 Vector2 => new UnityEngine.Vector2(x.flt_value, y.flt_value);

	/// <summary>
	/// The unit vector in the same direction, over all three axes; the zero vector stays zero.
	/// </summary>
	public Fix3 normalized
	{
		get
		{
			Fix64 length = Fix64.Sqrt(x * x + y * y + z * z);
			if (length == Fix64.zero)
			{
				return zero;
			}
			return New(x / length, y / length, z / length);
		}
	}

	/// <summary>
	/// Length in the battle plane: z is left out.
	/// </summary>
	public Fix64 magnitude2 => Fix64.Sqrt(x * x + y * y);

	/// <summary>
	/// Distance in the battle plane: z is left out.
	/// </summary>
	public static Fix64 Distance2(Fix3 a, Fix3 b)
	{
		return (a - b).magnitude2;
	}

	public static implicit operator Fix3(UnityEngine.Vector3 v)
	{
		return New(v.x, v.y, v.z);
	}

	public static Fix3 operator +(Fix3 a, Fix3 b)
	{
		return New(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Fix3 operator -(Fix3 a, Fix3 b)
	{
		return New(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Fix3 operator *(Fix3 a, Fix64 d)
	{
		return New(a.x * d, a.y * d, a.z * d);
	}

	public static Fix3 operator *(Fix64 d, Fix3 a)
	{
		return a * d;
	}

	public static bool operator ==(Fix3 a, Fix3 b)
	{
		return a.x == b.x && a.y == b.y && a.z == b.z;
	}

	public static bool operator !=(Fix3 a, Fix3 b)
	{
		return !(a == b);
	}

	public bool Equals(Fix3 other)
	{
		return this == other;
	}

	public override bool Equals(object obj)
	{
		return obj is Fix3 other && this == other;
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(x, y, z);
	}

	public override string ToString()
	{
		return $"({x}, {y}, {z})";
	}
}
