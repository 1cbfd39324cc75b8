/*
 * Wraps an AttrInfo with a display State (Normal, Grow or New) and a sort Index, for the per-level
 * lists built by AdventureConfigCategory. Clone resets State to Normal.
 */
using System;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// 达到某个等级解锁的属性
	/// </summary>
	public class VipAttrInfo
	{
		/// <summary>
		/// 普通无变化属性
		/// </summary>
		public const int Normal = 0;

		/// <summary>
		/// 已有属性的飘升
		/// </summary>
		public const int Grow = 1;

		/// <summary>
		/// 新属性
		/// </summary>
		public const int New = 2;

		/// <summary>
		/// 类型
		/// </summary>
		public int State;

		/// <summary>
		/// 排序
		/// </summary>
		public int Index;
		
		/// <summary>
		/// 配置
		/// </summary>
		public AttrInfo Data;
		
		public bool IsGrow => State == Grow;

		public bool IsNew => State == New;

		public bool IsNormal => State == Normal;

		public static VipAttrInfo Create(AttrInfo attr, int index, int state)
		{
			return new VipAttrInfo() { Data = attr, Index = index, State = state };
		}

		public VipAttrInfo Clone()
		{
			return Create(Data.Clone(), Index, Normal);
		}

		public override string ToString()
		{
			return $"{Index}:{State}:{Data}";
		}
		
		public static ulong GetSortScore(VipAttrInfo data)
		{
			ulong b = 0;
			// Index takes 10 bits (0 to 1023) starting at bit 0, and State takes the 3 bits
			// starting at bit 10.
			SortHelper.SetSortValueBits(ref b, 0, 10, data.Index);
			SortHelper.SetSortValueBits(ref b, 10, 3, data.State, false);
			return b;
		}
	}
}
