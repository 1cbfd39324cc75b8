/*
 * Models per-role state for themed events. The abstract Theme keeps times, loop step and count,
 * VIP flags and up to three progress values in the entity's DData. It takes its numeric ID from
 * the index on creation and holds a ProgFragValue that each constructor points at one of the
 * shared static descriptors. Most subclasses only forward the constructor; they differ by base
 * class, by the interfaces they implement, by a different ProgFragValue, by an overridden progress
 * getter, or by added fields and static flag descriptors. Because base constructors run first, a
 * subclass constructor that assigns ProgFragValue replaces whatever its bases set.
 */
using System;

namespace ETModel
{
    /// <summary>
    /// 主题活动
    /// </summary>
    public abstract class Theme : IRoleEntity
    {
        /// <summary>
        /// 活动Id
        /// </summary>
        public int ID { get; protected set; }

        #region 活动数据

        /// <summary>
        /// 开启时间
        /// </summary>
        public long StartTime { get => GetLong("st"); set => SetLong("st", value); }

        /// <summary>
        /// 结束时间
        /// </summary>
        public long EndTime { get => GetLong("et"); set => SetLong("et", value); }

        /// <summary>
        /// 循环活动阶段
        /// </summary>
        public int Step { get => GetInt("sc"); set => SetInt("sc", value); }

        /// <summary>
        /// 活动循环次数
        /// </summary>
        public int Loops { get => GetInt("lp"); set => SetInt("lp", value); }


        /// <summary>
        /// 是否已激活VIP(非限时购买)
        /// </summary>
        public bool IsVip { get => GetBoolean("vip"); set => SetBoolean("vip", value); }

        /// <summary>
        /// 激活类型
        /// </summary>
        public int GroupVip { get => GetInt("gvip"); set => SetInt("gvip", value); }

        /// <summary>
        /// 是否已激活VIP(限时购买)
        /// </summary>
        public bool IsBuyVip { get => GetBoolean("vip0"); set => SetBoolean("vip0", value); }

        /// <summary>
        /// 激活类型
        /// </summary>
        public int BuyGroupVip { get => GetInt("vip1"); set => SetInt("vip1", value); }

        #endregion

        #region 进度相关

        /// <summary>
        /// Assigned along the constructor chain: Theme sets s_ProgValue2, ThemeGift and ThemeMixed
        /// set s_ProgValue6, and ThemeShop sets s_ProgValue8. Subclasses inherit the choice, so
        /// ThemeHeroDraw and ThemeWishDraw use s_ProgValue6.
        /// </summary>
        public FragmentValue32 ProgFragValue;

        // 因为进度有时会很大，为了兼容以前的版本，还是继续使用int
        public virtual int ProgValue { get => GetInt("pv"); set => SetInt("pv", value); }
        public virtual int ProgValue2 { get => GetInt("pv2"); set => SetInt("pv2", value); }
        public virtual int ProgValue3 { get => GetInt("pv3"); set => SetInt("pv3", value); }
        /// <summary>
        /// The long accessors use the same "pv", "pv2" and "pv3" keys as the int ones, so each pair
        /// shares one stored value.
        /// </summary>
        public virtual long LongProgValue { get => GetLong("pv"); set => SetLong("pv", value); }
        public virtual long LongProgValue2 { get => GetLong("pv2"); set => SetLong("pv2", value); }
        public virtual long LongProgValue3 { get => GetLong("pv3"); set => SetLong("pv3", value); }
        public virtual int ShareProgValue { get => GetInt("sv"); set => SetInt("sv", value); }
        public bool NewFlag { get => GetBoolean("n"); set => CompareSetBoolean("n", value, false); }
        public int TaskStep { get => GetInt("tc"); set => SetInt("tc", value); }

