/*
 * Extension methods that compute a difference between quality values and compare them, whether the
 * values are raw ints or the Quality enum, plus an equality test for UnitRace. Every method casts
 * its operands to int where needed and passes them to the CollectionUtil singleton, so the actual
 * ordering rule lives there. That instance must exist before any of these methods is called. The
 * overloads differ only in operand types: int pairs, mixed int and Quality, and Quality pairs all
 * reach the same comparison.
 */
using MongoDB.Bson.Serialization;
using Newtonsoft.Json;
using NLog;
using System.Runtime;
using System.Numerics;
using ETModel;
namespace ETHotfix
{
	/// <summary>
	/// 品质拓展方法
	/// </summary>
	public static class QualityExtension
	{
		//获取品质差
		public static int GetQualityDelta(this int lhs, int rhs)
		{
			// Arguments are passed in the given order, so the sign of the delta follows
			// CollectionUtil's convention for lhs against rhs.
			return SingleComponent<CollectionUtil>.Instance.GetQualityDelta(lhs, rhs);
		}
		public static int GetDelta(this Quality lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.GetQualityDelta((int)lhs, (int)rhs);
		}

		//比较大小
		public static bool IsQualityGreater(this int lhs, int rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreater(lhs, rhs);
		}
		/// <summary>
		/// Mixed overload: lets a stored int quality be checked against an enum constant without a
		/// cast at the call site.
		/// </summary>
		public static bool IsQualityGreater(this int lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreater(lhs, (int)rhs);
		}
		public static bool IsGreater(this Quality lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreater((int)lhs, (int)rhs);
		}

		public static bool IsQualityGreaterOrEqual(this int lhs, int rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreaterOrEqual(lhs, rhs);
		}
		public static bool IsQualityGreaterOrEqual(this int lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreaterOrEqual(lhs, (int)rhs);
		}
		public static bool IsGreaterOrEqual(this Quality lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualityGreaterOrEqual((int)lhs, (int)rhs);
		}

		public static bool IsQualitySmaller(this int lhs, int rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(lhs, rhs);
		}
		public static bool IsQualitySmaller(this int lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmaller(lhs, (int)rhs);
		}
		public static bool IsSmaller(this Quality lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmaller((int)lhs, (int)rhs);
		}

		public static bool IsQualitySmallerOrEqual(this int lhs, int rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmallerOrEqual(lhs, rhs);
		}
		public static bool IsQualitySmallerOrEqual(this int lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmallerOrEqual(lhs, (int)rhs);
		}
		public static bool IsSmallerOrEqual(this Quality lhs, Quality rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsQualitySmallerOrEqual((int)lhs, (int)rhs);
		}
	}

	public static class UnitRaceExtension
	{
		public static bool IsUnitRaceEqual(this UnitRace lhs, UnitRace rhs)
		{
			return SingleComponent<CollectionUtil>.Instance.IsUnitRaceEqual(lhs, rhs);
		}
	}
}
