/*
 * Ends a rush on the player's current dice-map node, only outside match maps. It checks that the
 * node is in the InRush state, then triggers a normal event. The event is returned under "e", and
 * the list that TriggerNormalEvent fills is returned under "p2".
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_FINISH_RUSH_END : RoleCommand
	{
		public override ushort GetMsgID() => 8422;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.DiceMapInfo.InMatchMap)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			var node = player.DiceMapNodeContainer.GetNode(player.DiceMapInfo.GetMapLevel(), player.DiceMapInfo.GetPosIndex());
			if (node.State != DiceMapNodeEns.InRush)
			{
				return ResponseUtil.CommonError("DiceMap_Node_Error");
			}
			var list = new List<int>();
			var data = player.DiceMapInfo.TriggerNormalEvent(player.Role, ref list);
			if (data == null)
			{
				return ResponseUtil.CommonError("DiceMap_No_Event");
			}
			var r = new DData();
			r.SetData("e", data);
			r.Set("p2", list);
			return r;
		}
	}
}
