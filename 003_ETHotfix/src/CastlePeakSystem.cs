/*
 * Runs the castle peak ladder and its cross-server god region for one game server. A season timer
 * fires OnTimer, which stores the season start and runs the daily rank balance, while command
 * handlers match a role against players or robots by region and score, recheck the chosen place,
 * run the fight and swap places on a win. Members live in the Data container, indexed by region
 * and score. Battles and BusyList track fights in progress, so an actor above region 1 cannot be
 * fought twice at once. God-region commands forward to the zone service keyed by the god timer's
 * times. CreateTimer (through Ready or Reset) must run before anything reads Timer or GodTimer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class CastlePeakSystem
	{
		#region 系统方法
		/// <summary>
		/// 就绪
		/// </summary>
		/// <param name="self"></param>
		public static void Ready(this CastlePeakComponent self)
		{
			//初始化赛季时间调度器
			CreateTimer(self);
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <returns></returns>
		public static async ETTask Init(this CastlePeakComponent self)
		{
			// Ready's CreateTimer reads Data.Profile, so this has to finish before Ready is
			// called.
			self.Data = await GameplayDomain.Create<CastlePeak>();
		}

		/// <summary>
		/// 卸载
		/// </summary>
		/// <param name="self"></param>
		/// <returns></returns>
		public static async ETTask Unload(this CastlePeakComponent self)
		{
			// After Unload, anything that reads Timer or GodTimer (InSeason, Trace, the god
			// commands) needs CreateTimer to run again first.
			if (self.Timer != null)
			{
				self.Timer.Dispose();
				self.Timer = null;
			}
			if (self.GodTimer != null)
			{
				self.GodTimer.Dispose();
				self.GodTimer = null;
			}
		}

		/// <summary>
		/// Season timer handler; the state is read from self.Timer rather than from the timer
		/// argument. State 1 stores the start time as the profile version, and state 2 runs the
		/// daily balance. The state is saved to the profile last, after any balance has finished.
		/// </summary>
		private static async ETTask OnTimer(this CastlePeakComponent self, ChainTimer timer)
		{
			int state = self.Timer.State;
			switch (state)
			{
				case 1:
					// CreateTimer passes this version back to Start together with the saved state,
					// so a restart resumes the same season.
					self.Data.Profile.Version = timer.StartTime;
					//重置新赛季
					break;
				case 2:
					//结算
					await self.OnDailyBalance(timer);
					break;
			}
			// Saved for every state, including ones not handled above, so the timer can resume
			// from it.
			self.Data.Profile.State = state;
		}

		private static async ETTask OnDailyBalance(this CastlePeakComponent self, ChainTimer timer)
		{
			self.Trace("开始每日结算");
			// The rank is balanced only when at least one member has a stored place; the firing
			// timer's node time is passed on.
			if (self.Data.Members.Count > 0)
				await Api.Rank.BalanceRankAsync(RankType.CastlePeak, 0, timer.GetNodeTime(), 1);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static void Trace(this CastlePeakComponent self, string message)
		{
			// Tags each event log line with the season's start description, so Timer must be set.
			Log.Event($"[{nameof(CastlePeak)}({self.Timer.StartTimeDesc})] {message}");
		}
		#endregion

		#region 业务方法
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool InSeason(this CastlePeakComponent self)
		{
			// Depends only on the season timer's state; the match, load and start commands refuse
			// to run when this is false.
			return CastlePeakState.InSeason(self.Timer.State);
		}

		/// <summary>
		/// Clears the profile and, when clear is set, every member's place, then rebuilds both
		/// timers, so the season timer starts from the cleared profile.
		/// </summary>
		public static void Reset(this CastlePeakComponent self, bool clear = false)
		{
			self.Data.Profile.Clear();
			if (clear)
				self.Data.Members.Clear();
			CreateTimer(self);
		}

		public static void Sync(this CastlePeakComponent self, Role role)
		{
			// A role with no member entry is synced as region 1, score 0.
			var player = self.GetPlayerData(role.Guid);
			int region = player.region;
			int score = player.score;
			var roleInfo = role.CastlePeakInfo;
			roleInfo.Region = region;
			roleInfo.Score = score;
			// The best place held, in BuildScore form, which the region and task rewards read.
			roleInfo.MaxScore = Math.Max(roleInfo.MaxScore, CastlePeakConfig.BuildScore(region, score));

			role.SetTaskMaxRecord(TaskRecord.CastlePeakRegion, region);
		}

		/// <summary>
		/// An unknown guid is placed at region 1 with score 0; Match then offers region-1 robots
		/// from score 1 upward.
		/// </summary>
		public static (int region, int score) GetPlayerData(this CastlePeakComponent self, string guid)
		{
			CastlePeakMember member = self.Data.GetMember(guid);
			if (member == null)
				return (1, 0);

			return (member.Region, member.Score);
		}

		/// <summary>
		/// Robots carry no Guid, and their ActorId is the BuildScore value of the region and score
		/// they hold.
		/// </summary>
		static CastlePeakRole CreateRobot(int region, int score)
		{
			return new CastlePeakRole
			{
				Score = score,
				Region = region,
				ActorId = CastlePeakConfig.BuildScore(region, score)
			};
		}

		static CastlePeakRole CreatePlayer(string guid, long actorId, int region, int score)
		{
			return new CastlePeakRole
			{
				Guid = guid,
				ActorId = actorId,
				Region = region,
				Score = score
			};
		}

		/// <summary>
		/// Icon, Frame, Power and Name stay unset here; ResolveAsync fills them in later.
		/// </summary>
		public static CastlePeakRole CreatePlayer(this CastlePeakMember member)
		{
			return CreatePlayer(member.Guid, member.ActorId, member.Region, member.Score);
		}

		public static void RemoveBattle(this CastlePeakComponent self, long id)
		{
			// An unknown id is ignored.
			if (self.Battles.TryGetValue(id, out var battle))
				self.RemoveBattle(battle);
		}

		/// <summary>
		/// Returns false if the battle was already removed, which StartBattle uses to notice that
		/// its fight was dropped while it awaited the result. Both sides leave BusyList, whether or
		/// not AddBattle put them there.
		/// </summary>
		static bool RemoveBattle(this CastlePeakComponent self, CastlePeakBattle battle)
		{
			if (self.Battles.Remove(battle.Id))
			{
				self.BusyList.Remove(battle.Attacker);
				self.BusyList.Remove(battle.Defender);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Replaces any battle that has the same id. Only a side whose region is above 1 is marked
		/// busy, so region-1 places can be fought by several players at once; CheckMatchRole
		/// rejects busy actors.
		/// </summary>
		static void AddBattle(this CastlePeakComponent self, CastlePeakBattle battle)
		{
			self.Battles[battle.Id] = battle;
			if (battle.AtkRegion > 1)
				self.BusyList.Add(battle.Attacker);
			if (battle.DefRegion > 1)
				self.BusyList.Add(battle.Defender);
		}

		/// <summary>
		/// Settles a won or lost challenge. A win swaps the two sides' places, as the battle result
		/// shows them (GetCastlePeakBattleResult): the attacker takes the defender's region and
		/// score, and a player defender takes the attacker's. What a battle pays is fixed by no
		/// file, so no bonus is given and null goes into the records.
		/// </summary>
		static DData BalanceBattle(this CastlePeakComponent self, Role role, CastlePeakBattle battle)
		{
			// A loss changes no places.
			if (!battle.IsWin)
				return null;

			CastlePeakMemberContainer members = self.Data.Members;
			CastlePeakMember attacker = members.GetMember(role.Guid);
			// Robots have no member entry to update; a player defender is looked up by the UID
			// form of its actor id.
			CastlePeakMember defender = battle.IsRobot ? null : members.GetMember(battle.Defender.UID());
			// Both leave the index before their values change, as DelRegion asks.
			if (attacker != null)
				members.DelRegion(attacker);
			if (defender != null)
				members.DelRegion(defender);
			// An attacker with no entry is created directly at the defender's old place. Example:
			// attacker 3/40 beats defender 3/42, so the attacker becomes 3/42 and the defender
			// 3/40.
			if (attacker == null)
			{
				members.AddMember(role.Guid, battle.DefRegion, battle.DefScore);
			}
			else
			{
				attacker.Region = battle.DefRegion;
				attacker.Score = battle.DefScore;
				members.AddRegion(attacker);
			}
			if (defender != null)
			{
				defender.Region = battle.AtkRegion;
				defender.Score = battle.AtkScore;
				members.AddRegion(defender);
			}
			// Only the attacker's role info and task record are refreshed here; the defender's
			// role is not touched.
			self.Sync(role);
			return null;
		}

		static void SendRecord(string receiver, params object[] args)
		{
			// Writes a battle record for the receiver through the shared log record component;
			// callers pass the arguments in a fixed order.
			LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, "p10", receiver, args);
		}

		/// <summary>
		/// Builds up to five opponents whose places are above the role's. A place held by a stored
		/// member becomes that player, otherwise a robot for the same region and score. The list is
		/// reversed and then filled with figure data. A region above 6, or region 6 held at its
		/// cap, yields null.
		/// </summary>
		public static async ETTask<List<CastlePeakRole>> Match(this CastlePeakComponent self, Role role)
		{
			var player = self.GetPlayerData(role.Guid);
			int region = player.region, score = player.score;
			CastlePeakMemberContainer members = self.Data.Members;
			List<CastlePeakRole> results = null;
			if (region <= 1)
			{
				int maxScore = CastlePeakDataConfigCategory.Instance.GetMaxNum(1);
				// Region-1 robots above the role's score, limited by the region's cap and by five.
				// Example: cap 5 and score 3 give loop 2, which means robots at scores 4 and 5
				// plus three places from region 2.
				int loop = Math.Min(maxScore - score, 5);
				results = new List<CastlePeakRole>(5);
				for (int i = 1; i <= loop; i++)
					results.Add(CreateRobot(1, i + score));

				// next region
				if (loop < 5)
				{
					// The remainder comes from the lowest places of region 2, starting at score 1.
					int rand = 5 - loop;
					for (int i = 1; i <= rand; i++)
					{
						CastlePeakMember member = members.GetMember(2, i);
						if (member != null)
							results.Add(CreatePlayer(member));
						else
							results.Add(CreateRobot(2, i));
					}
				}
			}
			else if (region <= 6)
			{
				int maxScore = CastlePeakDataConfigCategory.Instance.GetMaxNum(region);
				// Within 15 of the region's cap the next places are taken in order; a region-6
				// role already at the cap gets no list.
				if (score > maxScore - 15)
				{
					if (score < maxScore || region < 6)
					{
						results = new List<CastlePeakRole>(5);
						// Walks upward from the next score to the cap and stops at five entries.
						for (int i = score + 1; i <= maxScore; i++)
						{
							CastlePeakMember member = members.GetMember(region, i);
							if (member != null)
								results.Add(CreatePlayer(member));
							else
								results.Add(CreateRobot(region, i));
							if (results.Count >= 5)
								break;
						}

						// A short list near the cap is filled from the bottom of the next region.
						// Example: a region-2 role at cap minus 1 sees one region-2 place and then
						// region-3 places 1 to 4.
						if (results.Count < 5 && region < 6)
						{
							region++;
							int rand = 5 - results.Count;
							for (int i = 1; i <= rand; i++)
							{
								CastlePeakMember member = members.GetMember(region, i);
								if (member != null)
									results.Add(CreatePlayer(member));
								else
									results.Add(CreateRobot(region, i));
							}
						}
					}
				}
				else
				{
					// Lower in the region, the candidates are up to 25 scores above the role's,
					// kept at least 5 below the cap; five are picked at random and sorted before
					// lookup. Example: score 10 and cap 100 give candidates 11 to 35.
					List<int> ranks = new List<int>(25);
					maxScore -= 5;
					for (int i = score + 1; i <= maxScore; i++)
					{
						ranks.Add(i);
						if (ranks.Count >= 25)
							break;
					}
					ranks = RandomX.I.SelectItems(ranks, 5);
					ranks.SortQ((lhs, rhs) => lhs - rhs, true);
					results = new List<CastlePeakRole>(5);
					foreach (var r in ranks)
					{
						CastlePeakMember member = members.GetMember(region, r);
						if (member != null)
							results.Add(CreatePlayer(member));
						else
							results.Add(CreateRobot(region, r));
					}
				}
			}

			// The branches that walk upward add the lowest place first, so reversing puts the
			// highest place first.
			if (results != null && results.Count > 0)
				results.Reverse();
			await self.ResolveAsync(results);
			return results;
		}

		public static async ETTask ResolveAsync(this CastlePeakComponent self, IList<CastlePeakRole> members)
		{
			// A null or empty list returns at once, so callers can pass Match's null result
			// straight in.
			if (members == null || members.Count == 0)
				return;

			// Figure data is looked up by Guid; robots built by CreateRobot have none.
			await Api.Figure.ResolveAsync(members, m => m.Guid, (m, d) =>
			{
				m.Icon = d.QueryInt("ic", 0);
				m.Frame = d.QueryInt("hf", 0);
				m.Power = d.QueryLong("pvp", 0);
				m.Name = d.QueryString("n");
			});
		}

		/// <summary>
		/// Returns an error key (null when the fight may go ahead) and whether the client's
		/// opponent list is stale and should be replaced by a fresh Match. A busy caller gets no
		/// new list. A busy target, a target not above the caller, or a place held by another actor
		/// each ask for one.
		/// </summary>
		static (string, bool) CheckMatchRole(this CastlePeakComponent self, Role role, long actorId, int region, int score)
		{
			string error = null;
			bool changeRoles = false;
			if (self.BusyList.Contains(role.ActorId))
				error = "Battle_Exists_Mine";
			else if (self.BusyList.Contains(actorId))
			{
				changeRoles = true;
				error = "Battle_Exists_Other";
			}
			else
			{
				var player = self.GetPlayerData(role.Guid);
				int myRegion = player.region, myScore = player.score;
				// The target must be strictly above the caller: a higher region, or the same
				// region with a higher score. Example: a role at 3/40 may fight 3/41 or 4/1, but
				// not 3/40.
				if (myRegion > region || (myRegion == region && myScore >= score))
				{
					changeRoles = true;
					error = "CastlePeak_Data_Error";
				}
				else if (region > 1)
				{
					// Region 1 skips this check. Above it, an empty place may only be taken by a
					// robot id, and a stored place only by the actor that holds it.
					CastlePeakMember member = self.Data.GetMember(region, score);
					if (member == null)
					{
						if (!CastlePeakConfig.IsRobot(actorId))
						{
							changeRoles = true;
							error = "CastlePeak_Data_Error";
						}
					}
					else if (member.ActorId != actorId)
					{
						changeRoles = true;
						error = "CastlePeak_Data_Error";
					}
				}
			}
			return (error, changeRoles);
		}

		public static async ETTask<DData> CMD_CASTLEPEAK_GET_LIST(this CastlePeakComponent self, Role role, DData args)
		{
			// Region 0 or 1 shows region 1, and a region above 6 leaves roles null.
			int region = args.QueryInt("region", 0);
			var members = self.Data.Members;

			List<CastlePeakRole> results = null;
			if (region <= 1)
			{
				results = new List<CastlePeakRole>(5);
				var player = self.GetPlayerData(role.Guid);
				// The region-1 view shows robots at scores 5 down to 1. A role that holds a stored
				// region-1 place appears in place of the robot at its own score.
				if (player.region <= 1 && player.score > 0)
				{
					int score = player.score;
					for (int i = 5; i > 0; i--)
					{
						if (i == score)
						{
							var member = members.GetMember(role.Guid);
							if (member != null)
							{
								results.Add(CreatePlayer(member));
								continue;
							}
						}
						results.Add(CreateRobot(1, i));
					}
				}
				else
				{
					for (int i = 5; i > 0; i--)
						results.Add(CreateRobot(1, i));
				}
			}
			else if (region <= 6)
			{
				// Stored holders of the region, up to 50, highest score first. members.SortScores
				// is reused as a scratch list, so it is cleared before the keys go in.
				var membersByGraded = members.GetMembers(region);
				if (membersByGraded != null && membersByGraded.Count > 0)
				{
					int max = Math.Min(membersByGraded.Count, 50);
					List<int> keys = members.SortScores;
					keys.Clear();
					keys.AddRange(membersByGraded.Keys);
					keys.SortQ((lhs, rhs) => rhs - lhs, true);
					results = new List<CastlePeakRole>(max);
					for (int i = 0; i < max; i++)
						results.Add(CreatePlayer(membersByGraded[keys[i]]));
				}
				else
				{
					// With no stored holder, five robots fill the top places, from the cap down to
					// the cap minus 4.
					int index = CastlePeakDataConfigCategory.Instance.GetMaxNum(region);
					results = new List<CastlePeakRole>(5);
					for (int i = 0; i < 5; i++)
						results.Add(CreateRobot(region, index - i));
				}
			}
			await self.ResolveAsync(results);
			return new DData("roles", results);
		}

		public static async ETTask<DData> CMD_CASTLEPEAK_GET_TOPLIST(this CastlePeakComponent self, Role role, DData args)
		{
			DData result = new DData();
			var members = self.Data.Members;
			var player = self.GetPlayerData(role.Guid);
			int region = player.region, score = player.score;

			// 一区
			RoleModelInfo[] infos = new RoleModelInfo[3];
			for (int i = 0; i < 3; i++)
			{
				// Region 1's top three are scores 5, 4 and 3; the role shows itself only when it
				// holds one of them as a stored member.
				int index = 5 - i;
				if (index == score && region == 1 && members.GetMember(role.Guid) != null)
					infos[i] = new RoleModelInfo { ActorId = role.ActorId, Model = role.Icon, Name = role.Name };
				else
					infos[i] = new RoleModelInfo { ActorId = CastlePeakConfig.BuildScore(1, index) };
			}
			result.Set(ParamKey.GetParam(1), infos);

			for (int i = 2; i <= 6; i++)
			{
				RoleModelInfo[] list = new RoleModelInfo[3];
				int index = CastlePeakDataConfigCategory.Instance.GetMaxNum(i);
				for (int j = 0; j < 3; j++)
				{
					// The top three places counted down from the region's cap; an empty place
					// becomes a robot entry whose ActorId is the BuildScore value.
					int rank = index - j;
					var member = members.GetMember(i, rank);
					if (member != null)
						list[j] = new RoleModelInfo { ActorId = member.ActorId, Guid = member.Guid };
					else
						list[j] = new RoleModelInfo { ActorId = CastlePeakConfig.BuildScore(i, rank) };
				}
				// Names and figures are resolved region by region before the list is stored.
				await Api.Figure.ResolveAsync(list);
				result.Set(ParamKey.GetParam(i), list);
			}

			// god 
			var data = await Api.Zone.SendZone(self.GetGodVersion(), 9231, DData.Empty);
			// Key 7 carries the god region's list as the zone returns it.
			result.Set(ParamKey.GetParam(7), data.Query("list"));
			return result;
		}

		public static async ETTask<DData> CMD_CASTLEPEAK_MATCH(this CastlePeakComponent self, Role role, DData args)
		{
			// A locked feature gets a common error with an empty key.
			if (!role.IsUnlock(UnlockKind.CastlePeak))
				return ResponseUtil.CommonError("");

			if (!self.InSeason())
				return ResponseUtil.CommonError("CastlePeak_No_Time");

			List<CastlePeakRole> list = await self.Match(role);
			return new DData("roles", list);
		}

		public static async ETTask<DData> CMD_CASTLEPEAK_LOAD_OPPONENT(this CastlePeakComponent self, Role role, DData args)
		{
			if (!self.InSeason())
				return ResponseUtil.CommonError("CastlePeak_No_Time");

			// Once the free battles are used up, a challenge needs 20 diamonds; here they are only
			// checked, and StartBattle charges them after a successful fight.
			if (role.CastlePeakInfo.BattleCount >= role.CastlePeakInfo.GetMaxFreeBattleTimes() &&
				!role.CheckDiamond(20))
				return ResponseUtil.CommonError("NotEnough_Diamond");

			long actorId = args.QueryLong("actorId");
			int region = args.QueryInt("region");
			int score = args.QueryInt("score");

			// 数据检查
			int maxScore = CastlePeakDataConfigCategory.Instance.GetMaxNum(region);
			// Rejects scores outside 1 to the region's cap, regions above 6, and any region whose
			// cap is 0 or less.
			if (maxScore <= 0 || score > maxScore || score <= 0 || region > 6)
				return ResponseUtil.CommonError("Data_Error");

			// 检查
			var (error, changeRole) = self.CheckMatchRole(role, actorId, region, score);
			if (error != null)
			{
				DData result = ResponseUtil.CommonError(error);
				// 换
				if (changeRole)
				{
					var roles = await self.Match(role);
					result.Set("roles", roles);
				}
				return result;
			}

			// 获取敌人数据
			bool isRobot = CastlePeakConfig.IsRobot(actorId);
			DData player = null;
			if (!isRobot)
				player = await SingleComponent<PlayerComponent>.Instance.GetPlayerTeam(actorId, TeamType.Challenge);
			else
				player = CastlePeakRobotConfigCategory.Instance.GetBattleData(region, score);
			if (player == null)
				return ResponseUtil.CommonError("Battle_Load_Enemy_Fail");

			// 生成战斗
			long seed = IdGenerater.GenerateId();
			// These fields travel with the stored enemy, and StartBattle reads CastlePeakRegion
			// and CastlePeakScore back from it.
			player.SetLong("ActorId", actorId);
			player.SetBoolean("IsRobot", isRobot);
			player.SetInt("CastlePeakRegion", region);
			player.SetInt("CastlePeakScore", score);

			// The team is parked with a new seed as the player's pending CastlePeak battle;
			// StartBattle fails with Battle_Data_Expired when none is pending.
			role.Player.AddBattle(BattleType.CastlePeak, seed, player);
			// Only a player opponent's team is sent back to the client.
			if (isRobot)
				return new DData("seed", seed);
			else
				return new DData("seed", seed, "opponent", player);
		}

		public static async ETTask<DData> CMD_CASTLEPEAK_STARTBATTLE(this CastlePeakComponent self, Role role, DData args)
		{
			// 检查赛季
			if (!self.InSeason())
				return ResponseUtil.CommonError("CastlePeak_No_Time");

			// 检查竞技阵
			int diamond = 0;
			// Free battles left, clamped at 0 and also logged. Example: 3 free and 5 used give 0,
			// so 20 diamonds are needed.
			int freeTimes = Math.Max(0, role.CastlePeakInfo.GetMaxFreeBattleTimes() - role.CastlePeakInfo.BattleCount);
			if (freeTimes <= 0)
			{
				diamond = 20;
				if (!role.CheckDiamond(diamond))
					return ResponseUtil.CommonError("NotEnough_Diamond");
			}

			// 0. 构造战斗
			// 获取用户挑战数据
			var battleType = BattleType.CastlePeak;
			// The enemy parked by CMD_CASTLEPEAK_LOAD_OPPONENT; the place is checked again below
			// because it may have changed since loading.
			DData enemyTeam = role.Player.GetBattleEnemy(battleType);
			if (enemyTeam == null)
				return ResponseUtil.CommonError("Battle_Data_Expired");

			long actorId = enemyTeam.QueryLong("ActorId");
			int defRegion = enemyTeam.QueryInt("CastlePeakRegion");
			int defScore = enemyTeam.QueryInt("CastlePeakScore");
			// The place fields are removed once read, so the enemy data no longer carries them.
			enemyTeam.Remove("CastlePeakRegion");
			enemyTeam.Remove("CastlePeakScore");

			// 获取玩家挑战数据
			int maxScore = CastlePeakDataConfigCategory.Instance.GetMaxNum(defRegion);
			if (maxScore <= 0 || defScore > maxScore || defScore <= 0 || defRegion > 6)
				return ResponseUtil.CommonError("Data_Error");

			// 检查
			var (error, changeRole) = self.CheckMatchRole(role, actorId, defRegion, defScore);
			if (error != null)
			{
				DData result = ResponseUtil.CommonError(error);
				// 换
				if (changeRole)
				{
					var roles = await self.Match(role);
					result.Set("roles", roles);
				}
				return result;
			}
			
			long seed = role.Player.GetBattleSeed(battleType);

			// 加载用户最新出战阵容
			DData atkTeam = role.Player.GetTeamDb(TeamType.Challenge);
			// The attacker's place is read before settlement changes it; the log and the reply
			// both use these pre-fight values.
			var player = self.GetPlayerData(role.Guid);
			int atkRegion = player.region, atkScore = player.score;
			long atkPower = atkTeam.QueryData("team").QueryLong("Power");
			long defPower = enemyTeam.QueryData("team").QueryLong("Power");

			// 构造战斗
			CastlePeakBattle battle = new CastlePeakBattle
			{
				Id = IdGenerater.GenerateId(),
				Attacker = role.ActorId,  // 攻方
				AtkRegion = atkRegion,
				AtkScore = atkScore,
				AtkPower = atkPower,
				AtkName = role.Name,
				IsRobot = CastlePeakConfig.IsRobot(actorId),
				Defender = actorId,  // 守方
				DefRegion = defRegion,
				DefScore = defScore,
				DefPower = defPower,
			};
			battle.DefName = battle.IsRobot ? BattleHelper.GetRobotName(actorId) : enemyTeam.QueryString("Name");
			// Marks the sides busy for the length of the fight, so a concurrent challenge of the
			// same place gets a Battle_Exists error.
			self.AddBattle(battle);

			// 2. 请求战斗
			args.Set("team", atkTeam);
			var data = await BattleHelper.QueryBattle(battleType, role.Player, args, BattleCheckKind.Battle);
            // The pending enemy and seed are dropped whatever the outcome, so a retry must load
            // the opponent again.
            role.Player.RemoveBattle(battleType);
			if (!ErrType.IsSuccess(data))
            {
                // On failure nothing is charged or changed, and the busy marks are released.
                self.RemoveBattle(battle);
                return data;
            }

			// 战斗结束，数据已经不可靠，不能再执行 await。
			if (!self.RemoveBattle(battle))
				return ResponseUtil.CommonError("Battle_Data_Expired");

			// 3. 从战斗结果中抽取信息
			DData logData = data.QueryData("logDb"), resultData = data.QueryData("resultDb");
			bool isWin = logData.QueryBoolean("iswin");
			battle.IsWin = isWin;

			// 4. 扣除钻石
			if (diamond > 0)
				role.UseDiamond(diamond, "堡垒之巅");
			// 5. 战斗报酬
			if (!isWin)
				role.CastlePeakInfo.BattleCount++;
			// BattleCount rose above only on a loss, so wins do not use free battles. Places are
			// swapped next, and the result is built from the battle's pre-fight places.
			var bonus = self.BalanceBattle(role, battle);
			var battleResult = BattleResult.GetCastlePeakBattleResult(battle);
			logData.Set("CastlePeak", battleResult);
			// The attacker's record comes first, then a mirrored one for a player defender with
			// the win flag inverted and the last flag set.
			SendRecord(role.Guid, battle.DefName, bonus, DateMgr.Game.Now, isWin, battle.Defender.UID(), logData, battle.IsRobot, false);
			if (!battle.IsRobot)
				SendRecord(battle.Defender.UID(), battle.AtkName, bonus, DateMgr.Game.Now, !isWin, role.Guid, logData, false, true);

			// 数数打点
			// 战力信息
			int atkRank = CastlePeakDataConfigCategory.Instance.GetRankByScore(atkRegion, atkScore);
			int defRank = CastlePeakDataConfigCategory.Instance.GetRankByScore(defRegion, defScore);
			DData enemyPowerInfo = new DData("lineup_power", defPower, "area_bf", defRegion.ToString(), "rank_bf", defRank, "score_bf", defScore);
			DData selfPowerNow = new DData("area_now", !isWin ? defRegion.ToString() : atkRegion.ToString(), "rank_now", !isWin ? defRank : atkRank, "score_now", !isWin ? defScore : atkScore);
			TA.LogCastlePeakBattle(role.Player, 1, 1, seed.UID(), actorId.UID(), atkPower, enemyPowerInfo, selfPowerNow,
				diamond, isWin, atkRegion.ToString(), isWin ? defRegion.ToString() : atkRegion.ToString(), atkRank, isWin ? defRank : atkRank,
				atkScore, isWin ? defScore : atkScore, freeTimes);

			role.AddTaskRecord(TaskRecord.CastlePeakFighting, 1);

			DData ret = new DData(5);
			ret.Set("result", battleResult);
			ret.Set("bonus", role.ExportBonus());
			ret.Set("resultDb", resultData);
			ret.Set("CastlePeakRegion", atkRegion);
			ret.Set("CastlePeakScore", atkScore);
			return ret;
		}
		#endregion

		#region 神域
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static bool InGodSeason(this CastlePeakComponent self)
		{
			// Depends on the god timer's state; every god-region command here checks it except
			// CMD_GODREGION_GET_ALL.
			return ZoneGodState.InSeason(self.GodTimer.State);
		}

		public static void NotifyGodRank(this CastlePeakComponent self, Role role, long time, int rank)
		{
			// A rank report is applied only when it is for the current god season, identified by
			// the god timer's start time.
			if (self.GodTimer.StartTime == time)
				role.CastlePeakInfo.GodRank = rank;
		}

		/// <summary>
		/// 同步神域相关数据
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		public static void SyncGod(this CastlePeakComponent self, Role role)
		{
			// GodCookie holds the loop count the role's god data was loaded for; a mismatch starts
			// a reload that is not awaited.
			if (self.GodTimer.Loops != role.CastlePeakInfo.GodCookie)
			{
				LoadZoneGodAsync(self, role).Coroutine();
			}
		}

		/// <summary>
		/// 加载神域数据
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <returns></returns>
		static async ETVoid LoadZoneGodAsync(this CastlePeakComponent self, Role role)
		{
			// The request is keyed by the current god version and sends the loop count as the
			// cookie.
			var param = new DData("cookie", self.GodTimer.Loops, "me", role.ActorId);
			var result = await Api.Zone.SendZone(self.GetGodVersion(), 9236, param);
			if (ErrType.IsSuccess(result))
			{
				var worldConfig = App.GameServerConfig;
				// While the server is merging, and the merged server reports EndOfWorking for
				// these versions, a successful reply from it is copied over the first.
				if (worldConfig.IsMerging && worldConfig.MergedServer.EndOfWorking(self.GetGodHostVersion(), self.GetGodVersion()))
				{
					var mergedResult = await Api.Zone.SendZone(worldConfig.MergedServer, 9236, param);
					if (ErrType.IsSuccess(mergedResult))
						result.Copy(mergedResult);
				}
				// The result reaches the role through the player's SendAction rather than being
				// written here.
				role.Player.SendAction(r => self.RefreshZoneGod(r, result), nameof(LoadZoneGodAsync));
			}
		}

		/// <summary>
		/// 刷新神域数据
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		public static void RefreshZoneGod(this CastlePeakComponent self, Role role, DData args)
		{
			int cookie = args.QueryInt("cookie");
			// A reply with no positive cookie, or with the cookie already applied, changes
			// nothing, so a repeated load leaves the role as it is.
			if (cookie <= 0)
				return;

			CastlePeakInfo peakInfo = role.CastlePeakInfo;
			if (cookie == peakInfo.GodCookie)
				return;

			int rank = args.QueryInt("rank");
			peakInfo.GodCookie = cookie;
			peakInfo.GodRank = rank;
			peakInfo.GodHost = args.QueryInt("host");
			if (rank > 0)
			{
				// The best god score is kept in BuildScore form under region 7, next to the
				// region-based MaxScore that Sync keeps.
				int score = ZoneGodConfig.GetRankScore(rank);
				int battleScore = CastlePeakConfig.BuildScore(7, score);
				if (peakInfo.MaxGodScore < battleScore)
					peakInfo.MaxGodScore = battleScore;
			}
		}

		public static ETTask<DData> CMD_GODREGION_GET_ALL(this CastlePeakComponent self, Role role, DData args)
		{
			// Forwarded as is, with no season check.
			return Api.Zone.SendZone(self.GetGodVersion(), 9232, DData.Empty);
		}

		public static async ETTask<DData> CMD_GODREGION_LOAD_ENEMY(this CastlePeakComponent self, Role role, DData args)
		{
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");

			CastlePeakInfo info = role.CastlePeakInfo;
			if (!info.CheckGodQualification())
				return ResponseUtil.CommonError("GodRegion_No_Join");

			// Past the free battles the price comes from GetGodBattleDiamond, and a price of 0 or
			// less is treated as bad data. Diamonds are only checked here.
			if (info.GodBattleCount >= info.GetGodFreeBattle())
			{
				int diamond = info.GetGodBattleDiamond();
				if (diamond <= 0)
					return ResponseUtil.CommonError("Data_Error");
				if (!role.CheckDiamond(diamond))
					return ResponseUtil.CommonError("NotEnough_Diamond");
			}

			int preDefRank = args.QueryInt("rank", 0);
			long actorId = args.QueryLong("actorId");
			// The target rank must be 1 to 30, and a role cannot target itself.
			if (actorId == role.ActorId || preDefRank <= 0 || preDefRank > 30)
				return ResponseUtil.CommonError("Data_Error");

			bool isRobot = CastlePeakConfig.IsRobot(actorId);
			DData enemyTeam = null;
			if (isRobot)
			{
				// A robot's team comes from configuration for the region-7 score of the chosen
				// rank.
				int scope = CastlePeakDataConfigCategory.Instance.GetScoreByRank(7, preDefRank);
				enemyTeam = CastlePeakRobotConfigCategory.Instance.GetBattleData(7, scope);
			}
			else
				enemyTeam = await Api.Player.GetTeamAsync(actorId, TeamType.Challenge);
			
			if (enemyTeam == null)
				return ResponseUtil.CommonError("Battle_Load_Enemy_Fail");

			enemyTeam.SetLong("ActorId", actorId);
			enemyTeam.SetBoolean("IsRobot", isRobot);
			long seed = IdGenerater.GenerateId();
			// Parked as the pending GodRegion battle that CMD_GODREGION_BATTLE_SETTLE reads back.
			role.Player.AddBattle(BattleType.GodRegion, seed, enemyTeam);
			if (isRobot)
				return new DData("seed", seed);
			return new DData("seed", seed, "opponent", enemyTeam);
		}

		public static async ETTask<DData> CMD_GODREGION_BATTLE_SETTLE(this CastlePeakComponent self, Role role, DData args)
		{
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");

			int preDefRank = args.QueryInt("rank", 0);
			if (preDefRank <= 0 || preDefRank > 30)
				return ResponseUtil.CommonError("Data_Error");

			CastlePeakInfo peakInfo = role.CastlePeakInfo;
			if (!peakInfo.CheckGodQualification())
				return ResponseUtil.CommonError("GodRegion_No_Join");

			int diamond = 0;
			// Free god battles left, clamped at 0 and also logged.
			int freeTimes = Math.Max(0, peakInfo.GetGodFreeBattle() - peakInfo.GodBattleCount);
			if (freeTimes <= 0)
			{
				diamond = peakInfo.GetGodBattleDiamond();
				if (diamond <= 0)
					return ResponseUtil.CommonError("Data_Error");
				if (!role.CheckDiamond(diamond))
					return ResponseUtil.CommonError("NotEnough_Diamond");
			}

			var battleType = BattleType.GodRegion;
			long seed = role.Player.GetBattleSeed(battleType);
			DData enemyTeam = role.Player.GetBattleEnemy(battleType);
			if (enemyTeam == null)
				return ResponseUtil.CommonError("Battle_Data_Expired");

			long defender = enemyTeam.QueryLong("ActorId");
			long defPower = enemyTeam.QueryData("team").QueryLong("Power");
			long atkPower = role.Figure.PvpPower;
			DData param = new DData(7);
			param.Set("lhs", role.ActorId);
			param.Set("lname", role.Name);
			param.Set("lpower", atkPower);
			param.Set("rhs", defender);
			param.Set("rank", preDefRank);
			param.Set("rname", enemyTeam.Query("Name"));
			param.Set("rpower", defPower);
			// The zone registers the fight first and answers with its id and the attacker's
			// current rank, which are both used below.
			var result = await Api.Zone.SendZone(self.GetGodVersion(), 9233, param);
			if (!ErrType.IsSuccess(result))
				return result;

			// 当前战斗信息
			long battleId = result.QueryLong("id");
			int preAtkRank = result.QueryInt("rank");

			// 加载用户最新出战阵容
			DData atkTeam = role.Player.GetTeamDb(TeamType.Challenge);

			// 5. 请求战斗
			args.Set("team", atkTeam);
			var data = await BattleHelper.QueryBattle(battleType, role.Player, args, BattleCheckKind.Battle);
			// The pending enemy is dropped whatever the outcome.
			role.Player.RemoveBattle(battleType);
			if (!ErrType.IsSuccess(data))
			{
				// When the local fight fails the zone is sent the battle id without waiting for a
				// reply, and the failure is returned.
				Api.Zone.PostZone(self.GetGodVersion(), 9234, new DData("id", battleId));

				return data;
			}

			// 3. 从战斗结果中抽取信息
			DData logData = data.QueryData("logDb"), resultData = data.QueryData("resultDb");
			bool isWin = logData.QueryBoolean("iswin");

			// 6. 完成战斗
			param.Clear();
			param.Set("id", battleId);
			param.Set("win", isWin);
			param.Set("record", logData);
			param.Set("ldist", role.Figure.DistId);
			param.Set("rdist", enemyTeam.QueryInt("Dist"));
			// If the zone rejects the report, nothing is charged or counted.
			result = await Api.Zone.SendZone(self.GetGodVersion(), 9235, param);
			if (!ErrType.IsSuccess(result))
				return result;

			// 处理跨服战斗数据
			if (!isWin)
				peakInfo.GodBattleCount++;
			// A paid battle is also counted in GodBuyBattle.
			if (diamond > 0)
			{
				role.UseDiamond(diamond, "跨服神域");
				peakInfo.GodBuyBattle++;
			}

			// 更新跨服排名相关数据
			int preAtkRegion = result.QueryInt("lrank");
			int preDefRegion = result.QueryInt("rrank");
			if (isWin)
			{
				peakInfo.GodRank = preAtkRegion;
				int score = ZoneGodConfig.GetRankScore(preAtkRegion);
				int battleScore = CastlePeakConfig.BuildScore(7, score);
				if (battleScore > peakInfo.MaxGodScore)
					peakInfo.MaxGodScore = battleScore;
			}

			// 数数打点
			var enemyPowerInfo = new DData("lineup_power", defPower, "area_bf", "7", "rank_bf", preDefRank, "score_bf", ZoneGodConfig.GetRankScore(preDefRank));
			// Logged with the god region as area 7, with scores taken from the rank-to-score
			// table.
			var selfPowerNow = new DData("area_now", "7", "rank_now", preDefRegion, "score_now", ZoneGodConfig.GetRankScore(preDefRegion));
			TA.LogCastlePeakBattle(role.Player, 1, 2, seed.UID(), defender.UID(), atkPower, enemyPowerInfo, selfPowerNow,
				diamond, isWin, "7", "7", preAtkRank, preAtkRegion,
				ZoneGodConfig.GetRankScore(preAtkRank), ZoneGodConfig.GetRankScore(preAtkRegion), freeTimes);

			DData ret = new DData(2);
			ret.Set("resultDb", resultData);
			ret.Set("result", result.Query("result"));
			return ret;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		static long GetGodVersion(this CastlePeakComponent self)
		{
			// Keys the season-level god requests, such as the battle and list calls.
			return self.GodTimer.StartTime;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		static long GetGodHostVersion(this CastlePeakComponent self)
		{
			// Keys the host requests and the merge check in LoadZoneGodAsync.
			return self.GodTimer.PrevLoopsTime;
		}

		#region 公会领主相关
		public static async ETTask<DData> CMD_GODREGION_GET_SHOW_DATA(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");

		   // Only the season is checked here; the host commands below also need a god host.
		   return await Api.Zone.SendZone(self.GetGodHostVersion(), 9247, new DData("me", role.ActorId));
		}

		public static async ETTask<DData> CMD_GODREGION_HOST_DATA(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			// Without a god host these read-only requests succeed with no data, while the action
			// commands below return GodRegion_No_Host.
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.Success;

			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9237, new DData("me", role.ActorId));
		}

		public static async ETTask<DData> CMD_GODREGION_HOST_ALL_DATA(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.Success;

			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9238, new DData("me", role.ActorId));
		}

		public static async ETTask<DData> CMD_GODREGION_TO_GUARD(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			// The caller's id and VIP addition are added to the client's args before they are
			// forwarded.
			args.Set("me", role.ActorId);
			args.Set("add", role.CastlePeakInfo.GetVipAddition());
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9329, args);
		}

		public static async ETTask<DData> CMD_GODREGION_REQUEST_GRAYER(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			// The zone also receives the role's level and whether the target is a friend or a
			// member of the same legion, both looked up here.
			args.Set("level", role.Level);
			args.Set("add", role.CastlePeakInfo.GetVipAddition());
			var target = args.QueryLong("target", 0).UID();
			if (role.IsFriend(target))
				args.Set("friend", true);
			if (role.Legion.IsJoin)
			{
				var legion = await SingleComponent<LegionComponent>.Instance.GetZoneLegionAsync(role.Legion.Guid);
				if (legion != null && legion.IsMember(target))
					args.Set("legion", true);
			}
			var reply = await Api.Zone.SendZone(self.GetGodHostVersion(), 9241, args);
			if (ErrType.IsSuccess(reply))
			{
				// On success, positive g and e values in the reply are granted locally.
				int godIntegral = reply.QueryInt("g");
				if (godIntegral > 0)
					role.GiveBonus(WorldBossDesignation.GodIntegral, godIntegral, "跨服神域");
				int expA = reply.QueryInt("e");
				if (expA > 0)
					role.GiveBonus(WorldBossDesignation.ExpA, expA, "跨服神域");
			}
            return reply;
		}

		public static async ETTask<DData> CMD_GODREGION_HOST_REQUEST(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9240, new DData("me", role.ActorId));
		}

		public static async ETTask<DData> CMD_GODREGION_HOST_REQUEST_SETTING(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9245, args);
		}

		public static async ETTask<DData> CMD_GODREGION_REQUEST_GRAYER_ARGEE(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9242, args);
		}

		/// <summary>
		/// 拒绝公会领主邀请
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GODREGION_REQUEST_GRAYER_REFUES(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9243, args);
		}

		/// <summary>
		/// 全部同意、拒绝
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9244, args);
		}

		/// <summary>
		/// 取消邀请
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GODREGION_REQUEST_GRAYER_CANCEL(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			args.Set("me", role.ActorId);
			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9248, args);
		}

		/// <summary>
		/// 领主祝福领取
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> GODREGION_OVER_BLESSING(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");

			// On success the reward values are granted and a plain success replaces the reply.
			var reply = await Api.Zone.SendZone(self.GetGodHostVersion(), 9246, new DData("me", role.ActorId));
            if (!ErrType.IsSuccess(reply))
                return reply;

			int godIntegral = reply.QueryInt("g");
			if (godIntegral > 0)
				role.GiveBonus(WorldBossDesignation.GodIntegral, godIntegral, "跨服神域");
			int expA = reply.QueryInt("e");
			if (expA > 0)
				role.GiveBonus(WorldBossDesignation.ExpA, expA, "跨服神域");
			return ResponseUtil.Success;
		}

		/// <summary>
		/// 公会领主跨服预览
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GODREGION_SHOW_HOST_REWARD(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			return await Api.Zone.SendZone(self.GetGodHostVersion(), 9249, new DData("me", role.ActorId));
		}

		/// <summary>
		/// 领取公会领主跨服奖励
		/// </summary>
		/// <param name="self"></param>
		/// <param name="role"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static async ETTask<DData> CMD_GODREGION_GET_HOST_REWARD(this CastlePeakComponent self, Role role, DData args)
		{
			// 验证
			if (!self.InGodSeason())
				return ResponseUtil.CommonError("GodRegion_No_Season");
			if (!GameWorld.I.Zone.HasGodHost)
				return ResponseUtil.CommonError("GodRegion_No_Host");

			var reply = await Api.Zone.SendZone(self.GetGodHostVersion(), 9250,
				new DData("me", role.ActorId));
            if (!ErrType.IsSuccess(reply))
                return reply;
            int godIntegral = reply.QueryInt("g");
            int expA = reply.QueryInt("e");
            // Each positive value is granted; when neither is positive nothing is given and an
            // error is returned.
            if (godIntegral <= 0 && expA <= 0)
                return ResponseUtil.CommonError("GodRegion_No_HostReward");

            if (godIntegral > 0)
                role.GiveBonus(WorldBossDesignation.GodIntegral, godIntegral, "跨服神域");
			if (expA > 0)
				role.GiveBonus(WorldBossDesignation.ExpA, expA, "跨服神域");
			return ResponseUtil.Success;
		}
		#endregion
		#endregion

		/// <summary>
		/// After a hotfix reload the season timer calls this assembly's OnTimer.
		/// </summary>
		public static void Load(this CastlePeakComponent self)
		{
			// Does nothing when no season timer exists yet.
			self.Timer?.SetHandler(self.OnTimer);
		}

		/// <summary>
		/// The season timer resumes from the version and state the profile stored; the god-region
		/// timer follows the zone's god season, whose state and loops the castle peak only reads.
		/// </summary>
		static void CreateTimer(CastlePeakComponent self)
		{
			// Called by both Ready and Reset, so timers from an earlier call are disposed before
			// new ones are made.
			self.Timer?.Dispose();
			self.Timer = CastlePeakConfig.CreateTimer();
			// Resumes from the saved version and state; after Reset these come from the cleared
			// profile.
			self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
			self.GodTimer?.Dispose();
			self.GodTimer = ZoneGodConfig.CreateTimer();
			// The god timer is started without saved state, so its state and loops follow its
			// configuration.
			self.GodTimer.Start();
		}
	}
}
