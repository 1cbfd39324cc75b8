/*
 * Handles message 9058, a one-time diamond reward per fish. The fish id must exist in role.Fishs
 * and must not yet be recorded under e_FishDiamond, and the amount comes from that fish's config.
 */
using ETModel;

namespace ETHotfix
{
	public class CMD_FISHING_DIAMOND : RoleCommand
	{
		public override ushort GetMsgID() { return 9058; }

		public override async ETTask<DData> ProcessCommand(Role role, DData args)
		{
            int id = args.QueryInt("id", 0);
            if (role.Fishs.Get(id) == null)
            {
                return ResponseUtil.CommonError(TextID.Data_Error);
            }
            if (role.HasRecord((int)PlayerRecord.e_FishDiamond, id))
            {
                return ResponseUtil.CommonError(TextID.Reward_Received);
            }
            int diamond = FishConfigCategory.Instance.Get(id).GetBonusDiamond();
            // The record is written before the bonus is granted, so any later request for the same
            // id stops at the Reward_Received check.
            role.SetRecord((int)PlayerRecord.e_FishDiamond, id, true);
            role.GiveBonus(CurrencyType.Diamond, diamond, "钓鱼", 0);
            return ResponseUtil.Success;
        }
    }
}
