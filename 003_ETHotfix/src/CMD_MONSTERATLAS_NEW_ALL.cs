/*
 * Discovers in one pass every Orchin, Elite and Boss monster the player qualifies for, by the same
 * rule as the single-monster command: met in level battles or flagged NoNewEnemy. Each monster not
 * yet recorded is marked and pays its type's reward, so repeated calls never pay twice.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	//获取所有怪物图鉴
	public class CMD_MONSTERATLAS_NEW_ALL: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6156;
		}
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			List<MonsterType> addTypeLst = new()
			{
				MonsterType.Orchin,
				MonsterType.Elite,
				MonsterType.Boss,
			};
			foreach (var addType in addTypeLst)
			{
				var monsters = UnitConfigCategory.Instance.GetMonsters(addType);
				foreach (var unitId in monsters)
				{
					UnitConfig config = UnitConfigCategory.Instance.Get(unitId);
					if (player.HasRecord(RecordType.eLevelBattle, unitId) || config.NoNewEnemy)
					{
						if (!player.HasRecord(RecordType.MonsterAtlas, unitId))
						{
							player.SetRecord(RecordType.MonsterAtlas, unitId, true);
							player.GiveBonus( CurrencyType.MonsterCoin, CommonConfig.MonsterAtlasDiscoveryReward[(int)config.MonsterType],"收集新怪物奖励");
						}
					}
				}
			}
			return ResponseUtil.Success;
		}
	}
}
