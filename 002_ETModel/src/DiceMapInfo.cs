/*
 * Holds one role record under "dice", with one group of properties for ordinary state and a
 * parallel group prefixed Match. Most members are keyed properties over the base accessors. Level,
 * PosIndex and MatchPosIndex default to 1; the rest default to 0, false or null. Buff counts live
 * in two FragmentValue32 tables, "0a" for ordinary use and "0d" for match use, chosen by an
 * isMatch argument. Shop sale bits use "0b" and achievement levels use "0c". MatchTempData is the
 * only member that is not a keyed property.
 */
using System.Collections.Generic;

namespace ETModel
{
    public class DiceMapInfo : IRoleObject
    {
        /// <summary>
        /// Plain public field rather than a keyed property, so no key string ties it to the
        /// record's stored values.
        /// </summary>
        public DData MatchTempData;

        public override string DataKey { get { return "dice"; } }

        public DiceMapInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        /// <summary>
        /// Level, PosIndex and MatchPosIndex default to 1, so an empty record reports level 1 and
        /// position 1 rather than 0.
        /// </summary>
        public int Level
        {
            get { return GetInt("p1", 1); }
            set { SetInt("p1", value); }
        }

        public int Exp
        {
            get { return GetInt("p2", 0); }
            set { SetInt("p2", value); }
        }

        public int PosIndex
        {
            get { return GetInt("p3", 1); }
            set { SetInt("p3", value); }
        }

        public int DiceBuyTimes
        {
            get { return GetInt("p4", 0); }
            set { SetInt("p4", value); }
        }

        public DData EventLevelData
        {
            get { return GetData("p5"); }
            set { SetData("p5", value); }
        }

        public DData EventStopData
        {
            get { return GetData("p6"); }
            set { SetData("p6", value); }
        }

        /// <summary>
        /// ShopList and ScoreShopList are separate int lists on "p7" and "p8", written back through
        /// the generic Set.
        /// </summary>
        public List<int> ShopList
        {
            get { return GetIntList("p7"); }
            set { Set("p7", value); }
        }

        public List<int> ScoreShopList
        {
            get { return GetIntList("p8"); }
            set { Set("p8", value); }
        }

        public int PvpEventTeam1
        {
            get { return GetInt("p9", 0); }
            set { SetInt("p9", value); }
        }

        public int PvpEventTeam2
        {
            get { return GetInt("p10", 0); }
            set { SetInt("p10", value); }
        }

        public int BalanceTime
        {
            get { return GetInt("p11", 0); }
            set { SetInt("p11", value); }
        }

        public bool AutoMove
        {
            get { return GetBoolean("p12", false); }
            set { SetBoolean("p12", value); }
        }

        public DData EventOccupationData
        {
            get { return GetData("p13"); }
            set { SetData("p13", value); }
        }

        public DData MatchTimes
        {
            get { return GetData("p14"); }
            set { SetData("p14", value); }
        }

        /// <summary>
        /// Passes null as the default, so MatchGuid is null until a value is stored.
        /// </summary>
        public string MatchGuid
        {
            get { return GetString("p15", null); }
            set { SetString("p15", value); }
        }

        public DData MatchMapData
        {
            get { return GetData("p16"); }
            set { SetData("p16", value); }
        }

        public DData MatchMapBonus
        {
            get { return GetData("p17"); }
            set { SetData("p17", value); }
        }

        public int MatchPosIndex
        {
            get { return GetInt("p18", 1); }
            set { SetInt("p18", value); }
        }

        public bool InMatchMap
        {
            get { return GetBoolean("p19", false); }
            set { SetBoolean("p19", value); }
        }

        public bool MatchReturn
        {
            get { return GetBoolean("p20", false); }
            set { SetBoolean("p20", value); }
        }

        public bool Arrested
        {
            get { return GetBoolean("p21", false); }
            set { SetBoolean("p21", value); }
        }

        public DData GuardenBonus
        {
            get { return GetData("p23"); }
            set { SetData("p23", value); }
        }

