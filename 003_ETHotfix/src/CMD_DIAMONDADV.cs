/*
 * Runs the diamond adventure, a path of nodes per level that the player walks one event at a time.
 * Level + 1 selects the level's config rows, InNode is the current node, and State 1 marks the
 * current node's event as done. BATTLE registers a seeded fight for battle nodes, and JUMP can
 * resolve that fight on the server. BATTLE_OVER checks the outcome, pays rewards and sets State 1,
 * after which PLAY moves to the next node. WHEEL and BOX run their own node events through
 * RoleExtension, TASKREWARD pays task tiers, and AUTO clears all remaining nodes of the level in
 * one request.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[RoleCommandDeduct(DeductType.Feature, 100)]
	public class CMD_DIAMONDADV_PLAY : RoleCommand
	{
		public override ushort GetMsgID() => 7500;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsOpenDiamondAdventure(true))
			{
				return ResponseUtil.CommonError("");
			}
			if (player.DiamondAdventure.IsOver)
			{
				return ResponseUtil.CommonError("");
			}
			int level = player.DiamondAdventure.Level;
			int node = player.DiamondAdventure.InNode;
			// Config rows use the 1-based level, so Level 0 with InNode 2 looks up (1, 2).
			var cfg = DiamondAdventureDataConfigCategory.Instance.GetConfig(level + 1, node);
			if (cfg == null)
			{
				return ResponseUtil.CommonError("");
			}
			switch (cfg.EventType)
			{
				// Event type 0 needs no action, so PLAY advances at once, resets State and adds
				// weekly task progress 2010.
				case 0:
				{
					player.DiamondAdventure.InNode += 1;
					player.DiamondAdventure.State = 0;
					player.Role.AddWeeklyTaskProg(2010, 1);
					break;
				}
				case 1:
				case 2:
				case 3:
				case 4:
				{
					// For types 1 to 4 the node advances only after its event set State to 1.
					// Otherwise nothing changes, but the reply is still success.
					if (player.DiamondAdventure.State == 1)
					{
						player.DiamondAdventure.InNode += 1;
						player.DiamondAdventure.State = 0;
					}
					break;
				}
			}
			
			return ResponseUtil.Success;
		}
	}

	[RoleCommandDeduct(DeductType.Feature, Define.BattleApplyCost)]
	public class CMD_DIAMONDADV_BATTLE : RoleCommand
	{
		public override ushort GetMsgID() => 7501;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsOpenDiamondAdventure(true))
			{
				// When the adventure is not open, this returns a plain success instead of an
				// error.
				return ResponseUtil.Success;
			}

			int level = player.DiamondAdventure.Level;
			int node = player.DiamondAdventure.InNode;
			var cfg = DiamondAdventureDataConfigCategory.Instance.GetConfig(level + 1, node);
			if (cfg == null)
			{
				return ResponseUtil.CommonError("");
			}

			if (player.DiamondAdventure.State == 1)
			{
				return ResponseUtil.CommonError("");
			}
			// Only event types 1 and 4 start a fight, and only when the row has a BattleId.
			if (cfg.EventType == 1
			        || cfg.EventType == 4)
			{
				if (cfg.BattleId == 0)
				{
					return ResponseUtil.CommonError("");
				}

				long seed = IdGenerater.GenerateId();
				// The seed registered here is the one JUMP compares against.
				player.AddBattle(BattleType.DiamondAdv, seed, TeamType.Attacker);
				return new DData("seed", seed);
			}
			return ResponseUtil.CommonError("");
		}
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_DIAMONDADV_JUMP : RoleCommand
	{
		public override ushort GetMsgID() => 7506;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsUnlock(123))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			if (!player.IsOpenDiamondAdventure(true))
			{
				return ResponseUtil.CommonError("Activity_Over");
			}
			int level = args.QueryInt("dLv");
			int node = args.QueryInt("dNode");
			// The client must name the current node, with the level in 1-based form. Any mismatch
			// is reported as Battle_NotMatch.
			if (level != player.DiamondAdventure.Level + 1)
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}
			if (node != player.DiamondAdventure.InNode)
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}

			var cfg = DiamondAdventureDataConfigCategory.Instance.GetConfig(level, node);
			if (cfg == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			if (player.DiamondAdventure.State == 1)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			if (cfg.BattleId == 0)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			long seed = args.QueryLong("seed");
			BattleType battleType = BattleType.DiamondAdv;
			if (seed != player.GetBattleSeed(battleType))
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}

			DData response = new DData();
			// The battle is resolved on the server. A non-null result replaces the empty response.
			DData battleDb = await BattleHelper.StartJumpBattle(battleType, player, args, response);
			if (battleDb != null)
			{
				return battleDb;
			}
			return response;
		}
	}

	[RoleCommandDeduct(DeductType.Feature, Define.BattleWaitCost)]
	public class CMD_DIAMONDADV_BATTLE_OVER : RoleCommand
	{
		public override ushort GetMsgID() => 7502;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			BattleType battleType = BattleType.DiamondAdv;

			if (!player.IsOpenDiamondAdventure(true))
			{
				return player.CommonError(battleType, "Activity_Over");
			}

			int level = args.QueryInt("dLv");
			int node = args.QueryInt("dNode");
			if (level != player.DiamondAdventure.Level + 1)
			{
				return player.CommonError(battleType, "Battle_NotMatch");
			}
			if (node != player.DiamondAdventure.InNode)
			{
				return player.CommonError(battleType, "Battle_NotMatch");
			}

			var cfg = DiamondAdventureDataConfigCategory.Instance.GetConfig(level, node);
			if (cfg == null)
			{
				return player.CommonError(battleType, "Data_Error");
			}
			if (player.DiamondAdventure.State == 1)
			{
				return player.CommonError(battleType, "Data_Error");
			}
			if (cfg.BattleId == 0)
			{
				return player.CommonError(battleType, "Data_Error");
			}

			// The client's win flag is trusted only as far as the check below allows. When a
			// battle record exists, its iswin must equal this flag.
			bool isWin = args.QueryBoolean("isWin");

			DData battleDB = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
			if (battleDB == null)
			{
				battleDB = await BattleHelper.QueryBattleAuto(battleType, player, args);
				if (battleDB != null && !ErrType.IsSuccess(battleDB))
				{
					return player.CommonError(battleType, battleDB);
				}
			}
			if (battleDB != null && (battleDB.QueryBoolean("iswin") != isWin))
			{
				return player.CommonError(battleType, "Battle_NotMatch");
			}

			// The battle is removed once the checks pass, whether the player won or lost.
			player.RemoveBattle(battleType);

			DData bonusData = new DData();
			if (isWin)
			{
				var bonus = cfg.GetBonusInfos();
				bool isWelcomeback = player.IsInThemeWelcomeBack();
				for (int i = 0; i < bonus.Count; i++)
				{
					if (bonus[i].Type == ItemType.Diamond)
					{
						int amount = bonus[i].Amount;
						// Diamond rewards are scaled by 1 + DiamondAdventureFeature1 and truncated
						// with int_value. For example, a factor of 0.5 would turn 100 into 150.
						if (player.Role.IsInFantasyCard())
						{
							amount = ((1 + CommonConfig.DiamondAdventureFeature1) * amount).int_value;
						}
						player.DiamondAdventure.GetDiamond += amount;
						player.GiveBonus(bonus[i].Type, bonus[i].ClassId, amount, "钻石大冒险");
						// During welcome-back the same amount is given a second time with the
						// extra argument 3, and it also counts toward GetDiamond.
						if (isWelcomeback)
						{
							player.DiamondAdventure.GetDiamond += amount;
							player.GiveBonus(bonus[i].Type, bonus[i].ClassId, amount, "钻石大冒险", 3);
						}
					}
					else
					{
						player.GiveBonus(bonus[i].Type, bonus[i].ClassId, bonus[i].Amount, "钻石大冒险");
						if (isWelcomeback)
						{
							player.GiveBonus(bonus[i].Type, bonus[i].ClassId, bonus[i].Amount, "钻石大冒险", 3);
						}
					}
				}
				DData tempRes = player.Role.ExportBonus();
				bonusData.Set("bonus", tempRes);

				// State 1 lets a later PLAY move past this node.
				player.DiamondAdventure.State = 1;
				// The last node ends the level. Task type 1 is credited, and NextLevel is set only
				// while Level + 1 is below 30.
				if (cfg.IsLast)
				{
					player.DiamondAdventure.IsOver = true;
					player.DiamondAdventure.AddTaskValue(1, 1);

					int next = player.DiamondAdventure.Level + 1;
					if (next < 30)
					{
						player.DiamondAdventure.NextLevel = next;
					}
					player.Role.AddTaskRecord(1102, 1);
				}
			}

			// Logs the previous node (InNode - 1) and the current node together with the outcome.
			TA.LogDiamondAdventureBattle(player, 100, DateMgr.Game.GetWeekStartTime(), player.DiamondAdventure.Level, player.DiamondAdventure.InNode - 1, player.DiamondAdventure.InNode, isWin);

			return bonusData;
		}
	}

	[RoleCommandDeduct(DeductType.Feature, 100)]
	public class CMD_DIAMONDADV_WHEEL : RoleCommand
	{
		public override ushort GetMsgID() => 7503;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			// CanDiamondAdvEvent returns an error key, or null when event 2 may run.
			string s = player.CanDiamondAdvEvent(2);
			if (s != null)
			{
				return ResponseUtil.CommonError(s);
			}

			return RoleExtension.DoDiamondAdvWheel(player);
		}
	}
	[RoleCommandDeduct(DeductType.Feature, 100)]
	public class CMD_DIAMONDADV_BOX : RoleCommand
	{
		public override ushort GetMsgID() => 7504;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			string s = player.CanDiamondAdvEvent(3);
			if (s != null)
			{
				return ResponseUtil.CommonError(s);
			}

			return RoleExtension.DoDiamondAdvBox(player);
		}
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_DIAMONDADV_TASKREWARD : RoleCommand
	{
		public override ushort GetMsgID() => 7505;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			// Unknown task ids are skipped. The reply is success even if nothing was paid.
			List<int> taskIdList = args.QueryIntList("id");
			if (taskIdList != null && taskIdList.Count > 0)
			{
				foreach (var taskId in taskIdList)
				{
					var cfg = DiamondAdventureTaskConfigCategory.Instance.Get(taskId);
					if (cfg == null)
					{
						continue;
					}

					int value = player.DiamondAdventure.GetTaskValue(cfg.TaskType);
					int needvalue = cfg.NeedValue;
					// Progress is capped at the need, so a value of 7 against a need of 5 counts
					// as 5 and qualifies.
					if (value > needvalue)
					{
						value = needvalue;
					}

					// A tier pays only when its level is above the recorded reward level for that
					// task type. The recorded level is then raised to the tier's level.
					if (value == needvalue && player.DiamondAdventure.GetTaskRewardValue(cfg.TaskType) < cfg.Level)
					{
						var bonus = cfg.GetBonusInfos();
						for (int i = 0; i < bonus.Count; i++)
						{
							player.GiveBonus(bonus[i].Type, bonus[i].ClassId, bonus[i].Amount, "钻石大冒险");
						}

						player.DiamondAdventure.SetTaskRewardValue(cfg.TaskType, cfg.Level);
					}
				}
			}

			return await ResponseUtil.SuccessTask();
		}
	}

	[RoleCommandDeduct(DeductType.Feature, 100)]
	public class CMD_DIAMONDADV_AUTO : RoleCommand
	{
		public override ushort GetMsgID() => 7507;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsOpenDiamondAdventure(true))
			{
				return ResponseUtil.CommonError("");
			}
			if (player.DiamondAdventure.IsOver)
			{
				return ResponseUtil.CommonError("");
			}
			// Auto mode also requires player level 100 or higher.
			if (player.Level < 100)
			{
				return ResponseUtil.CommonError("");
			}

			int oldValue = player.DiamondAdventure.GetTaskValue(5);
			int level = player.DiamondAdventure.Level + 1;
			// Task type 5 gates auto mode. A value of 1, or any value below the 1-based level,
			// makes the request succeed without doing anything.
			if (oldValue == 1 || oldValue < level)
			{
				return await ResponseUtil.SuccessTask();
			}
			var cfgDatas = DiamondAdventureDataConfigCategory.Instance.GetConfigs(level);
			if (cfgDatas == null)
			{
				return await ResponseUtil.SuccessTask();
			}

			foreach (var cfg in cfgDatas)
			{
				bool isDo = false;
				// Nodes before InNode are skipped, and the current node runs only if its State is
				// 0. Every later node in the level's list is processed.
				if (player.DiamondAdventure.InNode > cfg.Index)
				{
					isDo = false;
				}
				else if (player.DiamondAdventure.InNode < cfg.Index)
				{
					isDo = true;
				}
				else
				{
					if (player.DiamondAdventure.State == 0)
					{
						isDo = true;
					}
				}
				if (!isDo)
				{
					continue;
				}

				switch (cfg.EventType)
				{
					case 0:
					{
						player.Role.AddWeeklyTaskProg(2010, 1);
						break;
					}
					// Battle nodes pay their config rewards directly, with the same diamond
					// scaling but without welcome-back doubling or any battle.
					case 1:
					case 4:
					{
						var bonus = cfg.GetBonusInfos();
						for (int i = 0; i < bonus.Count; i++)
						{
							if (bonus[i].Type == ItemType.Diamond)
							{
								int amount = bonus[i].Amount;
								if (player.Role.IsInFantasyCard())
								{
									amount = ((1 + CommonConfig.DiamondAdventureFeature1) * amount).int_value;
								}
								player.DiamondAdventure.GetDiamond += amount;
								player.GiveBonus(bonus[i].Type, bonus[i].ClassId, amount, "钻石大冒险");
							}
							else
							{
								player.GiveBonus(bonus[i].Type, bonus[i].ClassId, bonus[i].Amount, "钻石大冒险");
							}
						}

						if (cfg.IsLast)
						{
							player.DiamondAdventure.State = 1;

							player.DiamondAdventure.IsOver = true;
							player.DiamondAdventure.AddTaskValue(1, 1);

							int next = player.DiamondAdventure.Level + 1;
							if (next < 30)
							{
								player.DiamondAdventure.NextLevel = next;
							}
							player.Role.AddTaskRecord(1102, 1);
						}
						break;
					}
					case 2:
					{
						RoleExtension.DoDiamondAdvWheel(player);
						break;
					}
					case 3:
					{
						RoleExtension.DoDiamondAdvBox(player);
						break;
					}
				}
				// InNode advances once for each processed node, whatever its event type.
				player.DiamondAdventure.InNode += 1;
			}

			// ExportBonus gathers the bonuses from every node processed in this request.
			DData bonusData = player.Role.ExportBonus();
			DData returnData = new DData();
			returnData.Set("bonus", bonusData);

			return returnData;
		}
	}
}
