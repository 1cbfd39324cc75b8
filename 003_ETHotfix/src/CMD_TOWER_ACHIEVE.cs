/*
 * Pays out every tower milestone reward the player has reached and not yet claimed. It returns a
 * map from each paid reward id to 1. Reward entries are walked in enumeration order, and the loop
 * stops at the first entry whose threshold the player has not reached.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[Message(TenJunOpcode.CMD_TOWER_ACHIEVE)]
	public class CMD_TOWER_ACHIEVE : RoleCommand
	{
		public override ushort GetMsgID() { return TenJunOpcode.CMD_TOWER_ACHIEVE; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			// Takes one off the stored TowerLevel. For example, TowerLevel 12 gives 11, so reward
			// ids 1 and 2 qualify (thresholds 5 and 10) and id 3 (threshold 15) ends the loop.
			int level = player.Profile.TowerLevel - 1;
			DData data = new DData();
			foreach (TowerRewardConfig config in TowerRewardConfigCategory.Instance.Values)
			{
				// The break skips every later entry, not just this one, so the thresholds must
				// rise in enumeration order.
				if (config.Id * 5 > level)
				{
					break;
				}

				if (player.Role.CheckServerAchieveBonus(config.Id))
				{
					continue;
				}

				List<BonusInfo> raw = config.GetBonusInfos();
				if (raw != null)
				{
					for (int i = 0; i < raw.Count; i++)
					{
						player.GiveBonus(raw[i].ClassId, raw[i].Amount, "黑潮之路", MagicType.None, (int)raw[i].Seed);
					}
					data.Add(config.Id.ToString(), 1);
				}
				// The claimed flag is set even when the entry has no bonus list, but such entries
				// are left out of the response.
				player.Profile.SetTowerAchieveReward(config.Id);
			}
			return data;
		}
	}
}
