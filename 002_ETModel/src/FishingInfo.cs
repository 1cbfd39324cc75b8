/*
 * Holds one role's fishing record under "fishing": balance and receive times, progress, bait
 * counts, level and experience, rod level and star, farm, an auto flag and a time value. Each
 * property forwards to the base keyed accessors with a short key. FishingLevel, FishingRodLevel,
 * FishFarm and FishTime read 1 when unset; the rest read 0 or false. TaskBonusFlag is a public
 * static bit-flag helper on "0d" with no wrapper methods here.
 */
using System;

namespace ETModel
{
    public class FishingInfo : IRoleObject
    {
        public override string DataKey { get { return "fishing"; } }

        /// <summary>
        /// Stored as a long, while BalanceValue beside it is an int; both read 0 until set.
        /// </summary>
        public long BalanceTime
        {
            get { return GetLong("bt", 0); }
            set { SetLong("bt", value); }
        }

        public int BalanceValue
        {
            get { return GetInt("bv", 0); }
            set { SetInt("bv", value); }
        }

        public int Progress
        {
            get { return GetInt("pg", 0); }
            set { SetInt("pg", value); }
        }

        public long ReceiveTime
        {
            get { return GetLong("rt", 0); }
            set { SetLong("rt", value); }
        }

        public int FreeBait
        {
            get { return GetInt("fb", 0); }
            set { SetInt("fb", value); }
        }

        public int BaitBuyCount
        {
            get { return GetInt("bbc", 0); }
            set { SetInt("bbc", value); }
        }

        public int DailyBaitCount
        {
            get { return GetInt("dbc", 0); }
            set { SetInt("dbc", value); }
        }

        public int FishingLevel
        {
            get { return GetInt("flv", 1); }
            set { SetInt("flv", value); }
        }

        public int FishingExp
        {
            get { return GetInt("fe", 0); }
            set { SetInt("fe", value); }
        }

        public int FishingRodLevel
        {
            get { return GetInt("frlv", 1); }
            set { SetInt("frlv", value); }
        }

        public int FishingRodStar
        {
            get { return GetInt("frs", 0); }
            set { SetInt("frs", value); }
        }

        public int FishFarm
        {
            get { return GetInt("ff", 1); }
            set { SetInt("ff", value); }
        }

        public bool FishAuto
        {
            get { return GetBoolean("fa", false); }
            set { SetBoolean("fa", value); }
        }

        public int FishTime
        {
            get { return GetInt("ft", 1); }
            set { SetInt("ft", value); }
        }

        /// <summary>
        /// Public and static with no instance wrappers, so callers pass a FishingInfo to its Check
        /// and Set methods themselves.
        /// </summary>
        public static readonly BitFlagValue32 TaskBonusFlag = new BitFlagValue32("0d", 1);

        #region 构造

        /// <summary>
        /// Passes both base flags as true and does no extra setup.
        /// </summary>
        public FishingInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }

        #endregion
    }
}
