/*
 * Holds one role's ladder data: a version stamp, score and max score, two level values, fight and
 * win totals, battle and buy counts, a match time, a list of match ids and two reward flag sets.
 * IsValid compares the stored Version with the game's week start time, so callers can tell whether
 * the data belongs to that week. WinRate derives a percentage from the fight and win totals.
 * Weekly and worship reward flags live on private static BitFlagValue32 helpers under "0b" and
 * "0c", shared by all instances.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    public class LadderInfo : IRoleObject
    {
        /// <summary>
        /// 每周奖励
        /// </summary>
        private static readonly BitFlagValue32 s_WeeklyFlags = new BitFlagValue32("0b", 1);

        /// <summary>
        /// 周末膜拜每日奖励
        /// </summary>
        private static readonly BitFlagValue32 s_WorshipFlags = new BitFlagValue32("0c", 1);

        public override string DataKey => "ladder";

        public long Version
        {
            get => GetLong("ver", 0);
            set => SetLong("ver", value);
        }

        public int Score
        {
            get => GetInt("sc", 0);
            set => SetInt("sc", value);
        }

        /// <summary>
        /// 英雄等级
        /// </summary>
        public int LadderLevel
        {
            // LadderLevel and LadderUnitLevel pass 1 as the second argument to GetInt, while the
            // counters pass 0.
            get => GetInt("p1", 1);
            set => SetInt("p1", value);
        }

        /// <summary>
        /// 碎片等级
        /// </summary>
        public int LadderUnitLevel
        {
            get => GetInt("p2", 1);
            set => SetInt("p2", value);
        }

        //------------------------------------------------------
        public bool IsValid(long time = -1)
        {
            int wtime = 0;
            // A time of 0 or less, including the default -1, uses GetWeekStartTime() with no
            // argument. A positive time is passed to GetWeekStartTime(time).
            if (time <= 0)
            {
                wtime = DateMgr.Game.GetWeekStartTime();
            }
            else
            {
                wtime = DateMgr.Game.GetWeekStartTime(time);
            }

            // Version is a long and wtime is an int, which C# widens for the comparison. The check
            // holds only if Version was written with exactly that week start value.
            return Version == wtime;
        }

        /// <summary>
        /// 总次数
        /// </summary>
        public int FightAmount
        {
            get => GetInt("f", 0);
            set => SetInt("f", value);
        }

        /// <summary>
        /// 胜利次数
        /// </summary>
        public int WinAmount
        {
            get => GetInt("w", 0);
            set => SetInt("w", value);
        }

        /// <summary>
        /// 挑战次数
        /// </summary>
        public int BattleCount
        {
            get => GetInt("p3", 0);
            set => SetInt("p3", value);
        }

        /// <summary>
        /// 购买次数
        /// </summary>
        public int BuyCount
        {
            get => GetInt("p4", 0);
            set => SetInt("p4", value);
        }

        /// <summary>
        /// 冲蓝匹配时间
        /// </summary>
        public int MatchTime
        {
            get => GetInt("mt", 0);
            set => SetInt("mt", value);
        }

        /// <summary>
        /// 最高分
        /// </summary>
        public int MaxScore
        {
            get => GetInt("msc", 0);
            set => SetInt("msc", value);
        }


        public List<long> Matchs
        {
            // The match ids are read as a long list under "ms" and written through the generic Set
            // rather than a typed setter.
            get => GetLongList("ms");
            set => Set("ms", value);
        }

        public float WinRate
        {
            get
            {
                // Guards against dividing by zero, so a role with no fights reads 0.
                if (FightAmount <= 0)
                {
                    return 0;
                }

                // The cast to float comes before the division. With 3 wins of 4 fights this gives
                // 75. Integer division would give 3 / 4 = 0.
                return (float) WinAmount / FightAmount * 100;
            }
        }


        /// <summary>
        /// 赛季挑战次数
        /// </summary>
        public int SeasonBattleCount
        {
            get => GetInt("p5", 0);
            set => SetInt("p5", value);
        }

        public void SetWeeklyReward(int index)
        {
            // SetWeeklyReward and IsWeeklyReward share the s_WeeklyFlags helper, so both must use
            // the same index numbering.
            s_WeeklyFlags.Set(this, index);
        }

        public bool IsWeeklyReward(int index)
        {
            return s_WeeklyFlags.Check(this, index);
        }

        public void ClearWeeklyReward()
        {
            // Calls Clear with only this, clearing through the helper with no count limit passed.
            s_WeeklyFlags.Clear(this);
        }

        public void SetWorshipReward(int index)
        {
            // Worship flags are a separate helper under "0c", so the same index here and in the
            // weekly flags refers to separate entries.
            s_WorshipFlags.Set(this, index);
        }

        public bool IsWorshipReward(int index)
        {
            return s_WorshipFlags.Check(this, index);
        }

        public void ClearWorshipReward()
        {
            s_WorshipFlags.Clear(this);
        }
        //------------------------------------------------------

        public LadderInfo(DDomain domain, DData db) : base(domain, db, true, true)
        {
        }
    }
}
