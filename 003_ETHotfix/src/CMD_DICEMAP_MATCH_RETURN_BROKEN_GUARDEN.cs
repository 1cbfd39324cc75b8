/*
 * Leaves a type-23 match map. Any positive MatchBrokenScore is granted as item 1002, and the
 * match's temporary and bonus data are cleared. InMatchMap is then reset, and a special-event
 * record is added when Flawless is set.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_DICEMAP_MATCH_RETURN_BROKEN_GUARDEN : RoleCommand
	{
		public override ushort GetMsgID() => 8419;

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if (player.DiceMapInfo.MatchType != 23)
			{
				return ResponseUtil.CommonError("Data_Error");
			}

			if (!player.DiceMapInfo.InMatchMap)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
			
			// A zero or negative score grants nothing.
			if (player.DiceMapInfo.MatchBrokenScore > 0)
			{
				player.Role.GiveBonus(1002, player.DiceMapInfo.MatchBrokenScore, "骰子玩法");
			}

			player.DiceMapInfo.MatchTempData = null;
			player.DiceMapInfo.MatchMapBonus = null;
			player.DiceMapInfo.MatchCostMapBonus = null;

			player.DiceMapInfo.InMatchMap = false;

			if (player.DiceMapInfo.Flawless)
			{
				player.AddRecord(RecordType.SpecialEventCount, 1);
			}

			return ResponseUtil.Success;
		}
	}
}
