/*
 * Activates one origin altar node. CheckNodeActive returns an error string or null, and a non-null
 * result stops the request. Otherwise the PictureScore cost for the node's type is charged and the
 * node is set. The attributes of its map, found by OriginAltarInfoExtension.GetMap from the key,
 * are recomputed, and further maps are tried for unlocking.
 */
using ETModel;

namespace ETHotfix
{
	//激活起源圣坛节点
	public class CMD_ORIGINALTAR_ACTIVE: RoleCommand
	{
		public override ushort GetMsgID()
		{
			return 6158;
		}
		
		
		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var key = args.QueryInt("id");
			
			var sError = player.Role.OriginAltarInfo.CheckNodeActive(key);
			if(sError != null)
				return ResponseUtil.CommonError(sError);

			var type = OriginAltarMapConfigCategory.Instance.GetMapNodeType(key);
			var config = OriginAltarNodeConfigCategory.Instance.Get(type);
			
			player.CostItem(CurrencyType.PictureScore, config.CostNum, "起源圣坛节点激活");

			player.Role.OriginAltarInfo.SetNode(key, true);
			
			int mapIdx = OriginAltarInfoExtension.GetMap(key);
			
			player.Role.CultivateData.RefreshOriginAltarMapAttr(mapIdx);

			player.Role.OriginAltarInfo.TryUnclokMap();
			player.AddExtraMessage(ExtraMessageType.ScoreType, 49);
			return ResponseUtil.Success;
		}
	}
}
