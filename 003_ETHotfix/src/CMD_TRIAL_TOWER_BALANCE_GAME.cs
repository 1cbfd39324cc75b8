/*
 * Settles a trial tower battle for the single or all mode, chosen by the "s" flag. ProcessCommand
 * checks that the reported level matches the player's stored storey. It copies the cached battle
 * values and the rebuilt team into args and runs BattleHelper's automatic check. Only after that
 * check passes does it drop the battle and hand off to BalanceBattle. BalanceBattle checks the
 * storey again, stores the new progress and rank, mails a rank reward on some fifth storeys, and
 * pays any daily wave rewards not yet claimed.
 */
using System.Collections.Generic;
using System.Linq;
using ETModel;
namespace ETHotfix
{
	[Message(8501)]
	public class CMD_TRIAL_TOWER_BALANCE_GAME : RoleCommand
	{
		public override ushort GetMsgID() => 8501;
		
		private static string Mail_TrialTowerRankTitle = Mail.Localize("Mail_TrialTowerRankTitle");
		private static string Mail_TrialTowerRankContent = "Mail_TrialTowerRankContent";
		private static string Mail_TrialTowerRankContent1 = "Mail_TrialTowerRankContent1";

		public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
		{
			bool isWin = args.QueryBoolean("isWin");
			int level = args.QueryInt("level");
			int wave = args.QueryInt("wave");
			bool isSingle = args.QueryBoolean("s");
			// The stored storey must equal the client's level; a mismatch is rejected before any
			// config or cache lookup.
			int storey = player.TrialTowerInfo.GetStorey(isSingle);
			if(storey != level)
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}

			TrialTowerRewardConfig config = TrialTowerRewardConfigCategory.Instance.GetConfig(isSingle, storey);
			if(null == config)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			BattleType type = isSingle ? BattleType.TrialTowerSingle : BattleType.TrialTowerAll;

			var battleCache = player.GetBattleInherit(type);
			if(null == battleCache)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			// Cached battle values are copied into args so the automatic check below works on the
			// recorded waves, teams and shape.
			args.Add("PvpEnmeyWave", battleCache.QueryInt("PvpEnmeyWave"));
			args.Add("PvpMyMaxWave", battleCache.QueryInt("PvpMyMaxWave"));
			args.Add("PvpMyWave", battleCache.QueryInt("PvpMyWave"));

			args.Add("teamcache", battleCache.QueryData("teamcache"));
			args.Add("eteamcache", battleCache.QueryData("eteamcache"));
			args.Add("Shape", battleCache.QueryInt("Shape"));

			//重置编队
			{
				DData team;
				// Single mode rebuilds the stored team from PvpMyWave and Shape, while all mode
				// passes the stored team on unchanged.
				switch (type)
				{
					case BattleType.TrialTowerSingle:
						team = player.GetBattleTeam(type);
						team = TrialTowerExtension.GetTrialTowerSingleTeamDb(team, args.QueryInt("PvpMyWave"), args.QueryInt("Shape"));
						args.Set("team", team);
						break;
					case BattleType.TrialTowerAll:
						team = player.GetBattleTeam(type);
						args.Set("team", team);
						break;
				}
			}

			// A null result counts as a pass, and only a non-success result is returned. Battle
			// state is cleared only after this point.
			var resCheck = await BattleHelper.QueryBattleAuto(type, player, args);
			if(null!= resCheck && !ErrType.IsSuccess(resCheck))
            {
				return resCheck;
            }

			player.RemoveBattle(type);
			player.HookBattles.Get((int)type)?.Clear();

			return await BalanceBattle(player, isWin, type, wave, level);
		}

