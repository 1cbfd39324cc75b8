/*
 * Server-side handlers for the maze mode. Each class maps one protocol message ID to a
 * ProcessCommand that checks the player's maze state, then changes MazeInfo and the nodes held in
 * MazeNodeContainer. Most node handlers follow the same sequence: reject when CheckTimeOver is
 * true, reject when CheckCanClick fails, load the node, and refuse it when NodeState is 4 or
 * NodeType is not the expected kind. They then move the player there through InNode and advance
 * NodeState. The handlers share MazeInfo counters (BattleProb, BattleCount1/2, BoxCount) and the
 * per-unit HP records in PlayerData. So an empty-node click can turn that node into a battle,
 * MATCHTEAM then supplies the opponent, and the sixth box rewrites the rest of the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Refreshes the maze data when the refresh window has elapsed; otherwise it reports success
	/// without changing anything.
	/// </summary>
	public class CMD_MAZE_START : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_START;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsUnlock(UnlockKind.Maze))
				return ResponseUtil.CommonError("Unlock_Function");

			// The refresh happens only once the current day start is at least 172800 past
			// RefreshTime. For example, with RefreshTime 1000, nothing changes until
			// GetDayStartTime reaches 173800.
			if (DateMgr.Game.GetDayStartTime() < player.MazeInfo.RefreshTime + 172800)
				return ResponseUtil.Success;

			await player.MazeInfo.RefreshData(player);
			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Handles a click on an empty node (type 0). The click either turns the node into a battle or
	/// marks it done, and it adjusts the running battle chance.
	/// </summary>
	public class CMD_MAZE_NULL_POINT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_NULL_POINT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if( player.MazeInfo.CheckTimeOver() )
				return ResponseUtil.CommonError("MazeTimeOver");

			string id = args.QueryString("id");
			int clickId = int.Parse(id);
			if (!player.MazeInfo.CheckCanClick(clickId))
				return ResponseUtil.CommonError("Data_Error");

			var node = player.MazeNodeContainer.GetNode(id);
			if (null == node || node.NodeState == 4 || node.NodeType != 0)
				return ResponseUtil.CommonError("Data_Error");

			// The trailing break means this loop makes at most one pass, so it acts as a guarded
			// single roll. It is skipped once six battles exist or while BattleProb is 0.
			while (player.MazeInfo.BattleCount1 + player.MazeInfo.BattleCount2 < 6 && player.MazeInfo.BattleProb != 0)
			{
				// Being next to a certain node adds 5 to the chance. For example, BattleProb 3
				// plus 5 for adjacency gives a rate of 8, so any roll of 8 or less triggers a
				// battle.
				int ad = player.MazeInfo.CheckAdjacent(clickId) ? 5 : 0;
				int false_Rate = player.MazeInfo.BattleProb + ad;
				if (RandomX.I.Next(1, 11) <= false_Rate)
				{
					// The node becomes a battle node (type 2, state 1) and BattleProb resets to 0.
					// The response flag "b" tells the client a fight was triggered. The battle
					// counters are not raised here.
					node.NodeType = 2;
					player.MazeInfo.BattleProb = 0;

					node.NodeState = 1;
					node.BattleLevel = player.MazeInfo.GetBattleLevel();
					player.MazeInfo.InNode = clickId;
					return new DData("b", true);
				}
				break;
			}
			// A zero chance, either just reset by a battle or never started, restarts at 3. Any
			// other value grows by 1 for each empty click that did not trigger, so the odds rise
			// until a battle fires.
			if (player.MazeInfo.BattleProb == 0)
			{
				player.MazeInfo.BattleProb = 3;
			}
			else
			{
				player.MazeInfo.BattleProb += 1;
			}
			
			player.MazeInfo.InNode = clickId;

			node.NodeState = 4;
			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Returns the opponent team for a battle node (type 2 or 7). Time and CheckCanClick are not
	/// checked here. The team is cached on node.TeamIndex, so repeat requests return the same
	/// opponent.
	/// </summary>
	public class CMD_MAZE_MATCHTEAM : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_MATCHTEAM;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var node = player.MazeNodeContainer.GetNode(args.QueryString("id"));
			if (null == node || node.NodeState == 4)
				return ResponseUtil.CommonError("Data_Error");

			if (node.NodeType != 2 && node.NodeType != 7)
				return ResponseUtil.CommonError("Data_Error");
			player.MazeInfo.InNode = int.Parse(node.Index);

			if ( string.IsNullOrEmpty(node.TeamIndex) )
			{
				long targetPower = player.MazeInfo.MaxPower;
				// The match config is keyed by storey, the node's battle level and the ordinal of
				// this battle (existing battle count plus 1).
				var matchCfg = MazeMatchConfigCategory.Instance.GetConfig(player.MazeInfo.InStorey, node.BattleLevel, player.MazeInfo.BattleCount1 + player.MazeInfo.BattleCount2 + 1 );
				bool useTemp = player.Role.GetTaskRecord(1142) == 0;
				// The power window is a percentage of MaxPower. For example, MaxPower 10000 with
				// Start 90 and End 110 gives a range from 9000 to 10999. The Temp percentages
				// apply while task record 1142 is 0.
				long start = targetPower * (useTemp ? matchCfg.TempStart : matchCfg.Start) / 100;
				long end = targetPower * (useTemp ? matchCfg.TempEnd : matchCfg.End) / 100 - 1;

				RankRecord real = null;
				// The chance of trying a real player is a percentage read from
				// MazeBattlePlayerProb at index InStorey - 1.
				if(RandomX.I.Next(1, 101) <= CommonConfig.MazeBattlePlayerProb[player.MazeInfo.InStorey -1])
				{
					real = await SingleComponent<PlayerComponent>.Instance.QueryZonePlayerByPower(start, end, player.Guid);
				}

				// A found player's main team is copied into MatchTeamComponent, flagged as a
				// robot, and linked to the node.
				if( null != real && real.Guid != player.Guid)
				{
					long uid = RadixHelper.UID(real.Guid);
					DData data = await Api.Player.GetTeamAsync(uid, TeamType.Main);
					if ( null != data)
					{
						long power = TeamData.GetTempTeamPower(data);
						var entity = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, data, "");
						entity.Power = power;
						entity.IsRobot = true;
						node.TeamIndex = entity.Index;
						var temTeam = MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, node.TeamIndex);
						DData ret = new DData();
						ret.SetData("team", temTeam);
						return ret;
					}
				}

				// 没有可用真人，使用机器人
				long actorId = IdGenerater.GenerateId();
				// The fallback robot is built from the player's BaseTeamIndex team and scaled
				// toward a random target power drawn from the same start/end window.
				var baseTeam = MathTeamSystem.GetTeam( SingleComponent<MatchTeamComponent>.Instance, player.MazeInfo.BaseTeamIndex);
				long nowTargetPower = RandomX.I.Next((int)start, (int)end);
				var refTeam = TeamData.CreateRefRobotTeam(actorId, baseTeam);

				long power2 = TeamData.GetTempTeamPower2Target(refTeam, nowTargetPower);
				refTeam.SetLong("ActorId", actorId);
				refTeam.SetLong("power", power2);
				refTeam.SetBoolean("IsRobot", true);
				var entity2 = MathTeamSystem.Add(SingleComponent<MatchTeamComponent>.Instance, refTeam, "");
				entity2.Power = power2;
				entity2.IsRobot = true;
				node.TeamIndex = entity2.Index;
			}
			// Both the cached path and the robot path finish by reading the team back out of
			// MatchTeamComponent by node.TeamIndex.
			var team = MathTeamSystem.GetTeam(SingleComponent<MatchTeamComponent>.Instance, node.TeamIndex);
			DData ret2 = new DData();
			ret2.SetData("team", team);
			return ret2;
		}
	}

	/// <summary>
	/// Opens a treasure box node (type 3). It grants the storey's box rewards and records them in
	/// MazeInfo. On the sixth box, it also finalises the layout of the grid.
	/// </summary>
	public class CMD_MAZE_REWORD_POINT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_REWORD_POINT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			string id = args.QueryString("id");
			int clickId = int.Parse(id);
			if (!player.MazeInfo.CheckCanClick(clickId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}


			var node = player.MazeNodeContainer.GetNode(id);
			if (null == node || node.NodeState == 4 || node.NodeType != 3)
				return ResponseUtil.CommonError("Data_Error");

			player.MazeInfo.InNode = clickId;
			node.NodeState = 4;
			player.MazeInfo.BoxCount++;
			// Box rewards come from MazeRewardConfig with a first key of 1 and the current storey.
			// A missing config grants nothing, but the box still counts.
			var rewordInfos = MazeRewardConfigCategory.Instance.GetConfig(1, player.MazeInfo.InStorey)?.GetBonusInfos();
			if (null != rewordInfos)
			{	
				for (int i = 0; i < rewordInfos.Count; i++)
				{
					player.Role.GiveBonus(rewordInfos[i], "迷宫");
				}
				player.MazeInfo.AddRewardData(rewordInfos);
			}

			// 是否是第六个宝箱
			if (player.MazeInfo.BoxCount == 6)
			{
				// 转换战斗节点
				int battleNum = 6 - (player.MazeInfo.BattleCount1 + player.MazeInfo.BattleCount2);
				// The sixth box tops the battles up to six. For example, with BattleCount1 2 and
				// BattleCount2 1, battleNum is 3, so three random still-locked empty nodes become
				// battle nodes in state 3.
				if (battleNum > 0)
				{
					List<string> emptys = new List<string>();
					foreach (MazeNodeEns item in player.MazeNodeContainer.Values)
					{
						if (item.NodeType == 0 && item.NodeState == (int)MazeNodeState.Locked)
						{
							emptys.Add(item.Index);
						}
					}

					var list = RandomX.I.SelectItems(emptys, battleNum);
					if (null != list && list.Count > 0)
					{
						foreach (string index in list)
						{
							var n = player.MazeNodeContainer.GetNode(index);
							if (null != n)
							{
								n.NodeType = 2;
								n.NodeState = 3;
								n.BattleLevel = player.MazeInfo.GetBattleLevel();
								// NoBattleData counts forced battles for each storey and level
								// under a key such as k2_1. The matching level counter is raised
								// so the total stays consistent with the six-battle cap.
								string nbKey = string.Format("k{0}_{1}", player.MazeInfo.InStorey, n.BattleLevel );
								int nbKeyNum = player.MazeInfo.NoBattleData.QueryInt(nbKey, 0) + 1;
								player.MazeInfo.NoBattleData.Set(nbKey, nbKeyNum);

								if (n.BattleLevel == 1)
									player.MazeInfo.BattleCount1++;
								else
									player.MazeInfo.BattleCount2++;
							}
						}
					}
				}
				
				player.MazeInfo.NoBattleData = player.MazeInfo.NoBattleData;

				// After conversion, every node that is still locked is resolved. Empty ones become
				// Finished and all other kinds become Unlock, so the rest of the grid is open.
				foreach (MazeNodeEns item in player.MazeNodeContainer.Values)
				{
					if(item.NodeState == (int)MazeNodeState.Locked)
					{
						if (item.NodeType == 0)
							item.NodeState = (int)MazeNodeState.Finished;
						else
							item.NodeState = (int)MazeNodeState.Unlock;
					}
				}
			}

			

			// 获得奖励
			var bonus = player.Role.ExportBonus();

			// ExportBonus collects what GiveBonus granted above, which the client receives as
			// "bonus".
			DData ret = new DData();
			ret.Set("bonus", bonus);
			return ret;
		}
	}

	/// <summary>
	/// Hospital node (type 4). Argument "s" selects the service: 1 revives or heals one unit, 2
	/// heals all living units by 30%, and 3 sets the one-time flag p28.
	/// </summary>
	public class CMD_MAZE_HOSPITAL_POINT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_HOSPITAL_POINT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			string id = args.QueryString("id");
			int clickId = int.Parse(id);
			if (!player.MazeInfo.CheckCanClick(clickId))
				return ResponseUtil.CommonError("Data_Error");

			var node = player.MazeNodeContainer.GetNode(id);
			if (null == node || node.NodeState == 4 || node.NodeType != 4)
				return ResponseUtil.CommonError("Data_Error");

			int type= args.QueryInt("s");

			var resultContainer = new DData();

			// The node is marked 4 before the switch. A case 3 rejection therefore still leaves
			// the node at 4.
			node.NodeState = 4;

			DData playerData = player.MazeInfo.PlayerData;
			switch (type)
			{
				case 1:
					{
						List<string> diePlayerIds = new List<string>();
						DData minPlayerData = null;
						string minPlayerId = string.Empty;
						// Each PlayerData entry except ShapeSkillRecord is one unit's HP record.
						// Units with HpP at or below 0 count as dead. Among the living, the one
						// with the lowest HpP is kept as the restore target.
						foreach (var item in playerData)
						{
							if("ShapeSkillRecord" == item.Key)
								continue;

							Fix64 hpPercent = (item.Value as DData).QueryFix64("HpP");
							if (hpPercent <= 0)
							{
								diePlayerIds.Add(item.Key);
							}
							else
							{
								if(null == minPlayerData)
								{
									minPlayerData = (item.Value as DData);
									minPlayerId = item.Key;
								}
								else
								{
									if(hpPercent < minPlayerData.QueryFix64("HpP"))
									{
										minPlayerData = (item.Value as DData);
										minPlayerId = item.Key;
									}
								}
							}

						}
						if (diePlayerIds.Count != 0)
						{
							// The revived unit is picked with a seed built from RandomSeed +
							// clickId + InStorey * 100. For example, seed 500, node 12 and storey
							// 2 give 712, so the same node on the same storey always picks the
							// same unit.
							using (var rand = RandomX.Get(player.MazeInfo.RandomSeed + clickId + player.MazeInfo.InStorey * 100))
							{
								var rId = rand.SelectItem(diePlayerIds);
								var tempData = playerData.QueryData(rId);
								if (null != tempData)
								{
									resultContainer.Set("result", "revive");
									resultContainer.Set("iid", rId);


									// A revived unit gets full Hp, HpP 1 and SkillP 50.
									tempData.SetInt("Hp", tempData.QueryInt("MaxHp"));
									tempData.SetFix64("HpP", 1);
									tempData.SetInt( "SkillP", 50 );

									//  重新加回上阵
									int dieIndex = player.MazeInfo.DieData.QueryInt(rId);
									var team = player.GetTeam(TeamType.Maze);
									if (0 != dieIndex && null != team )
									{
										if(null == team.GetUnit( dieIndex ))
										{
											var unit = player.GetUnit( long.Parse(rId) );
											if(null != unit)
											{
												(int code, int slot) = team.GetSlotMulti(0, unit.UnitId, true);
												if (0 == code)
												{
													team.UnitUp( dieIndex, unit );
												}
											}
										}
									}
								}
							}
						}
						else
						{
							// 复活并回复最小Hp
							if(null != minPlayerData)
							{
								resultContainer.Set("result", "restore");
								resultContainer.Set("iid", minPlayerId);

								minPlayerData.SetInt("Hp", minPlayerData.QueryInt("MaxHp"));
								minPlayerData.SetFix64("HpP", 1);
								minPlayerData.SetInt( "SkillP", 50 );
							}

						}
						break;

					}
				// Each living unit gains 0.3 HpP, capped at 1, and Hp is recomputed from MaxHp.
				// For example, MaxHp 1000 and HpP 0.5 become HpP 0.8 and Hp 800. Dead units are
				// left unchanged.
				case 2:
					{
						// 回复30%生命值
						foreach (var item in playerData)
						{
							if("ShapeSkillRecord" == item.Key)
								continue;

							Fix64  hpPercent = (item.Value as DData).QueryFix64("HpP");
							if(hpPercent > 0)
							{
								hpPercent += 0.3f;
								if (hpPercent > 1)
									hpPercent = 1;

								(item.Value as DData).SetInt("Hp", ((item.Value as DData).QueryInt("MaxHp") * hpPercent).int_value);
								(item.Value as DData).SetFix64("HpP", hpPercent);
							}
						}
					}
					break;
				case 3:
					{
						// Option 3 is refused once six battles exist, after six boxes, or if p28
						// is already set, so it can be taken only once.
						if(player.MazeInfo.BattleCount1 + player.MazeInfo.BattleCount2 == 6 || player.MazeInfo.BoxCount == 6 || player.MazeInfo.GetBoolean("p28", false))
							return ResponseUtil.CommonError("Data_Error");

						player.MazeInfo.SetBoolean("p28", true);
						break;
					}
				
			}

			// Writes the edited HP records back through the PlayerData property.
			player.MazeInfo.PlayerData = playerData;

			return resultContainer;
		}
	}

	/// <summary>
	/// Uses one MazeRevive item to revive every dead unit and refill every living unit to full HP.
	/// It also sets BattleBuffCount to 3.
	/// </summary>
	public class CMD_MAZE_REVIVE : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_REVIVE;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			if (0 >= player.GetItemNum( ItemConfig.MazeRevive) )
				return ResponseUtil.CommonError("NotEnough_Item");

			DData playerData = player.MazeInfo.PlayerData;

			List<string> diePlayerIds = new List<string>();
			List<string> restorePlayerIds = new List<string>();

			foreach (var item in playerData)
			{
				if("ShapeSkillRecord" == item.Key)
					continue;

				// dieplayer
				if ((item.Value as DData).QueryFix64("HpP")<= 0)
				{
					diePlayerIds.Add(item.Key);
				}
				else
				{
					restorePlayerIds.Add(item.Key);
				}
			}

			// The item is spent before any restoration, even when no unit is dead.
			player.CostItem(ItemConfig.MazeRevive, 1, "迷宫");

			var team = player.GetTeam(TeamType.Maze);
			foreach (var item in diePlayerIds)
			{
				// 恢复满状态
				var tempData = playerData.QueryData(item);
				if(null != tempData)
				{
					// A dead unit is revived the same way as at the hospital: full Hp, HpP 1 and
					// SkillP 50, then it rejoins its DieData slot when that slot is free.
					tempData.SetInt("Hp", tempData.QueryInt("MaxHp"));
					tempData.SetFix64("HpP", 1);
					tempData.SetInt( "SkillP", 50 );

					//  重新加回上阵
					int dieIndex = player.MazeInfo.DieData.QueryInt(item);
					if (0 != dieIndex && null != team )
					{
						if(null == team.GetUnit( dieIndex ))
						{
							var unit = player.GetUnit( long.Parse(item) );
							if(null != unit)
							{
								(int code, int slot) = team.GetSlotMulti(0, unit.UnitId, true);
								if (0 == code)
								{
									team.UnitUp( dieIndex, unit );
								}
							}
						}
					}
				}
			}

			foreach (var item in restorePlayerIds)
			{
				// 将存活的恢复到满血
				var tempData = playerData.QueryData(item);
				if (null != tempData)
				{
					// Living units get full Hp and HpP, but their SkillP is left unchanged.
					tempData.SetInt("Hp", tempData.QueryInt("MaxHp"));
					tempData.SetFix64("HpP", 1);
				}
			}

			player.MazeInfo.PlayerData = playerData;
			player.MazeInfo.BattleBuffCount = 3;

			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Moves the player onto a hospital node without using its service. The node is set to Unlock
	/// so the hospital services can still be chosen.
	/// </summary>
	public class CMD_MAZE_HOSPITAL_TO_POINT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_HOSPITAL_TO_POINT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			int clickId = args.QueryInt("id");
			if (!player.MazeInfo.CheckCanClick(clickId))
				return ResponseUtil.CommonError("Data_Error");

			var node = player.MazeNodeContainer.GetNode(clickId);
			if (null == node || node.NodeState == 4 || node.NodeType != 4)
				return ResponseUtil.CommonError("Data_Error");

			// InNode moves on a first visit to a locked node. After the sixth box, it also moves
			// when the player is currently standing elsewhere.
			if (node.NodeState == (int)MazeNodeState.Locked)
				player.MazeInfo.InNode = clickId;
			else if (player.MazeInfo.BoxCount == 6 && player.MazeInfo.InNode != clickId)
				player.MazeInfo.InNode = clickId;

			node.NodeState = (int)MazeNodeState.Unlock;
			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Toggles presence in a shop node (type 6). The first click enters it and unlocks it; a click
	/// while already standing on it marks it Finished.
	/// </summary>
	public class CMD_MAZE_SHOP_ENTER_EXIT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_SHOP_ENTER_EXIT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			string id = args.QueryString("id");
			int clickId = int.Parse(id);
			if (!player.MazeInfo.CheckCanClick(clickId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var node = player.MazeNodeContainer.GetNode(id);
			if (null == node || node.NodeState == 4 || node.NodeType != 6)
				return ResponseUtil.CommonError("Data_Error");

			if (player.MazeInfo.InNode != clickId)
			{
				node.NodeState = (int)MazeNodeState.Unlock;
				player.MazeInfo.InNode = clickId;
			}else
				node.NodeState = (int)MazeNodeState.Finished;

			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Buys slot "index" in the shop the player is standing on. Each slot can be bought once per
	/// node, as tracked by the node's shop flags.
	/// </summary>
	public class CMD_MAZE_SHOP_BUY : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_SHOP_BUY;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			int clickId = args.QueryInt("id");
			if (!player.MazeInfo.CheckCanClick(clickId))
				return ResponseUtil.CommonError("Data_Error");

			var node = player.MazeNodeContainer.GetNode(clickId);
			if (null == node || node.NodeState == 4 || node.NodeType != 6 || player.MazeInfo.InNode != clickId)
				return ResponseUtil.CommonError("Data_Error");

			int index = args.QueryInt("index");
			var shopData = player.MazeInfo.GetShopData();
			// Index must fall within GetShopData; for example, with 4 entries, 0 to 3 are
			// accepted.
			if (null == shopData || index < 0 || index >= shopData.Count())
				return ResponseUtil.CommonError("Data_Error");
			var sId = shopData[index];

			var shopCfg = MazeSecretShopConfigCategory.Instance.Get(sId);
			if(null == shopCfg)
				return ResponseUtil.CommonError("");

			if(!player.CheckDiamond(shopCfg.CostCount))
				return ResponseUtil.CommonError("NotEnough_Diamond");

			if(node.CheckShopFlag(index))
				return ResponseUtil.CommonError("Activity_Shopout");

			// The slot is flagged before diamonds are spent and bonuses granted. Zero-cost items
			// are granted without calling UseDiamond.
			node.SetShopFlag(index, true);
			if(shopCfg.CostCount > 0 )
				player.UseDiamond(shopCfg.CostCount, "迷宫");

			var rewordInfos = shopCfg.GetBonusInfos();
			if(null != rewordInfos && rewordInfos.Count > 0)
			{
				for (int i = 0, count = rewordInfos.Count; i < count; i++)
				{
					player.GiveBonus(rewordInfos[i].ClassId, rewordInfos[i].Amount, "迷宫");
				}
			}
			

			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Enters a pub node (type 5) and unlocks it, so PUB_GET can then be used on it.
	/// </summary>
	public class CMD_MAZE_PUB_POINT : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_PUB_POINT;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			string id = args.QueryString("id");
			int clickId = int.Parse(id);
			if (!player.MazeInfo.CheckCanClick(clickId))
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			var node = player.MazeNodeContainer.GetNode(id);
			if (null == node || node.NodeState == 4 || node.NodeType != 5)
				return ResponseUtil.CommonError("Data_Error");

			player.MazeInfo.InNode = clickId;
			node.NodeState = (int)MazeNodeState.Unlock;
			return ResponseUtil.Success;
		}
	}

	/// <summary>
	/// Recruits one of three pub units for the current storey. The unit is added as a special
	/// Maze-type unit, and the node is closed afterwards.
	/// </summary>
	public class CMD_MAZE_PUB_GET : RoleCommand
	{
		public override ushort GetMsgID() => (int)Command_Protocol.CMD_MAZE_PUB_GET;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.MazeInfo.CheckTimeOver())
				return ResponseUtil.CommonError("MazeTimeOver");

			int clickId = args.QueryInt("id");
			if (!player.MazeInfo.CheckCanClick(clickId))
				return ResponseUtil.CommonError("Data_Error");

			var node = player.MazeNodeContainer.GetNode(clickId);
			if (null == node || node.NodeState == 4 || node.NodeType != 5)
				return ResponseUtil.CommonError("Data_Error");

			int index = args.QueryInt("index");
			if (index < 0 || index >= 3)
				return ResponseUtil.CommonError("Data_Error");
			// Each storey owns three UnitData entries. For example, storey 2 with index 1 gives
			// key 3 * 1 + 1 + 1 = 5.
			int uin = 3 * (player.MazeInfo.InStorey -1) + index + 1;
			var unitData = player.MazeInfo.UnitData.QueryData(uin.ToString());
			if (null == unitData)
				return ResponseUtil.CommonError("Data_Error");
			int uid = unitData.QueryInt("id");
			var ucfg = UnitConfigCategory.Instance.Get(uid);
			if(null == ucfg)
				return ResponseUtil.CommonError("Data_Error");

			long guid = 0;
			// AddSpecialUnit fills guid through ref. The level and awaken values from MazeInfo are
			// applied only when the unit read back is of Maze type.
			player.AddSpecialUnit(ref guid, uid, "迷宫", (int)UnitEnsType.Maze,1, player.MazeInfo.PubQulity);
			var unit = player.GetUnit(guid);
			if(null != unit && unit.Type == (int)UnitEnsType.Maze)
			{
				unit.Level = player.MazeInfo.PubLevel;
				unit.Awaken = player.MazeInfo.PubAwakenLevel;
			}
			
			node.NodeState = 4;
			return ResponseUtil.Success;
		}
	}
}
