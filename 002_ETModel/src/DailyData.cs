/*
 * Exposes one role data record, stored under the data key "daily", as typed properties and helper
 * methods. Every getter and setter forwards to the inherited keyed accessors (GetInt/SetInt,
 * GetData/SetData, GetBoolean/SetBoolean, GetStringList/Set) with a short string key, so the key
 * strings, not the property names, decide where each value lives. Bit flags and small indexed
 * counters go through four static helper objects built on keys "0a", "0b", "0c" and "0m", each
 * handed this instance on every call. Construction passes the domain and backing DData straight to
 * the base class.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class DailyData : IRoleObject
    {
        public override string DataKey { get { return "daily"; } }

        /// <summary>
        /// Day and ServerDay are two separate ints on "day" and "svr". Both read 0 until first
        /// written, because 0 is the default passed to GetInt.
        /// </summary>
        public int Day
        {
            get { return GetInt("day", 0); }
            set { SetInt("day", value); }
        }
        
        /// <summary>
        /// Charge, GameCharge and RealCharge are three independent counters on "cv", "gct" and
        /// "ct". Setting one never updates the others.
        /// </summary>
        public int Charge
        {
            get { return GetInt("cv", 0); }
            set { SetInt("cv", value); }
        }
        
        public int GameCharge
        {
            get { return GetInt("gct", 0); }
            set { SetInt("gct", value); }
        }
        
        public int RealCharge
        {
            get { return GetInt("ct", 0); }
            set { SetInt("ct", value); }
        }

        /// <summary>
        /// Each "p" key must stay unique within this record, because two properties using the same
        /// key through GetInt/SetInt would read and overwrite the same stored value.
        /// </summary>
        public int FreeNormalDrawTimes
        {
            get { return GetInt("p1", 0); }
            set { SetInt("p1", value); }
        }

        public int FreeDrawTimes
        {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        public int FreeShapeDrawTimes
        {
            get { return GetInt("p3", 0); }
            set { SetInt("p3", value); }
        }

        public int ExploreQuickTimes
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }

        public int ExploreQuickFreeTimes
        {
            get { return GetInt("p5", 0); }
            set { SetInt("p5", value); }
        }

        public int Active
        {
            get { return GetInt("p6", 0); }
            set { SetInt("p6", value); }
        }

        public int RewardBoardRefreshTimes
        {
            get { return GetInt("p13", 0); }
            set { SetInt("p13", value); }
        }

        public int RemnantFreeDrawTimes
        {
            get { return GetInt("p14", 0); }
            set { SetInt("p14", value); }
        }

        public int ServerDay
        {
            get { return GetInt("svr", 0); }
            set { SetInt("svr", value); }
        }

        public int HomeBubbleTimes
        {
            get { return GetInt("p17", 0); }
            set { SetInt("p17", value); }
        }

        public int HomeBubbleProg
        {
            get { return GetInt("p18", 0); }
            set { SetInt("p18", value); }
        }

        public int HomeBubbleTime
        {
            get { return GetInt("p19", 0); }
            set { SetInt("p19", value); }
        }

        public int TowerRewardCount
        {
            get { return GetInt("p20", 0); }
            set { SetInt("p20", value); }
        }
        
        public int FriendPointTimes
        {
            get { return GetInt("p21", 0); }
            set { SetInt("p21", value); }
        }

        /// <summary>
        /// No fallback is passed to GetData here, unlike the int properties that pass 0.
        /// </summary>
        public DData FriendPointData
        {
            get { return GetData("p22"); }
            set { SetData("p22", value); }
        }

        /// <summary>
        /// Static, so one helper is shared by every DailyData. It is built from the key "0a" and is
        /// handed this instance on each call, so flag numbers are read and written against the
        /// record passed in.
        /// </summary>
        private static readonly BitFlagValue32 s_StatusFlag = new BitFlagValue32("0a", 1);

        /// <summary>
        /// no selects the flag bit. This set is separate from the rank-worship flags below, which
        /// use key "0b".
        /// </summary>
        public bool CheckStatus(int no)
        {
            return s_StatusFlag.Check(this, no);
        }
        
        public void SetStatus(int no, bool flag = true)
        {
            s_StatusFlag.Set(this, no, flag);
        }

        private static readonly BitFlagValue32 s_RankWorship = new BitFlagValue32("0b", 1);

        /// <summary>
        /// type selects the bit in the "0b" set. flag defaults to true, so clearing a bit needs an
        /// explicit false.
        /// </summary>
        public void SetRankWorship(int type, bool flag = true)
        {
            s_RankWorship.Set(this, type, flag);
        }

        public bool IsRankWorshiped(int type)
        {
            return s_RankWorship.Check(this, type); 
        }

        /// <summary>
        /// Boolean on "p23" that reads false until it is set.
        /// </summary>
        public bool RefreshLodeBoss
        {
            get { return GetBoolean("p23", false); }
            set { SetBoolean("p23", value); }
        }

        public int TohnoRewardCount
        {
            get { return GetInt("p24", 0); }
            set { SetInt("p24", value); }
        }
        public int TohnoBattleCount
        {
            get { return GetInt("p25", 0); }
            set { SetInt("p25", value); }
        }

        public int RaceRewardCount
        {
            get { return GetInt("p26", 0); }
            set { SetInt("p26", value); }
        }

        /// <summary>
        /// The setter uses the generic Set rather than a typed setter, storing the list under the
        /// same "p27" key that GetStringList reads.
        /// </summary>
        public List<string> ShareDrawRecords
        {
            get { return GetStringList("p27"); }
            set { Set("p27", value); }
        }

        public int RedPacketDailyTimes
        {
            get { return GetInt("p28", 0); }
            set { SetInt("p28", value); }
        }

        public DData RedPacketDailyHistory
        {
            get { return GetData("p29"); }
            set { SetData("p29", value); }
        }

        /// <summary>
        /// Despite the Flag in its accessor names, this is a FragmentValue. Each slot no therefore
        /// holds an int written by SetDailyUnitUpFlag and read by GetDailyUnitUpFlag, not a single
        /// bit.
        /// </summary>
        private static readonly FragmentValue s_DailyUnitUpFlag = new FragmentValue("0c", 10);

        public int GetDailyUnitUpFlag(int no)
        {
            return s_DailyUnitUpFlag.Get(this, no);
        }

        public void SetDailyUnitUpFlag(int no, int value)
        {
            s_DailyUnitUpFlag.Set(this, no, value);
        }

        public DData ChargeBuff2Data
        {
            get { return GetData("p30"); }
            set { SetData("p30", value); }
        }

        /// <summary>
        /// Per-id counters on "0m". SetEmall writes an absolute value, while AddEmall and SubEmall
        /// adjust the stored value by times, which defaults to 1.
        /// </summary>
        private static readonly FragmentValue s_EmallValue = new FragmentValue("0m", 5);

        public int GetEmall(int id)
        {
            return s_EmallValue.Get(this, id);
        }

        public void SetEmall(int id, int times)
        {
            s_EmallValue.Set(this, id, times);
        }

        public void AddEmall(int id, int times = 1)
        {
            s_EmallValue.Add(this, id, times);
        }

        public void SubEmall(int id, int times = 1)
        {
            s_EmallValue.Sub(this, id, times);
        }

        #region 构造

        /// <summary>
        /// Passes both base flags as true and does no extra setup.
        /// </summary>
        public DailyData(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        #endregion
    }
}
