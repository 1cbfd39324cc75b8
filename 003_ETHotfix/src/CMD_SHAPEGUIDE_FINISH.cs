/*
 * Completes a running shape-guide step once its end time has passed: it clears the timer, raises
 * ShapeGuideLv by one, grants that level's bonus and returns the exported bonus.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_SHAPEGUIDE_FINISH : RoleCommand
	{
		public override ushort GetMsgID() { return 8891; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			var finishTime = player.Profile.ShapeGuideTime;
			// A ShapeGuideTime of 0 means no step is running; CMD_SHAPEGUIDE_RUN sets it, and this
			// handler clears it.
			if(finishTime <= 0 || DateMgr.Game.Now < finishTime)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			player.Profile.ShapeGuideTime = 0;
			player.Profile.ShapeGuideLv++;
			var config = ShapeGuideConfigCategory.Instance.Get(player.Profile.ShapeGuideLv);
            player.GiveBonus(config.GetBonusInfos(), "堡垒组装");
			var result = new DData();
			var bonus = player.Role.ExportBonus();
			result.Set("bonus", bonus);
			return result;
		}
	}
}
