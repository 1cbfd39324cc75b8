/*
 * Repairs the single occupied slot chosen by the "index" argument, at a cost of 10 of item 1002.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_REPAIR_BROKEN : RoleCommand
	{
		public override ushort GetMsgID() => 8421;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var index = args.QueryInt("index");
			// Entries are keyed by the index as a string; a missing EventOccupationData or a
			// missing entry fails with Data_Error.
			var data = player.DiceMapInfo.EventOccupationData?.QueryData(index.ToString());
			if (data == null || data.Count == 0)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			if (data.QueryInt("type") != 1)
			{
				return ResponseUtil.CommonError("DiceMap_Node_Error");
			}
				
			if (!player.Role.CheckCost(1002, 10))
			{
				return ResponseUtil.CommonError("NotEnough_Diamond");
			}
			player.Role.Cost(1002, 10, "骰子修复消耗");
			
			player.DiceMapInfo.EventOccupationData.Remove(index.ToString());
			// Assigning the property to itself runs its setter after the in-place Remove.
			player.DiceMapInfo.EventOccupationData = player.DiceMapInfo.EventOccupationData;
			
			return ResponseUtil.Success;
		}
	}
}
