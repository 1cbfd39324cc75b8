/*
 * Defines the weekly wild roar schedule as a chained timer with a Begin node, four phase nodes for
 * each event day, and a Finish node. The full timer covers all seven days, while the zone timer
 * covers only days 2, 4 and 6. Node states come from WildRoarState.GetDayState, which combines the
 * day and the phase.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class WildRoarConfig
    {
        public const string StartTime = "20240701000000";
        public const int PeriodDays = 7;

        public static readonly List<int> PlayDays = new List<int> { 2, 4, 6 };

        /// <summary>
        /// Offsets in seconds from the start of a day for Wait, SignUp, Play and Stop, in that
        /// order: 0, 5 h, 12 h and 22 h.
        /// </summary>
        static int[] s_Common = new int[]{ 0, 18000, 43200, 79200 };

        public static ChainTimer StartClient(System.Action<ChainTimer> handler)
        {
            var timer = CreateTimer();
            timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
            return timer;
        }

        public static ChainTimer CreateTimer()
        {
            var timer = ChainTimer.Create("WildRoar");
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly).ConfigSkipLoop(true);
            timer.AddNode(0, WildRoarState.Begin);
            AppendDayNode(timer, s_Common, 1);
            AppendDayNode(timer, s_Common, 2);
            AppendDayNode(timer, s_Common, 3);
            AppendDayNode(timer, s_Common, 4);
            AppendDayNode(timer, s_Common, 5);
            AppendDayNode(timer, s_Common, 6);
            AppendDayNode(timer, s_Common, 7);
            // 597630 falls 30 seconds after the day-7 Stop node, which sits at 6 * 86400 + 79200 =
            // 597600.
            timer.AddNode(597630, WildRoarState.Finish);
            return timer;
        }

        public static ChainTimer CreateZoneTimer()
        {
            var timer = ChainTimer.Create("ZoneWildRoar");
            timer.SetTime(StartTime).SetInterval(1, TimeUnitType.Weekly).ConfigSkipLoop(true);
            timer.AddNode(0, WildRoarState.Begin);

            // These are the same days as PlayDays.
            AppendDayNode(timer, s_Common, 2);
            AppendDayNode(timer, s_Common, 4);
            AppendDayNode(timer, s_Common, 6);
            timer.AddNode(597630, WildRoarState.Finish);
            return timer;
        }

        /// <summary>
        /// Days are 1-based. For day 3, dayOffset is 172800, so Play lands at 216000 with state
        /// GetDayState(3, Play) = 771 (Play3). schedule must have at least four entries.
        /// </summary>
        private static void AppendDayNode(ChainTimer timer, int[] schedule, int day)
        {
            int dayOffset = (day - 1) * 86400;
            timer.AddNode(dayOffset + schedule[0], WildRoarState.GetDayState(day, WildRoarState.Wait))
                .AddNode(dayOffset + schedule[1], WildRoarState.GetDayState(day, WildRoarState.SignUp))
                .AddNode(dayOffset + schedule[2], WildRoarState.GetDayState(day, WildRoarState.Play))
                .AddNode(dayOffset + schedule[3], WildRoarState.GetDayState(day, WildRoarState.Stop));
        }
    }
}
