/*
 * Holds battle lookup data: a number-to-string cache guarded by locks, and buff id sets that can
 * be read directly or through SpecialBuffs under the GanDian and YiChang keys. Awake builds both.
 * Each builder adds its own teardown to m_DisposeAction, and OnDisposed runs that action once and
 * then clears it, so the cache and sets are null after disposal.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class BattleValueAwakeSystem : AwakeSystem<BattleValueComponent>
	{
		public override void Awake(BattleValueComponent self)
		{
			self.Awake();
		}
	}

	/// <summary>
	/// 战斗数据相关，根据不同名词类型获取相应数据
	/// </summary>
	[HideInHierarchy()]
	public class BattleValueComponent : SingleComponent<BattleValueComponent>
	{
		/// <summary>
		/// 销毁时需要执行的清理操作
		/// </summary>
		private Action m_DisposeAction;
		/// <summary>
		/// 数字转字符串缓存
		/// </summary>
		private Dictionary<long, string> m_NumberStringCache;

		/// <summary>
		/// 在第一次击中目标时，赋予该目标一个标记“甘炽的骚动”
		/// </summary>
		public const int GanDian = 10001;
		/// <summary>
		/// 该状态下，法术伤害颠覆技能标记为异常颠覆的类型
		/// </summary>
		public const int YiChang = 10099;

		/// <summary>
		/// 异常颠覆情况下，哪些buff判定为异常颠覆
		/// 甘炽的骚动/伊欧丽卡的石化弹 + 异常buff 101/105
		/// </summary>
		public HashSet<int> YiChangList;
		/// <summary>
		/// Filled by InitSpecialBuff and read either directly or through SpecialBuffs[GanDian].
		/// </summary>
		public HashSet<int> GanDianList;
		
		/// <summary>
		/// 特殊buff列表
		/// 包含但不限于量化buff
		/// </summary>
		public Dictionary<int, HashSet<int>> SpecialBuffs;

		/// <summary>
		/// 初始化组件
		/// </summary>
		public void Awake()
		{
			// Each init step adds its teardown to m_DisposeAction, so OnDisposed tears down in
			// this same order: the string cache first, then the buff sets.
			InitStringCache();
			InitSpecialBuff();
		}

		protected override void OnDisposed()
		{
			m_DisposeAction?.Invoke();
			m_DisposeAction = null;
            base.OnDisposed();
		}

		private void InitStringCache()
		{
			m_DisposeAction += DisposeStringCache;
			m_NumberStringCache = new Dictionary<long, string>();
		}

		/// <summary>
		/// 清理组件
		/// </summary>
		private void DisposeStringCache()
		{
			// After this runs the cache field is null, so the conversion and clear methods, which
			// lock on it, must not be called once the component is disposed.
			lock (m_NumberStringCache)
			{
				m_NumberStringCache = null;
			}
		}
		
		/// <summary>
		/// int值转换为string
		/// </summary>
		/// <param name="number">int值</param>
		public string Int2Str(int number)
		{
			// Shares its cache with Long2Str because the int is widened to a long key, so
			// Int2Str(7) and Long2Str(7) return the same cached string; only the first call for a
			// number creates it.
			lock (m_NumberStringCache)
			{
				if (!m_NumberStringCache.ContainsKey(number))
				{
					string sign = number.ToString();
					m_NumberStringCache.Add(number, sign);
				}
				return m_NumberStringCache[number];
			}
		}
		
		/// <summary>
		/// long值转换为string
		/// </summary>
		/// <param name="number"></param>
		public string Long2Str(long number)
		{
			lock (m_NumberStringCache)
			{
				if (m_NumberStringCache.TryGetValue(number, out var value))
					return value;
				var sign = number.ToString();
				m_NumberStringCache.Add(number, sign);
				return sign;
			}
		}

		/// <summary>
		/// 清除字符串缓存
		/// </summary>
		public void ClearStringCache()
		{
			lock (m_NumberStringCache)
			{
				// Empties the cache but keeps the dictionary, so later conversions keep working
				// and rebuild entries on demand.
				m_NumberStringCache.Clear();
			}
		}
		
		/// <summary>
		/// 初始化特殊buff
		/// </summary>
		void InitSpecialBuff()
		{
			m_DisposeAction += DisposeSpecialBuff;
			// 定位法术两类特殊伤害颠覆 甘炽的骚动/伊欧丽卡的石化弹
			GanDianList = new HashSet<int>
			{
				110030298,
				140090299,
				170160199,
				901120199,
			};
			
			//定位颠覆 = 定位法术两类特殊伤害颠覆 + 异常buff
			YiChangList = new HashSet<int>{101,105};
			// YiChangList ends up holding 101, 105 and every GanDianList id; the HashSet ignores
			// any id that is already present.
			foreach (var id in GanDianList)
			{
				YiChangList.Add(id);
			}

			// The dictionary holds the same set instances, so a change to GanDianList or
			// YiChangList is also seen through SpecialBuffs.
			SpecialBuffs = new Dictionary<int, HashSet<int>>
			{
				{GanDian, GanDianList},
				{YiChang, YiChangList},
			};
		}
		
		/// <summary>
		/// 清理特殊buff
		/// </summary>
		void DisposeSpecialBuff()
		{
			YiChangList = null;
			GanDianList = null;
			SpecialBuffs = null;
		}
	}
}
