/*
 * Refreshes the trial data once enough time has passed, and returns success either way.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_START)]
	public class CMD_TRIAL_START:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_START; } 

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // A refresh happens only when RefreshTime plus 48 hours is not after today's start;
            // otherwise nothing changes.
            if(player.Role.Trial.RefreshTime + ConstTime.FortyEight > DateMgr.Game.GetDayStartTime())
            {
                return ResponseUtil.Success;
            }

            player.Trial.RefreshData(player);

            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }
    }
}
