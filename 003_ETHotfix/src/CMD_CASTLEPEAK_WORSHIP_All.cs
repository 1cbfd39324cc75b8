/*
 * Worships every listed region that has not been worshipped yet and gives the fixed reward for
 * each one. It then returns the accumulated bonus export.
 */
using ETModel;
namespace ETHotfix
{
	public class CMD_CASTLEPEAK_WORSHIP_All : RoleCommand
	{
		public override ushort GetMsgID() { return 8028; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
			int[] bonus = CommonConfig.CastlePeakWorshipReward;
            foreach (int region in CommonConfig.CastlePeakWorship)
            {
				if (!role.CastlePeakInfo.CheckWorship(region))
				{
					role.CastlePeakInfo.SetWorship(region);
					role.GiveBonus(bonus[0], bonus[1], "堡垒之巅");
				}
			}
			// With nothing left to worship, the reply still carries whatever ExportBonus returns.
			return new DData("bonus", role.ExportBonus());
		}
	}
}
