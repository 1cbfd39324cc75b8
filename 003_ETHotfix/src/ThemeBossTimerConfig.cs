/*
 * Builds ChainTimer schedules for a boss event, with each node placed at a second offset from a
 * start time. CreateTimer lays out battle, settling and balance nodes for pairs of stages.
 * CreateFillTimer places fill nodes at fixed hours of the day. StartClient wraps CreateTimer with
 * the theme's config and start time and starts it. GetServerDay reads back a battle node's time
 * from a timer built by CreateTimer.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class ThemeBossTimerConfig
    {
	    public static readonly int[] FillTimeList = {9, 13, 18, 22};
	    
	    /// <summary>
	    /// 结算时长
	    /// </summary>
	    public const int SettlingTime = 600;

	    /// <summary>
	    /// 活动总时长(天)
	    /// </summary>
	    public const int Duration = 3;

	    public static ChainTimer StartClient(ThemeBoss theme, Action<ChainTimer> handler = null)
	    {
		    var config = theme.GetConfig();
		    var timer = CreateTimer(config, theme.StartTime);
		    timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
		    return timer;
	    }

	    /// <summary>
	    /// Each loop pass covers 7 days: two 3-day stages, then one spare day. A Duration of 14
	    /// gives count 2 and stages 1 to 4. A Duration under 7 adds no nodes.
	    /// </summary>
	    public static ChainTimer CreateTimer(ThemesConfig config, long startTime)
	    {
		    const int day = 3;
		    var endDay = config.Duration;
		    var timer = ChainTimer.Create("ThemeBoss").SetTime(startTime, 0L).ConfigSkipNode(true);
		    int offset = 0, count = endDay / (2 * day + 1);
		    for (var i = 0; i < count; i++)
		    {
			    int index = 2 * i + 1;
			    timer.AddNode(offset, ThemeBossTimerState.GetBattleState(index));
			    // Settling starts SettlingTime seconds before the 3-day mark. For the first stage
			    // that is 259200 - 600 = 258600, and balance follows at 259200.
			    offset += day * 86400 - SettlingTime;
			    timer.AddNode(offset, ThemeBossTimerState.GetSettlingState(index));
			    offset += SettlingTime;
			    timer.AddNode(offset, ThemeBossTimerState.GetBalanceState(index));
			    
			    index = 2 * i + 2;
			    timer.AddNode(offset, ThemeBossTimerState.GetBattleState(index));
			    offset += day * 86400 - SettlingTime;
			    timer.AddNode(offset, ThemeBossTimerState.GetSettlingState(index));
			    offset += SettlingTime;
			    timer.AddNode(offset, ThemeBossTimerState.GetBalanceState(index));
			    // This is the spare day that ends each 7-day pass. After the first pass the offset
			    // is 604800.
			    offset += 86400;
		    }
		    return timer;
	    }

	    /// <summary>
	    /// Starts with a node of state 0 at offset 0, then adds fill states 1, 2, … at FillTimeList
	    /// hours across up to 3 days. It stops as soon as the index reaches ThemeBossFills.Length.
	    /// With 6 fills, day 0 gets 9h, 13h, 18h and 22h, and day 1 gets 9h and 13h. The check runs
	    /// after each add, so at least one fill node is always added.
	    /// </summary>
	    public static ChainTimer CreateFillTimer(long startTime)
	    {
		    var timer = ChainTimer.Create("CreateFillTimer")
			    .SetTime(startTime, 0)
			    .AddNode(0, 0)
			    .ConfigSkipNode(true);

		    var index = 0;
		    var offset = 0;
		    var maxCount = CommonConfig.ThemeBossFills.Length;
		    for (var i = 0; i < 3; i++)
		    {
			    foreach (var time in FillTimeList)
			    {
				    timer.AddNode(offset + time * 3600, ThemeBossTimerState.GetFillState(++index));
				    if (index >= maxCount) break;
			    }

			    if (index >= maxCount) break;
			    offset += 86400;
		    }
		    return timer;
	    }

	    /// <summary>
	    /// Counts whole days from serverTime to the stage's battle node, plus one. For example,
	    /// 172800 seconds ahead gives 3. Integer division truncates toward zero.
	    /// </summary>
	    public static int GetServerDay(ChainTimer timer, int stage, long serverTime)
	    {
		    return (int) (timer.GetStateTime(ThemeBossTimerState.GetBattleState(stage)) - serverTime) /
		           86400 + 1;
	    }


    }
}
