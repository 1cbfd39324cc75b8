/*
 * Holds the fixed constants of the CastlePeak event and builds the daily ChainTimer that moves it
 * through Begin, Balancing and Balanced. It also packs a region and a score into one int, using
 * RegionScore as the multiplier, and unpacks it again. CastlePeakState lists the state values the
 * timer nodes carry.
 */
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class CastlePeakConfig
    {
        public const string StartTime = "20240909000000";

        public const int MaxRegion = 6;

        public const int SpecialMatchNum = 15;

        public const int MaxMatchNum = 25;

        public const int MatchNum = 5;

        public const int RegionScore = 10000;

        static readonly Dictionary<int, string> s_RegionNames = new Dictionary<int, string>();

        /// <summary>
        /// Builds a timer from CreateTimer, then sets the optional handler, the offset and the
        /// debug and skip flags before starting it. The configured, running timer is returned so
        /// the caller can keep it.
        /// </summary>
        public static ChainTimer StartClient(System.Action<ChainTimer> handler = null)
        {
            var timer = CreateTimer();
            // time为当天0点
            timer.SetHandler(handler)
                .SetOffset(90)
                .ConfigDebug(true)
                .ConfigSkipLoop(true)
                .ConfigSkipNode(true)
                .Start();

            return timer;
        }

        // 冲顶之巅活动状态计时器
        public static ChainTimer CreateTimer()
        {
            // time为当天0点
            var timer = ChainTimer.Create("CastlePeak");
            // The cycle is anchored at StartTime and repeats every day. The node at offset 0
            // enters Begin.
            timer.SetTime(StartTime)
                .SetInterval(1, TimeUnitType.Day)
                .AddNode(0, CastlePeakState.Begin);
            // Balancing begins at offset 75600. AppendNode then places Balanced 600 after that
            // node in the chain.
            timer.AddNode(75600, CastlePeakState.Balancing)
                .AppendNode(600, CastlePeakState.Balanced); 

            return timer;
        }

        // 组装分数
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int BuildScore(int region, int score)
        {
            // For example, region 3 with a score of 250 packs to 30250.
            return RegionScore * region + score;
        }

        // 解析分数，返回赛区和分数
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static (int region, int score) ParseScore(int value)
        {
            // Unpacking 30250 gives (3, 250). The round trip holds only for scores from 0 to 9999,
            // because larger or negative scores spill into the region part.
            return (value / RegionScore, value % RegionScore);
        }

        public static string GetRegionNameKey(int region)
        {
            // Each region's key string is built once and cached in the static dictionary, so
            // repeated calls return the same instance.
            if (!s_RegionNames.TryGetValue(region, out var name))
            {
                name = $"CastlePeak_{region}";
                s_RegionNames[region] = name;
            }
            return name;
        }

        /// <summary>
        /// 不要依赖这种判断
        /// </summary>
        public static bool IsRobot(long actorId)
        {
            // The bound is inclusive, so an actorId of 80000 counts as a robot and 80001 does not.
            return actorId <= 80000;
        }
    }

    public class CastlePeakState
    {
        public const int Null = 0;

        public const int Begin = 1;

        public const int Balancing = 2;

        public const int Balanced = 3;


        public static bool InSeason(int state)
        {
            // Every state except Balancing counts as in season, and that includes Null and
            // Balanced.
            return state != Balancing;
        }
    }
}
