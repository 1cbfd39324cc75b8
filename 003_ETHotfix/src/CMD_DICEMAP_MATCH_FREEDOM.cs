/*
 * Handles a freedom action on the level-0 node at the player's position, which is allowed only
 * when that node's RandomEvent is 19 or 93. In every case that passes, the node is marked done and
 * Arrested is cleared.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_MATCH_FREEDOM : RoleCommand
	{
		public override ushort GetMsgID() => 8417;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var node = player.DiceMapNodeContainer.GetNode(0, player.DiceMapInfo.GetPosIndex());
			
			if (node.RandomEvent != 19 && node.RandomEvent != 93)
			{
				return ResponseUtil.CommonError("DiceMap_Node_Error");
			}
			
			if (player.DiceMapInfo.MatchType == 16 || player.DiceMapInfo.MatchType == 17)
			{
				// Match types 16 and 17 pay 100 of item 1002; all other match types pay from
				// MatchBrokenScore instead.
				if (!player.Role.CheckCost(1002, 100))
				{
					return ResponseUtil.CommonError("NotEnough_Diamond");
				}
				player.Role.Cost(1002, 100, "骰子玩法消耗");
				node.SetDone(true);
			}
			else
			{
				player.DiceMapInfo.MatchBrokenScore -= 200;
				// Example: a score of 350 drops to 150, which is below 200, so MatchReturn is set.
				if (player.DiceMapInfo.MatchBrokenScore < 200)
				{
					player.DiceMapInfo.MatchReturn = true; 
				}
				
				node.SetDone(true);
			}
			
			player.DiceMapInfo.Arrested = false;
			return ResponseUtil.Success;
		}
	}
}
