/*
 * Builds the chain timer for the three-stage boss battle: each stage gets a battle node and a
 * balance node, placed in seconds from the theme's start time.
 */
using System;
using ETModel;
namespace ETHotfix
{
	public class BossRiseBattleTimerConfig
	{
		public const int Stage = 3;
		public const int AheadBalanceTime = 10800;

		public static ChainTimer StartClient(BossRiseBattle theme, Action<ChainTimer> handler)
		{
			var timer = CreateTimer(theme.GetConfig(), theme.StartTime);
			timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
			return timer;
		}

		public static ChainTimer CreateTimer(ThemesConfig config, long startTime)
		{
			var stage = Stage;
			var duration = config.Duration;
			// With a Duration of 7: everyDay is 2 and restDay is 1, so stage 1 battles at 0,
			// balances at 2 * 86400 - 10800 = 162000, and stage 2 battles at 162000 + 86400 +
			// 10800 = 259200.
			var restDay = duration % stage == 0 ? 0 : 1;
			var rankTimer = ChainTimer.Create("BossRiseBattle").SetTime(startTime, 0).ConfigSkipNode(true);
            int time = 0;
			var everyDay = duration / stage;
			for (var index = 1; index <= stage; index++)
			{
				rankTimer.AddNode(time, BossRiseBattleState.GetBattleState(index));
				time += everyDay * 86400 - AheadBalanceTime;
				var balanceKey = BossRiseBattleState.GetBalanceState(index);
                rankTimer.AddNode(time, balanceKey);
				time += restDay * 86400 + AheadBalanceTime;
			}
			return rankTimer;
		}
	}
}
