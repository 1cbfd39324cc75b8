/*
 * Records one monster as discovered and pays its discovery reward, indexed by the monster type. An
 * already recorded monster returns success with no reward. An unknown unit, or one neither met in
 * level battles nor flagged NoNewEnemy, is rejected.
 */
using ETModel;

namespace ETHotfix
{	
	//获得新的怪物
	public class CMD_MONSTERATLAS_NEW: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6153;
		}
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var unitId = args.QueryInt("unitId");
			
			var config = UnitConfigCategory.Instance.Get(unitId);
			if (player.HasRecord(RecordType.MonsterAtlas, unitId))
			{
				return ResponseUtil.Success;
			}
			if (config == null || !(player.HasRecord(RecordType.eLevelBattle, unitId) || config.NoNewEnemy))
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			player.SetRecord(RecordType.MonsterAtlas, unitId, true);
			player.GiveBonus( CurrencyType.MonsterCoin, CommonConfig.MonsterAtlasDiscoveryReward[(int)config.MonsterType],"收集新怪物奖励");		

			return ResponseUtil.Success;
		}
	}
}
