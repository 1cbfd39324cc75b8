/*
 * Builds the weekly legion-war schedules as ChainTimer chains whose nodes are offsets in seconds
 * from the start of the week. CreateTimer and CreateZoneTimer both start at StartTime and repeat
 * weekly. Each opens with a Begin node at 0 and closes with a Finish node at 604800. In between,
 * AppendDayNode adds six timed steps for each chosen day from a schedule array, tagging each step
 * with a state that packs the step and the day. StartClient takes the full timer, adds a handler,
 * an offset and debug and skip options, then starts it.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public class LegionWarConfig
    {
        public const string StartTime = "20240701000000";
        public const int PeriodDays = 7;

        /// <summary>
        /// Days 1, 3 and 5, the same days that CreateZoneTimer schedules.
        /// </summary>
        public static readonly List<int> PlayDays = new List<int> { 1, 3, 5 };

        // 周一计划表
        private static int[] s_Monday = new int[] {
            10 * 3600 + 3300,               // 匹配
            11 * 3600,                      // 战前备战
            12 * 3600,                      // 对战开始
            20 * 3600,                      // 停战
            20 * 3600 + 300,                // 结算
            24 * 3600,                      // 当日比赛结束
        };

        // 普通日计划表
        private static int[] s_Common = new int[] {
            0 * 3600 + 600,                 // 匹配
            0 * 3600 + 600 + 300,           // 战前备战
            12 * 3600,                      // 对战开始
            20 * 3600,                      // 停战
            20 * 3600 + 300,                // 结算
            24 * 3600,                      // 当日比赛结束
        };

        /// <summary>
        /// Configures the chain returned by CreateTimer and starts it, then returns the same timer
        /// to the caller.
        /// </summary>
        public static ChainTimer StartClient(Action<ChainTimer> handler)
        {
            ChainTimer timer = CreateTimer();
            timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
            return timer;
        }

        /// <summary>
        /// Appends all seven days: Monday uses its own array and days 2 to 7 use the common one, so
        /// each day gets nodes from Match through Ending.
        /// </summary>
        public static ChainTimer CreateTimer()
        {
            ChainTimer timer = ChainTimer.Create("LegionWar");
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly).ConfigSkipLoop(true).AddNode(0, LegionWarState.Begin);

            AppendDayNode(timer, s_Monday, 1);
            AppendDayNode(timer, s_Common, 2);
            AppendDayNode(timer, s_Common, 3);
            AppendDayNode(timer, s_Common, 4);
            AppendDayNode(timer, s_Common, 5);
            AppendDayNode(timer, s_Common, 6);
            AppendDayNode(timer, s_Common, 7);

            // 604800 is seven days of 86400 seconds, which matches the one-week interval set
            // above.
            timer.AddNode(604800, LegionWarState.Finish);
            return timer;
        }

        /// <summary>
        /// 跨区军团战计划表（匹配、备战、对战）
        /// </summary>
        public static ChainTimer CreateZoneTimer()
        {
            // Uses the same frame as CreateTimer, but only days 1, 3 and 5 receive nodes, so the
            // chain goes from day 1's Ending straight to day 3's Match.
            ChainTimer timer = ChainTimer.Create("ZoneLegionWar");
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly).ConfigSkipLoop(true).AddNode(0, LegionWarState.Begin);

            AppendDayNode(timer, s_Monday, 1);
            AppendDayNode(timer, s_Common, 3);
            AppendDayNode(timer, s_Common, 5);

            timer.AddNode(604800, LegionWarState.Finish);
            return timer;
        }

        /// <summary>
        /// Shifts a day's schedule by (day − 1) × 86400 seconds. Example: day 3 with the common
        /// array puts Match at 172800 + 600 = 173400 with state (1 &lt;&lt; 8) | 3 = 259, and
        /// Ending at 172800 + 86400 = 259200, the start of day 4. Entries 0 to 5 are read by
        /// position, so each array must list the six steps in order with rising times; Monday's
        /// Match is 39300 seconds, 10:55.
        /// </summary>
        private static void AppendDayNode(ChainTimer timer, int[] schedule, int day)
        {
            int offset = (day - 1) * 86400;
            timer.AddNode(offset + schedule[0], LegionWarState.GetDayState(day, LegionWarState.Match))
                 .AddNode(offset + schedule[1], LegionWarState.GetDayState(day, LegionWarState.Prepare))
                 .AddNode(offset + schedule[2], LegionWarState.GetDayState(day, LegionWarState.WarPlay))
                 .AddNode(offset + schedule[3], LegionWarState.GetDayState(day, LegionWarState.WarStop))
                 .AddNode(offset + schedule[4], LegionWarState.GetDayState(day, LegionWarState.Balance))
                 .AddNode(offset + schedule[5], LegionWarState.GetDayState(day, LegionWarState.Ending));
        }
    }
}
