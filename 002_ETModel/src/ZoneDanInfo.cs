/*
 * Tracks one role's zone rank state: battle and win counts for the small rank, the best rank
 * reached, the last viewed score and time, worship state for two types, and bit flags for daily
 * box and rank rewards. Each helper passes this to a shared static flag or fragment object, so the
 * state lives in the role's own data. Worship type 1 is the district check and type 2 the zone or
 * cross check. IsWorship() with no argument needs both.
 */
using System.Runtime.CompilerServices;

namespace ETModel
{
    public class ZoneDanInfo : IRoleObject
    {
        public override string DataKey => "zonedan";

        /// <summary>
        /// 小段位次数
        /// </summary>
        public int BattleCount
        {
            get => GetInt("bc", 0);
            set => SetInt("bc", value);
        }

        /// <summary>
        /// 小段位胜场
        /// </summary>
        public int WinCount
        {
            get => GetInt("wc", 0);
            set => SetInt("wc", value);
        }

        /// <summary>
        /// 玩家历史最高段位，决定了段位奖励，从1开始
        /// </summary>
        public int MaxRankId
        {
            // Defaults to 1 when unset, matching rank numbering that starts at 1.
            get => GetInt("mri", 1);
            set => SetInt("mri", value);
        }

        /// <summary>
        /// 上次查看段位积分段位时间的积分
        /// </summary>
        public int LastViewScore
        {
            get => GetInt("p1", 0);
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 上次查看段位积分时间戳 (s)
        /// </summary>
        public int LastViewTime
        {
            get => GetInt("p2", 0);
            set => SetInt("p2", value);
        }

        private static readonly FragmentValue32 s_WorshipState = new FragmentValue32("0a", 3);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsZoneWorship()
        {
            return IsWorship(2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDistWorship()
        {
            return IsWorship(1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsWorship(bool isCross)
        {
            // Maps true to type 2, the type IsZoneWorship reads, and false to type 1.
            return IsWorship(isCross ? 2 : 1);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsWorship()
        {
            return IsWorship(1) && IsWorship(2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsWorship(int type)
        {
            // Any stored value above 0 counts as worshipped.
            return s_WorshipState.Get(this, type) > 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetWorship(int type)
        {
            // Writes 7, which IsWorship then reads as set because it is above 0.
            s_WorshipState.Set(this, type, 7);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearWorship()
        {
            s_WorshipState.Clear(this, 2);
        }

        /// <summary>
        /// 每日宝箱位领取状态
        /// </summary>
        private static readonly BitFlagValue32 s_DailyFlags = new BitFlagValue32("0b", 1);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDailyReward(int index)
        {
            s_DailyFlags.Set(this, index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDailyReward(int index)
        {
            return s_DailyFlags.Check(this, index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearDailyReward()
        {
            s_DailyFlags.Clear(this, 1);
        }

        /// <summary>
        /// 排名奖励状态
        /// </summary>
        private static readonly BitFlagValue32 s_RankFlags = new BitFlagValue32("0c", 1);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRankReward(int index)
        {
            s_RankFlags.Set(this, index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsRankReward(int index)
        {
            return s_RankFlags.Check(this, index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ClearRankReward(int maxNo = 30)
        {
            // Passes maxNo to Clear on the rank flags; maxNo is 30 when the caller gives none.
            s_RankFlags.Clear(this, maxNo);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public int FirstUnRankReward(int maxNo, int from = 1)
        {
            // Passes maxNo and from, which is 1 by default, to FirstFalse on the rank flags and
            // returns its result.
            return s_RankFlags.FirstFalse(this, maxNo, from);
        }

        /// <summary>
        /// Passes true for both base flags, as the other role objects here that are built with a
        /// domain do.
        /// </summary>
        public ZoneDanInfo(DDomain domain, DData db) : base(domain, db, true, true) { }
    }
}
