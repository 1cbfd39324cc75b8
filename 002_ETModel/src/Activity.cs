/*
 * Holds the stored state of a player's activities. The abstract Activity base keeps each field as
 * a value under a short key, read and written through GetInt, GetLong, GetBoolean and their
 * setters, and takes its integer ID from the index in OnCreated. Each subclass is a thin variant
 * that adds marker interfaces such as IShopPurchasable or IPlayRewardable, and a few change how
 * ProgValue, IsVip or the bonus switches are produced. Several constructors assign one of the
 * shared static s_ProgValue descriptors to ProgFragValue, and every instance of every subclass
 * uses the same descriptor objects.
 */
namespace ETModel
{
    public abstract class Activity : IRoleEntity
    {
        /// <summary>
        /// All six progress descriptors use the same key "0a" and differ only in their second
        /// argument; a subclass picks one by assigning it to ProgFragValue, as ActivityGift does
        /// with s_ProgValue6 and ActivityShop does with s_ProgValue8.
        /// </summary>
        protected static readonly FragmentValue32 s_ProgValue1 = new FragmentValue32("0a", 1);
        protected static readonly FragmentValue32 s_ProgValue2 = new FragmentValue32("0a", 2);
        protected static readonly FragmentValue32 s_ProgValue4 = new FragmentValue32("0a", 4);
        protected static readonly FragmentValue32 s_ProgValue6 = new FragmentValue32("0a", 6);
        protected static readonly FragmentValue32 s_ProgValue8 = new FragmentValue32("0a", 8);
        protected static readonly FragmentValue32 s_ProgValue16 = new FragmentValue32("0a", 16);

        /// <summary>
        /// Bonus flag descriptors, each on its own key with a second argument of 1; ActivityFund,
        /// ActivityGroupVip and ActivityDailySign read BonusFlag to derive VIP state and sign-in
        /// counts.
        /// </summary>
        public static readonly BitFlagValue32 BonusFlag = new BitFlagValue32("0b", 1);
        public static readonly BitFlagValue32 VipBonusFlag = new BitFlagValue32("0c", 1);
        public static readonly BitFlagValue32 TaskBonusFlag = new BitFlagValue32("0d", 1);
        public static readonly BitFlagValue32 TaskVipBonusFlag = new BitFlagValue32("0e", 1);
        public static readonly BitFlagValue32 ShareTaskBonusFlag = new BitFlagValue32("0f", 1);

        /// <summary>
        /// Set only by OnCreated from the index and not kept under a key.
        /// </summary>
        public int ID { get; protected set; }

        /// <summary>
        /// Stays null unless a subclass constructor assigns it, and a later constructor in the
        /// chain overwrites an earlier one: ActivityAdventure replaces the s_ProgValue6 that
        /// ActivityGift set with s_ProgValue2.
        /// </summary>
        public FragmentValue32 ProgFragValue;

        /// <summary>
        /// Each property below is a getter/setter pair over one short key, so the key string, not
        /// the property name, decides which stored value is read or written.
        /// </summary>
        public long StartTime { get => this.GetLong("st"); set => this.SetLong("st", value); }

        public long EndTime { get => this.GetLong("et"); set => this.SetLong("et", value); }

        public int Step { get => this.GetInt("sc"); set => this.SetInt("sc", value); }

        public int Loops { get => this.GetInt("lp"); set => this.SetInt("lp", value); }

        public int LoopsType { get => this.GetInt("lpt"); set => this.SetInt("lpt", value); }

        /// <summary>
        /// Virtual so that ActivityFund can derive it from BonusFlag instead of the "vip" key.
        /// </summary>
        public virtual bool IsVip { get => this.GetBoolean("vip"); set => this.SetBoolean("vip", value); }

        public bool IsBuyVip { get => this.GetBoolean("vip0"); set => this.SetBoolean("vip0", value); }

        /// <summary>
        /// Virtual: ActivityLogin, ActivityDailySign and ActivityFund read "pv" with a second
        /// argument of 1, and ActivitySupply replaces the read with Step + 1.
        /// </summary>
        public virtual int ProgValue { get => this.GetInt("pv"); set => this.SetInt("pv", value); }

        public long BalanceTime { get => this.GetLong("bt"); set => this.SetLong("bt", value); }

        public virtual int ShareProgValue { get => this.GetInt("sv"); set => this.SetInt("sv", value); }

        /// <summary>
        /// Computed, not stored: Step 0 gives 1 and Step 4 gives 5.
        /// </summary>
        public virtual int StepDays => this.Step + 1;

        #region life cycle
        /// <summary>
        /// Always passes true as the fourth base argument, so no Activity subclass can choose that
        /// flag.
        /// </summary>
        public Activity(DContainer container, string index, DData db)
            : base(container, index, db, true)
        {
        }

        protected override void OnCreated()
        {
            // int.Parse throws FormatException on a non-numeric index, so every activity index
            // must be a plain integer; CollectionEns uses TryParse instead.
            this.ID = int.Parse(this.m_Index);
        }
        #endregion
    }

