/*
 * Raises the role's castle peak god level by one. The next level's config sets the cost in item
 * 1131 and gold; after paying, the derived attributes are refreshed.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_GOD : RoleCommand
	{
		public override ushort GetMsgID() { return 8006; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			int God = role.CastlePeakInfo.God + 1;
			CastlePeakGodConfig config = CastlePeakGodConfigCategory.Instance.Get(God);
			// A missing config for the next level stops the upgrade before anything is spent.
			if (config == null)
			{
				return ResponseUtil.CommonError("Data_Error");
			}
            if (role.GetItemNum(1131) < config.Essence)
            {
				return ResponseUtil.CommonError("NotEnough_Material");
			}
            if (!role.CheckGold(config.Gold))
            {
				return ResponseUtil.CommonError("NotEnough_Gold");
            }
			// Costs are taken only after both checks pass, so a failed check leaves items and gold
			// untouched.
			role.CostItem(1131, config.Essence, "堡垒之巅", true);
            role.UseGold(config.Gold, "堡垒之巅");

            role.CastlePeakInfo.God = God;
			// Attributes are refreshed after the new level is stored, so they are computed from
			// it.
			role.CultivateData.RefreshCastlePeakGodAttr();

            role.AddExtraMessage(11, 21L);

            TA.LogCastlePeakGod(role.Player, God);

			return ResponseUtil.Success;
		}
	}
}
