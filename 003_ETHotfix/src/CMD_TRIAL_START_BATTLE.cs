/*
 * Registers the trial battle team. When isJump is set, it runs the jump battle through
 * BattleHelper, and the helper's result replaces the empty response when it returns one.
 */
using System;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_START_BATTLE)]
	public class CMD_TRIAL_START_BATTLE:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_START_BATTLE; } 

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            BattleType type = BattleType.Trial;
            player.AddBattleTeam(type, TeamType.Trial, true);
            DData response = new DData();
            if (args.QueryBoolean("isJump"))
            {
                DData res = await BattleHelper.StartJumpBattle(type, player, args, response);
                if (res != null)
                {
                    return res;
                }
            }

            return response;
        }
    }
}
