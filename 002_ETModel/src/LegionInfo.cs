/*
 * Holds one role's legion membership and the counters tied to it: the joined legion id and quit
 * time, boss difficulty, damage and challenge counts, aid counts, war wins, wild roar reward
 * state, and red packet and shop values. Per-item counts and reward flags go to private static
 * BitFlagValue32 and FragmentValue32 helpers, one per feature, each under its own key from "0a" to
 * "0i". Single values use short string keys. The helpers are shared by every instance and act on
 * the LegionInfo passed as this, so all counts stay in that instance's data.
 */
using System;

namespace ETModel
{
    public class LegionInfo : IRoleObject
    {
        /// <summary>
        /// 首领伤害积分
        /// </summary>
        private static readonly BitFlagValue32 s_LegionBossDamageAchieve = new BitFlagValue32("0a", 1);

        /// <summary>
        /// 每日捐赠
        /// </summary>
        private static readonly FragmentValue32 s_DonateTimes = new FragmentValue32("0b", 10);

        /// <summary>
        /// 周援助点数
        /// </summary>
        private static readonly BitFlagValue32 s_LegionAidWeeklyAchieve = new BitFlagValue32("0c", 1);

        /// <summary>
        /// 自身区 减益buff
        /// </summary>
        private static readonly BitFlagValue32 s_LegionWarSelfAchieve = new BitFlagValue32("0e", 1);

        /// <summary>
        /// 敌对区 增益buff
        /// </summary>
        private static readonly BitFlagValue32 s_LegionWarLegionAchieve = new BitFlagValue32("0f", 1);

        /// <summary>
        /// boss挑战难度上限
        /// </summary>
        private static readonly BitFlagValue32 s_LegionBossBalance = new BitFlagValue32("0g", 1);

        /// <summary>
        /// boss首杀id列表
        /// </summary>
        private static readonly BitFlagValue32 s_LegionBossKill = new BitFlagValue32("0h", 1);


        /// <summary>
        /// 野怪咆哮 shop
        /// </summary>
        private static readonly FragmentValue32 s_WildRoarShop = new FragmentValue32("0d", 10);

        /// <summary>
        /// 红包次数
        /// </summary>
        private static readonly FragmentValue32 s_RedPackTaskTimes = new FragmentValue32("0i", 5);

        /// <summary>
        /// The helper keys above cover "0a" to "0i", with "0d" declared next to the wild roar shop.
        /// A new helper needs a key outside that set, or it would share stored data with an
        /// existing one.
        /// </summary>
        public override string DataKey => "leg";


        public LegionInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        /// <summary>
        /// True only when Guid is neither null nor empty. Guid passes null as its fallback, so a
        /// record with no "id" reads as not joined, and setting Guid to "" also reads as not
        /// joined.
        /// </summary>
        public bool IsJoin => !string.IsNullOrEmpty(Guid);

        public string Guid
        {
            get => GetString("id", null);
            set => SetString("id", value);
        }

        public long QuitTime
        {
            get { return GetLong("qt", 0); }
            set { SetLong("qt", value); }
        }

        public int LegionBossDifficulty
        {
            // Boss values mix p-numbered keys ("p1" to "p3") with letter keys ("lbd", "lbmd"). The
            // red packet values further down continue the p-series at "p4".
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }

        /// <summary>
        /// bossdamage
        /// </summary>
        public long LegionBossDamage
        {
            get { return GetLong("lbd", 0); }
            set { SetLong("lbd", value); }
        }

        public long LegionBossMaxDamage
        {
            // Max damage sits on its own key, "lbmd". Nothing in this class updates it from
            // LegionBossDamage, so callers must keep the two in step.
            get { return GetLong("lbmd", 0); }
            set { SetLong("lbmd", value); }
        }

        /// <summary>
        /// 剩余挑战次数
        /// </summary>
        public int LegionBossTimes
        {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        public int LegionBossBuyTimes
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }

        public void SetDamageAchieve(int no, bool flag = true)
        {
            // flag defaults to true, so SetDamageAchieve(no) marks the entry. The other
            // Set*Achieve methods below follow the same pattern.
            s_LegionBossDamageAchieve.Set(this, no, flag);
        }

        public bool CheckDamageAchieve(int no)
        {
            return s_LegionBossDamageAchieve.Check(this, no);
        }
        //------------------------------------------------------

        /// <summary>
        /// 免费援助次数
        /// </summary>
        public int FreeAidTimes
        {
            get { return GetInt("fat", 0); }
            set { SetInt("fat", value); }
        }

        /// <summary>
        /// 钻石援助次数
        /// </summary>
        public int DiamondAidTimes
        {
            get { return GetInt("dat", 0); }
            set { SetInt("dat", value); }
        }

        /// <summary>
        /// 以援助积分
        /// </summary>
        public int WeeklyAidTimes
        {
            get { return GetInt("wat", 0); }
            set { SetInt("wat", value); }
        }

        /// <summary>
        /// 援助信息
        /// </summary>
        public DData AidInfo
        {
            get => GetData("ai");
            set => SetData("ai", value);
        }

        public long AidChatTime
        {
            get { return GetLong("act", 0); }
            set { SetLong("act", value); }
        }
        //------------------------------------------------------

        public void AddDonateTimes(int type)
        {
            // Adds exactly 1 per call to the count for type. GetDonateTimes reads that count, and
            // each type is its own entry on the one helper.
            s_DonateTimes.Add(this, type, 1);
        }

        public int GetDonateTimes(int type)
        {
            return s_DonateTimes.Get(this, type);
        }

        public void ResetDonateTimes(int maxNo)
        {
            // Passes maxNo straight to Reset on the donate counts.
            s_DonateTimes.Reset(this, maxNo);
        }
        //------------------------------------------------------

