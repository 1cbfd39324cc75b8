/*
 * Gives the fixed worship reward once per region, and only when the region appears in
 * CastlePeakWorship and has not been worshipped yet.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_WORSHIP : RoleCommand
	{
		public override ushort GetMsgID() { return 8005; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			int region = args.QueryInt("region");
			if (CommonConfig.CastlePeakWorship.Contains(region) && !role.CastlePeakInfo.CheckWorship(region))
			{
				role.CastlePeakInfo.SetWorship(region);
				// CastlePeakWorshipReward holds the item ID at index 0 and the amount at index 1.
				role.GiveBonus(CommonConfig.CastlePeakWorshipReward[0], CommonConfig.CastlePeakWorshipReward[1], "堡垒之巅");
				return ResponseUtil.Success;
			}
			
			return ResponseUtil.CommonError("CastlePeak_No_Worship");
		}
	}
}
