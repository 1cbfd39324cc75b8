// Stands in for the engine's UnityEngine.Vector2Int: a 2D integer grid position.
using System;

namespace UnityEngine
{
	public struct Vector2Int : IEquatable<Vector2Int>
	{
		public int x;
		public int y;

		public static Vector2Int zero => new Vector2Int(0, 0);

		public Vector2Int(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2Int operator +(Vector2Int a, Vector2Int b)
		{
			return new Vector2Int(a.x + b.x, a.y + b.y);
		}

		public static bool operator ==(Vector2Int a, Vector2Int b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2Int a, Vector2Int b)
		{
			return !(a == b);
		}

		public bool Equals(Vector2Int other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			return obj is Vector2Int other && this == other;
		}

		public override int GetHashCode()
		{
			// HashCode.Combine is seeded per process, so these hashes change between runs, while
			// Unity's are fixed.
			return HashCode.Combine(x, y);
		}

		public override string ToString()
		{
			return $"({x}, {y})";
		}
	}
}