        /// <summary>
        /// ArrestedList and EnemyList hold strings on "p24" and "p25". They are independent of the
        /// Arrested boolean on "p21".
        /// </summary>
        public List<string> ArrestedList
        {
            get { return GetStringList("p24"); }
            set { Set("p24", value); }
        }

        public List<string> EnemyList
        {
            get { return GetStringList("p25"); }
            set { Set("p25", value); }
        }

        public int MatchBrokenScore
        {
            get { return GetInt("p26", 0); }
            set { SetInt("p26", value); }
        }

        public int MatchType
        {
            get { return GetInt("p27", 0); }
            set { SetInt("p27", value); }
        }

        public DData MatchCostMapBonus
        {
            get { return GetData("p28"); }
            set { SetData("p28", value); }
        }
        public bool Flawless
        {
            get { return GetBoolean("p29", false); }
            set { SetBoolean("p29", value); }
        }

        #region 次数BUFF

        /// <summary>
        /// Ordinary buff counters, indexed by buff type minus 700.
        /// </summary>
        private static readonly FragmentValue32 s_BuffTimes = new FragmentValue32("0a", 8);

        /// <summary>
        /// Subtracts 700 from the buff type before indexing, so type 703 uses slot 3 in whichever
        /// table isMatch selects; times defaults to 1. s_MatchBuffTimes is declared below this
        /// method, but as a static readonly field it is initialized before any instance method can
        /// run.
        /// </summary>
        public void AddBuffTimes(int type, int times = 1, bool isMatch = false)
        {
            type -= 700;
            if(isMatch)
                s_MatchBuffTimes.Add(this, type, times);
            else
                s_BuffTimes.Add(this, type, times);
        }
        /// <summary>
        /// Match-only counterpart on key "0d". ClearMatchBuffTimes empties it without touching the
        /// ordinary table on "0a".
        /// </summary>
        private static readonly FragmentValue32 s_MatchBuffTimes = new FragmentValue32("0d", 8);

        /// <summary>
        /// Applies the same minus-700 offset as AddBuffTimes, so all three buff methods must
        /// receive the raw buff type, never a slot index.
        /// </summary>
        public int GetBuffTimes(int type, bool isMatch)
        {
            type -= 700;
            if (isMatch)
                return s_MatchBuffTimes.Get(this, type);
            else
                return s_BuffTimes.Get(this, type);
        }

        /// <summary>
        /// Always removes exactly one use from the selected table, after the same minus-700 offset.
        /// </summary>
        public void SubBuffTimes(int type, bool isMatch)
        {
            type -= 700;
            if (isMatch)
                s_MatchBuffTimes.Sub(this, type, 1);
            else
                s_BuffTimes.Sub(this, type, 1);
        }

        public void ClearMatchBuffTimes()
        {
            s_MatchBuffTimes.Clear(this);
        }

        #endregion

        #region 商店购买

        /// <summary>
        /// Sale bits per shop slot on key "0b", set by SetShopSaled (true by default) and read by
        /// CheckShopSaled.
        /// </summary>
        private static readonly BitFlagValue32 s_ShopSaled = new BitFlagValue32("0b", 1);

        public void SetShopSaled(int no, bool flag = true)
        {
            s_ShopSaled.Set(this, no, flag);
        }

        public bool CheckShopSaled(int no)
        {
            return s_ShopSaled.Check(this, no);
        }

        public void ResetShopSaled(int maxNo)
        {
            s_ShopSaled.Reset(this, maxNo);
        }

        #endregion

        #region 成就
        /// <summary>
        /// Per-type achievement levels on key "0c". SetAchieveRecord overwrites the level rather
        /// than adding to it.
        /// </summary>
        private static readonly FragmentValue32 s_AchieveRecord = new FragmentValue32("0c", 8);

        public void SetAchieveRecord(int type, int level)
        {
            s_AchieveRecord.Set(this, type, level);
        }

        public int GetAchieveRecord(int type)
        {
            return s_AchieveRecord.Get(this, type);
        }
        #endregion
    }
}