        /// <summary>
        /// v1.48:
        /// 进度值1-3
        /// 数据库仍使用之前的key  pv  pv2  pv3
        /// 正常情况下值一 = pv 值二 =pv2 ....
        /// 在两种情况下值不一致
        /// 1. 有些活动（如名册）涉及 重复进度保存  仅使用后面两位数
        /// 2. 不重置的活动 在一个进度不够保存的情况下（如充值 + 名将登场 共用）  = 前两位数
        /// </summary>
        public virtual long ProgLong1
        {
            // ProgValue is virtual, so in ThemeSign and ThemeVipLogin this floor is their computed
            // day count rather than the raw "pv".
            get
            {
                // Reading can write. If the stored pl1 is below ProgValue, pl1 is first raised to
                // it: with pl1 at 3 and ProgValue at 5 the getter stores and returns 5, and with
                // pl1 at 12 it returns 12 unchanged.
                if (GetLong("pl1") < ProgValue)
                    SetLong("pl1", ProgValue);
                return GetLong("pl1");
            }
            set => SetLong("pl1", value);
        }
        public virtual long ProgLong2
        {
            get
            {
                // The same rule applies here. Since ThemeDaysCharged reads a missing pv2 as 1, a
                // pl2 below 1 is raised to 1 on read.
                if (GetLong("pl2") < ProgValue2)
                    SetLong("pl2", ProgValue2);
                return GetLong("pl2");
            }
            set => SetLong("pl2", value);
        }
        public virtual long ProgLong3
        {
            get
            {
                // The same raise-on-read applies to the third value, with ProgValue3 as the floor.
                if (GetLong("pl3") < ProgValue3)
                    SetLong("pl3", ProgValue3);
                return GetLong("pl3");
            }
            set => SetLong("pl3", value);
        }

        #endregion

        #region 记录标志
        /// <summary>
        /// All five descriptors take the same first argument "0a" and differ only in the second;
        /// ProgFragValue holds whichever one a theme type uses.
        /// </summary>
        protected static readonly FragmentValue32 s_ProgValue2 = new FragmentValue32("0a", 2); // 2位
        protected static readonly FragmentValue32 s_ProgValue4 = new FragmentValue32("0a", 4); // 4位
        protected static readonly FragmentValue32 s_ProgValue6 = new FragmentValue32("0a", 6); // 6位
        protected static readonly FragmentValue32 s_ProgValue8 = new FragmentValue32("0a", 8); // 8位
        protected static readonly FragmentValue32 s_ProgValue16 = new FragmentValue32("0a", 16); // 16位
        #endregion

        #region 奖励领取

        /// <summary>
        /// The base flag descriptors take the first arguments "0b" to "0g". The subclass
        /// descriptors start at "0k" (plus "0L"), so none reuses a base argument.
        /// </summary>
        public static readonly BitFlagValue32 BonusFlag = new BitFlagValue32("0b", 1);
        public static readonly BitFlagValue32 VipBonusFlag = new BitFlagValue32("0c", 1);
        public static readonly BitFlagValue32 TaskBonusFlag = new BitFlagValue32("0d", 1);
        public static readonly BitFlagValue32 TaskVipBonusFlag = new BitFlagValue32("0e", 1);
        public static readonly FragmentValue32 TaskProgValue = new FragmentValue32("0f", 10); // 10位
        public static readonly BitFlagValue32 FreeBonusFlag = new BitFlagValue32("0g", 1);

        #endregion

        /// <summary>
        /// Passes true as the base isDirty argument and sets the default s_ProgValue2 before any
        /// subclass constructor body runs.
        /// </summary>
        public Theme(DContainer container, string index, DData db) : base(container, index, db, true)
        {
            ProgFragValue = s_ProgValue2;
        }

        /// <summary>
        /// 实际活动天数加1
        /// </summary>
        public virtual int StepDays => Step + 1;

        protected override void OnCreated()
        {
            // Reads the m_Index field directly; its text must be a decimal integer or int.Parse
            // throws.
            ID = int.Parse(m_Index);
        }
    }

    #region 非循环类