		/// <summary>
		/// Repeats the storey and config checks on its own. It returns an error DData when they
		/// fail, otherwise an empty DData or one holding "bonus".
		/// </summary>
		public static async ETTask<DData> BalanceBattle(ETModel.Player player, bool isWin, BattleType type, int wave, int level)
		{
			bool isSingle = type == BattleType.TrialTowerSingle;
			int maxWave = player.TrialTowerInfo.GetWave(isSingle);

			int newStorey = player.TrialTowerInfo.GetStorey(isSingle);
			if (newStorey != level)
			{
				return ResponseUtil.CommonError("Battle_NotMatch");
			}

			int rankId = isSingle ? 25 : 26;

			TrialTowerRewardConfig config = TrialTowerRewardConfigCategory.Instance.GetConfig(isSingle, newStorey);
			if (null == config)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			int waveCount = config.DaliyRewardNum.Count();
			// wave must lie in 0..waveCount, where waveCount is the number of daily reward entries
			// for this storey.
			if (wave < 0 || wave > waveCount)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			bool resetDaily = false;
			if (isWin)
			{
				// A win counts the current wave as cleared, so wave 3 becomes 4 and the reward
				// loop then covers indices 0 to 3.
				wave++;
				// With no config for the next storey and maxWave below 12, the player stays on
				// this storey at wave 12. Otherwise the player moves up one storey at wave 0, and
				// the daily bits are reset after the payout.
				if (null == TrialTowerRewardConfigCategory.Instance.GetConfig(isSingle, newStorey + 1) && maxWave < 12)
				{
					player.TrialTowerInfo.SetLevel(isSingle, newStorey, 12);
					await Api.Rank.TryInsertAsync(rankId, player.Guid, isSingle ? player.TrialTowerInfo.SingleLevel : player.TrialTowerInfo.AllLevel);
				}
				else
				{
					resetDaily = true;
					player.TrialTowerInfo.SetLevel(isSingle, newStorey + 1, 0);
					await Api.Rank.TryInsertAsync(rankId, player.Guid, isSingle ? player.TrialTowerInfo.SingleLevel : player.TrialTowerInfo.AllLevel);
				}
				player.Role.SetTaskMaxRecord(TaskType.TrialTowerLevel, level);
				// 处理全服前十
				if (newStorey % 5 == 0 && maxWave != 12)
				{
					// The player is inserted into the per-storey rank only while it holds fewer
					// than 20 entries, with score 20 - count; a count of 3 gives 17.
					int count = await Api.Rank.CountAsync(rankId, newStorey);
					if (count < 20)
					{
						await Api.Rank.TryInsertAsync(rankId, newStorey, player.Guid, 20 - count);

						// An index of 10 or less posts a mail with the matching rank bonus, and an
						// index of exactly 10 also updates the game-wide max storey.
						int index = await Api.Rank.QueryIndexAsync(rankId, newStorey, player.Guid);
						if (index <= 10)
						{
							//发放前十给个人邮件
							var rankReward = TrialTowerRankRewardConfigCategory.Instance.GetConfig(isSingle, newStorey);
							if (null != rankReward)
							{
								IList<BonusInfo> bonus = rankReward.GetRankBonusInfoByKey(false, index);
								if (null != bonus)
								{
									MailComponentSystem.Post(Mail.Personal.Create(Mail_TrialTowerRankTitle, Mail.Localize(isSingle ? Mail_TrialTowerRankContent: Mail_TrialTowerRankContent1, newStorey), null)
									.SetAttach(bonus, "试炼塔前十")
									.SetSendTime(DateMgr.Game.Now), player.Guid);
								}
								else
								{
									Log.Warning($"TrialTowerRankRewardConfig配置为空，检查是否配置或者重写: {isSingle}:{newStorey}:{index}");
								}
							}
							else
							{
								Log.Warning($"TrialTowerRankRewardConfig配置为空，检查是否配置或者重写: {isSingle}:{newStorey}:{index}");
							}
						}
						if (index == 10)
						{
							GameWorld.I.Game.SetTrialRankMaxStorey(newStorey, isSingle);
						}
					}
				}
				// 处理全服前十 end
			}
			else
			{ 
				// On a loss the storey is unchanged, and progress is saved only when the wave
				// beats the stored maxWave.
				if (wave > maxWave)
				{
					player.TrialTowerInfo.SetLevel(isSingle, newStorey, wave);
					await Api.Rank.TryInsertAsync(rankId, player.Guid, isSingle ? player.TrialTowerInfo.SingleLevel : player.TrialTowerInfo.AllLevel);
				}
			}

			int reward = 0;
			// Each index pays its DaliyRewardNum entry only if its daily bit is unset. With bits 0
			// and 1 set and wave 4, entries 2 and 3 are paid.
			for (int i = 0; i < wave && i < waveCount; i++)
			{
				if (!player.TrialTowerInfo.CheckDailyBit(isSingle, i))
				{
					reward += config.DaliyRewardNum[i];
					player.TrialTowerInfo.SetDailyBit(isSingle, i);
				}
			}

			// The reset runs after the payout, so the bits just set are cleared for the new
			// storey.
			if (resetDaily)
			{
				player.TrialTowerInfo.ResetDailyData(isSingle);
			}

			player.HookBattles.Get((int)type)?.Clear();

			var res = new DData();
			if (reward > 0)
			{
				// The reward is one ItemConfig.Dungeon grant, and ExportBonus output goes back
				// under "bonus".
				player.GiveBonus(ItemConfig.Dungeon, reward, "试炼塔");
				DData exportBonus = player.Role.ExportBonus();
				res.Set("bonus", exportBonus);
			}
			return res;
		}
	}
}
