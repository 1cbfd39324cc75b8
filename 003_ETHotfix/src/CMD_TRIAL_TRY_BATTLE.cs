/*
 * Picks a trial opponent for a node and registers a trial battle. A newly generated seed and the
 * opponent data are stored with it, and both are returned to the client.
 */
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_TRY_BATTLE)]
	public class CMD_TRIAL_TRY_BATTLE:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_TRY_BATTLE; } 

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int nodeId = args.QueryInt("nodeId");
            int type = args.QueryInt("type");
            DData response = new DData();
            long seed = IdGenerater.GenerateId();
            response.Set("seed", seed);
            bool reject = args.QueryBoolean("reject");
            // The opponent depends on the node, the requested type and the reject flag.
            DData opponent = player.GetTrialEnemy(nodeId, type, reject);
            // The same seed is stored with the battle and sent in the response.
            player.AddBattle(BattleType.Trial, seed, opponent);
            response.SetData("opponent", opponent);
            return response;
        }
    }
}
