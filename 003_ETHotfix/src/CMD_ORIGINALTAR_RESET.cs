/*
 * Resets origin altar nodes on maps from key up to MaxMap, refunding the PictureScore cost of each
 * active node and deactivating it. It then lowers MaxMap to key and sets ResetTimes. Finally it
 * reactivates the start node of the new MaxMap and pays the summed refund.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	//重置起源圣坛节点
	public class CMD_ORIGINALTAR_RESET: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6159;
		}
		
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var key = args.QueryInt("id");
			
			var sError = player.Role.OriginAltarInfo.CheckMapReset(key);
			if(sError != null)
				return ResponseUtil.CommonError(sError);
			
			Dictionary<int, int> rewards = new();
			for (int mapIdx = key; mapIdx <= player.Role.OriginAltarInfo.MaxMap; mapIdx++)
			{				
				var mapConfig = OriginAltarMapConfigCategory.Instance.GetMapInfo(mapIdx);
				foreach (var nodeConfig in mapConfig.Nodes.Values)
				{
					// Nodes of type 0 or below, or of type 11, are never refunded or cleared.
					if (nodeConfig.Type <= 0 || nodeConfig.Type == 11)
						continue;
					
					var codeKey = OriginAltarMapInfo.GetNodeKey(mapIdx, nodeConfig.Coordinate());
					if (player.Role.OriginAltarInfo.IsNodeActive(codeKey))
					{
						var config = OriginAltarNodeConfigCategory.Instance.Get(nodeConfig.Type);
						rewards.AddValue(CurrencyType.PictureScore, config.CostNum);

						player.Role.OriginAltarInfo.SetNode(codeKey, false);
					}
				}
				player.Role.CultivateData.RefreshOriginAltarMapAttr(mapIdx);
			}

			// Example: key 2 with MaxMap 4 clears maps 2, 3 and 4 and sets MaxMap to 2. A key
			// equal to MaxMap leaves MaxMap unchanged.
			if (key < player.Role.OriginAltarInfo.MaxMap)
			{
				for (int mapIdx = key; mapIdx <= player.Role.OriginAltarInfo.MaxMap; mapIdx++)
				{
					player.Role.CultivateData.RefreshOriginAltarMapAttr(mapIdx);
				}
				player.Role.OriginAltarInfo.MaxMap = key;
				
			}
			
			player.Role.OriginAltarInfo.ResetTimes = DateMgr.Game.Now + 3600;
			player.Role.OriginAltarInfo.SetNode(OriginAltarMapConfigCategory.Instance.GetBeginMapNodeKey(player.Role.OriginAltarInfo.MaxMap), true);

			player.Role.OriginAltarInfo.TryUnclokMap();
			
			foreach (var reward in rewards)
				player.GiveBonus(reward.Key, reward.Value, "起源圣坛节点重置");
			
			player.AddExtraMessage(ExtraMessageType.ScoreType, 49);
			return ResponseUtil.Success;
		}
	}
}
