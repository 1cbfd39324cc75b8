/*
 * Handles a pushed zone legion cup vote by adding the pushed num of vote coins to the role.
 */
using ETModel;

namespace ETHotfix {
    public class PushZoneLegionCupVote : IPushHandler {
        public override string Name => "PushZoneLegionCupVote";

        public override async ETTask Run(Role role, DData args) {
            role.AddZoneLegionCupVoteCoin(args.QueryInt("num"), "军团争霸");
            await ETTask.CompletedTask;
        }
    }
}