    public class ActivityCommon : Activity
    {
        public ActivityCommon(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Adds only the IPlayRewardable marker; ActivityVipCard, ActivityLogin, ActivityAds,
    /// ActivityDailySign and ActivityWeekend derive from it.
    /// </summary>
    public class ActivityRewardable : Activity, IPlayRewardable
    {
        public ActivityRewardable(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Base for one-time shop offers: it adds the IShopPurchasable and IShopSaleOnce markers and no
    /// state of its own.
    /// </summary>
    public class ActivitySaleOnce : Activity, IShopPurchasable, IShopSaleOnce
    {
        public ActivitySaleOnce(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityPromotio : ActivitySaleOnce
    {
        /// <summary>
        /// Default bonus switches for promotions are a basic bonus on and the automatic VIP bonus
        /// off; Supply, Pass and Fund turn AutoVipBonus on, and Supply also turns HasBasicBonus
        /// off.
        /// </summary>
        public virtual bool HasBasicBonus => true;

        public virtual bool AutoVipBonus => false;

        public ActivityPromotio(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivitySupply : ActivityPromotio, IPlayRewardable
    {
        public override bool HasBasicBonus => false;

        public override bool AutoVipBonus => true;

        /// <summary>
        /// Overrides only the getter, so assignments still reach the inherited setter and write
        /// "pv", but reads ignore that key and return Step + 1; Step 2 reads as 3.
        /// </summary>
        public override int ProgValue => this.Step + 1;

        public ActivitySupply(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityPass : ActivityPromotio, IPlayRewardable
    {
        public override bool AutoVipBonus => true;

        public ActivityPass(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityFund : ActivityPromotio
    {
        public override bool AutoVipBonus => true;

        /// <summary>
        /// Getter-only override that asks BonusFlag.Check with the current ProgValue as its index;
        /// assigning IsVip still stores "vip" through the inherited setter, and this getter never
        /// reads that key.
        /// </summary>
        public override bool IsVip => BonusFlag.Check(this, this.ProgValue);

        /// <summary>
        /// Reads "pv" with a second argument of 1, where the base getter passes none.
        /// </summary>
        public override int ProgValue { get => this.GetInt("pv", 1); set => this.SetInt("pv", value); }

        /// <summary>
        /// Makes the same BonusFlag check as IsVip, but for any group rather than only the current
        /// ProgValue.
        /// </summary>
        public bool InVip(int group) => BonusFlag.Check(this, group);

        public ActivityFund(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivitySprint : Activity
    {
        public ActivitySprint(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityCharge : Activity
    {
        public ActivityCharge(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityVipCard : ActivityRewardable
    {
        public ActivityVipCard(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityCard : ActivitySaleOnce
    {
        public ActivityCard(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityGift : Activity, IShopPurchasable
    {
        public ActivityGift(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            // Each gift-derived activity starts with s_ProgValue6; ActivityAdventure,
            // ActivityGiftGrow and ActivityNoviceGift overwrite it in their own constructors,
            // which run after this one.
            this.ProgFragValue = s_ProgValue6;
        }
    }

    public class ActivityGiftStep : ActivityGift
    {
        public ActivityGiftStep(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivitySales : ActivitySaleOnce, IPlayRewardable
    {
        public ActivitySales(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityGroupVip : ActivitySaleOnce
    {
        /// <summary>
        /// Declared here rather than overridden, because ActivityGroupVip descends from
        /// ActivitySaleOnce and not from ActivityPromotio.
        /// </summary>
        public virtual bool HasBasicBonus => true;

        public bool InVip(int group) => BonusFlag.Check(this, group);

        public ActivityGroupVip(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityFirstCharge : Activity, IShopPurchasable
    {
        /// <summary>
        /// There are four fixed slots, one for each of groups 1 to 4, stored under "p1" to "p4";
        /// GetChargeDay and SetChargeDay map a group number onto them.
        /// </summary>
        public int GroupDayI { get => this.GetInt("p1"); set => this.SetInt("p1", value); }

        public int GroupDayII { get => this.GetInt("p2"); set => this.SetInt("p2", value); }

        public int GroupDayIII { get => this.GetInt("p3"); set => this.SetInt("p3", value); }

        public int GroupDayIV { get => this.GetInt("p4"); set => this.SetInt("p4", value); }

        /// <summary>
        /// Returns 0 for any group outside 1..4, so a caller cannot tell an unknown group from a
        /// known group whose stored day is 0.
        /// </summary>
        public int GetChargeDay(int group)
        {
            switch (group)
            {
                case 1:
                    return this.GroupDayI;

                case 2:
                    return this.GroupDayII;

                case 3:
                    return this.GroupDayIII;

                case 4:
                    return this.GroupDayIV;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Any group outside 1..4 matches no case, and the call changes nothing without raising an
        /// error.
        /// </summary>
        public void SetChargeDay(int group, int day)
        {
            switch (group)
            {
                case 1:
                    this.GroupDayI = day;
                    break;

                case 2:
                    this.GroupDayII = day;
                    break;

                case 3:
                    this.GroupDayIII = day;
                    break;

                case 4:
                    this.GroupDayIV = day;
                    break;
            }
        }

        public ActivityFirstCharge(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityLogin : ActivityRewardable
    {
        /// <summary>
        /// Reads "pv" with a second argument of 1; ActivityFreeDraw inherits this.
        /// </summary>
        public override int ProgValue { get => this.GetInt("pv", 1); set => this.SetInt("pv", value); }

        public ActivityLogin(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityFreeDraw : ActivityLogin
    {
        public ActivityFreeDraw(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityAds : ActivityRewardable
    {
        public const int DefualtNum = 4;

        public ActivityAds(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            // Replaces the null ProgFragValue left by Activity with s_ProgValue2.
            this.ProgFragValue = s_ProgValue2;
        }
    }

    public class ActivityHero : ActivitySaleOnce
    {
        public ActivityHero(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityDailySign : ActivityRewardable
    {
        public const int SuperBonusIndex = 40;

        public override int ProgValue { get => this.GetInt("pv", 1); set => this.SetInt("pv", value); }

        public int DailyTimes { get => this.GetInt("p1"); set => this.SetInt("p1", value); }

        /// <summary>
        /// Not stored: each read recomputes it through BonusFlag.TotalTrue with an argument of 31,
        /// so it follows whatever BonusFlag entries are set at that moment.
        /// </summary>
        public int Times => BonusFlag.TotalTrue(this, 31);

        public int MissTimes { get => this.GetInt("p2"); set => this.SetInt("p2", value); }

        /// <summary>
        /// True only on an exact match with the stored ProgValue; with ProgValue 5, IsSignDay(5) is
        /// true and IsSignDay(4) is false.
        /// </summary>
        public bool IsSignDay(int day) => this.ProgValue == day;

        public ActivityDailySign(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityAdventure : ActivityGift
    {
        public ActivityAdventure(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            // Runs after ActivityGift's constructor, so s_ProgValue2 replaces the inherited
            // s_ProgValue6.
            this.ProgFragValue = s_ProgValue2;
        }
    }

    public class ActivityGiftGrow : ActivityGift
    {
        public ActivityGiftGrow(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            this.ProgFragValue = s_ProgValue2;
        }
    }

    public class ActivityNoviceGift : ActivityGift
    {
        public ActivityNoviceGift(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            this.ProgFragValue = s_ProgValue4;
        }
    }

    public class ActivityWeekend : ActivityRewardable
    {
        public ActivityWeekend(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            this.ProgFragValue = s_ProgValue2;
        }
    }

    public class ActivityDailyCharge : ActivitySaleOnce
    {
        public ActivityDailyCharge(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityQQGroup : Activity
    {
        public ActivityQQGroup(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityRemnantExplore : Activity
    {
        public ActivityRemnantExplore(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityRemnantShop : Activity
    {
        public ActivityRemnantShop(DContainer container, string index, DData db)
            : base(container, index, db)
        {
            // Takes s_ProgValue16; because it derives straight from Activity, no earlier
            // constructor had set ProgFragValue.
            this.ProgFragValue = s_ProgValue16;
        }
    }

    public class ActivityRemnantGift : ActivityGift
    {
        public ActivityRemnantGift(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityRemnantShow : Activity
    {
        public ActivityRemnantShow(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }

    public class ActivityRemnantDaily : ActivityDailyCharge
    {
        public ActivityRemnantDaily(DContainer container, string index, DData db)
            : base(container, index, db)
        {
        }
    }
    public class ActivityNewJump : Activity
    {
        public ActivityNewJump(DContainer container, string index, DData db) 
            : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Keeps the s_ProgValue6 set by ActivityGift, as ActivityGiftStep and ActivityRemnantGift do.
    /// </summary>
    public class ActivityDressShop : ActivityGift
    {
        public ActivityDressShop(DContainer container, string index, DData db) 
            : base(container, index, db)
        {
        }
    }

    public class ActivityShop : Activity, IShopPurchasable
    {
        public ActivityShop(DContainer container, string index, DData db) 
            : base(container, index, db)
        {
            this.ProgFragValue = s_ProgValue8;
        }
    }

    /// <summary>
    /// Monthly-card values live under "p1" to "p6", apart from the shared Activity keys such as
    /// "st" and "et".
    /// </summary>
    public class ActivityDiamondMonthlyCard : Activity
    {
        public bool IsActivation { get => this.GetBoolean("p1"); set => this.SetBoolean("p1", value); }

        public long TheLastDay { get => this.GetLong("p2"); set => this.SetLong("p2", value); }

        public bool IsReceive { get => this.GetBoolean("p3"); set => this.SetBoolean("p3", value); }

        public long RechargeAmount { get => this.GetLong("p4"); set => this.SetLong("p4", value); }

        public long StartDay { get => this.GetLong("p5"); set => this.SetLong("p5", value); }

        public int ReceiveCount { get => this.GetInt("p6"); set => this.SetInt("p6", value); }

        public ActivityDiamondMonthlyCard(DContainer container, string index, DData db) 
            : base(container, index, db)
        {
        }
    }

    public class ActivityDevelopSpecialOffer : Activity
    {
        public ActivityDevelopSpecialOffer(DContainer container, string index, DData db) 
            : base(container, index, db)
        {
        }
    }
}