        public void SetAidAchieve(int no, bool flag = true)
        {
            s_LegionAidWeeklyAchieve.Set(this, no, flag);
        }

        public bool CheckAidAchieve(int no)
        {
            return s_LegionAidWeeklyAchieve.Check(this, no);
        }

        public void ResetAidAchieve(int maxNo)
        {
            // Aid flags are reset with Reset and a maxNo here, not with Clear.
            s_LegionAidWeeklyAchieve.Reset(this, maxNo);
        }
        //------------------------------------------------------

        /// <summary>
        /// 军团战胜利次数
        /// </summary>
        public int LegionWarWinTimes
        {
            get => GetInt("lwwt", 0);
            set => SetInt("lwwt", value);
        }

        public int FirstWarSelfAchieve(int maxNo)
        {
            // Returns what FirstFalse reports for the self-zone flags, given maxNo only. No
            // starting value is passed.
            return s_LegionWarSelfAchieve.FirstFalse(this, maxNo);
        }

        public void SetWarSelfAchieve(int no, bool flag = true)
        {
            s_LegionWarSelfAchieve.Set(this, no, flag);
        }

        public bool CheckWarSelfAchieve(int no)
        {
            return s_LegionWarSelfAchieve.Check(this, no);
        }

        public int FirstWarLegionAchieve(int maxNo)
        {
            // Uses the enemy-zone helper "0f", separate from the self-zone "0e", so the same
            // number can be set in one and not the other.
            return s_LegionWarLegionAchieve.FirstFalse(this, maxNo);
        }

        public void SetWarLegionAchieve(int no, bool flag = true)
        {
            s_LegionWarLegionAchieve.Set(this, no, flag);
        }

        public bool CheckWarLegionAchieve(int no)
        {
            return s_LegionWarLegionAchieve.Check(this, no);
        }

        public void SetBossBalance(int no, bool flag = true)
        {
            // Boss balance ("0g") and boss kill ("0h") are separate flag sets, so marking a number
            // in one leaves it unmarked in the other.
            s_LegionBossBalance.Set(this, no, flag);
        }

        public bool CheckBossBalance(int no)
        {
            return s_LegionBossBalance.Check(this, no);
        }

        public void SetBossKill(int no, bool flag = true)
        {
            s_LegionBossKill.Set(this, no, flag);
        }

        public bool CheckBossKill(int no)
        {
            return s_LegionBossKill.Check(this, no);
        }

        //------------------------------------------------------
        //野怪咆哮奖励

        /// <summary>
        /// 野怪礼包奖励
        /// </summary>
        public DData WildRoarItems
        {
            // A nested DData under "wri", read with GetData and replaced whole with SetData.
            get => GetData("wri");
            set => SetData("wri", value);
        }

        /// <summary>
        /// 野怪咆哮奖励阶段
        /// </summary>
        public int WildRoarRewardStage
        {
            get => GetInt("wrrs", 0);
            set => SetInt("wrrs", value);
        }

        /// <summary>
        ///  野怪咆哮积分差差值
        /// </summary>
        public long WildRoarPlayerScoreD
        {
            // Stored as a long under "wrpsd", separate from the stage int on "wrrs".
            get => GetLong("wrpsd", 0);
            set => SetLong("wrpsd", value);
        }

        /// <summary>
        /// 野怪咆哮礼包可使用状态
        /// </summary>
        public bool WildRoarPlayerUseItem
        {
            get => GetBoolean("wrpui", false);
            set => SetBoolean("wrpui", value);
        }

        /// <summary>
        /// 商城购买次数
        /// </summary>
        public void BuyWildRoarShop(int id, int num)
        {
            // Adds num, not a fixed 1, to the count for id. AddDonateTimes, by contrast, always
            // adds 1.
            s_WildRoarShop.Add(this, id, num);
        }

        public int GetWildRoarShop(int id)
        {
            return s_WildRoarShop.Get(this, id);
        }

        public void ResetWildRoarShop(int maxNo)
        {
            s_WildRoarShop.Reset(this, maxNo);
        }
        //------------------------------------------------------

        //------------------------------------------------------
        //红包礼包奖励

        /// <summary>
        /// 红包领取次数
        /// </summary>
        public int DailyRedPacketCount
        {
            // DailyRedPacketCount and DailyRedPacketDiamond take "p4" and "p5", after the boss
            // keys "p1" to "p3". The shop switches take "p6" and "p7".
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        /// <summary>
        /// 今日领取钻石
        /// </summary>
        public int DailyRedPacketDiamond
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        /// <summary>
        /// 商店讨价还价
        /// </summary>
        public bool DailyShopBargain
        {
            get => GetBoolean("p6", false);
            set => SetBoolean("p6", value);
        }
        
        /// <summary>
        /// 商店购买竞猜
        /// </summary>
        public bool DailyShopBuy
        {
            get => GetBoolean("p7", false);
            set => SetBoolean("p7", value);
        }

        /// <summary>
        /// num defaults to 1, so AddRedPackTaskTimes(type) adds one.
        /// </summary>
        public void AddRedPackTaskTimes(int type, int num = 1)
        {
            s_RedPackTaskTimes.Add(this, type, num);
        }
        public int GetRedPackTaskTimes(int type)
        {
            return s_RedPackTaskTimes.Get(this, type);
        }

        public int SubRedPackTaskTimes(int type)
        {
            // Subtracts 1 from the count for type and returns whatever Sub returns.
            return s_RedPackTaskTimes.Sub(this, type, 1);
        }

        public void ResetRedPackTaskTimes(int maxNo)
        {
            s_RedPackTaskTimes.Reset(this, maxNo);
        }
    }
}
