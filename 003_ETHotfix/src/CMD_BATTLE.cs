/*
 * Handles three battle messages: 5010 only returns success, 5008 abandons the player's battle of a
 * given type, and 5012 pays a one-time first-charge drill reward from a class nested inside the
 * abandon handler. Abandon removes the battle and clears its hook battle data before the switch,
 * so every type loses its battle state even when the switch does nothing else.
 */
using System;
using ETModel;

namespace ETHotfix
{
	public class CMD_BATTLE : RoleCommand
	{
		public override ushort GetMsgID() { return 5010; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			return await ResponseUtil.SuccessTask();
		}
	}
	
	public class CMD_BATTLE_ABANDON : RoleCommand
	{
		public override ushort GetMsgID() { return 5008; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			BattleType type = args.Query<BattleType>("type");
			Role role = player.Role;

			player.RemoveBattle(type);
			// The null-conditional skips types that have no hook battle entry.
			player.HookBattles.Get((int) type)?.Clear();

			// This single report is passed to the logging calls of the daily boss and Kuroshio
			// cases.
			DData report = new DData("isAbandon", true);
			switch(type)
			{
				case BattleType.Normal:
					role.UpdateBattleLevelCache(30, false);
					break;
				case BattleType.Tower:
					role.UpdateBattleLevelCache(10, false);
					break;
				case BattleType.Tohno:
					// Abandoning a Tohno battle still counts as one of today's attempts.
					player.Daily.TohnoBattleCount += 1;
					break;
				case BattleType.DailyBoss:
					TA.LogDailyBoss(role, 500, report);
					break;
				case BattleType.Kuroshio:
					TA.LogKuroshio(role, null, 33, 500, player.Role.SerProfile.KuroshioBossID, report);
					break;
				case BattleType.KuroshioJoy:
					TA.LogKuroshio(role, null, 32, 500, player.Role.SerProfile.KuroshioBossID , report);
					break;
				case BattleType.LodeBoss:
					// LodeBossType 1 selects config variant 0; any other type selects variant 1.
					LodeBossConfig lodeBossConfig = LodeBossConfigCategory.Instance.GetConfig(player.Profile.LodeBossLevel,
						player.Profile.LodeBossType == 1 ? 0 : 1);
					TA.LogMineBoss(role, 2, lodeBossConfig.Id, lodeBossConfig.Level, false);
					role.UpdateBattleLevelCache(20, false);
					break;
				default:
					break;
			}
			return await ResponseUtil.SuccessTask();
		}
	
		public class CMD_BATTLE_FIRST_CHARGE : RoleCommand
		{
			public override ushort GetMsgID() { return 5012; }

			public override async ETTask<DData> ProcessCommand(Player player, DData args)
			{
				int index = args.QueryInt("key");
				// Only keys 26, 28 and 29 pay out; any other key falls through to a plain success.
				switch(index)
				{
					case 26:
					case 28:
					case 29:
						// The record flag limits each key to one claim per player; a repeat claim
						// returns plain success with no bonus.
						if(!player.HasRecord(index))
						{
							player.SetRecord(index, true);
							DData data = new DData();
							int[] items = CommonConfig.FirstChargeRewards;
							// FirstChargeRewards is read as item ID and amount pairs, so [a, 5, b,
							// 2] gives 5 of a and 2 of b.
							for(int i = 0; i < items.Length; i += 2)
							{
								player.GiveBonus(items[i],items[i + 1],"首充演习");
							}

							DData bonus = player.Role.ExportBonus();
							data.Set("bonus", bonus);
							return data;
						}
						break;
				}
				return await ResponseUtil.SuccessTask();
			}
		}
	}
}