    /// <summary>
    /// 普通活动
    /// </summary>
    public class ThemeCommon : Theme
    {
        /// <summary>
        /// Adds nothing, giving a concrete type for the plain case.
        /// </summary>
        public ThemeCommon(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 可发送奖励的活动
    /// </summary>
    public class ThemeRewardable : Theme, IPlayRewardable
    {
        /// <summary>
        /// Differs from Theme only by implementing IPlayRewardable, which ThemeCharged, ThemeVip,
        /// ThemePresent, ThemeRush, ThemeSign, ThemeMixed and the other rewardable themes inherit.
        /// </summary>
        public ThemeRewardable(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 成长之路
    /// </summary>
    public class ThemeMain : Theme
    {
        /// <summary>
        /// 只有成长之路使用 是否已经返还过亏损部分
        /// </summary>
        public bool IsLossPaid { get => GetBoolean("p1"); set => SetBoolean("p1", value); }

        /// <summary>
        /// 等级礼包
        /// </summary>
        public static readonly BitFlagValue32 PackFlag = new BitFlagValue32("0k", 1);

        /// <summary>
        /// Adds IsLossPaid under "p1" and the PackFlag descriptor. An entity has a single type, and
        /// sibling classes use "p1" for unrelated fields of their own.
        /// </summary>
        public ThemeMain(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 周卡
    /// </summary>
    public class ThemeWeekCard : Theme, IShopPurchasable
    {
        /// <summary>
        /// Only marks the theme as IShopPurchasable; its progress stays on s_ProgValue2.
        /// </summary>
        public ThemeWeekCard(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 充值活动
    /// </summary>
    public class ThemeCharged : ThemeRewardable
    {
        /// <summary>
        /// Inherits IPlayRewardable from ThemeRewardable and adds nothing.
        /// </summary>
        public ThemeCharged(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 每日充值活动
    /// </summary>
    public class ThemeDailyCharged : ThemeCharged
    {
        public ThemeDailyCharged(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 计日充值活动
    /// </summary>
    public class ThemeDaysCharged : ThemeCharged
    {
        /// <summary>
        /// pv2 reads as 1 when the key is absent instead of the base default; the setter still
        /// writes the raw value.
        /// </summary>
        public override int ProgValue2 { get => GetInt("pv2", 1); set => SetInt("pv2", value); }

        public ThemeDaysCharged(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 活动礼包
    /// </summary>
    public class ThemeGift : Theme, IShopPurchasable
    {
        public ThemeGift(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Replaces the default with s_ProgValue6, which ThemeGiftTask, ThemeGiftDailyTask,
            // ThemeHeroDraw and ThemeWishDraw inherit.
            ProgFragValue = s_ProgValue6;
        }
    }

    /// <summary>
    /// 任务礼包
    /// </summary>
    public class ThemeGiftTask : ThemeGift
    {
        public ThemeGiftTask(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 每日任务礼包
    /// </summary>
    public class ThemeGiftDailyTask : ThemeGiftTask
    {
        public ThemeGiftDailyTask(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 魔幻商店
    /// </summary>
    public class ThemeShop : Theme, IShopExchangeable
    {
        public ThemeShop(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Replaces the default with s_ProgValue8 for every shop theme below it: ThemePlayShop,
            // ThemeShopGroup, ThemeShopLevel and ThemeShopAutoLevel.
            ProgFragValue = s_ProgValue8;
        }
    }

    /// <summary>
    /// 玩法商店
    /// </summary>
    public class ThemePlayShop : ThemeShop
    {
        public ThemePlayShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 组队魔幻商店
    /// </summary>
    public class ThemeShopGroup : ThemeShop
    {
        public ThemeShopGroup(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 等级魔幻商店
    /// </summary>
    public class ThemeShopLevel : ThemeShop
    {
        public ThemeShopLevel(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 自动等级魔幻商店
    /// </summary>
    public class ThemeShopAutoLevel : ThemeShopLevel
    {
        /// <summary>
        /// Two levels below ThemeShop, so it still gets s_ProgValue8 from the ThemeShop
        /// constructor.
        /// </summary>
        public ThemeShopAutoLevel(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 印记任务
    /// </summary>
    public class ThemeTask : Theme
    {
        public ThemeTask(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 勇者印记
    /// </summary>
    public class ThemeHomoTask : Theme
    {
        public ThemeHomoTask(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// Vip活动
    /// </summary>
    public class ThemeVip : ThemeRewardable, IShopPurchasable
    {
        /// <summary>
        /// Both rewardable and purchasable; ThemeVipLogin inherits both.
        /// </summary>
        public ThemeVip(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// Vip登录
    /// </summary>
    public class ThemeVipLogin : ThemeVip
    {
        /// <summary>
        /// 根据倒数第二次登陆计算天数
        /// </summary>
        public override int ProgValue { get => Math.Max(0, Domain.Daily.Day - GetInt("pv")) + 1; set => SetInt("pv", value); }

        /// <summary>
        /// Its ProgValue getter returns the days since the stored day plus one. With
        /// Domain.Daily.Day at 10 and a stored pv of 7 it gives 4, and a stored day later than
        /// today gives 1. The setter stores the raw day, so a written value does not read back
        /// unchanged.
        /// </summary>
        public ThemeVipLogin(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 奖励邮件活动
    /// </summary>
    public class ThemePresent : ThemeRewardable
    {
        /// <summary>
        /// Uses the first argument "0k", which ThemeMain, ThemeTohnoTower, ThemeDisplay and
        /// ThemeWishDraw also use; those are separate types.
        /// </summary>
        public static FragmentValue32 BonusItemValue = new FragmentValue32("0k", 16);

        public ThemePresent(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 多罗塔
    /// </summary>
    public class ThemeTohnoTower : Theme
    {
        public ThemeTohnoTower(DContainer container, string index, DData db) : base(container, index, db) { }

        /// <summary>
        /// MaxStar and MaxDailyBattle are compile-time constants, so other assemblies that use them
        /// copy the values when they are built.
        /// </summary>
        public const int MaxStar = 3;
        public const int MaxDailyBattle = 10;

        public static FragmentValue32 StarFlagValue = new FragmentValue32("0k", 3);
    }

    /// <summary>
    /// 冲级活动
    /// </summary>
    public class ThemeRush : ThemeRewardable
    {
        public ThemeRush(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    #endregion

    #region 循环类

    /// <summary>
    /// 签到
    /// </summary>
    public class ThemeSign : ThemeRewardable
    {
        /// <summary>
        /// 进度值已改成读第二次登陆的时间
        /// </summary>
        public override int ProgValue { get => Math.Max(0, Domain.Daily.Day - GetInt("pv")) + 1; set => SetInt("pv", value); }

        /// <summary>
        /// Same ProgValue rule as ThemeVipLogin: with Day 10, a pv of 10 gives 1 and a pv of 8
        /// gives 3. ThemeDivinationSign inherits it.
        /// </summary>
        public ThemeSign(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 祝福签到
    /// </summary>
    public class ThemeDivinationSign : ThemeSign //仅仅客户端区分使用
    {
        /// <summary>
        /// Adds no data or behaviour, only a distinct type.
        /// </summary>
        public ThemeDivinationSign(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 合成礼包
    /// </summary>
    public class ThemeMixed : ThemeRewardable, IShopPurchasable
    {
        public ThemeMixed(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Uses s_ProgValue6 like ThemeGift, but sets it in its own constructor because it
            // derives from ThemeRewardable. ThemeHeroGrade, ThemeShapeForge and ThemeThroneForge
            // inherit it.
            ProgFragValue = s_ProgValue6;
        }
    }

    /// <summary>
    /// 英雄进阶礼包
    /// </summary>
    public class ThemeHeroGrade : ThemeMixed
    {
        public ThemeHeroGrade(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 神格锻造
    /// </summary>
    public class ThemeShapeForge : ThemeMixed
    {
        public ThemeShapeForge(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 装备锻造
    /// </summary>
    public class ThemeThroneForge : ThemeMixed
    {
        public ThemeThroneForge(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 单抽活动
    /// </summary>
    public class ThemeHeroDraw : ThemeGift
    {
        /// <summary>
        /// 是否每日免费抽了
        /// </summary>
        public bool FreeDraw { get => GetBoolean("p1"); set => SetBoolean("p1", value); }

        /// <summary>
        /// 次数累积
        /// </summary>
        public int LeftDrawTimes { get => GetInt("p2"); set => SetInt("p2", value); }

        /// <summary>
        /// 每日的原始抽奖次数
        /// </summary>
        public int DailyDrawTimes { get => GetInt("p3"); set => SetInt("p3", value); }

        /// <summary>
        /// 前次保底时已抽次数
        /// </summary>
        public int LastHeroGuardTimes { get => GetInt("p4"); set => SetInt("p4", value); }

        /// <summary>
        /// 额外的抽奖次数
        /// </summary>
        public int VipDrawTimes { get => GetInt("p5"); set => SetInt("p5", value); }

        /// <summary>
        /// 随机10天的那天 计算当前10天次数
        /// </summary>
        public int TenGuardProp { get => GetInt("p6"); set => SetInt("p6", value); }

        /// <summary>
        /// 下次抽取保底
        /// </summary>
        public int NextGuardTimes { get => GetInt("p7"); set => SetInt("p7", value); }

        /// <summary>
        /// 处于第几天
        /// </summary>
        public int Days { get => GetInt("d"); set => SetInt("d", value); }


        /// <summary>
        /// Through ThemeGift it gets s_ProgValue6 and IShopPurchasable; its own draw counters sit
        /// under "p1" to "p7" and "d".
        /// </summary>
        public ThemeHeroDraw(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 英雄玩法
    /// </summary>
    public class ThemeHeroPlay : ThemeRewardable
    {
        public ThemeHeroPlay(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 名将登场
    /// </summary>
    public class ThemeDisplay : ThemeRewardable
    {
        /// <summary>
        /// 任务整体完成
        /// </summary>
        public static readonly BitFlagValue32 FinishFlag = new BitFlagValue32("0k", 1);
        /// <summary>
        /// FinishFlag is a class-level descriptor, and ThemeDisplay adds no stored fields.
        /// </summary>
        public ThemeDisplay(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 秘境洗练
    /// </summary>
    public class ThemeTrain : ThemeRewardable
    {
        public ThemeTrain(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    #endregion

    #region 止步X天系列

    /// <summary>
    /// 限时锁定
    /// </summary>
    public class ThemeFreeHero : Theme
    {
        public ThemeFreeHero(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 精英Boss
    /// </summary>
    public class ThemeDailyBoss : Theme
    {
        public ThemeDailyBoss(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 全服Boss
    /// </summary>
    public class ThemeBoss : ThemeGroupTask
    {
        /// <summary>
        /// ThemeBoss derives from ThemeGroupTask rather than directly from Theme, and answers true
        /// to NoResetGroupTask.
        /// </summary>
        public override bool NoResetGroupTask => true;
        /// <summary>
        /// boss总共伤害
        /// </summary>
        public long BossDamage { get => GetLong("p1"); set => SetLong("p1", value); }
        /// <summary>
        /// boss阶段
        /// </summary>
        public int BossStep { get => GetInt("p2"); set => SetInt("p2", value); }
        /// <summary>
        /// 免费战斗次数
        /// </summary>
        public int BattleUse { get => GetInt("p3"); set => SetInt("p3", value); }
        /// <summary>
        /// 购买战斗次数
        /// </summary>
        public int BattleBuy { get => GetInt("p4"); set => SetInt("p4", value); }
        /// <summary>
        /// 累计伤害
        /// </summary>
        public long AccuDamage { get => GetLong("p5"); set => SetLong("p5", value); }
        /// <summary>
        /// 服务器Boss伤害
        /// </summary>
        public long ServerDamage { get => GetLong("p6"); set => SetLong("p6", value); }
        /// <summary>
        /// 目标伤害
        /// </summary>
        public long TargetDamage { get => GetLong("p7"); set => SetLong("p7", value); }
        /// <summary>
        /// 最后滚动时间
        /// </summary>
        public long ServerTime { get => GetLong("p8"); set => SetLong("p8", value); }
        /// <summary>
        /// 领取阶段
        /// </summary>
        public int ReceiveStep { get => GetInt("p9"); set => SetInt("p9", value); }

        /// <summary>
        /// Its boss fields take the keys "p1" to "p9".
        /// </summary>
        public ThemeBoss(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 牛头人Boss
    /// </summary>
    public class ThemeRank : Theme
    {
        public ThemeRank(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    #endregion

    /// <summary>
    /// Inherits ThemeHeroDraw's fields and s_ProgValue6, and adds two descriptors: DrawTimesValue
    /// under "0k" and FirstItemGuardValue under "0L", whose capital letter keeps it distinct from
    /// the lower-case arguments.
    /// </summary>
    public class ThemeWishDraw : ThemeHeroDraw
    {
        public static FragmentValue32 DrawTimesValue = new FragmentValue32("0k", 8);
        public static readonly BitFlagValue32 FirstItemGuardValue = new BitFlagValue32("0L", 1); // 道具是否保底了 
        public ThemeWishDraw(DContainer container, string index, DData db) : base(container, index, db) { }
    }
}
