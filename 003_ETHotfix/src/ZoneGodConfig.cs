/*
 * Holds the weekly schedule and the arithmetic for a region mode. CreateTimer places a daily
 * balance node 9 hours after Begin and then one every 86400 seconds for seven days, followed
 * directly by Finish. A single int packs three auth flags in bits 0 to 2 and a required level from
 * bit 4 upward, with helpers to toggle, test and compare them. The remaining helpers compute rank
 * scores and Fix64 production and rent amounts.
 */
using System;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 神域逻辑
    /// </summary>
    public class ZoneGodConfig
    {
        public const string StartTime = "20240909120000";

        public const int AuthFriendFlag = 1 << 0;
        public const int AuthLegionFlag = 1 << 1;
        public const int AuthRequestFlag = 1 << 2;

        public const int AllFlag = AuthFriendFlag | AuthLegionFlag | AuthRequestFlag;

        public const int AuthLevelBits = 4;

        /// <summary>
        /// 客户端用
        /// </summary>
        public static ChainTimer StartClient(Action<ChainTimer> handler = null)
        {
            var timer = CreateTimer();
            timer.SetHandler(handler)
                .SetOffset(90)
                .ConfigDebug(true)
                .ConfigSkipLoop(true)
                .ConfigSkipNode(true)
                .Start();
            return timer;
        }

        public static ChainTimer CreateTimer()
        {
            var timer = ChainTimer.Create(nameof(ZoneGod));
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly);

            timer.AddNode(0, ZoneGodState.Begin);
            {
                // 第1天
                timer.AddNode(9 * 3600, ZoneGodState.DailyBalance1)
                    // 第2天
                    .AppendNode(86400, ZoneGodState.DailyBalance2)
                    // 第3天
                    .AppendNode(86400, ZoneGodState.DailyBalance3)
                    // 第4天
                    .AppendNode(86400, ZoneGodState.DailyBalance4)
                    // 第5天
                    .AppendNode(86400, ZoneGodState.DailyBalance5)
                    // 第6天
                    .AppendNode(86400, ZoneGodState.DailyBalance6)
                    // 第7天
                    .AppendNode(86400, ZoneGodState.DailyBalance7);
            }
            // A zero gap places Finish at the same time as DailyBalance7.
            timer.AppendNode(0, ZoneGodState.Finish);

            return timer;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetRankScore(int rank)
        {
            // Rank 1 scores 30 and rank 10 scores 21; ranks of 0 or below score 0.
            if (rank > 0)
            {
                return 30 - rank + 1;
            }
            return 0;
        }

        /// <summary>
        /// XOR flips the bit, so a second call undoes the first; the legion and request toggles
        /// work the same way.
        /// </summary>
        public static void SetAuthFriend(ref int value)
        {
            value ^= AuthFriendFlag;
        }

        public static void SetAuthLegion(ref int value)
        {
            value ^= AuthLegionFlag;
        }

        public static void SetAuthRequest(ref int value)
        {
            value ^= AuthRequestFlag;
        }

        /// <summary>
        /// Keeps the three flag bits, drops any old level and bit 3, and stores level from bit 4
        /// up: value 5 with level 3 becomes 5 | 48 = 53.
        /// </summary>
        public static void SetAuthLevel(ref int value, int level)
        {
            value = (value & AllFlag) | (level << AuthLevelBits);
        }

        /// <summary>
        /// A set bit means that auth is withheld, so these checks return true when the flag is on.
        /// </summary>
        public static bool NoFriendAuth(int value)
        {
            return (value & AuthFriendFlag) != 0;
        }

        public static bool NoLegionAuth(int value)
        {
            return (value & AuthLegionFlag) != 0;
        }

        public static bool NoRequestAuth(int value)
        {
            return (value & AuthRequestFlag) != 0;
        }

        public static int GetAuthLevel(int value)
        {
            return value >> AuthLevelBits;
        }

        /// <summary>
        /// The request flag refuses everyone; the friend and legion flags refuse only when the
        /// matching relation is passed as true.
        /// </summary>
        public static bool IsNoAuth(int value, bool friend, bool legion)
        {
            if ((value & AuthRequestFlag) != 0)
            {
                return true;
            }
            if (friend && (value & AuthFriendFlag) != 0)
            {
                return true;
            }
            if (legion && (value & AuthLegionFlag) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when level reaches the stored level: for value 53 (stored level 3), a level of 3 or
        /// more passes.
        /// </summary>
        public static bool AuthLevel(int value, int level)
        {
            return level >= value >> AuthLevelBits;
        }

        /// <summary>
        /// A zero addition returns value unchanged without Fix64 math; otherwise value 100 with
        /// addition 0.2 gives 120.
        /// </summary>
        public static int CalcHostProduct(int value, Fix64 addition)
        {
            if (addition == Fix64.zero)
            {
                return value;
            }
            return (value * (1 + addition)).int_value;
        }

        /// <summary>
        /// Non-positive minutes give (0, 0). The multiplier applies only when addition is positive,
        /// so 2.5 gold per minute over 10 minutes gives 25, or 30 with addition 0.2.
        /// </summary>
        public static (int gold, int essence) CalcBlessProduct(Fix64 goldPerMinute, Fix64 essencePerMinute, int minutes, Fix64 addition)
        {
            if (minutes <= 0)
            {
                return (0, 0);
            }
            if (addition > 0)
            {
                var gold = (goldPerMinute * minutes * (1 + addition)).int_value;
                var essence = (essencePerMinute * minutes * (1 + addition)).int_value;
                return (gold, essence);
            }
            else
            {
                var gold = (goldPerMinute * minutes).int_value;
                var essence = (essencePerMinute * minutes).int_value;
                return (gold, essence);
            }
        }

        /// <summary>
        /// Both totals are scaled by CommonConfig.GodRegionRent and converted back through
        /// int_value.
        /// </summary>
        public static (int gold, int essence) CalcBlessRent(int totalGold, int totalEssence)
        {
            var gold = (totalGold * CommonConfig.GodRegionRent).int_value;
            var essence = (totalEssence * CommonConfig.GodRegionRent).int_value;
            return (gold, essence);
        }
    }
}
