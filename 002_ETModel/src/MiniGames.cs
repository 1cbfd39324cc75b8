/*
 * Defines typed views over per-theme stored data, one class per activity, all built on Theme or
 * its subclasses. Each property maps to a short string key through GetInt/SetInt, GetLong/SetLong,
 * GetBoolean/SetBoolean, GetData/SetData or GetIntArray/Set, and the getter returns the given
 * default when the key holds nothing. The static BitFlagValue32, FragmentValue32 and FragmentValue
 * fields are descriptors shared by every instance of a class; their methods take the theme as an
 * argument, so the flags and counters live in that theme's own data under keys such as "0k". Some
 * constructors choose a base ProgFragValue descriptor, and a few classes override ProgValue or
 * ProgValue2 to read other storage or derive a value from Domain. CarnivalCard packs a clamped
 * score and an elapsed time into one int so that a single number orders results.
 */
#pragma warning disable 0169, 1591

using System;
using ETModel;

namespace ETModel
{
    /// <summary>
    /// 2号池
    /// </summary>
    public class ThemeWishDraw2 : ThemeWishDraw
    {
        /// <summary>
        /// Moves the second progress value out of this theme's own data: both accessors go to
        /// Domain.DrawInfo.GuardWishTimes, so code that reads or writes ProgValue2 on this pool
        /// reads or changes that counter instead.
        /// </summary>
        public override int ProgValue2
        {
            get
            {
                return Domain.DrawInfo.GuardWishTimes;
            }
            set
            {
                Domain.DrawInfo.GuardWishTimes = value;
            }
        }
        /// <summary>
        /// Passes all arguments to ThemeWishDraw; this class keeps no extra state beyond the
        /// ProgValue2 redirection above.
        /// </summary>
        public ThemeWishDraw2(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    /// <summary>
    /// 常驻池
    /// </summary>
    public class ThemeWishDraw3 : ThemeWishDraw
    {
        /// <summary>
        /// Adds no members; only the type sets it apart from ThemeWishDraw.
        /// </summary>
        public ThemeWishDraw3(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    /// <summary>
    /// 舍妖
    /// </summary>
    public class ThemeShpaeDraw : ThemeWishDraw
    {
        /// <summary>
        /// Adds no members; only the type sets it apart from ThemeWishDraw.
        /// </summary>
        public ThemeShpaeDraw(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    /// <summary>
    /// 王座
    /// </summary>
    public class ThemeThroneDraw : ThemeWishDraw
    {
        /// <summary>
        /// Adds no members; only the type sets it apart from ThemeWishDraw.
        /// </summary>
        public ThemeThroneDraw(DContainer container, string index, DData db) : base(container, index, db) { }
    }
    public class ThemeKuroshioJoy : Theme
    {
        /// <summary>
        /// Static descriptor over key "0k", shared by all ThemeKuroshioJoy instances; callers pass
        /// a theme, and the flags are read from that theme's data.
        /// </summary>
        public static readonly BitFlagValue32 DailyValue = new BitFlagValue32("0k", 1);

        public ThemeKuroshioJoy(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeKuroshio : Theme
    {
        /// <summary>
        /// A separate descriptor object from ThemeKuroshioJoy.DailyValue, built with the same key
        /// and count, so the two classes each store these flags under "0k" in their own theme data.
        /// </summary>
        public static readonly BitFlagValue32 DailyValue = new BitFlagValue32("0k", 1);

        public ThemeKuroshio(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Holds balance time, balance value and two int arrays; CarnivalDisplay, RallyAssign,
    /// MarketDisplay and YummyDisplay inherit these four keys unchanged.
    /// </summary>
    public class ThemeAssign : Theme
    {
        public ThemeAssign(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
        /// <summary>
        /// Stored as a long under "bt"; reads 0 until first set.
        /// </summary>
        public long BalanceTime
        {
            get
            {
                return GetLong("bt", 0L);
            }
            set
            {
                SetLong("bt", value);
            }
        }

        /// <summary>
        /// Int under "bv", 0 until first set.
        /// </summary>
        public int BalanceValue
        {
            get
            {
                return GetInt("bv", 0);
            }
            set
            {
                SetInt("bv", value);
            }
        }
        /// <summary>
        /// Array under "p2": the getter reads through GetIntArray while the setter goes through the
        /// general Set overload.
        /// </summary>
        public int[] Normal
        {
            get
            {
                return GetIntArray("p2");
            }
            set
            {
                Set("p2", value);
            }
        }

        /// <summary>
        /// Array under "p3", read and written the same way as Normal.
        /// </summary>
        public int[] Thrones
        {
            get
            {
                return GetIntArray("p3");
            }
            set
            {
                Set("p3", value);
            }
        }
    }

    public class CarnivalDisplay : ThemeAssign
    {
        /// <summary>
        /// Constructor only; every stored value comes from ThemeAssign.
        /// </summary>
        public CarnivalDisplay(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Base for ThemeDrawTask, CarnivalCard, RallyRush, RallyMatch and ValentineQuestion.
    /// </summary>
    public class ThemeGroupTask : Theme
    {
        /// <summary>
        /// Virtual flag that returns false here; no class in this file overrides it, so every group
        /// task defined here reports false.
        /// </summary>
        public virtual bool NoResetGroupTask
        {
            get
            {
                return false;
            }
        }

        public ThemeGroupTask(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }
    /// <summary>
    /// Base for CarnivalDraw, RallyDraw, MarketStarDraw, IceSnowDraw and SpringOutingDraw, none of
    /// which adds behaviour beyond its own keys.
    /// </summary>
    public class ThemeDrawTask : ThemeGroupTask
    {
        public ThemeDrawTask(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Parent of HalloweenDraw, which adds nothing further.
    /// </summary>
    public class CarnivalDraw : ThemeDrawTask
    {
        public CarnivalDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }
    /// <summary>
    /// Card game state: a packed ranking score built by BuildScore and read back by ParseScore,
    /// plus per-run, daily and total counters under their own keys.
    /// </summary>
    public class CarnivalCard : ThemeGroupTask
    {
        public const int MAX_LEVEL = 3;
        /// <summary>
        /// 31 - 11 = 20 bits, so MAX_SCORE = 1048575; shifted left by 11 this gives 2147481600, and
        /// adding the largest time part (1800) gives 2147483400, still below int.MaxValue
        /// (2147483647), so the packed int never turns negative.
        /// </summary>
        public const int MAX_SCORE = (1 << (31 - 11)) - 1;
        /// <summary>
        /// 30 * 60 = 1800; this fits in the 11 low bits of the packed score, whose largest value is
        /// 0x7FF = 2047.
        /// </summary>
        public const int MAX_TIME = 30 * 60;

        /// <summary>
        /// The four descriptors use distinct keys "0k", "0m", "0n" and "0p" so their data does not
        /// overlap inside one card theme.
        /// </summary>
        public static readonly FragmentValue32 CardValue = new FragmentValue32("0k", 8);

        public static readonly BitFlagValue32 CardFlag = new BitFlagValue32("0m", 1);

        /// <summary>
        /// The count argument evaluates to 8 * 10 / 4 = 20; TotalCardNum uses the same value.
        /// </summary>
        public static readonly FragmentValue DailyCardNum = new FragmentValue("0n", 8 * 10 / 4);

        public static readonly FragmentValue TotalCardNum = new FragmentValue("0p", 8 * 10 / 4);

        /// <summary>
        /// Long under "ot", 0 until set.
        /// </summary>
        public long OverTime
        {
            get
            {
                return GetLong("ot", 0L);
            }
            set
            {
                SetLong("ot", value);
            }
        }

        /// <summary>
        /// Long under "pt", 0 until set.
        /// </summary>
        public long PlayTime
        {
            get
            {
                return GetLong("pt", 0L);
            }
            set
            {
                SetLong("pt", value);
            }
        }

        /// <summary>
        /// Int under "lv", 0 until set; the setter does not clamp it to MAX_LEVEL.
        /// </summary>
        public int Level
        {
            get
            {
                return GetInt("lv", 0);
            }
            set
            {
                SetInt("lv", value);
            }
        }


        /// <summary>
        /// Packs score into the high bits and (MAX_TIME - time) into the low 11 bits, so a higher
        /// score always gives a larger value and, for equal scores, a shorter time gives the larger
        /// one.
        /// </summary>
        public static int BuildScore(int score, int time)
        {
            // Clamping keeps score within 20 bits so the shift below cannot reach the sign bit.
            if (score > MAX_SCORE)
            {
                score = MAX_SCORE;
            }
            // Time is only clamped from above, so callers pass a non-negative elapsed time;
            // ParseScore can only recover it while MAX_TIME - time fits in 11 bits.
            if (time > MAX_TIME)
            {
                time = MAX_TIME;
            }
            // Example: score 100, time 60 gives 100 << 11 = 204800, plus 1800 - 60 = 1740, so the
            // result is 206540.
            return (score << 11) + (MAX_TIME - time);
        }

        /// <summary>
        /// Inverse of BuildScore for values it produced; the long parameter lets callers pass a
        /// stored or ranked value without casting.
        /// </summary>
        public static (int score, int time) ParseScore(long value)
        {
            // The cast keeps the low 32 bits, which is where BuildScore's result lives.
            int v = (int)value;
            // Masks the 11 low bits and undoes the reversal: for 206540 the low part is 1740, so
            // time = 1800 - 1740 = 60.
            int time = MAX_TIME - (v & 0x7FF);
            // The shift drops the time bits and returns the score: 206540 >> 11 = 100, giving
            // (100, 60).
            return (v >> 11, time);
        }

        /// <summary>
        /// Int under "p1"; a separate stored value from the packed ranking number.
        /// </summary>
        public int Score
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        /// <summary>
        /// Int under "p2"; MaxSerialTimes uses "p3", so the two counters stay apart.
        /// </summary>
        public int SerialTimes
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        public int MaxSerialTimes
        {
            get
            {
                return GetInt("p3", 0);
            }
            set
            {
                SetInt("p3", value);
            }
        }

        /// <summary>
        /// Daily, total and best scores use the keys "ds", "ts" and "ms", each 0 until set.
        /// </summary>
        public int DailyScore
        {
            get
            {
                return GetInt("ds", 0);
            }
            set
            {
                SetInt("ds", value);
            }
        }

        public int TotalScore
        {
            get
            {
                return GetInt("ts", 0);
            }
            set
            {
                SetInt("ts", value);
            }
        }

        public int MaxScore
        {
            get
            {
                return GetInt("ms", 0);
            }
            set
            {
                SetInt("ms", value);
            }
        }

        /// <summary>
        /// Join count under "jt"; BuyTimes below uses "bt".
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        /// <summary>
        /// Constructor only; all card state lives in the keys above.
        /// </summary>
        public CarnivalCard(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Dungeon state with a long best damage, a last level and both progress values kept in this
    /// theme's own keys.
    /// </summary>
    public class CarnivalDungeon : Theme
    {
        /// <summary>
        /// Stored as a long under "p1" so large damage totals fit.
        /// </summary>
        public long MaxDamage
        {
            get
            {
                return GetLong("p1", 0L);
            }
            set
            {
                SetLong("p1", value);
            }
        }

        /// <summary>
        /// Int under "p2", 0 until set.
        /// </summary>
        public int LastLevel
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        /// <summary>
        /// Overrides the base ProgValue to read and write key "pv", default 0.
        /// </summary>
        public override int ProgValue
        {
            get
            {
                return GetInt("pv", 0);
            }
            set
            {
                SetInt("pv", value);
            }
        }

        /// <summary>
        /// Key "pv2" with default 1, so a dungeon where this value was never written reports 1, not
        /// 0.
        /// </summary>
        public override int ProgValue2
        {
            get
            {
                return GetInt("pv2", 1);
            }
            set
            {
                SetInt("pv2", value);
            }
        }

        public CarnivalDungeon(DContainer container, string index, DData db) : base(container, index, db)
        {
        }

        /// <summary>
        /// 组队时使用
        /// </summary>
        /// <returns></returns>
        public int GetGroup()
        {
            // Combines the two progress values into one group number: ProgValue 3 and ProgValue2 2
            // give 3 * 10 + 2 = 32. The result is unique per pair only while ProgValue2 stays
            // within 0 to 9; for example (1, 12) and (2, 2) both give 22.
            return ProgValue * 10 + ProgValue2;
        }
    }

    /// <summary>
    /// Daily gift theme that takes part in shop purchases through IShopPurchasable.
    /// </summary>
    public class ThemeDailyGift : Theme, IShopPurchasable
    {
        public ThemeDailyGift(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Points the progress descriptor at the base s_ProgValue6 in place of whatever the
            // base constructor set, so progress is read and written through that descriptor.
            ProgFragValue = s_ProgValue6;
        }
    }

    /// <summary>
    /// Adds nothing to ThemeAssign beyond its type.
    /// </summary>
    public class RallyAssign : ThemeAssign
    {
        public RallyAssign(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Adds nothing to ThemeTask beyond its type.
    /// </summary>
    public class RallyPuzzle : ThemeTask
    {
        public RallyPuzzle(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Adds nothing to ThemeDrawTask beyond its type.
    /// </summary>
    public class RallyDraw : ThemeDrawTask
    {
        public RallyDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Rally betting mode: join and daily counts plus two bet amounts, with per-slot bet data in a
    /// static descriptor.
    /// </summary>
    public class RallyRush : ThemeGroupTask
    {
        /// <summary>
        /// Descriptor over key "0k", shared by all RallyRush instances; the data it reads and
        /// writes is in the theme passed to it.
        /// </summary>
        public static FragmentValue32 Bettings = new FragmentValue32("0k", 4);
        /// <summary>
        /// Join count under "jt".
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        /// <summary>
        /// Int under "p1", 0 until set.
        /// </summary>
        public int DailyTimes
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        /// <summary>
        /// Bet amount under "p2"; SeniorBetCoin keeps its own amount under "p3".
        /// </summary>
        public int BetCoin
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        public int SeniorBetCoin
        {
            get
            {
                return GetInt("p3", 0);
            }
            set
            {
                SetInt("p3", value);
            }
        }

        public RallyRush(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Rally match mode with two packed descriptors and a join counter; RallySingleMatch inherits
    /// all of it.
    /// </summary>
    public class RallyMatch : ThemeGroupTask
    {
        /// <summary>
        /// Descriptor under "0m", kept apart from Arena's "0k" within the same theme.
        /// </summary>
        public static readonly FragmentValue32 Weaken = new FragmentValue32("0m", 10);

        /// <summary>
        /// Constant count of roles, fixed at 7.
        /// </summary>
        public const int MATCHROLECOUNT = 7;

        /// <summary>
        /// 5 * 15 = 75.
        /// </summary>
        public const int MaxArena = 5 * 15;

        /// <summary>
        /// Descriptor under "0k" built with 5.
        /// </summary>
        public static readonly FragmentValue32 Arena = new FragmentValue32("0k", 5);
        /// <summary>
        /// Join count under "jt".
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public RallyMatch(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue6 as the progress descriptor; RallySingleMatch chains to this
            // constructor, so it uses the same one.
            ProgFragValue = s_ProgValue6;
        }
    }

    public class RallySingleMatch : RallyMatch
    {
        public RallySingleMatch(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeExercise : Theme
    {
        /// <summary>
        /// Constructor only; this theme keeps no typed fields.
        /// </summary>
        public ThemeExercise(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Dice-board draw: per-die flags, per-tile bonus flags and a level, all kept in this theme's
    /// data through two static descriptors.
    /// </summary>
    public class YummyDraw : ThemeHomoTask
    {
        /// <summary>
        /// Dice flags under "0k" and tile bonus flags under "0m" use separate keys, so resetting
        /// one set leaves the other as it was.
        /// </summary>
        public static readonly BitFlagValue32 Dice = new BitFlagValue32("0k", 1);

        public static readonly BitFlagValue32 TileBonus = new BitFlagValue32("0m", 1);

        /// <summary>
        /// Number of dice IsAllDiced checks against.
        /// </summary>
        public const int DiceNum = 4;

        /// <summary>
        /// Defaults to 1, not 0, so a theme where the level was never written reports level 1.
        /// </summary>
        public int Level
        {
            get
            {
                return GetInt("lv", 1);
            }
            set
            {
                SetInt("lv", value);
            }
        }

        public YummyDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }

        /// <summary>
        /// Reads die flag no from this theme's data through the shared Dice descriptor.
        /// </summary>
        public bool IsDiced(int no)
        {
            return Dice.Check(this, no);
        }

        /// <summary>
        /// flag defaults to true, so SetDiced(no) marks a die and SetDiced(no, false) clears it.
        /// </summary>
        public void SetDiced(int no, bool flag = true)
        {
            Dice.Set(this, no, flag);
        }

        /// <summary>
        /// Counts set flags among the first DiceNum positions and compares with DiceNum: three dice
        /// marked gives 3, which is not 4, so the result is false.
        /// </summary>
        public bool IsAllDiced()
        {
            return Dice.TotalTrue(this, DiceNum) == DiceNum;
        }

        /// <summary>
        /// Clears the dice flags through Reset with argument 1, where tile bonuses use Clear with a
        /// caller-supplied bound.
        /// </summary>
        public void ResetDiced()
        {
            Dice.Reset(this, 1);
        }

        /// <summary>
        /// Reads tile bonus flag no through TileBonus.
        /// </summary>
        public bool IsTileBonused(int no)
        {
            return TileBonus.Check(this, no);
        }

        /// <summary>
        /// Same default-true pattern as SetDiced, applied to tile bonuses.
        /// </summary>
        public void SetTileBonused(int no, bool flag = true)
        {
            TileBonus.Set(this, no, flag);
        }

        /// <summary>
        /// Passes maxNo to TileBonus.Clear, so the caller decides how many tile flags are covered.
        /// </summary>
        public void ReseTileBonused(int maxNo)
        {
            TileBonus.Clear(this, maxNo);
        }
    }

    /// <summary>
    /// Adds only the IShopExchangeable marker to ThemeHomoTask.
    /// </summary>
    public class YummyChef : ThemeHomoTask, IShopExchangeable
    {
        public YummyChef(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Score-based mini game with daily, total and best scores, play counters and a stored seed.
    /// </summary>
    public class YummyFlappy : Theme
    {
        public int DailyScore
        {
            get
            {
                return GetInt("ds", 0);
            }
            set
            {
                SetInt("ds", value);
            }
        }

        public int TotalScore
        {
            get
            {
                return GetInt("ts", 0);
            }
            set
            {
                SetInt("ts", value);
            }
        }

        public int MaxScore
        {
            get
            {
                return GetInt("ms", 0);
            }
            set
            {
                SetInt("ms", value);
            }
        }

        /// <summary>
        /// Join count under "jt"; JoinTimesAll keeps a second count under "jta".
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int JoinTimesAll
        {
            get
            {
                return GetInt("jta", 0);
            }
            set
            {
                SetInt("jta", value);
            }
        }

        /// <summary>
        /// Purchase count under "bt", 0 until set.
        /// </summary>
        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        /// <summary>
        /// Long under "seed", 0 until first set.
        /// </summary>
        public long Seed
        {
            get
            {
                return GetLong("seed", 0L);
            }
            set
            {
                SetLong("seed", value);
            }
        }

        public YummyFlappy(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeRedPacket : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public ThemeRedPacket(DContainer container, string index, DData db) : base(container, index, db)
        { }
    }

    /// <summary>
    /// Mini game that keeps three numbered score sets: daily under "ds1"-"ds3", total under
    /// "ts1"-"ts3", best under "ms1"-"ms3", plus buy and join counts and a seed.
    /// </summary>
    public class YummySynthesis : Theme
    {
        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        /// <summary>
        /// "jt" and "jta" are separate keys, so the two join counts can be changed independently.
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int JoinTimesAll
        {
            get
            {
                return GetInt("jta", 0);
            }
            set
            {
                SetInt("jta", value);
            }
        }

        public int DailyScore1
        {
            get
            {
                return GetInt("ds1", 0);
            }
            set
            {
                SetInt("ds1", value);
            }
        }

        public int DailyScore2
        {
            get
            {
                return GetInt("ds2", 0);
            }
            set
            {
                SetInt("ds2", value);
            }
        }

        public int DailyScore3
        {
            get
            {
                return GetInt("ds3", 0);
            }
            set
            {
                SetInt("ds3", value);
            }
        }

        public int TotalScore1
        {
            get
            {
                return GetInt("ts1", 0);
            }
            set
            {
                SetInt("ts1", value);
            }
        }

        public int TotalScore2
        {
            get
            {
                return GetInt("ts2", 0);
            }
            set
            {
                SetInt("ts2", value);
            }
        }

        public int TotalScore3
        {
            get
            {
                return GetInt("ts3", 0);
            }
            set
            {
                SetInt("ts3", value);
            }
        }

        public int MaxScore1
        {
            get
            {
                return GetInt("ms1", 0);
            }
            set
            {
                SetInt("ms1", value);
            }
        }

        public int MaxScore2
        {
            get
            {
                return GetInt("ms2", 0);
            }
            set
            {
                SetInt("ms2", value);
            }
        }

        public int MaxScore3
        {
            get
            {
                return GetInt("ms3", 0);
            }
            set
            {
                SetInt("ms3", value);
            }
        }

        /// <summary>
        /// Long under "seed", 0 until set.
        /// </summary>
        public long Seed
        {
            get
            {
                return GetLong("seed", 0L);
            }
            set
            {
                SetLong("seed", value);
            }
        }

        public YummySynthesis(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Uses the same key layout as YummySynthesis: three numbered daily, total and best scores,
    /// "bt", "jt", "jta" and "seed".
    /// </summary>
    public class ThemeJumpMapGame : Theme
    {
        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int JoinTimesAll
        {
            get
            {
                return GetInt("jta", 0);
            }
            set
            {
                SetInt("jta", value);
            }
        }

        public int DailyScore1
        {
            get
            {
                return GetInt("ds1", 0);
            }
            set
            {
                SetInt("ds1", value);
            }
        }

        public int DailyScore2
        {
            get
            {
                return GetInt("ds2", 0);
            }
            set
            {
                SetInt("ds2", value);
            }
        }

        public int DailyScore3
        {
            get
            {
                return GetInt("ds3", 0);
            }
            set
            {
                SetInt("ds3", value);
            }
        }

        public int TotalScore1
        {
            get
            {
                return GetInt("ts1", 0);
            }
            set
            {
                SetInt("ts1", value);
            }
        }

        public int TotalScore2
        {
            get
            {
                return GetInt("ts2", 0);
            }
            set
            {
                SetInt("ts2", value);
            }
        }

        public int TotalScore3
        {
            get
            {
                return GetInt("ts3", 0);
            }
            set
            {
                SetInt("ts3", value);
            }
        }

        public int MaxScore1
        {
            get
            {
                return GetInt("ms1", 0);
            }
            set
            {
                SetInt("ms1", value);
            }
        }

        public int MaxScore2
        {
            get
            {
                return GetInt("ms2", 0);
            }
            set
            {
                SetInt("ms2", value);
            }
        }

        public int MaxScore3
        {
            get
            {
                return GetInt("ms3", 0);
            }
            set
            {
                SetInt("ms3", value);
            }
        }

        public long Seed
        {
            get
            {
                return GetLong("seed", 0L);
            }
            set
            {
                SetLong("seed", value);
            }
        }

        public ThemeJumpMapGame(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Draw theme holding a token count and per-item exchange counts.
    /// </summary>
    public class MarketDraw : Theme
    {
        /// <summary>
        /// Int under "dt", 0 until set.
        /// </summary>
        public int DrawToken
        {
            get
            {
                return GetInt("dt", 0);
            }
            set
            {
                SetInt("dt", value);
            }
        }

        public MarketDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }

        /// <summary>
        /// Returns the exchange count stored for item no through ExchangeFlag.
        /// </summary>
        public int GetExchangeTimes(int no)
        {
            return ExchangeFlag.Get(this, no);
        }

        /// <summary>
        /// Adds times to the stored count for item no; reads and writes share the same descriptor,
        /// so GetExchangeTimes sees the change.
        /// </summary>
        public void AddExchangeTimes(int no, int times)
        {
            ExchangeFlag.Add(this, no, times);
        }

        /// <summary>
        /// Declared after the methods that use it; being a static field initializer, it is set
        /// before any instance is built or any static member is used, so the methods above never
        /// see it unset.
        /// </summary>
        public readonly static FragmentValue ExchangeFlag = new FragmentValue("0k", 10);
    }

    /// <summary>
    /// Adds nothing to ThemeDrawTask beyond its type.
    /// </summary>
    public class MarketStarDraw : ThemeDrawTask
    {
        public MarketStarDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Adds nothing to ThemeAssign beyond its type.
    /// </summary>
    public class MarketDisplay : ThemeAssign
    {
        public MarketDisplay(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Step-charge gift that takes part in shop purchases and one-time sales and derives its
    /// progress from the current day.
    /// </summary>
    public class ThemeStepCharge : Theme, IShopPurchasable, IShopSaleOnce
    {
        public ThemeStepCharge(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue2 as the progress descriptor; ThemeStepCharge2 inherits it.
            ProgFragValue = s_ProgValue2;
        }

        /// <summary>
        /// The getter and setter are not symmetric: the setter stores a day number under "pv", and
        /// the getter returns a 1-based count of days since that day.
        /// </summary>
        public override int ProgValue
        {
            get
            {
                // Example: Day 10 and stored 7 give max(0, 3) + 1 = 4; a stored day later than
                // today gives 1; nothing stored gives Day + 1.
                return Math.Max(0, Domain.Daily.Day - GetInt("pv", 0)) + 1;
            }
            set
            {
                // Stores the raw value, so reading ProgValue right after setting it yields the
                // derived count, not the number written.
                SetInt("pv", value);
            }
        }
    }

    public class ThemeStepCharge2 : ThemeStepCharge, IFreeRewardable
    {
        /// <summary>
        /// Inherits ProgValue and ProgFragValue from ThemeStepCharge and adds the IFreeRewardable
        /// marker.
        /// </summary>
        public ThemeStepCharge2(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeBlindBox : Theme, IShopPurchasable
    {
        public ThemeBlindBox(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue2 as the progress descriptor.
            ProgFragValue = s_ProgValue2;
        }
    }

    public class YummyDisplay : ThemeAssign
    {
        /// <summary>
        /// Adds nothing to ThemeAssign beyond its type.
        /// </summary>
        public YummyDisplay(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class Rift : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public Rift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Mini game with the usual score and counter keys plus a selected unit, a long ranking score
    /// and a total play count.
    /// </summary>
    public class DodgeBall : Theme
    {
        public int DailyScore
        {
            get
            {
                return GetInt("ds", 0);
            }
            set
            {
                SetInt("ds", value);
            }
        }

        public int TotalScore
        {
            get
            {
                return GetInt("ts", 0);
            }
            set
            {
                SetInt("ts", value);
            }
        }

        public int MaxScore
        {
            get
            {
                return GetInt("ms", 0);
            }
            set
            {
                SetInt("ms", value);
            }
        }

        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        public long Seed
        {
            get
            {
                return GetLong("seed", 0L);
            }
            set
            {
                SetLong("seed", value);
            }
        }

        /// <summary>
        /// Int under "no", 0 until set.
        /// </summary>
        public int UnitNo
        {
            get
            {
                return GetInt("no", 0);
            }
            set
            {
                SetInt("no", value);
            }
        }

        /// <summary>
        /// Long under "p1", so ranking scores past the int range fit.
        /// </summary>
        public long MaxRankScore
        {
            get
            {
                return GetLong("p1", 0L);
            }
            set
            {
                SetLong("p1", value);
            }
        }

        /// <summary>
        /// Int under "p2", separate from the join count under "jt".
        /// </summary>
        public int TotalTimes
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        public DodgeBall(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Draw with a chosen pool under "dp" and a draw count under "dc"; SpringOutingDraw uses the
    /// same keys.
    /// </summary>
    public class IceSnowDraw : ThemeDrawTask
    {
        public int DrawPool
        {
            get
            {
                return GetInt("dp", 0);
            }
            set
            {
                SetInt("dp", value);
            }
        }

        public int DrawCount
        {
            get
            {
                return GetInt("dc", 0);
            }
            set
            {
                SetInt("dc", value);
            }
        }

        public IceSnowDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class IceSnowWish : Theme
    {
        /// <summary>
        /// Int under "sb", 0 until set; SpringOutingWish stores its choice the same way.
        /// </summary>
        public int SelectBonus
        {
            get
            {
                return GetInt("sb", 0);
            }
            set
            {
                SetInt("sb", value);
            }
        }

        public IceSnowWish(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class IceSnowHouse : Theme
    {
        /// <summary>
        /// Descriptor under "0k" built with 10.
        /// </summary>
        public static readonly FragmentValue DiamondTaskFlag = new FragmentValue("0k", 10);

        /// <summary>
        /// Constant task count, fixed at 3.
        /// </summary>
        public const int DailyTaskCount = 3;

        /// <summary>
        /// Int under "dd", 0 until set.
        /// </summary>
        public int Diamond
        {
            get
            {
                return GetInt("dd", 0);
            }
            set
            {
                SetInt("dd", value);
            }
        }

        public IceSnowHouse(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class IceSnowSurprise : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public IceSnowSurprise(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Shop-purchasable theme with no fields; SpringOutingVip and SpringVip derive from it.
    /// </summary>
    public class IceSnowVip : Theme, IShopPurchasable
    {
        public IceSnowVip(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class IceSnowShop : Theme, IShopPurchasable
    {
        /// <summary>
        /// Shop-purchasable theme with no typed fields.
        /// </summary>
        public IceSnowShop(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class BossRiseBattle : Theme
    {
        /// <summary>
        /// Parent of HalloweenBossRiseBattle and BossRelayBattle.
        /// </summary>
        public BossRiseBattle(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Derives from ThemeCustomGift, which is declared further down; declaration order does not
    /// matter in C#.
    /// </summary>
    public class ThemeFrontGift : ThemeCustomGift
    {
        public ThemeFrontGift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeChainGift : ThemeFrontGift
    {
        /// <summary>
        /// Int under "sg", 0 until set, alongside the "p2" data inherited from ThemeCustomGift.
        /// </summary>
        public int SelectGroup
        {
            get
            {
                return GetInt("sg", 0);
            }
            set
            {
                SetInt("sg", value);
            }
        }

        public ThemeChainGift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeCustomGift : ThemeGift
    {
        /// <summary>
        /// Holds nested data under "p2" through GetData/SetData rather than a scalar, so a whole
        /// selection is stored as one entry.
        /// </summary>
        public DData SelectCustom
        {
            get
            {
                return GetData("p2");
            }
            set
            {
                SetData("p2", value);
            }
        }

        public ThemeCustomGift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeHeroBoostGift : ThemeFrontGift
    {
        /// <summary>
        /// Int under "p1", apart from the inherited "p2" selection data.
        /// </summary>
        public int SelectUnit
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        public ThemeHeroBoostGift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class SpringOutingVip : IceSnowVip
    {
        /// <summary>
        /// Adds nothing to IceSnowVip beyond its type.
        /// </summary>
        public SpringOutingVip(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class SpringOutingDraw : ThemeDrawTask
    {
        /// <summary>
        /// Same "dp" key and default as IceSnowDraw.DrawPool.
        /// </summary>
        public int DrawPool
        {
            get
            {
                return GetInt("dp", 0);
            }
            set
            {
                SetInt("dp", value);
            }
        }

        /// <summary>
        /// Same "dc" key and default as IceSnowDraw.DrawCount.
        /// </summary>
        public int DrawCount
        {
            get
            {
                return GetInt("dc", 0);
            }
            set
            {
                SetInt("dc", value);
            }
        }

        public SpringOutingDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class SpringOutingWish : Theme
    {
        /// <summary>
        /// Int under "sb", 0 until set.
        /// </summary>
        public int SelectBonus
        {
            get
            {
                return GetInt("sb", 0);
            }
            set
            {
                SetInt("sb", value);
            }
        }

        public SpringOutingWish(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class SpringOutingSurprise : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public SpringOutingSurprise(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class TowerCompetition : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public TowerCompetition(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class RedPacketRain : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public RedPacketRain(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Question game with per-question values, answer flags, a stored random list and the usual
    /// score and counter keys.
    /// </summary>
    public class ValentineQuestion : ThemeGroupTask
    {
        /// <summary>
        /// The three descriptors use distinct keys "0k", "0m" and "0n", so question values, flags
        /// and the random list do not overlap.
        /// </summary>
        public static readonly FragmentValue QuestionValue = new FragmentValue("0k", 8);

        public static readonly BitFlagValue32 QuestionFlag = new BitFlagValue32("0m", 1);

        public static readonly FragmentValue32 RandomList = new FragmentValue32("0n", 3);

        /// <summary>
        /// Long under "ot"; PlayTime uses "pt".
        /// </summary>
        public long OverTime
        {
            get
            {
                return GetLong("ot", 0L);
            }
            set
            {
                SetLong("ot", value);
            }
        }

        public long PlayTime
        {
            get
            {
                return GetLong("pt", 0L);
            }
            set
            {
                SetLong("pt", value);
            }
        }

        /// <summary>
        /// Int under "p1"; QuestionIndex and IsBalanced take "p2" and "p3".
        /// </summary>
        public int Score
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        public int QuestionIndex
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        /// <summary>
        /// Bool under "p3", false until set.
        /// </summary>
        public bool IsBalanced
        {
            get
            {
                return GetBoolean("p3", false);
            }
            set
            {
                SetBoolean("p3", value);
            }
        }

        /// <summary>
        /// Daily, total and best scores under "ds", "ts" and "ms", each 0 until set.
        /// </summary>
        public int DailyScore
        {
            get
            {
                return GetInt("ds", 0);
            }
            set
            {
                SetInt("ds", value);
            }
        }

        public int TotalScore
        {
            get
            {
                return GetInt("ts", 0);
            }
            set
            {
                SetInt("ts", value);
            }
        }

        public int MaxScore
        {
            get
            {
                return GetInt("ms", 0);
            }
            set
            {
                SetInt("ms", value);
            }
        }

        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        public ValentineQuestion(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class HalloweenDraw : CarnivalDraw
    {
        /// <summary>
        /// Inherits everything from CarnivalDraw, through ThemeDrawTask and ThemeGroupTask.
        /// </summary>
        public HalloweenDraw(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class HalloweenBossRiseBattle : BossRiseBattle
    {
        /// <summary>
        /// Adds nothing to BossRiseBattle beyond its type.
        /// </summary>
        public HalloweenBossRiseBattle(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeLimitedPass : ThemeVip
    {
        /// <summary>
        /// Adds nothing to ThemeVip beyond its type.
        /// </summary>
        public ThemeLimitedPass(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeLimitedPassShop : ThemeShop
    {
        /// <summary>
        /// Adds nothing to ThemeShop beyond its type.
        /// </summary>
        public ThemeLimitedPassShop(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeGodFall : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public ThemeGodFall(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeFavorPass : ThemeVip
    {
        /// <summary>
        /// Parent of ThemeFavorLoginPass.
        /// </summary>
        public ThemeFavorPass(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeFavorLoginPass : ThemeFavorPass
    {
        /// <summary>
        /// Same derived-day rule as ThemeStepCharge.ProgValue: the setter stores a day and the
        /// getter returns max(0, Day - stored) + 1.
        /// </summary>
        public override int ProgValue
        {
            get
            {
                // Example: Day 5 with nothing stored gives 6; stored 5 gives 1.
                return Math.Max(0, Domain.Daily.Day - GetInt("pv", 0)) + 1;
            }
            set
            {
                SetInt("pv", value);
            }
        }

        public ThemeFavorLoginPass(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Same numbered score keys as YummySynthesis, but with no "jta" join count.
    /// </summary>
    public class BubbleDragon : Theme
    {
        public int BuyTimes
        {
            get
            {
                return GetInt("bt", 0);
            }
            set
            {
                SetInt("bt", value);
            }
        }

        public int JoinTimes
        {
            get
            {
                return GetInt("jt", 0);
            }
            set
            {
                SetInt("jt", value);
            }
        }

        public int DailyScore1
        {
            get
            {
                return GetInt("ds1", 0);
            }
            set
            {
                SetInt("ds1", value);
            }
        }

        public int DailyScore2
        {
            get
            {
                return GetInt("ds2", 0);
            }
            set
            {
                SetInt("ds2", value);
            }
        }

        public int DailyScore3
        {
            get
            {
                return GetInt("ds3", 0);
            }
            set
            {
                SetInt("ds3", value);
            }
        }

        public int TotalScore1
        {
            get
            {
                return GetInt("ts1", 0);
            }
            set
            {
                SetInt("ts1", value);
            }
        }

        public int TotalScore2
        {
            get
            {
                return GetInt("ts2", 0);
            }
            set
            {
                SetInt("ts2", value);
            }
        }

        public int TotalScore3
        {
            get
            {
                return GetInt("ts3", 0);
            }
            set
            {
                SetInt("ts3", value);
            }
        }

        public int MaxScore1
        {
            get
            {
                return GetInt("ms1", 0);
            }
            set
            {
                SetInt("ms1", value);
            }
        }

        public int MaxScore2
        {
            get
            {
                return GetInt("ms2", 0);
            }
            set
            {
                SetInt("ms2", value);
            }
        }

        public int MaxScore3
        {
            get
            {
                return GetInt("ms3", 0);
            }
            set
            {
                SetInt("ms3", value);
            }
        }

        /// <summary>
        /// Long under "seed", 0 until set.
        /// </summary>
        public long Seed
        {
            get
            {
                return GetLong("seed", 0L);
            }
            set
            {
                SetLong("seed", value);
            }
        }

        public BubbleDragon(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Shared base for the welcome-back themes, holding two long times that every subclass
    /// inherits.
    /// </summary>
    public class ThemeWelcomeBackBase : Theme
    {
        /// <summary>
        /// Long under "sut", 0 until set.
        /// </summary>
        public long StartupTime
        {
            get
            {
                return GetLong("sut", 0L);
            }
            set
            {
                SetLong("sut", value);
            }
        }

        /// <summary>
        /// Long under "dot", 0 until set.
        /// </summary>
        public long DownTime
        {
            get
            {
                return GetLong("dot", 0L);
            }
            set
            {
                SetLong("dot", value);
            }
        }

        public ThemeWelcomeBackBase(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBack : ThemeWelcomeBackBase
    {
        /// <summary>
        /// Adds nothing to ThemeWelcomeBackBase beyond its type.
        /// </summary>
        public ThemeWelcomeBack(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBackSign : ThemeWelcomeBackBase
    {
        /// <summary>
        /// Descriptor under "0k"; ThemeWelcomeBackDaily defines its own instance with the same
        /// arguments.
        /// </summary>
        public static readonly BitFlagValue32 LogInFlag = new BitFlagValue32("0k", 1);

        public ThemeWelcomeBackSign(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBackOnlyGift : ThemeWelcomeBackBase, IShopPurchasable
    {
        /// <summary>
        /// Adds only the IShopPurchasable marker.
        /// </summary>
        public ThemeWelcomeBackOnlyGift(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBackVip : ThemeWelcomeBackBase
    {
        /// <summary>
        /// Adds nothing to ThemeWelcomeBackBase beyond its type.
        /// </summary>
        public ThemeWelcomeBackVip(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBackShop : ThemeWelcomeBackBase, IShopExchangeable
    {
        public ThemeWelcomeBackShop(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue8 as the progress descriptor; ThemeWelcomeBackGift makes the same
            // choice.
            ProgFragValue = s_ProgValue8;
        }
    }

    public class ThemeWelcomeBackGift : ThemeWelcomeBackBase, IShopPurchasable
    {
        public ThemeWelcomeBackGift(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue8, as ThemeWelcomeBackShop does.
            ProgFragValue = s_ProgValue8;
        }
    }

    public class ThemeWelcomeBackCharged : ThemeWelcomeBackBase, IPlayRewardable
    {
        /// <summary>
        /// Adds only the IPlayRewardable marker.
        /// </summary>
        public ThemeWelcomeBackCharged(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeWelcomeBackDaily : ThemeWelcomeBackBase
    {
        /// <summary>
        /// Its own static descriptor under "0k", separate from ThemeWelcomeBackSign.LogInFlag.
        /// </summary>
        public static readonly BitFlagValue32 LogInFlag = new BitFlagValue32("0k", 1);

        /// <summary>
        /// Int under "bc"; BattleLevel is kept under "bl".
        /// </summary>
        public int BattleChapter
        {
            get
            {
                return GetInt("bc", 0);
            }
            set
            {
                SetInt("bc", value);
            }
        }

        public int BattleLevel
        {
            get
            {
                return GetInt("bl", 0);
            }
            set
            {
                SetInt("bl", value);
            }
        }

        public ThemeWelcomeBackDaily(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    /// <summary>
    /// Stores a numbered list of codes, with one key per index produced by ParamKey.GetParam.
    /// </summary>
    public class ThemeLuckyCode : Theme
    {
        public ThemeLuckyCode(DContainer container, string index, DData db) : base(container, index, db)
        {
        }

        public int GetCode(int index)
        {
            // Returns 0 for any index whose key holds nothing.
            return GetInt(ParamKey.GetParam(index), 0);
        }

        public void SetCode(int index, int code)
        {
            // Writes the code under the key ParamKey.GetParam returns for index, so GetCode with
            // the same index reads it back.
            SetInt(ParamKey.GetParam(index), code);
        }

        public void ClearCode(int max)
        {
            // Removes indexes 1 to max inclusive: max 3 removes the keys for 1, 2 and 3, while max
            // 0 or less removes nothing; index 0 is never touched here.
            for (int i = 1; i <= max; ++i)
            {
                Remove(ParamKey.GetParam(i));
            }
        }
    }

    public class BossRelayBattle : BossRiseBattle
    {
        /// <summary>
        /// Join count under "p1", not "jt" as in the other themes, and BuyTimes under "p2", not
        /// "bt".
        /// </summary>
        public int JoinTimes
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        public int BuyTimes
        {
            get
            {
                return GetInt("p2", 0);
            }
            set
            {
                SetInt("p2", value);
            }
        }

        public BossRelayBattle(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeLevelVip : ThemeRewardable, IShopPurchasable
    {
        /// <summary>
        /// Rewardable level pass that takes part in shop purchases.
        /// </summary>
        public ThemeLevelVip(DContainer container, string index, DData db) : base(container, index, db)
        {
            // Selects s_ProgValue2 as the progress descriptor.
            ProgFragValue = s_ProgValue2;
        }
    }

    public class SpringAppointment : ThemeTask
    {
        /// <summary>
        /// Adds nothing to ThemeTask beyond its type.
        /// </summary>
        public SpringAppointment(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class SpringExchange : Theme
    {
        /// <summary>
        /// Constructor only; no typed fields.
        /// </summary>
        public SpringExchange(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }

    public class ThemeNewSpringSign : ThemeRewardable
    {
        /// <summary>
        /// Daily flags under "0k" and step flags under "0l" keep separate keys within the same
        /// theme.
        /// </summary>
        public static readonly BitFlagValue32 DailyValue = new BitFlagValue32("0k", 1);

        public static readonly BitFlagValue32 StepValue = new BitFlagValue32("0l", 1);

        /// <summary>
        /// Int under "p1", 0 until set.
        /// </summary>
        public int Retroactive
        {
            get
            {
                return GetInt("p1", 0);
            }
            set
            {
                SetInt("p1", value);
            }
        }

        /// <summary>
        /// 是否添加过了
        /// </summary>
        public bool IsAdd
        {
            get
            {
                // Bool under "p2", false until set.
                return GetBoolean("p2", false);
            }
            set
            {
                SetBoolean("p2", value);
            }
        }

        public ThemeNewSpringSign(DContainer container, string index, DData db) : base(container, index, db)
        { }
    }

    public class SpringVip : IceSnowVip
    {
        /// <summary>
        /// Adds nothing to IceSnowVip beyond its type.
        /// </summary>
        public SpringVip(DContainer container, string index, DData db) : base(container, index, db)
        {
        }
    }
}
