/*
 * Runs a seasonal GodFall competition for one region: a chained timer moves through season-begin,
 * round, balance and finish states, and OnTimer dispatches each state to a handler. Each round
 * handler runs up to 30 sub-rounds five minutes apart. Each sub-round matches eligible members by
 * score and then fights up to three battles per member, updating score, rank and the leaderboard.
 * Progress lives in Profile (Version, State, SubRound, MatchRound) and in per-member Enemy slots,
 * so a restarted timer resumes where it stopped. Players enter through the server command 10201,
 * which creates a member with a starting score of 1000.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.GodFall)]
	public class AreaGodFallServiceProxy : AreaPlayServiceProxy
	{
		#region AreaGodFallService

		/// <summary>
		/// Holds the persistent Data plus the Timer and Scanner. Every method here reads and writes
		/// through it, so OnInitialized must have run before any other call.
		/// </summary>
		protected AreaGodFallService self;

		public override IPlayService Provider => self;

		protected override void OnInitialized()
		{
			self = PlayServiceSystem.GetOrNewService<AreaGodFallService>(SingleComponent<AreaPlayServiceComponent>.Instance, Id);
		}

		public override void Reload()
		{
			// Points an existing timer at this instance's OnTimer; when no timer exists yet,
			// nothing is rebound.
			self.Timer?.SetHandler(OnTimer);
			List<ThemesConfig> themesConfig = ThemesConfigCategory.Instance.GetThemeList(177);
			if (themesConfig.Count > 1)
			{
				Log.Error($"当前存在多个神陨主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall=177");
			}
			// A differing Version means the configured season start has changed. The timer is
			// rebuilt only if the stored season already finished (state 3) or never started
			// (Version 0). Otherwise the running season keeps its old timer and an error is
			// logged.
			if (self.Data.Profile.Version != themesConfig[0].StartTime)
			{
				if (self.Data.Profile.State == 3 || self.Data.Profile.Version == 0)
				{
					CreateTimer();
				}
				else
				{
					Log.Error($"神陨配置表错误，当前版本{self.Data.Profile.Version}，配置版本{themesConfig[0].StartTime}，请等待赛季结束后再重载");
				}
			}
		}

		public override void Start()
		{
			CreateTimer();
		}

		public override async ETTask LoadAsync()
		{
			// Loads or creates the persisted AreaGodFall data keyed by this service's Id.
			self.Data = await GameplayDomain.Create<AreaGodFall>(Id);
		}

		public override async ETTask UnloadAsync()
		{
			// Fields are nulled after disposal so later null-conditional calls such as the one in
			// Reload skip them.
			self.Timer?.Dispose();
			self.Timer = null;
			self.Scanner?.Dispose();
			self.Scanner = null;
		}

		public override async ETTask ResetAsync()
		{
			// Reads Timer.StartTime, so a timer must already exist. The same key 2031 is used by
			// TryInsert and BalanceRankAsync below.
			Drop(2031, 51, self.Timer.StartTime);
			self.Data.Profile.Clear();
			self.Data.Members.Clear();
			CreateTimer();
		}

		#endregion

		#region 赛季定时器

		private void CreateTimer()
		{
			List<ThemesConfig> themesConfig = ThemesConfigCategory.Instance.GetThemeList(177);
			if (themesConfig.Count > 1)
			{
				Log.Error($"当前存在多个神陨主题配置，请检查ThemePoolConfig表，ThemePoolConfig.GodFall=177");
			}
			// A stored Version that no longer matches the configured start resets Version and
			// State to 0, so the new timer starts from the beginning instead of resuming the old
			// season's state.
			if (self.Data.Profile.Version != themesConfig[0].StartTime)
			{
				self.Data.Profile.Version = 0;
				self.Data.Profile.State = 0;
			}
			self.Timer?.Dispose();
			self.Timer = AreaGodFallConfig.CreateTimer();
			// The saved Version and State are passed to Start so a timer created after a restart
			// can continue from the last recorded state.
			self.Timer.SetHandler(OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
		}

		private async ETTask OnTimer(ChainTimer timer)
		{
			// The state is read once up front and written to Profile only after the handler
			// finishes. A round that is interrupted therefore keeps its previous State, and its
			// SubRound and MatchRound values drive the resume.
			int state = self.Timer.State;
			switch (state)
			{
				case 1:
					await OnSeasonBegin(timer);
					break;
				case 2:
					OnSeasonBalance(timer);
					break;
				case 3:
					await OnSeasonFinish(timer);
					break;
				// Every one of these states is treated as a round; the value itself is passed on
				// to RoundBegin for its start time and for logging.
				case 257:
				case 258:
				case 513:
				case 514:
				case 769:
				case 770:
				case 1025:
				case 1026:
				case 1281:
				case 1282:
				case 1537:
				case 1538:
					await RoundBegin(timer, state);
					break;
			}
			self.Data.Profile.State = state;
		}

		#endregion

		#region 天赛季开始
		/// <summary>
		/// 天赛季开始
		/// </summary>
		private async ETTask OnSeasonBegin(ChainTimer timer)
		{
			Trace("开始新赛季");
			AreaGodFall self = this.self.Data;
			self.Members.Clear();
			self.Profile.State = timer.State;
			// Stamps the season with the timer's StartTime; CreateTimer and Reload compare this
			// value with the configured start.
			self.Profile.Version = timer.StartTime;
			self.Profile.SubRound = 0;
			self.Profile.MatchRound = 0;
		}
		#endregion

		#region 轮次刷新

		private async ETTask RoundBegin(ChainTimer timer, int state)
		{
			Trace($"开始新轮次{state}");
			// SubRound 0 marks a fresh round. Only then are both counters set to 1 and defense
			// teams reloaded, so teams are refreshed once per round rather than once per
			// sub-round.
			if (self.Data.Profile.SubRound == 0)
			{
				self.Data.Profile.SubRound = 1;
				self.Data.Profile.MatchRound = 1;
				Trace($"轮次{state}开始匹配");
				await LoadMembersTeam();
			}
			long roundStarTime = timer.GetStateTime(state);
			// Starts at the saved SubRound, so after a restart the loop continues from the
			// interrupted sub-round instead of sub-round 1.
			for (int i = self.Data.Profile.SubRound; i <= 30; i++)
			{
				Trace($"子轮次{i} 开始");
				// MatchRound runs ahead of SubRound once a sub-round's matching is done. If a
				// restart happens after TryMatch but before TryBattle completes, this check stops
				// the same sub-round from being matched twice.
				if (self.Data.Profile.MatchRound <= i)
				{
					await TryMatch();
					self.Data.Profile.MatchRound += 1;
				}
				await TryBattle(i, state);
				self.Data.Profile.SubRound += 1;
				// Hotfix：特定区服光柱导致的单个子轮次逻辑执行间隔过短
				if (!(timer.StartTime == 1765123200 && state == 1026))
				{
					// Sub-round i waits until roundStarTime + i*300 seconds. For example,
					// sub-round 1 ends no earlier than five minutes after the round start.
					// Sub-round 30 never waits, and a late run skips the wait. The difference is
					// converted to milliseconds for WaitAsync.
					if (i < 30 && DateMgr.Game.Now < roundStarTime + i * 5 * 60)
					{
						// 每5分钟执行
						await TimerComponent.Instance.WaitAsync((roundStarTime + i * 5 * 60 - DateMgr.Game.Now) * 1000);
					}
				}
			}
			// Resetting to 0 lets the next round state take the fresh-round branch above.
			self.Data.Profile.SubRound = 0;
			Trace($"轮次{state} 结束");
		}
		#endregion

		#region 天赛季结算

		private void OnSeasonBalance(ChainTimer timer)
		{
			Trace("开始结算");
		}

		#endregion

		#region 天赛季结束
		/// <summary>
		/// 天赛季结束
		/// </summary>
		private async ETTask OnSeasonFinish(ChainTimer timer)
		{
			Trace("开始排行结算");
			self.Data.Members.Clear();
			// 上个天赛季结束时间
			long finishTime = timer.GetStateTime(2);
			await BalanceRankAsync(2031, self.Timer.StartTime, finishTime, 0);
		}
		#endregion

		#region 数据加载
		public async ETTask LoadMembersTeam()
		{
			AreaGodFallMemberContainer members = self.Data.Members;
			// Each member gets five parallel loads, one per defense team type, all awaited
			// together.
			if (members.Count > 0)
			{
				using (MultiTask task = MultiTask.Create())
				{
					foreach (AreaGodFallMember member in members.Values)
					{
						task.Add(LoadMemberTeam(member, TeamType.TeamGodFallDef1));
						task.Add(LoadMemberTeam(member, TeamType.TeamGodFallDef2));
						task.Add(LoadMemberTeam(member, TeamType.TeamGodFallDef3));
						task.Add(LoadMemberTeam(member, TeamType.TeamGodFallDef4));
						task.Add(LoadMemberTeam(member, TeamType.TeamGodFallDef5));
					}
					await task.Run();
				}
			}
		}

		public async ETTask LoadMemberTeam(AreaGodFallMember member, TeamType type)
		{
			DData team = await GetTeamAsync(member.Guid, type);
			// A null result leaves the member's previously stored team untouched.
			if (team != null)
			{
				switch (type)
				{
					case TeamType.TeamGodFallDef1:
						member.Team1 = team;
						break;
					case TeamType.TeamGodFallDef2:
						member.Team2 = team;
						break;
					case TeamType.TeamGodFallDef3:
						member.Team3 = team;
						break;
					case TeamType.TeamGodFallDef4:
						member.Team4 = team;
						break;
					case TeamType.TeamGodFallDef5:
						member.Team5 = team;
						break;
				}
			}
		}
		#endregion

		#region 匹配

		private async ETTask TryMatch()
		{
			AreaGodFallMemberContainer members = self.Data.Members;
			// The scans below stop at the first member on the wrong side of the score. This
			// assumes the refreshed list runs from high to low score: earlier indices are
			// stronger, later ones weaker.
			members.RefreshMembers(true);

			// 存储所有满足条件的成员
			List<AreaGodFallMember> matchMembers = new List<AreaGodFallMember>();
			foreach (AreaGodFallMember member in members.Members)
			{
				if (AreaGodFallState.CanMatch(self.Timer.State, member.JoinState))
				{
					matchMembers.Add(member);
				}
			}
			Trace($"开始匹配{matchMembers.Count}个成员");
			// 80% of the eligible count is passed to GetMatchGuid as bottomIndex. With 10 members
			// it is 8, so indices 8 and 9 count as the bottom for the robot rule.
			int towThirdCount = (int)(matchMembers.Count * 0.8);

			for (int i = 0; i < matchMembers.Count; i++)
			{
				AreaGodFallMember member = matchMembers[i];
				int score = member.Score;
				// True only when the member has fallen back into major rank 1 from a higher one;
				// PrevRankMajor is kept in CalcMemberScoreAndRank.
				bool dropped = member.RankMajor < member.PrevRankMajor && member.RankMajor == 1;
				List<AreaGodFallMember> upList = new List<AreaGodFallMember>();
				List<AreaGodFallMember> downList = new List<AreaGodFallMember>();
				// [score, score+150]
				for (int j = i - 1; j >= 0; j--)
				{
					AreaGodFallMember other = matchMembers[j];
					if (other != member)
					{
						if (other.Score >= score && other.Score <= score + 150)
						{
							upList.Add(other);
						}
						else if (other.Score < score) // 排序
						{
							break;
						}
					}
				}
				// [-150, score]
				for (int j = i + 1; j < matchMembers.Count; j++)
				{
					AreaGodFallMember other = matchMembers[j];
					if (other != member)
					{
						if (other.Score < score && other.Score >= score - 150)
						{
							downList.Add(other);
						}
						else if (other.Score >= score) // 排序
						{
							break;
						}
					}
				}
				// 不足则补充挑战比自己强的
				if (upList.Count == 0)
				{
					for (int j = i - 1; j >= 0; j--)
					{
						AreaGodFallMember other = matchMembers[j];
						if (other != member && other.Score > score)
						{
							upList.Add(other);
							break;
						}
					}
				}
				if (downList.Count == 0)
				{
					// If there are no stronger candidates either, two weaker members are taken
					// instead of one, so the later choice still has alternatives.
					int x = upList.Count == 0 ? 2 : 1;
					for (int j = i + 1; j < matchMembers.Count; j++)
					{
						AreaGodFallMember other = matchMembers[j];
						if (other != member && other.Score < score)
						{
							downList.Add(other);
							if (--x <= 0)
							{
								break;
							}
						}
					}
				}
				// (150, 600]
				if (upList.Count < 3)
				{
					for (int j = i - 1; j >= 0 && upList.Count < 3; j--)
					{
						AreaGodFallMember other = matchMembers[j];
						if (other != member && other.Score > score + 150 && other.Score <= score + 600)
						{
							bool isAdd = false;
							for (int k = 0; k < upList.Count; k++)
							{
								if (upList[k].Guid == other.Guid)
								{
									isAdd = true;
									break;
								}
							}
							if (!isAdd)
							{
								upList.Add(other);
							}
						}
					}
				}
				// [-600, -150)
				if (downList.Count < 3)
				{
					for (int j = i + 1; j < matchMembers.Count && downList.Count < 3; j++)
					{
						AreaGodFallMember other = matchMembers[j];
						if (other != member && other.Score < score - 150 && other.Score >= score - 600)
						{
							bool isAdd = false;
							for (int k = 0; k < downList.Count; k++)
							{
								if (downList[k].Guid == other.Guid)
								{
									isAdd = true;
									break;
								}
							}
							if (!isAdd)
							{
								downList.Add(other);
							}
						}
					}
				}
				// 匹配一
				if (!member.Enemy1.ContainsKey("guid"))
				{
					string guid = GetMatchGuid(member.WinStreak, member.LoseStreak, member.RankMajor, upList, downList, towThirdCount, dropped, i);
					if (guid == "robot")
					{
						member.Enemy1.SetString("guid", "robot");
						member.Enemy1.SetInt("eteam", 1);
					}
					else
					{
						member.Enemy1.SetString("guid", guid);
						member.Enemy1.SetInt("eteam", GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor) ? RandomX.I.Select(1, 2) : RandomX.I.Select(3, 5));
					}
					member.Enemy1.SetInt("mteam", GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor) ? 1 : 3);
					member.Enemy1 = member.Enemy1;
				}
				// 匹配二
				if (!member.Enemy2.ContainsKey("guid"))
				{
					// Removes the first opponent from both lists so the second pick differs from
					// it. A robot pick removes nothing.
					upList.RemoveAll(c => c.Guid == member.Enemy1.QueryString("guid", null));
					downList.RemoveAll(c => c.Guid == member.Enemy1.QueryString("guid", null));
					string guid = GetMatchGuid(member.WinStreak, member.LoseStreak, member.RankMajor, upList, downList, towThirdCount, dropped, i);
					if (guid == "robot")
					{
						member.Enemy2.SetString("guid", "robot");
						member.Enemy2.SetInt("eteam", 1);
					}
					else
					{
						member.Enemy2.SetString("guid", guid);
						member.Enemy2.SetInt("eteam", GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor) ? RandomX.I.Select(1, 2) : RandomX.I.Select(3, 5));
					}
					// The second fight uses own team 2 or 4. The third slot below is filled only
					// for ranks that are not one-team, always with own team 5.
					member.Enemy2.SetInt("mteam", GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor) ? 2 : 4);
					member.Enemy2 = member.Enemy2;
				}
				// 匹配三
				if (!member.Enemy3.ContainsKey("guid") && !GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor))
				{
					upList.RemoveAll(c => c.Guid == member.Enemy2.QueryString("guid", null));
					downList.RemoveAll(c => c.Guid == member.Enemy2.QueryString("guid", null));
					string guid = GetMatchGuid(member.WinStreak, member.LoseStreak, member.RankMajor, upList, downList, towThirdCount, dropped, i);
					if (guid == "robot")
					{
						member.Enemy3.SetString("guid", "robot");
						member.Enemy3.SetInt("eteam", 1);
					}
					else
					{
						member.Enemy3.SetString("guid", guid);
						member.Enemy3.SetInt("eteam", GodFallRankConfigCategory.Instance.IsMajorOneTeam(member.RankMajor) ? RandomX.I.Select(1, 2) : RandomX.I.Select(3, 5));
					}
					member.Enemy3.SetInt("mteam", 5);
					member.Enemy3 = member.Enemy3;
				}
			}
		}

		private string GetMatchGuid(int winStreak, int loseStreak, int rankMajor, List<AreaGodFallMember> upList, List<AreaGodFallMember> downList, int bottomIndex, bool dropped, int i)
		{
			int weightUp = 1;
			int weightDown = 1;
			// A fair coin first chooses between stronger and weaker candidates. An empty side
			// falls back to the other.
			bool isUp = RandomX.I.Next(weightUp + weightDown) < weightUp;
			bool isStreak = winStreak >= 3 || loseStreak >= 3;
			List<AreaGodFallMember> targetList = (isUp && upList.Count > 0) || downList.Count == 0 ? upList : downList;
			// Major rank 1 members on at least one loss who sit in the bottom 20% or have just
			// dropped get a robot. A robot is also used when both lists are empty.
			bool isRobot = rankMajor == 1 && (i >= bottomIndex || dropped) && loseStreak >= 1;
			if (targetList.Count == 0 || isRobot)
			{
				return "robot";
			}
			int index = 0;
			// On a streak of three or more, or with a single candidate, the side is redrawn using
			// config weights (weight[0] for weaker, weight[1] for stronger). Win weights are used
			// when winStreak is positive, lose weights otherwise. The index within the chosen side
			// is then uniform.
			if (isStreak || targetList.Count == 1)
			{
				int[] weight = winStreak > 0 ? GodFallStreakConfigCategory.Instance.GetWinWeight(winStreak) : GodFallStreakConfigCategory.Instance.GetLoseWeight(loseStreak);
				weightDown = weight[0];
				weightUp = weight[1];
				targetList = (RandomX.I.Next(weightUp + weightDown) < weightUp && upList.Count > 0) || downList.Count == 0 ? upList : downList;
				index = RandomX.I.Next(targetList.Count);
			}
			else
			{
				// Otherwise the pick is biased 60/40 toward the front half. With 5 candidates, it
				// is index 0 or 1 for 60% of draws and index 3 or 4 for the rest. With 2
				// candidates, it is index 0 or 1.
				if (RandomX.I.Next(100) < 60)
				{
					index = RandomX.I.Next(0, targetList.Count / 2);
				}
				else
				{
					index = RandomX.I.Next(Math.Min(targetList.Count / 2 + 1, targetList.Count - 1), targetList.Count);
				}
			}
			return targetList[index].Guid;
		}
		#endregion

		#region 战斗
		private async ETTask TryBattle(int round, int state)
		{
			AreaGodFallMemberContainer members = self.Data.Members;
			// 多线程准备数据
			List<AreaGodFallMember> list = new List<AreaGodFallMember>(members.Members);
			for (int i = 0; i < list.Count; i += 30)
			{
				using (MultiTask task = MultiTask.Create())
				{
					for (int j = i, count = Math.Min(i + 30, list.Count); j < count; j++)
					{
						AreaGodFallMember member = list[j];
						task.Add(BattleAsync(member));
					}
					await task.Run();
				}
			}
			async ETTask BattleAsync(AreaGodFallMember member)
			{
				// Flags are read before any fight. A slot with a guid but no "done" flag is still
				// owed a battle, so fights already finished before a restart are skipped.
				bool battle1 = member.Enemy1.ContainsKey("guid") && !member.Enemy1.QueryBoolean("done", false);
				bool battle2 = member.Enemy2.ContainsKey("guid") && !member.Enemy2.QueryBoolean("done", false);
				bool battle3 = member.Enemy3.ContainsKey("guid") && !member.Enemy3.QueryBoolean("done", false);
				if (battle1)
				{
					await BattleMatchAsync(member, member.Enemy1.QueryString("guid", null), member.Enemy1.QueryInt("mteam", 0), member.Enemy1.QueryInt("eteam", 0));
				}
				if (battle2)
				{
					await BattleMatchAsync(member, member.Enemy2.QueryString("guid", null), member.Enemy2.QueryInt("mteam", 0), member.Enemy2.QueryInt("eteam", 0));
				}
				if (battle3)
				{
					await BattleMatchAsync(member, member.Enemy3.QueryString("guid", null), member.Enemy3.QueryInt("mteam", 0), member.Enemy3.QueryInt("eteam", 0));
				}
			}
			async ETTask BattleMatchAsync(AreaGodFallMember ma, string guid, int mteam, int eteam)
			{
				bool isRobot = guid == "robot";
				// 加载挑战者
				DData matchData = null;
				AreaGodFallMember mb;
				if (isRobot)
				{
					mb = null;
					matchData = await TryStartBattle(IdGenerater.GenerateId(), GetTeamByIndex(ma, mteam), GetRandomRobot(guid, mteam));
				}
				else
				{
					mb = members.GetMember(guid);
					if (ma == null || mb == null)
					{
						// A vanished opponent skips the fight without marking the slot done.
						return;
					}
					matchData = await TryStartBattle(IdGenerater.GenerateId(), GetTeamByIndex(ma, mteam), GetTeamByIndex(mb, eteam));
				}
				bool isWin = matchData.QueryBoolean("iswin", false);
				// Only the attacker's score changes; the defender's record is not touched by this
				// fight.
				int change = CalcMemberScoreAndRank(ma, mb, isWin, isRobot);
				long time = DateMgr.Game.Now;

				AreaGodFallBattle battle = new AreaGodFallBattle();
				DData figure = await Api.Figure.GetAsync(guid);
				battle.Attacker = ma.Guid;
				battle.AtkName = string.Empty;
				battle.AtkPower = GetTeamByIndex(ma, mteam)?.QueryLong("Power", 0) ?? 0;
				battle.Defender = mb?.Guid ?? string.Empty;
				battle.DefName = figure?.QueryString("n", null) ?? string.Empty;
				if (!isRobot)
				{
					battle.DefPower = GetTeamByIndex(mb, eteam)?.QueryLong("Power", 0) ?? 0;
				}
				// 攻击方胜利
				battle.IsWin = isWin;
				BattleResult result = BattleResult.GetGodFallBattleResult(battle, 0);
				matchData.Set("GodFall", result);
				// 发送挑战结果
				SendBattleSimpleResult(state, ma.Guid, round, mteam, isWin, ma.Score, change, mb?.Guid ?? string.Empty);
				LogRecord("p22", battle.Attacker, battle.DefName, state, time, battle.IsWin, battle.Defender, matchData, isRobot, ma.Score, change, figure?.QueryInt("ic", 0) ?? 0, figure?.QueryInt("hf", 0) ?? 0, round, mteam, figure?.QueryInt("dist", 0) ?? 0);
				// mteam identifies the slot, mirroring TryMatch: 1 or 3 is Enemy1, 2 or 4 is
				// Enemy2, 5 is Enemy3.
				if (mteam == 1 || mteam == 3)
				{
					ma.Enemy1.SetBoolean("done", true);
					ma.Enemy1 = ma.Enemy1;
				}
				else if (mteam == 2 || mteam == 4)
				{
					ma.Enemy2.SetBoolean("done", true);
					ma.Enemy2 = ma.Enemy2;
				}
				else if (mteam == 5)
				{
					ma.Enemy3.SetBoolean("done", true);
					ma.Enemy3 = ma.Enemy3;
				}
			}
		}

		public DData GetRandomRobot(string guid, int teamType)
		{
			DData independentSlotInfo = new DData();
			int lv = 80;
			int unitQuality = 5;
			int unitLevel = 255;
			int unitStar = 255;

			List<DData> slotInfos = new List<DData>();
			// Seeded from the guid plus the team index, so the same pair drives the same sequence
			// of random picks.
			using (RandomX randomx = RandomX.Get(RadixHelper.UID(guid) + teamType))
			{
				slotInfos.Add(new DData("Slot", 10000, "UnitId", 90001, "Level", lv));

				independentSlotInfo.Add("Shape", CommonConfig.RobotShape[randomx.Next(CommonConfig.RobotShape.Length)]);
				slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(301, CommonConfig.RobotArmy[randomx.Next(CommonConfig.RobotArmy.Length)], lv, 2));
				slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(304, CommonConfig.RobotArmor[randomx.Next(CommonConfig.RobotArmor.Length)], lv, 2));
				slotInfos.Add(SingleComponent<SlotHelper>.Instance.BuildSlot(302, CommonConfig.RobotTurret[randomx.Next(CommonConfig.RobotTurret.Length)], lv, 2));

				List<int> unitIdList = new List<int>();
				// Guard candidates are orange guards minus those flagged robot-disabled. Four
				// distinct indices are drawn and placed in the guard robot slots in order.
				unitIdList = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Guard, Quality.Orange, true);
				for (int tmp = unitIdList.Count - 1; tmp >= 0; tmp--)
				{
					if (UnitConfigCategory.Instance.GetRobotDisable(unitIdList[tmp]))
					{
						unitIdList.RemoveAt(tmp);
					}
				}
				int[] unitIndex = randomx.SelectNFromM(unitIdList.Count, 4);
				for (int i = 0; i < unitIndex.Length; i++)
				{
					int thisLevel = unitLevel;
					int thisQuality = unitQuality;
					slotInfos.Add(new DData("Slot", GlobalConstant.GuardRoboteSlot[i], "UnitId", unitIdList[unitIndex[i]], "Level", thisLevel, "Quality", thisQuality, "HolyItemLv", 0));
				}

				unitIdList.Clear();
				// The list is rebuilt for orange chargers with the same filter, and one charger is
				// drawn. Its level comes from unitStar.
				unitIdList = UnitConfigCategory.Instance.GetUnitIdList(UnitType.Charger, Quality.Orange, true);
				for (int tmp = unitIdList.Count - 1; tmp >= 0; tmp--)
				{
					if (UnitConfigCategory.Instance.GetRobotDisable(unitIdList[tmp]))
					{
						unitIdList.RemoveAt(tmp);
					}
				}
				unitIndex = randomx.SelectNFromM(unitIdList.Count, 1);
				for (int i = 0; i < unitIndex.Length; i++)
				{
					int thisLevel = unitStar;
					int thisQuality = unitQuality;
					slotInfos.Add(new DData("Slot", GlobalConstant.ChargerRoboteSlot[i], "UnitId", unitIdList[unitIndex[i]], "Level", thisLevel, "Quality", thisQuality, "HolyItemLv", 0));
				}

				independentSlotInfo.Add("Icon", 30001);
			}
			independentSlotInfo.Add("TeamType", TeamType.None);
			independentSlotInfo.Add("SlotInfos", slotInfos);
			DData robot = new DData("team", independentSlotInfo);
			return robot;
		}

		private void SendBattleSimpleResult(int state, string guid, int round, int teamIndex, bool isWin, int score, int change, string enemy)
		{
			DData data = new DData();
			data.Set("t", DateMgr.Local.Now);
			data.Set("state", state);
			data.Set("r", round);
			data.Set("i", teamIndex);
			data.Set("w", isWin);
			data.Set("s", score);
			data.Set("c", change);
			data.Set("e", enemy);
			// The short keys carry time, state, sub-round, team index, win flag, new score, score
			// change and opponent guid.
			Push(guid, "GodFallBattleResult", data);
		}

		private DData GetTeamByIndex(AreaGodFallMember member, int teamIndex)
		{
			switch (teamIndex)
			{
				case 1:
					return member.Team1;
				case 2:
					return member.Team2;
				case 3:
					return member.Team3;
				case 4:
					return member.Team4;
				case 5:
					return member.Team5;
				default:
					return null;
			}
		}

		private async ETTask<DData> TryStartBattle(long seed, DData teamA, DData teamB)
		{
			return await StartBattle(seed, teamA, teamB);
		}

		private async ETTask<DData> StartBattle(long seed, DData teamA, DData teamB)
		{
			// Allows two battle queries. After a second failure, or any exception, the result
			// falls back to a power comparison instead of failing the fight.
			int retry = 2;
			try
			{
				while (retry > 0)
				{
					DData data = new DData("seed", seed, "team", teamA, "eteam", teamB);
					DData result = await BattleHelper.QueryBattle(BattleType.GodFall, data);
					if (result == null || !ErrType.IsSuccess(result))
					{
						if (--retry > 0)
						{
							continue;
						}

						Log.Error(result?.ToString() ?? $"[GodFall]战斗错误，无返回 : {data}");
						return ComparePower(teamA, teamB);
					}

					// On success the "logDb" part is returned; the caller reads "iswin" from it.
					return result.QueryData("logDb");
				}
			}
			catch (Exception e)
			{
				Log.Error(e);
			}
			return ComparePower(teamA, teamB);
		}

		private DData ComparePower(DData teamA, DData teamB)
		{
			// A missing enemy team counts as an attacker win, and a missing attacker team as a
			// loss.
			if (teamB == null)
			{
				return new DData("iswin", true);
			}
			if (teamA == null)
			{
				return new DData("iswin", false);
			}
			long? input = teamA.QueryData("team")?.QueryLong("Power", 0);
			long? input2 = teamB.QueryData("team")?.QueryLong("Power", 0);
			// Lifted comparison of nullable values: if either team lacks "team" data, the result
			// is false and the attacker loses. Equal power counts as a win.
			return new DData("iswin", input >= input2);
		}
		#endregion

		#region 积分计算
		private int CalcMemberScoreAndRank(AreaGodFallMember ma, AreaGodFallMember mb, bool isWin, bool isRobot)
		{
			int oldScore = ma.Score;
			// Robots and missing opponents use the member's own score, so the difference term is
			// 0. Below 4900 that means +32 on a win and -9 on a loss.
			int otherScore = mb == null || isRobot ? ma.Score : mb.Score;
			if (isWin)
			{
				int addScore;
				if (oldScore < 4900)
				{
					// Win gain falls by one per 50 points of lead. Example: 1200 vs 1000 gives 32
					// - ceil(4) = 28. Example: 1000 vs 1300 gives 32 - ceil(-6) = 38. Results are
					// clamped to 5..60, or 5..40 from 4900 up.
					addScore = 32 - (int)Math.Ceiling((oldScore - otherScore) / 50f);
					addScore = Math.Max(5, addScore);
					addScore = Math.Min(60, addScore);
				}
				else
				{
					addScore = 17 - (int)Math.Ceiling((oldScore - otherScore) / 50f);
					addScore = Math.Max(5, addScore);
					addScore = Math.Min(40, addScore);
				}
				ma.Score += addScore;
				ma.WinStreak += 1;
				ma.LoseStreak = 0;
			}
			else
			{
				int subScore;
				if (oldScore < 4900)
				{
					// Loss penalty grows by one per 100 points of lead. Example: 1200 vs 1000
					// gives 9 + 2 = 11. It is clamped to 5..40, or 3..30 from 4900 up, and the
					// score never goes below 1000.
					subScore = 9 + (int)Math.Ceiling((oldScore - otherScore) / 100f);
					subScore = Math.Max(5, subScore);
					subScore = Math.Min(40, subScore);
				}
				else
				{
					subScore = 7 + (int)Math.Ceiling((oldScore - otherScore) / 100f);
					subScore = Math.Max(3, subScore);
					subScore = Math.Min(30, subScore);
				}
				ma.Score -= subScore;
				if (ma.Score < 1000)
				{
					ma.Score = 1000;
				}
				ma.LoseStreak += 1;
				ma.WinStreak = 0;
			}
			GodFallRankConfig newConfig = GodFallRankConfigCategory.Instance.GetConfig(ma.Score);
			// A score with no rank config yields rank 0.
			int rankMajor = newConfig?.RankMajor ?? 0;
			int rankMinor = newConfig?.RankMinor ?? 0;
			// PrevRankMajor is updated whenever the major rank changes. A drop back to major 1 then
			// shows up as "dropped" in TryMatch.
			if (rankMajor != ma.RankMajor)
			{
				ma.PrevRankMajor = ma.RankMajor;
			}
			ma.RankMajor = rankMajor;
			ma.RankMinor = rankMinor;
			// Writes the new score to the same board that OnSeasonFinish settles.
			TryInsert(2031, ma.Guid, ma.Score, self.Timer.StartTime, 0);
			// Returns the applied change after the floor. Example: 1005 losing 9 is floored to
			// 1000, so -5 is returned.
			return ma.Score - oldScore;
		}
		#endregion

		#region 私有接口

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool InSeason()
		{
			return AreaGodFallState.InSeason(self.Timer.State);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private void Trace(string message)
		{
			// Dereferences Timer, so it is only valid while a timer exists.
			Log.Event($"[AreaGodFall|{Id}({self.Timer.StartTimeDesc})] {message}");
		}
		#endregion

		#region 请求接口

		[ServerCommand(10201)]
		public async ETTask<DData> G2AS_AREA_GODFALL_JOIN(DData args)
		{
			if (!InSeason())
			{
				return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
			}

			string guid = RadixHelper.UID(args.QueryLong("me", 0));
			DData team1 = args.QueryData("p1");
			DData team2 = args.QueryData("p2");
			DData team3 = args.QueryData("p3");
			DData team4 = args.QueryData("p4");
			DData team5 = args.QueryData("p5");

			AreaGodFallMemberContainer members = self.Data.Members;
			// An existing member gets only its join state back; its stored teams are not replaced
			// by the new ones.
			AreaGodFallMember member = members.GetMember(guid);
			if (member != null)
			{
				return new DData("state", member.JoinState);
			}

			member = Join(members, guid);
			member.Team1 = team1;
			member.Team2 = team2;
			member.Team3 = team3;
			member.Team4 = team4;
			member.Team5 = team5;

			return new DData("state", member.JoinState, "score", member.Score);
		}

		private AreaGodFallMember Join(AreaGodFallMemberContainer members, string guid)
		{
			// New members start at 1000 with a join state derived from the current timer state.
			// PrevRankMajor equals RankMajor, so a fresh member never counts as dropped.
			AreaGodFallMember member = members.NewMember(guid, AreaGodFallState.GetJoinState(self.Timer.State), 1000);
			GodFallRankConfig config = GodFallRankConfigCategory.Instance.GetConfig(member.Score);
			member.RankMajor = config?.RankMajor ?? 0;
			member.RankMinor = config?.RankMinor ?? 0;
			member.PrevRankMajor = member.RankMajor;
			return member;
		}
		#endregion
	}
}
