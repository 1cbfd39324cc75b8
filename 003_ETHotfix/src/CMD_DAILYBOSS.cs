/*
 * Handles the daily boss commands: starting a battle, settling it, buying extra attempts, sweeping
 * once or several times, and claiming server-wide damage rewards. A start saves the boss id and
 * the session start time on the role's server profile and registers a battle under a generated
 * seed. A settle must match both saved values, then clears them, so each start can be settled once
 * within its session. Settles and sweeps credit damage through
 * DailyBossComponentSystem.TryAddDamageAsync on the shared DailyBossComponent instance. Sweeps
 * reuse the stored BossStep and BossDamage instead of a fought battle.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[RoleCommandDeduct(DeductType.Feature, Define.BattleApplyCost)]
	public class CMD_DAILYBOSS_START_BATTLE : RoleCommand
	{
		public override ushort GetMsgID() => 6141;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (!player.IsUnlock(30))
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}

			DailyBossInfo dailyBossInfo = player.DailyBossInfo;
			if (!dailyBossInfo.IsOpen())
			{
				return ResponseUtil.CommonError("Daily_Boss_NoOpen");
			}

			// Battles are refused once GetLeftTime reports 1800 or less; buying, sweeping and
			// sweep-all use the same cutoff.
			if (dailyBossInfo.GetLeftTime() <= 1800)
			{
				return ResponseUtil.CommonError("Daily_Boss_Finish");
			}

			int battleCount = dailyBossInfo.BattleUse;
			int maxBattleCount = RoleExtension.GetDailyBossMaxCount(player);
			// With a maximum of 3 and BattleUse already 3, the start is rejected.
			if (battleCount >= maxBattleCount)
			{
				return ResponseUtil.CommonError("Daily_Boss_Challenged");
			}

			TA.LogDailyBoss(player.Role, 400);

			long seed = IdGenerater.GenerateId();
			DData response = new DData("seed", seed);


			// The settle command compares against these two values, so a settle after the boss or
			// the session changes fails with Daily_Boss_Finish.
			player.Role.SerProfile.DailyBossID = DailyBossConfig.GetDailyBossId();
			player.Role.SerProfile.DailyBossTime = dailyBossInfo.StartTime;

			BattleType battleType = BattleType.DailyBoss;
			// The battle is registered before the jump path so that settlement can later fetch its
			// data by battle type and RemoveBattle can clear it.
			player.AddBattle(battleType, seed, TeamType.Attacker);
			// 跳关模式(跳过战斗, 默认不跳)
			if (args.QueryBoolean("isJump"))
			{
				// A non-null result from the jump path replaces the seed response; on null the
				// plain seed response is returned.
				DData battleDb = await BattleHelper.StartJumpBattle(battleType, player, args, response);
				if (battleDb != null)
				{
					return battleDb;
				}
			}

			return response;
		}
	}
	[RoleCommandDeduct(DeductType.Feature, Define.BattleWaitCost)]
	public class CMD_DAILYBOSS_BALANCE_GAME : RoleCommand
	{
		public override ushort GetMsgID() => 6149;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			BattleType battleType = BattleType.DailyBoss;
			Player player = role.Player;

			int bossId = args.QueryInt("BossId");
			// Both checks tie this settle to the start that saved the id and time; a mismatch
			// means the boss rotated or a new session began.
			if (bossId != role.SerProfile.DailyBossID)
			{
				return player.CommonError(battleType, "Daily_Boss_Finish");
			}

			if (role.SerProfile.DailyBossTime != role.DailyBossInfo.StartTime)
			{
				return player.CommonError(battleType, "Daily_Boss_Finish");
			}


			DData playerTeam = player.GetBattleTeam(battleType);
			
			// In jump mode the stored battle data is used first; if there is none, QueryBattle
			// produces it, and any failure from it is returned unchanged.
			DData battleDB = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
			if (battleDB == null)
			{
				battleDB = await BattleHelper.QueryBattle(battleType, player, args);
				if (!ErrType.IsSuccess(battleDB))
				{
					return player.CommonError(battleType, battleDB);
				}
			}

			// The credited step and damage come from the checked battle data, not from raw client
			// arguments.
			int checkStep = battleDB.QueryInt("checkStep");
			long checkDamage = battleDB.QueryLong("checkDamage");
			await CMD_DAILYBOSS_BALANCE_GAME.BalanceBattle(role, checkStep, checkDamage, battleType);

			DData result = new DData("bonus", role.ExportBonus());
			// The team and server battle version are included only when a team exists and
			// Define.CheckTeam is on.
			if (playerTeam != null && Define.CheckTeam)
			{
				result.Set("team", playerTeam);
				result.Set("sver", BattleMgr.FVersion);
			}
			return result;
		}

		/// <summary>
		/// Sweep-all also uses this shared settle step: it removes the battle and zeroes the
		/// id/time pair, so the same start cannot be settled twice, then credits the damage.
		/// </summary>
		public static async ETTask BalanceBattle(Role role, int step, long damage, BattleType battleType)
		{
			role.Player.RemoveBattle(battleType);

			role.SerProfile.DailyBossID = 0;
			role.SerProfile.DailyBossTime = 0;

			await DailyBossComponentSystem.TryAddDamageAsync(SingleComponent<DailyBossComponent>.Instance, role, step, damage);
		}


	}

	[RoleCommandDeduct(DeductType.CD, 100)]
	public class CMD_DAILYBOSS_BUYTIMES : RoleCommand
	{
		public override ushort GetMsgID() => 6142;
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			if (VER.Disable)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			if (!role.IsUnlock(30))
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}
			int time = args.QueryInt("count");
			if (time <= 0)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			if (role.DailyBossInfo.GetLeftTime() <= 1800)
			{
				return ResponseUtil.CommonError("Daily_Boss_Finish");
			}
			// The sum is widened to long so a huge count cannot overflow past the limit; with
			// BattleBuy 2, count 3 and limit 4, 5 > 4 is rejected.
			if ((long)role.DailyBossInfo.BattleBuy + time > role.GetDailyBossBuyCount())
			{
				return ResponseUtil.CommonError("Daily_Boss_BuyLimit");
			}

			// Each attempt costs 50 diamonds, so a count of 4 costs 200; BattleBuy only grows
			// after the diamonds are spent.
			int cost = time * 50;
			if (!role.CheckDiamond(cost))
			{
				return ResponseUtil.CommonError("NotEnough_Diamond");
			}
			role.UseDiamond(cost, "每日Boss");

			role.DailyBossInfo.BattleBuy += time;
			return await ResponseUtil.SuccessTask();
		}
	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_DAILYBOSS_SWEEP : RoleCommand
	{
		public override ushort GetMsgID() => 6143;
		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			if (!role.IsUnlock(30))
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}

			// A sweep needs a positive recorded BossStep, meaning an earlier settled result to
			// repeat.
			int step = role.DailyBossInfo.BossStep;
			if (step <= 0)
			{
				return ResponseUtil.CommonError("Daily_Boss_CantSweep");
			}

			if (role.DailyBossInfo.GetLeftTime() <= 1800)
			{
				return ResponseUtil.CommonError("Daily_Boss_Finish");
			}

			int battleCount = role.DailyBossInfo.BattleUse;
			int maxBattleCount = role.GetDailyBossMaxCount();
			if (battleCount >= maxBattleCount)
			{
				return ResponseUtil.CommonError("Daily_Boss_Challenged");
			}

			await BalanceSweep(role, step);

			return await ResponseUtil.SuccessTask();
		}
		public static async ETTask BalanceSweep(Role role, int step)
		{
			// The trailing true marks a sweep, credited with the stored BossDamage rather than a
			// new battle's damage.
			await DailyBossComponentSystem.TryAddDamageAsync(SingleComponent<DailyBossComponent>.Instance, role, step, role.DailyBossInfo.BossDamage, true);
		}
	}


	[RoleCommandDeduct(DeductType.Feature, Define.BattleApplyCost)]
	public class CMD_DAILYBOSS_SWEEP_ALL : RoleCommand
	{
		public override ushort GetMsgID() => 6144;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			if (!role.IsUnlock(30))
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}
			DailyBossInfo bossInfo = role.DailyBossInfo;
			if (!bossInfo.IsOpen())
			{
				return ResponseUtil.CommonError("Daily_Boss_NoOpen");
			}
			if (bossInfo.GetLeftTime() <= 1800)
			{
				return ResponseUtil.CommonError("Daily_Boss_Finish");
			}

			int battleCount = bossInfo.BattleUse;
			int maxBattleCount = role.GetDailyBossMaxCount();
			if (battleCount >= maxBattleCount)
			{
				return ResponseUtil.CommonError("Daily_Boss_Challenged");
			}

			// n must fit the remaining attempts: with a maximum of 5 and 2 used, n can be at most
			// 3. Zero or a negative n skips the loop and just exports the bonus.
			int sweepCount = args.QueryInt("n");
			if (sweepCount > (maxBattleCount - battleCount))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			for (int i = 0; i < sweepCount; ++i)
			{
				// BossStep is read again on every pass: while it is not positive, a jump battle is
				// started and settled from its check data. Later passes sweep once it becomes
				// positive.
				if (bossInfo.BossStep <= 0)
				{
					TA.LogDailyBoss(role, 400);

					long seed = IdGenerater.GenerateId();
					DData response = new DData("seed", seed);

					role.SerProfile.DailyBossID = DailyBossConfig.GetDailyBossId();
					role.SerProfile.DailyBossTime = bossInfo.StartTime;

					BattleType battleType = BattleType.DailyBoss;
					role.Player.AddBattle(battleType, seed, TeamType.Attacker);

					// A non-null jump result stops the loop and is returned; effects of earlier
					// passes stay applied.
					DData battleDb = await BattleHelper.StartJumpBattle(battleType, role.Player, args, response);
					if (battleDb != null)
					{
						return battleDb;
					}

					// 快速扫荡模式下, 见使用自动验证
					DData doCheckBattle = role.Player.GetBattleDb(battleType);
					int doCheckStep = doCheckBattle.QueryInt("checkStep");
					long doCheckDamage = doCheckBattle.QueryLong("checkDamage");
					await CMD_DAILYBOSS_BALANCE_GAME.BalanceBattle(role, doCheckStep, doCheckDamage, battleType);
				}
				else
				{
					await CMD_DAILYBOSS_SWEEP.BalanceSweep(role, bossInfo.BossStep);
				}
			}

			// The exported bonus covers every pass of the loop.
			DData result = new DData("bonus", role.ExportBonus());
			return result;
		}

	}

	[RoleCommandDeduct(DeductType.CD, 1000)]
	public class CMD_DAILYBOSS_RECEIVE : RoleCommand
	{
		public override ushort GetMsgID() => 6150;

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			if (!role.IsUnlock(30))
			{
				return ResponseUtil.CommonError("Unlock_Function");
			}

			// The reward tier comes from the zone-wide boss damage measured against the current
			// target config; a negative index means no tier has been reached.
			int targetId = ((World)GameWorld.I).Zone.DailyBossTargetId;		
			var cfgBoss = DailyBossTargetConfigCategory.Instance.Get(targetId);
			int idx = cfgBoss.GetBonusIndex(((World)GameWorld.I).Zone.DailyBossDamage);
			if (idx < 0)
			{
				return ResponseUtil.CommonError("");
			}
			// idx becomes the number of tiers reached, while ServerRewardId holds how many are
			// already claimed. With 1 claimed and index 2 reached, idx is 3, tiers 1 and 2 are
			// granted, and 3 is stored.
			++idx;
			int bossId = DailyBossConfig.GetDailyBossId();
			DailyBossTargetRewardConfig cfg = DailyBossTargetRewardConfigCategory.Instance.GetConfig(bossId, targetId);
			if (cfg == null)
			{
				Log.Error($"[魔物入侵]配置了错误的全服奖励: {bossId} | {targetId}");
				return ResponseUtil.CommonError("Data_Error");
			}

			int japRewardId = role.DailyBossInfo.ServerRewardId;
			if (japRewardId < idx)
			{
				// The claimed count is stored before granting, so repeating the call without a new
				// tier grants nothing.
				role.DailyBossInfo.ServerRewardId = idx;
				var bonusTotal = new List<BonusInfo>();
				for (int i = japRewardId; i < idx; ++i)
				{
					var bonuses = cfg.GetBonus(i);
					if (bonuses != null)
					{
						bonusTotal.AddRange(bonuses);
					}
				}
				// All newly reached tiers are granted in one call; tiers whose bonus is null are
				// skipped.
				role.GiveBonus(bonusTotal, "每日Boss", 0);
			}

			return await ResponseUtil.SuccessTask();
		}
	}
}
