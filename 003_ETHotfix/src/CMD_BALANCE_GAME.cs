/*
 * Settles a normal battle for the player's stored chapter and level. ProcessCommand checks the
 * reported level and gets the result either from a stored jump battle or from
 * BattleHelper.QueryBattle. It then records wins, writes the log and clears the pending battle
 * before calling BalanceBattle. BalanceBattle updates the fail counters and, on a win, grants the
 * level rewards, raises BattleLevel by one and runs the unlock checks. The reply carries the
 * exported bonus and the win and jump flags.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_BALANCE_GAME : RoleCommand
	{
		public override ushort GetMsgID()
		{
			return ClientOpcode.CMD_BALANCE_GAME;
		}

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var isWin = args.QueryBoolean("isWin");
			var level = args.QueryInt("level");
			// A level that differs from the stored BattleLevel is rejected before any battle data
			// is read.
			if (level != player.Role.Profile.BattleLevel)
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}
			
			#region 战斗验证
			var chapter = player.Profile.BattleChapter;
			var battleType = BattleType.Normal;
			var playerTeam = player.GetBattleTeam(battleType);
			var isJump = args.QueryBoolean("isJump");
			// With isJump set, the stored battle is used; if none is stored, the code queries the
			// battle as for a normal settle.
			var battleData = isJump ? player.GetBattleDb(battleType) : null;
			long power = 0;
			if (battleData == null)
			{
				power = args.QueryLong("power");
				battleData = await BattleHelper.QueryBattle(battleType, player, args);
				// A null result passes this check; only a non-null result that is not a success
				// becomes an error.
				if (battleData != null && !ErrType.IsSuccess(battleData))
				{
					return player.CommonError(battleType, battleData);
				}
			}
			else
			{
				// Power is read from team.team.Power, and MaxPower is used if any step of that
				// path is missing.
				power = battleData.QueryData("team")?.QueryData("team")?.QueryLong("Power") ?? player.MaxPower;
			}

			#region 端游战斗记录添加

			if (isWin)
			{
				BattleRecordSystem.RecordNormal(SingleComponent<BattleRecordComponent>.Instance,player,chapter,level,battleData,power);
			}
			
			#endregion

			#region 日志

		    // The client's stat block is copied in only when the battle data has none of its own.
		    if (battleData.QueryData("stat") == null)
		    {
				battleData.SetData("stat", args.QueryData("stat"));
		    }
			var killenemy = battleData.QueryInt("killenemy");
			
			// BattleLevel still equals level here, because the increment happens later in
			// BalanceBattle.
			LogRecordComponentSystem.Record(SingleComponent<LogRecordComponent>.Instance, "p4", player.Guid, chapter, player.Profile.BattleLevel, isWin, battleData.ToRedisX());


			#endregion

			// This cleanup runs for wins and losses alike, before any rewards are computed.
			player.RemoveBattle(battleType);
			player.HookBattles.Get((int)TeamType.NORMAL)?.Clear();
			TA.LogBattleChapter(player, chapter, level, isWin, args);
			#endregion
			
			var response = await BalanceBattle(player, isWin, chapter, level, killenemy);

			// The bonus is read after BalanceBattle has made its grants.
			var bonus = player.Role.ExportBonus();
			response.Set("bonus", bonus);
			response.Set("isWin", isWin);
			response.Set("isJump", isJump);
			// The team and battle version go back only on wins past chapter 2 with
			// Define.CheckTeam on.
			if (isWin && player.Profile.BattleChapter > 2 && Define.CheckTeam)
			{
				response.Set("team", playerTeam);
				response.Set("sver",BattleMgr.FVersion);
			}
			return response;
		}

		/// <summary>
		/// A win stamps LastChapterPassTime and resets ChapterFailTimes to 0, and a loss adds one
		/// to it. Only a win can fill unlockList in the response.
		/// </summary>
		public static async ETTask<DData> BalanceBattle(Player player, bool isWin, int chapter, int level, int killenemy)
		{
			var response = new DData();
			
			if (isWin)
			{
				player.Role.SerProfile.LastChapterPassTime = (long)DateMgr.Game.Now;
				player.Role.SerProfile.ChapterFailTimes = 0;
			}
			else
			{
				player.Role.SerProfile.ChapterFailTimes++;
			}
			
			#region 结算
			if (isWin)
			{
				var gold = 0;
				var exp = 0;
				var unitExp = 0;
				var monsters = SingleComponent<LevelHelper>.Instance.GetLevelBossDetails(chapter, level);
				var bossKill = 0;
				// Each boss entry adds its Num and records its UnitID. For example, entries with
				// Num 1 and 2 give bossKill 3.
				for (var i = 0; i < monsters.Count; i++)
				{
					bossKill += monsters[i].Num;
					player.AddRecord(RecordType.LevelBossKill, monsters[i].UnitID);
				}

				if (bossKill > 0)
				{
					player.AddGlobalAttrRecord(GlobalAttrRequire.KillBoss, bossKill);
				}

				player.AddGlobalAttrRecord(GlobalAttrRequire.KillMonster, killenemy);
				gold = SingleComponent<LevelHelper>.Instance.GetLevelGold(chapter, level);
				exp = SingleComponent<LevelHelper>.Instance.GetLevelExp(chapter, level);
				unitExp = SingleComponent<LevelHelper>.Instance.GetLevelUnitExp(chapter, level);
				// Gold and experience pass through the player's adjusters, but unit experience is
				// granted as configured.
				gold = player.GetPassLevelGold(gold);
				exp = player.GetPassLevelExp(exp);
				BonusExt(player, chapter, level);
				if (exp > 0)
				{
					player.AddExp(exp, FlowDataType.Pass, 0);
				}

				if (unitExp > 0)
				{
					player.AddUnitExp(unitExp, FlowDataType.Pass,0);
				}

				if (gold > 0)
				{
					player.AddGold(gold, FlowDataType.Pass, 0);
				}

				var monsterTotal = 0;
				// Sums Num over the level's detail entries and skips ids that have no detail.
				foreach (var id in SingleComponent<LevelHelper>.Instance.GetLevel(player.Role.Profile.BattleChapter, level)
					.Detail)
				{
					var detail = SingleComponent<LevelHelper>.Instance.GetDetail(player.Role.Profile.BattleChapter, id);
					if (detail != null)
					{
						monsterTotal += detail.Num;
					}
				}

				player.GiveBonus(1271, 50, FlowDataType.Pass);

				player.AddRecord(RecordType.MonsterKillTotal, monsterTotal);
				int newLevel = player.Profile.BattleLevel;
				// OnTutorial runs before the increment, so it sees the level just cleared.
				OnTutorial(player);
				newLevel++;
				// Each win moves BattleLevel up by one; for example, clearing 14 stores 15.
				PlayerProfileSystem.SetBattleLevel(player.Profile, newLevel, false);
				player.Role.AddChargeBuffTimes( TeamType.NORMAL);
				player.Role.AddChargeBuff2Times(1);
				
				var unlockList = new List<int>();

				// Results of the three unlock checks are merged and null results are skipped. The
				// key is set only if something unlocked.
				var list = await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int) UnlockType.MapLevel);
				if (list != null)
				{
					unlockList.AddRange(list);
				}

				list = await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int) UnlockType.Level);
				if (list != null)
				{
					unlockList.AddRange(list);
				}

				list = await SingleComponent<UnlockHelper>.Instance.DoUnlock(player, (int) UnlockType.PassLevel);
				if (list != null)
				{
					unlockList.AddRange(list);
				}

				if (unlockList.Count > 0)
				{
					response.Set("unlockList", unlockList);
				}
				
				player.Lodes.TryUnlockLode();
			}
			else
			{
				SingleComponent<GiftPackComponent>.Instance.TryPushFirstBattleFail(player.Role);
				player.Role.UpdateBattleLevelCache(30,false);
			}
			#endregion

			// These counters grow on wins and losses alike.
			player.AddRecord(RecordType.BattleTimes, 1);
			player.Role.AddDailyTaskProg(DailyTaskType.BattleTimes,1);
			return response;
		}

		/// <summary>
		/// A null or empty list grants nothing.
		/// </summary>
		private static void BonusExt(Player player, int chapter, int level)
		{
			var extItems = SingleComponent<LevelHelper>.Instance.GetExtItems(chapter, level);
			if(extItems != null && extItems.Count > 0)
			{
				foreach(var item in extItems)
				{
					player.Role.GiveBonus(item.ItemId, item.Amount, FlowDataType.Pass, 0, 0);
				}
			}
		}

		/// <summary>
		/// Clearing chapter 1 level 1 adds unit 13002. Clearing level 15 grants item 40501 only if
		/// the player holds none.
		/// </summary>
		private static void OnTutorial(Player player)
		{
			var chapter = player.Role.Profile.BattleChapter;
			var level = player.Role.Profile.BattleLevel;
			if (chapter == 1 && level == 1)
			{
				player.AddUnit(13002, FlowDataType.Guide, 1);
			}
			else if (chapter == 1 && level == 15)
			{
				var itemId = 40501; //装备配置id
				if (player.GetItemNum(itemId) == 0)
				{
					player.GiveBonus(itemId, 1, FlowDataType.Guide);
				}
			}
		}
	}
}
