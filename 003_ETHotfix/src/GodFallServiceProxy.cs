/*
 * Handles the GodFall area's role commands on the game server: joining, fake joining, marking the
 * first tip as seen, and claiming daily and cumulative reward tiers. Joining reads the theme start
 * time, resets the role's GodFallInfo, and sends the role's five GodFall teams to the area
 * service. Only when that call succeeds are the returned state and score stored. The reward
 * handlers read BattleCount, WinCount and MaxScore from GodFallInfo and record each claimed config
 * id there, so a claimed tier is skipped on later calls.
 */
using System;
using ETModel;

namespace ETHotfix
{
	// ReSharper disable once InconsistentNaming
	[PlayServiceProxy(AppType.GameServer, (int) AreaType.GodFall)]
	public class GodFallServiceProxy : GamePlayServiceProxy
	{
		protected class CommandAttribute : RoleCommandAttribute
		{
			/// <summary>
			/// Ties every handler in this class to the GodFall command group, so each handler only
			/// supplies its message id.
			/// </summary>
			public CommandAttribute(ushort msgId) : base((ushort)Command.GodFall, msgId)
			{
			}
		}

		/// <summary>
		/// 加入神之陨落
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_GODFALL_JOIN)]
		public async ETTask<DData> CMD_AREA_GODFALL_JOIN(Role role, DData args)
		{
			return await JoinArea(role);
		}

		/// <summary>
		/// 加入神之陨落
		/// </summary>
		/// <returns></returns>
		public async ETTask<DData> JoinArea(Role role)
		{
			var configs = ThemesConfigCategory.Instance.GetThemeList(177);
			// With several theme configs an error is logged, but the first config's start time is
			// still used.
			if (configs.Count > 1)
            {
				Log.Error($"当前存在多个堡垒主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall={177}");
            }
			int joinTime = configs[0].StartTime;

			var godFall = role.GodFallInfo;
			// JoinTime marks the season already joined. If the stored JoinTime is at or after the
			// start time, success is returned with no reset. For example, with StartTime 100 and a
			// stored JoinTime of 100, a repeat join changes nothing.
			if (godFall.JoinTime >= joinTime)
			{
				return ResponseUtil.Success;
			}

			//清数据
			godFall.Clear();
            // The reset happens before the area call. If the response fails, the role stays
            // cleared with no new JoinTime, so the next join clears it again.
            Api.LogRecord.Clear("p22", role.Guid, false);
            role.GodFallInfo.QuickTeam();

            var p1 = role.Player.GetTeamDb(TeamType.GodFall_1);
            var p2 = role.Player.GetTeamDb(TeamType.GodFall_2);
            var p3 = role.Player.GetTeamDb(TeamType.GodFall_3);
            var p4 = role.Player.GetTeamDb(TeamType.GodFall_4);
            var p5 = role.Player.GetTeamDb(TeamType.GodFall_5);
            // The area gets the role's ActorId under "me" and the five team records under p1 to
            // p5.
            var response = await SendArea((ushort)AreaMsgCode.GODFALL_JOIN, new DData("me", role.ActorId, "p1", p1, "p2", p2, "p3", p3, "p4", p4, "p5", p5));
			if (!response.IsSuccess())
			{
				return response;
			}

			int state = response.QueryInt("state", 0);
			godFall.Service = Service;
            godFall.JoinState = state;
            godFall.JoinTime = joinTime;
            godFall.FakeJoin = false;
            godFall.FirstShowTip = false;
            // Score defaults to 0 when the area omits it. MaxScore starts equal to Score, so reach
            // rewards begin from the entry score.
            godFall.Score = response.QueryInt("score", 0);//报名时进入的分数
            godFall.Time = DateMgr.Local.Now;//第一次挑战到那层的时间
            godFall.LogState = 0;
            godFall.LogData = new DData();
            godFall.NowRound = 0;
            godFall.NowTeam = 0;
            godFall.MaxScore = godFall.Score;
            godFall.BattleCount = 0;
            godFall.WinCount = 0;
            role.DoUnlock(UnlockKind.GodFall);
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 假参加
		/// </summary>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_GODFALL_FAKE_JOIN)]
		public async ETTask<DData> CMD_AREA_GODFALL_FAKE_JOIN(Role role, DData args)
		{
			// This only sets a flag and leaves JoinTime untouched, so a later real join still runs
			// and sets FakeJoin back to false.
			role.GodFallInfo.FakeJoin = true;
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 看过提示
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_GODFALL_FIRST_TIP)]
		public async ETTask<DData> CMD_AREA_GODFALL_FIRST_TIP(Role role, DData args)
		{
			role.GodFallInfo.FirstShowTip = true;
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 领取每日奖励
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_GODFALL_DAILY_REWARD)]
		public async ETTask<DData> CMD_AREA_GODFALL_DAILY_REWARD(Role role, DData args)
		{
			var info = role.GodFallInfo;
			int battleCount = info.BattleCount;
			int winCount = info.WinCount;
			foreach (var config in GodFallDailyTaskConfigCategory.Instance.Values)
			{
				if (info.IsDailyReward(config.Id))
				{
					continue;
				}

				// TaskType 0 compares battles and TaskType 1 compares wins; other types are
				// skipped. The continue moves to the next config, so an unmet tier stays
				// claimable. For example, NeedValue 3 with 2 battles gives nothing yet.
				switch (config.TaskType)
				{
					case 0:
						if (battleCount < config.NeedValue)
						{
							continue;
						}

						role.GiveBonus(config.GetBonusInfos(), "神之陨落");
						info.SetDailyReward(config.Id);
						break;
					case 1:
						if (winCount < config.NeedValue)
						{
							continue;
						}

						role.GiveBonus(config.GetBonusInfos(), "神之陨落");
						info.SetDailyReward(config.Id);
						break;
				}
			}
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 领取累计奖励
		/// </summary>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		[Command((ushort)CSGameServiceMsg.AREA_GODFALL_REACH_REWARD)]
		public async ETTask<DData> CMD_AREA_GODFALL_REACH_REWARD(Role role, DData args)
		{
			var info = role.GodFallInfo;

            // Walks config ids from the first unclaimed tier up to the tier matching MaxScore,
            // inclusive, skipping missing and already claimed ids. For example, start 2 and end 4
            // grants tiers 2, 3 and 4 in one call.
            int endId = GodFallRankConfigCategory.Instance.GetConfig(info.MaxScore).Id;
            int startId = info.FirstUnRankReward(GodFallRankConfigCategory.Instance.MaxId);
            for (int id = startId; id <= endId; id++)
            {
                var config = GodFallRankConfigCategory.Instance.Get(id);
                if (config == null)
                {
                    continue;
                }

                if (info.IsRankReward(config.Id))
                {
                    continue;
                }

                info.SetRankReward(config.Id);
                var ids = config.ReachIds;
                var numbers = config.ReachNums;
                // ReachIds and ReachNums are paired by index, and the count comes from ReachIds.
                for (int i = 0, size = ids.Length; i < size; i++)
                {
                    role.GiveBonus(ids[i], numbers[i], "神之陨落");
                }
            }
			return ResponseUtil.Success;
		}
	}
}
