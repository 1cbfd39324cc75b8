/*
 * Defines theme offer rows and their category. IThemeConfig decides unlocking from theme progress
 * or role conditions. ThemeConfig adds pricing, a split of bonuses into basic and VIP parts,
 * custom gift lookup and a sale window. ThemeConfigCategory indexes rows per loop and then by No.
 * RefreshSaleItems merges overlapping sale windows into sorted groups, which GetSaleItem and
 * IsInSale query by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	[Serializable]
	public class IThemeConfig : AServerBonusConfig
    {
		/// <summary>
		/// 编号
		/// </summary>
		public virtual int No { get; protected set; }

		/// <summary>
		/// 条件（购买/完成）
		/// </summary>
		public virtual int Cond { get; protected set; }

		/// <summary>
		/// 条件参数
		/// </summary>
		public virtual int Cond2 { get; protected set; }

		/// <summary>
		/// 解锁条件类型
		/// </summary>
		public virtual int UnlockType { get; protected set; }

		/// <summary>
		/// 解锁条件值
		/// </summary>
		public virtual int UnlockValue { get; protected set; }

		/// <summary>
		/// 是否禁用?
		/// </summary>
		public virtual bool Disabled { get; protected set; }
		
		// 是否解锁
		public bool IsUnlock(Role role, Theme theme = null)
		{
			// A disabled row never unlocks, whatever the role or theme.
			if (Disabled) return false;

			// Without a theme, param stays 0 and every unlock type goes to ActivityUnlock. With a
			// theme, the start-time and progress types pass the theme's value as param.
			var param = 0L;
			if (theme != null)
			{
				switch (UnlockType)
				{
					case Unlock.Role.StartTime:
						param = theme.StartTime;
						break;
					case Unlock.Role.ProgValue:
					case Unlock.Role.QueryValue:
						param = theme.ProgValue;
						break;
					case Unlock.Role.NoPurchase:
						// The purchase types answer directly from whether the previous entry is
						// sold out; a row with No 3 checks IsSellout(2). The second type also
						// needs role level at least UnlockValue.
						return theme.IsSellout(No - 1);
					case Unlock.Role.NoPurchaseAndLevel:
						return theme.IsSellout(No - 1) && role.Level >= UnlockValue;
				}
			}

			return ActivityUnlock.IsUnlock(role, UnlockType, UnlockValue, param);
		}
    }

    [Serializable]
    public class ThemeConfig : IThemeConfig
    {
	    public const int None = 0;
	    public const int First = 1;
	    /// <summary>
	    /// IsNoLimit compares Cond against this value.
	    /// </summary>
	    public const int NoLimit = -1;

	    /// <summary>
		/// 轮回id  0无轮回  1第一轮  2第二轮 ........  下一轮由领取重置倒计时出发进行刷新
		/// </summary>
		public virtual int Loops { get; protected set; }

	    /// <summary>
	    /// 重置时间（小时）
	    /// </summary>
	    public virtual int Reset { get; protected set; }

	    /// <summary>
	    /// 名称
	    /// </summary>
	    public virtual string Name { get; protected set; }

		/// <summary>
		/// 描述
		/// </summary>
		public virtual string Desc { get; protected set; }

		/// <summary>
		/// 图标
		/// </summary>
		public virtual string Icon { get; protected set; }

        /// <summary>
        /// 价格
        /// </summary>
        public virtual int Price { get; protected set; }

		/// <summary>
		/// 商品Id
		/// </summary>
		public virtual string Product { get; protected set; }
	    /// <summary>
	    /// A row counts as a charge product only when Product is non-empty. ChargeItem looks the
	    /// product up again on every access.
	    /// </summary>
	    public virtual bool IsCharge => !string.IsNullOrEmpty(Product);

	    public ChargeConfig ChargeItem => ChargeConfigCategory.Instance.GetProduct(Product);

	    /// <summary>
	    /// 显示价格
	    /// </summary>
	    public virtual int Worth { get; protected set; }

	    /// <summary>
	    /// 贴示
	    /// </summary>
	    public virtual string Tips { get; protected set; }

	    /// <summary>
	    /// 特殊效果
	    /// </summary>
	    public virtual bool Effect { get; protected set; }

	    /// <summary>
	    /// 排列顺序
	    /// </summary>
	    public virtual int Sort { get; protected set; }

	    /// <summary>
	    /// 自选礼包
	    /// </summary>
	    public virtual int[] Custom { get; protected set; }

	    /// <summary>
	    /// After the base builds the bonus list, every entry after the first becomes the VIP list.
	    /// With 4 entries, GetRange(1, 3) takes entries 1 to 3. With one entry or no bonus,
	    /// m_VipBonusList stays null.
	    /// </summary>
	    protected override void BuildBonus()
        {
            base.BuildBonus();
            if (!m_HasBonus) return;
            if (m_BonusList.Count > 1)
                m_VipBonusList = m_BonusList.GetRange(1, m_BonusList.Count - 1);
        }

	    protected List<BonusInfo> m_VipBonusList;

	    /// <summary>
	    /// Calls Initialize so the lazily built list exists. Index 0 is the basic bonus, and it
	    /// throws on an empty list.
	    /// </summary>
	    public BonusInfo GetBasicBonusInfo()
	    {
		    Initialize();
		    return m_BonusList[0];
	    }
	    
	    public  List<BonusInfo> GetVipBonusInfos()
	    {
		    Initialize();
		    return m_VipBonusList;
	    }
	    /// <summary>
	    /// This is the second bonus overall. It needs at least two bonuses, since otherwise
	    /// m_VipBonusList is null.
	    /// </summary>
	    public BonusInfo GetFirstVipBonus()
	    {
		    Initialize();
		    return m_VipBonusList[0];
	    }
	    public virtual List<BonusInfo> GetFinalBonusInfos()
	    {
		    return GetBonusInfos();
	    }

        /// <summary>
        /// Charge products defer to the charge config's IsFree. Other rows are free only when Price
        /// is 0.
        /// </summary>
        public bool IsFree()
        {
			if (IsCharge)
				return ChargeItem.IsFree;
            return Price == 0;
        }
        
        /// <summary>
        /// Asks customGift for slots 1 through Custom.Length, which are 1-based, and skips slots
        /// that return null. A null Custom yields an empty list.
        /// </summary>
        public List<BonusInfo> GetCustomBonusInfos(ThemeCustomGift customGift, int no)
        {
            var com = new List<BonusInfo>();
            var num = Custom?.Length ?? 0;
            for (var i = 1; i <= num; ++i)
            {
                var bi = customGift.GetCustomBonus(no, i);
                if (bi != null)
                    com.Add(bi);
            }

            return com;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNoLimit()
        {
	        return Cond == NoLimit;
        }
        
		
		/// <summary>
		/// 销售开始
		/// </summary>
		public virtual int SaleBegin { get; protected set; }

		/// <summary>
		/// 销售结束
		/// </summary>
		public virtual int SaleEnd { get; protected set; }

		/// <summary>
		///  消耗物品列表
		/// </summary>
		public virtual int[] CostItems { get; protected set; }

		/// <summary>
		///  消耗物品数量
		/// </summary>
		public virtual int[] CostNums { get; protected set; }

		/// <summary>
		///  组
		/// </summary>
		public virtual int Group { get; protected set; }
		
		/// <summary>
		/// 礼包Id(配置表里不同的礼包价格可能完全相同，故通过Id区分)
		/// </summary>
		public virtual string Product2 { get; protected set; }

		/// <summary>
		/// Only SaleEnd is checked: it must be positive and later than now. SaleBegin plays no part
		/// here.
		/// </summary>
		public bool IsInSale()
		{
			return SaleEnd > 0 && DateMgr.Game.Now < SaleEnd;
		}

		public bool IsInSale(long time)
		{
			return SaleEnd > 0 && time < SaleEnd;
		}
		
		/// <summary>
		/// CostItems and CostNums are paired by position. An index beyond either array throws.
		/// </summary>
		public int GetCostItem(int index = 0)
		{
			return CostItems[index];
		}

		public int GetCostNum(int index = 0)
		{
			return CostNums[index];
		}
		
		/// <summary>
		/// During the sale window the alternate Product2 is used; otherwise Product is used.
		/// </summary>
		public ChargeConfig GetProduct()
		{
			if (IsInSale())
				return ChargeConfigCategory.Instance.GetProduct(Product2);
			return ChargeConfigCategory.Instance.GetProduct(Product);				
		}
	}
	
	/// <summary>
	/// A merged sale window together with every row folded into it.
	/// </summary>
	public class ThemeSaleItem
	{
		public int BeginTime;
		public int EndTime;

		public List<ThemeConfig> Datas = new List<ThemeConfig>();
	}

	public abstract class ThemeConfigCategory : ACategory<ThemeConfig>
	{
		/// <summary>
		/// Counts distinct Loops values, including 0.
		/// </summary>
		public int MaxLoops => m_LoopsDict.Count;
		
		//  Map Loop->Dict
		protected Dictionary<int, Dictionary<int,ThemeConfig>> m_LoopsDict;

		// Map Loop->Max No
		protected Dictionary<int, int> m_MaxNoDict;

		// Map Loop->Max Id
		protected Dictionary<int, int> m_MaxIdDict;

		// Map Loop->FirstId
		protected Dictionary<int, int> m_FirstIdDict;
		
		// 记录销售时间
		protected List<ThemeSaleItem> m_SaleItems;

		/// <summary>
		/// The first row seen for a loop seeds its max No, max Id and first Id. Later rows only
		/// raise the two maxima, so first Id is the first enumerated row, not the smallest Id. For
		/// example, rows 11, 12 and 13 with No 1 to 3 give max No 3, max Id 13 and first Id 11. A
		/// duplicate No within one loop makes Add throw.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();

			m_LoopsDict = new Dictionary<int, Dictionary<int,ThemeConfig>>();
			m_MaxNoDict = new Dictionary<int, int>();
			m_MaxIdDict = new Dictionary<int, int>();
			m_FirstIdDict = new Dictionary<int, int>();

			foreach (var kv in dict)
			{
				var itemLoops = kv.Value.Loops;
				if (!m_LoopsDict.TryGetValue(itemLoops, out var itemDict))
				{
					itemDict = new Dictionary<int, ThemeConfig>();
					m_LoopsDict.Add(itemLoops, itemDict);
					m_MaxNoDict.Add(itemLoops, kv.Value.No);
					m_MaxIdDict.Add(itemLoops, kv.Value.Id);
					m_FirstIdDict.Add(itemLoops, kv.Value.Id);
				}
				itemDict.Add(kv.Value.No, kv.Value);
				
				if (kv.Value.No > m_MaxNoDict[itemLoops])
					m_MaxNoDict[itemLoops] = kv.Value.No;

				if (kv.Value.Id > m_MaxIdDict[itemLoops])
					m_MaxIdDict[itemLoops] = kv.Value.Id;
			}
		}
		
		/// <summary>
		/// An unknown loop returns null. The Theme overloads use loop 0 for a null theme.
		/// </summary>
		public ThemeConfig GetConfig(int no, int loopsType = 0)
		{
			if (m_LoopsDict.TryGetValue(loopsType, out var itemDict))
			{
				return itemDict.GetValue(no);
			}
			return null;
		}

		public ThemeConfig GetConfig(Theme theme, int no)
		{
			return GetConfig(no, theme == null ? 0 : theme.GetLoopsType());
		}

		public ThemeConfig GetFirst(int loopsType = 0)
		{
			if (m_FirstIdDict.TryGetValue(loopsType, out var itemInt))
			{
				return Get(itemInt);
			}
			return null;
		}
		
		public ThemeConfig GetFirst(Theme theme)
		{
			return GetFirst(theme == null ? 0 : theme.GetLoopsType());
		}
		
		public int GetMaxNo(int loopsType = 0)
		{
			return m_MaxNoDict.GetValue(loopsType);
		}
		
		public int GetMaxNo(Theme theme)
		{
			return GetMaxNo(theme == null ? 0 : theme.GetLoopsType());
		}
		
		public ThemeConfig GetLast(int loopsType = 0)
		{
			if (m_MaxIdDict.TryGetValue(loopsType, out var itemInt))
			{
				return Get(itemInt);
			}
			return null;
		}
		
		public ThemeConfig GetLast(Theme theme)
		{
			return GetLast(theme == null ? 0 : theme.GetLoopsType());
		}

		public Dictionary<int, ThemeConfig> GetConfigs(int loopsType = 0)
		{
			return m_LoopsDict.GetValue(loopsType);
		}
		
		public Dictionary<int, ThemeConfig> GetConfigs(Theme theme)
		{
			return GetConfigs(theme == null ? 0 : theme.GetLoopsType());
		}
		
		/// <summary>
		/// Rows with SaleEnd of 0 or less are skipped. Each remaining row joins the first group
		/// whose range it touches, bounds inclusive, and widens that group; otherwise it starts a
		/// new group. For example, [10,20], [15,30] and [40,50] give [10,30] holding two rows, plus
		/// [40,50]. GetSaleItem and IsInSale read m_SaleItems, so this must run first.
		/// </summary>
		protected void RefreshSaleItems()
		{
			m_SaleItems = new List<ThemeSaleItem>();
			foreach (var item in dict.Values)
			{
				if(item.SaleEnd<=0)continue;
				var xIsCross= false;
				foreach (var saleItem in m_SaleItems)
				{
					if (item.SaleBegin <= saleItem.EndTime && item.SaleEnd >= saleItem.BeginTime)
					{
						xIsCross = true;
						saleItem.BeginTime = Math.Min(saleItem.BeginTime , item.SaleBegin);
						saleItem.EndTime = Math.Max(saleItem.EndTime, item.SaleEnd);
						saleItem.Datas.Add(item);
						break;
					}
				}
				if (!xIsCross)
				{
					var saleItem = new ThemeSaleItem()
					{
						BeginTime = item.SaleBegin,
						EndTime = item.SaleEnd
					};
					saleItem.Datas.Add(item);
					m_SaleItems.Add(saleItem);
				}
			}
			
			// The comparer sorts groups by ascending BeginTime, which lets GetSaleItem stop early.
			m_SaleItems.SortQ((lhs, rhs) =>
			{
				return lhs.BeginTime - rhs.BeginTime;
			}, true);
		}
		
		/// <summary>
		/// A negative time means now. The scan stops at the first group starting after time and
		/// returns the first group whose EndTime is still ahead. With groups [10,30] and [40,50],
		/// time 35 gives null and time 45 gives the second group.
		/// </summary>
		public ThemeSaleItem GetSaleItem(long time = -1L)
		{
			if (time < 0L) time = DateMgr.Game.Now;
			
			foreach (var item in m_SaleItems)
			{
				if (time < item.BeginTime)
					break;
				if (item.EndTime > time)
					return item;
			}
			return null;
		}
		
		/// <summary>
		/// True when some row in the current group still has SaleEnd after time and unlocks for the
		/// role. No theme is passed, so the unlock param is 0.
		/// </summary>
		public bool IsInSale(Role role, long time = -1L)
		{
			if (time < 0L) time = DateMgr.Game.Now;
			var dataItem = GetSaleItem(time);
			if (dataItem != null)
			{
				foreach (var item in dataItem.Datas)
				{
					if (item.SaleEnd > time && item.IsUnlock(role))
						return true;
				}
			}
			return false;
		}
	}
}
