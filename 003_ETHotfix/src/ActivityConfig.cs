/*
 * Holds one row of an activity reward table. Subclasses override the virtual properties to read
 * their own columns. The built bonus list is split into a basic first entry and the remaining
 * "VIP" entries, and the row answers questions about price, unlocking and its sale window. Bonus
 * accessors call Initialize before reading m_BonusList, so bonuses are built lazily on first use.
 * Unlocking combines an optional time gate with ActivityUnlock's type/value rule, and sale checks
 * compare a time against SaleBegin/SaleEnd.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public class ActivityConfig : AServerBonusConfig
    {
        public const int None = 0;
        public const int First = 1;

        /// <summary>
        /// 无次数限制
        /// </summary>
        public const int NoLimit = -1;

        /// <summary>
        /// Holds the bonus entries from index 1 onward. It stays null when the row has no bonus or
        /// the built list has only one entry.
        /// </summary>
        protected List<BonusInfo> m_VipBonusList;

        public virtual int Loops { get; protected set; }

        /// <summary>
        /// 界面排序号
        /// </summary>
        public virtual int No { get; protected set; }

        /// <summary>
        /// 领取次数
        /// </summary>
        public virtual int Cond { get; protected set; }

        /// <summary>
        /// 条件类型
        /// </summary>
        public virtual int Sort { get; protected set; }

        public virtual string Desc { get; protected set; }

        public virtual string Name { get; protected set; }

        /// <summary>
        /// 消耗挑战担保
        /// </summary>
        public virtual int CostItem { get; protected set; }

        /// <summary>
        /// 直接购买钻石
        /// </summary>
        public virtual int Price { get; protected set; }

        public virtual string VipCheck { get; protected set; }

        /// <summary>
        /// 至尊礼包只能购买一次
        /// </summary>
        public virtual int VipCond { get; protected set; }

        /// <summary>
        /// 钻石消耗，仅个别活动使用
        /// </summary>
        public virtual int VipPrice { get; protected set; }

        /// <summary>
        /// 内购物品
        /// </summary>
        public virtual string Product { get; protected set; }

        /// <summary>
        /// True when a Product string is set, which ties the row to a charge entry looked up
        /// through ChargeConfigCategory.
        /// </summary>
        public bool IsCharge => !string.IsNullOrEmpty(Product);

        public ChargeConfig ChargeItem => ChargeConfigCategory.Instance.GetProduct(Product);

        /// <summary>
        /// 至尊礼包折扣
        /// </summary>
        public virtual int Worth { get; protected set; }

        public virtual string Icon { get; protected set; }

        public virtual string Slogan { get; protected set; }

        public virtual string Tips { get; protected set; }

        public virtual bool IsSpecial { get; protected set; }

        /// <summary>
        /// 是否显示特效
        /// </summary>
        public virtual bool Effect { get; protected set; }

        /// <summary>
        /// 自定义面板
        /// </summary>
        public virtual string Prefab { get; protected set; }

        public virtual bool Disabled { get; protected set; }

        public virtual int UnlockType { get; protected set; }

        public virtual int UnlockValue { get; protected set; }

        public virtual int UnlockTime { get; protected set; }

        public virtual int Reset { get; protected set; }

        /// <summary>
        /// Runs the base bonus building first, then copies every entry after the first into the VIP
        /// list. For example, a built list of 3 bonuses gives a VIP list of the 2 entries at
        /// indices 1 and 2.
        /// </summary>
        protected override void BuildBonus()
        {
            base.BuildBonus();
            if (!m_HasBonus)
            {
                return;
            }
            if (m_BonusList.Count > 1)
            {
                m_VipBonusList = m_BonusList.GetRange(1, m_BonusList.Count - 1);
            }
        }

        /// <summary>
        /// 默认奖励
        /// </summary>
        public BonusInfo GetBasicBonusInfo()
        {
            // Initialize makes sure the bonus list is built before index 0 is read, so the row
            // needs at least one built bonus.
            Initialize();
            return m_BonusList[0];
        }

        /// <summary>
        /// 至尊奖励
        /// </summary>
        public List<BonusInfo> GetVipBonusInfos()
        {
            Initialize();
            // Can return null when the row has exactly one bonus entry.
            return m_VipBonusList;
        }

        /// <summary>
        /// By default returns the full bonus list; subclasses may replace some entries.
        /// </summary>
        public virtual List<BonusInfo> GetFinalBonusInfos()
        {
            return GetBonusInfos();
        }

        /// <summary>
        /// When Product resolves to a charge entry, that entry's IsFree decides. Otherwise the row
        /// is free only when Price is 0. For example, an empty Product with Price 0 gives true, and
        /// with Price 50 gives false.
        /// </summary>
        public bool IsFree()
        {
            var product = Product;
            if (!string.IsNullOrEmpty(product))
            {
                var productItem = ChargeConfigCategory.Instance.GetProduct(product);
                if (productItem != null)
                {
                    return productItem.IsFree;
                }
            }
            return Price == 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNoLimit()
        {
            // A Cond equal to -1 means claims are unlimited.
            return Cond == NoLimit;
        }

        public ChargeConfig GetProduct()
        {
            return ChargeConfigCategory.Instance.GetProduct(Product);
        }

        /// <summary>
        /// An UnlockTime above 0 adds a time gate. With now left at -1, the current game time is
        /// used, and any time before UnlockTime fails without consulting ActivityUnlock. An
        /// UnlockTime of 0 or less skips the gate entirely.
        /// </summary>
        public virtual bool IsUnlock(Role role, long now = -1)
        {
            if (UnlockTime > 0)
            {
                if (now == -1) now = DateMgr.Game.Now;
                if (now < UnlockTime)
                {
                    return false;
                }
            }
            return ActivityUnlock.IsUnlock(role, UnlockType, UnlockValue);
        }

        /// <summary>
        /// 一键购买商品-2
        /// </summary>
        public virtual string Product2 { get; protected set; }

        /// <summary>
        /// 超值礼包生效时间
        /// </summary>
        public virtual int SaleBegin { get; protected set; }

        /// <summary>
        /// 超值礼包结束时间
        /// </summary>
        public virtual int SaleEnd { get; protected set; }

        /// <summary>
        /// 是否在超值礼包期间
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInSale()
        {
            return IsInSale(DateMgr.Game.Now);
        }

        /// <summary>
        /// 是否在超值礼包期间
        /// </summary>
        /// <param name="time"></param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsInSale(long time)
        {
            // The window is half-open, [SaleBegin, SaleEnd), and a SaleEnd of 0 or less means the
            // row has no sale. For example, with Begin 100 and End 200, time 100 gives true, 199
            // gives true and 200 gives false.
            return (SaleEnd > 0 && time >= SaleBegin && time < SaleEnd);
        }
    }
}
