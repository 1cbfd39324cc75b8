/*
 * Defines the per-role state of the game-mode shops. PlayShop keeps the refresh time and the
 * current items in the entity's DData, and takes its numeric ID from the entity index on creation.
 * Every concrete shop only forwards to PlayShop's constructor, so the class itself is what tells
 * one shop kind from another. MysticalShop and EmblemShop also add their own fields under "p1"
 * and, for MysticalShop, "p2". The refresh counters are shared static descriptors, not
 * per-instance fields.
 */
namespace ETModel
{
    /// <summary>
    /// 玩法商店
    /// </summary>
    public abstract class PlayShop : IRoleEntity
    {
        /// <summary>
        /// Holds the default 0 until OnCreated sets it.
        /// </summary>
        public int ID { get; protected set; }

        /// <summary>
        /// 刷新的时间
        /// </summary>
        public int ShopRefreshTime { get => GetInt("rt"); set => SetInt("rt", value); }

        /// <summary>
        /// 物品
        /// </summary>
        public DData ShopItems { get => GetData("items"); set => Set("items", value); }

        /// <summary>
        /// 刷新次数
        /// </summary>
        public static readonly FragmentValue DailyRefreshValue = new FragmentValue("0a", 8);
        /// <summary>
        /// The daily, weekly and monthly counters take the distinct first arguments "0a", "0b" and
        /// "0c" with the same second argument 8, which keeps the three apart.
        /// </summary>
        public static readonly FragmentValue WeeklyRefreshValue = new FragmentValue("0b", 8);
        public static readonly FragmentValue MonthlyRefreshValue = new FragmentValue("0c", 8);

        /// <summary>
        /// Fixes the base isDirty argument to true for every shop type, since no subclass
        /// constructor can pass another value.
        /// </summary>
        public PlayShop(DContainer container, string index, DData db) : base(container, index, db, true)
        {
        }

        protected override void OnCreated()
        {
            // The index must be a decimal integer or int.Parse throws.
            ID = int.Parse(Index);
        }
    }

    /// <summary>
    /// 无限刷新的商店
    /// </summary>
    public class PlayShopCommon : PlayShop
    {
        /// <summary>
        /// Like every constructor below it, this one passes its arguments unchanged to PlayShop and
        /// adds no behaviour.
        /// </summary>
        public PlayShopCommon(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 每日刷新商店
    /// </summary>
    public class DailyShop : PlayShop
    {
        /// <summary>
        /// Adds no members, so ShopRefreshTime and the static refresh counters are its only
        /// refresh-related data here.
        /// </summary>
        public DailyShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 解除商店
    /// </summary>
    public class DismissShop : PlayShop
    {
        public DismissShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 天梯商店
    /// </summary>
    public class LadderShop : PlayShop
    {
        public LadderShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 竞技场商店
    /// </summary>
    public class ArenaShop : PlayShop
    {
        public ArenaShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 公会商店
    /// </summary>
    public class LegionShop : PlayShop
    {
        public LegionShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 异空秘境商店
    /// </summary>
    public class TrialShop : PlayShop
    {
        public TrialShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 残局商店
    /// </summary>
    public class RemnantShop : PlayShop
    {
        public RemnantShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 竞速扭蛋商店
    /// </summary>
    public class RaceDrawShop : PlayShop
    {
        public RaceDrawShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }


    /// <summary>
    /// 神秘商店
    /// </summary>
    public class MysticalShop : PlayShop
    {
        /// <summary>
        /// Besides the shared fields, this shop stores a diamond refresh cost under "p1" and a
        /// diamond refresh time under "p2".
        /// </summary>
        public MysticalShop(DContainer container, string index, DData db) : base(container, index, db) { }
        /// <summary>
        /// 刚刷新了后消耗的代币
        /// </summary>
        public int DiamondRefreshValue { get => GetInt("p1"); set => SetInt("p1", value); }

        /// <summary>
        /// 用代币刷新的时间
        /// </summary>
        public int DiamondRefreshTime { get => GetInt("p2"); set => SetInt("p2", value); }
    }

    /// <summary>
    /// 竞技巅峰
    /// </summary>
    public class CastlePeakShop : PlayShop
    {
        public CastlePeakShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 段位赛商店
    /// </summary>
    public class ZoneDanShop : PlayShop
    {
        public ZoneDanShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 竞技按擂台商店
    /// </summary>
    public class RaceTowerShop : PlayShop
    {
        public RaceTowerShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    /// <summary>
    /// 骰子商店
    /// </summary>
    public class DiceShop : PlayShop
    {
        /// <summary>
        /// Adds no fields, so its stored data holds only the PlayShop keys.
        /// </summary>
        public DiceShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 异空秘境商店
    /// </summary>
    public class TrialTowerShop : PlayShop
    {
        /// <summary>
        /// A separate class from TrialShop even though both summaries read the same, so type checks
        /// tell the two apart.
        /// </summary>
        public TrialTowerShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 部件商店
    /// </summary>
    public class PartShop : PlayShop
    {
        public PartShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 区服杯赛
    /// </summary>
    public class ZoneCupShop : PlayShop
    {
        public ZoneCupShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 徽章商店
    /// </summary>
    public class EmblemShop : PlayShop
    {
        /// <summary>
        /// Reuses the key "p1" for its own DiamondRefreshValue but has no diamond refresh time.
        /// </summary>
        public EmblemShop(DContainer container, string index, DData db) : base(container, index, db) { }
        /// <summary>
        /// 刚刷新了后消耗的代币
        /// </summary>
        public int DiamondRefreshValue { get => GetInt("p1"); set => SetInt("p1", value); }
    }

    /// <summary>
    /// 荣耀之途
    /// </summary>
    public class GloryJourneyShop : PlayShop
    {
        public GloryJourneyShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 深渊战场商店
    /// </summary>
    public class AbyssShop : PlayShop
    {
        public AbyssShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 诸神领地
    /// </summary>
    public class GodRegionShop : PlayShop
    {
        public GodRegionShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 钓鱼积分兑换商店
    /// </summary>
    public class FishShop : PlayShop
    {
        public FishShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 挑战副本商店
    /// </summary>
    public class ChallengeDungeonShop : PlayShop
    {
        public ChallengeDungeonShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 圣光金库
    /// </summary>
    public class HolyVaultShop : PlayShop
    {
        public HolyVaultShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 英雄之灵
    /// </summary>
    public class HeroSpiritShop : PlayShop
    {
        public HeroSpiritShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 神陨战场
    /// </summary>
    public class GodFallShop : PlayShop
    {
        public GodFallShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }

    /// <summary>
    /// 迷宫探险
    /// </summary>
    public class MazeShop : PlayShop
    {
        /// <summary>
        /// The last shop kind; a new kind follows the same pattern, a subclass that forwards its
        /// three arguments.
        /// </summary>
        public MazeShop(DContainer container, string index, DData db) : base(container, index, db) { }
    }
}
