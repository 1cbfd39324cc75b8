/*
 * Starts the next shape-guide step. It refuses while a timer runs or when every level is done,
 * then spends one of item 1278 and stores the end time.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_SHAPEGUIDE_RUN : RoleCommand
	{
		public override ushort GetMsgID() { return 8890; }

		public override async ETTask<DData> ProcessCommand(Player player, DData args)
		{
			if(player.Profile.ShapeGuideTime > 0)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			var lv = player.Profile.ShapeGuideLv;
			var total = ShapeGuideConfigCategory.Instance.Count;
			if(lv >= total)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			var config = ShapeGuideConfigCategory.Instance.Get(lv + 1);
			if(config == null)
				return ResponseUtil.CommonError(EKeyWord.Data_Error);

			var itemId = 1278;
			if(player.GetItemNum(itemId) <= 0)
				return ResponseUtil.CommonError(EKeyWord.ShapeGuide_NoItem);

			player.CostItem(itemId, 1, "堡垒组装");
			// The end time is Time*60 added to Now: Time 5 at Now 1000 gives 1300, which
			// CMD_SHAPEGUIDE_FINISH waits for.
			player.Profile.ShapeGuideTime = config.Time * 60 + DateMgr.Game.Now;
			return ResponseUtil.Success;
		}
	}
}
