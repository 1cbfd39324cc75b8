/*
 * Spends one revive item to reset the trial hero states. The item count is checked before the cost
 * is taken.
 */
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_REVIVE)]
	public class CMD_TRIAL_REVIVE:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_REVIVE; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if(player.GetItemNum(ItemConfig.Trial_Revive) <= 0)
            {
                return ResponseUtil.CommonError(ErrorCode.NotEnough_Item);
            }

            player.CostItem(ItemConfig.Trial_Revive, 1, LogFrom.Trial);

            // An empty PlayerData means no hero carries saved HpP, so all start again as fresh
            // entries when the next battle settles.
            player.Role.Trial.PlayerData = new DData();

            return ResponseUtil.Success;
        }
    }
}
