/*
 * Handles the ladder-result push. It counts a fight, plus a win when flagged, and raises
 * FightAmount to WinAmount if it is lower. It then refreshes task progress 1022 and applies the
 * pushed score only when IsValid accepts the pushed time.
 */
using ETModel;

namespace ETHotfix {
    public class PushLadderResult : IPushHandler {
        public override string Name => "PushLadderResult";

        public override async ETTask Run(Role role, DData args) {
            if (args.QueryBoolean("win")) {
                role.LadderInfo.WinAmount++;
            }
            role.LadderInfo.FightAmount++;
            if (role.LadderInfo.FightAmount < role.LadderInfo.WinAmount) {
                role.LadderInfo.FightAmount = role.LadderInfo.WinAmount;
            }
            role.RefreshTaskProg(1022);

            if (role.LadderInfo.IsValid(args.QueryLong("time"))) {
                LadderComponentSystem.SetScore(LadderComponent.Instance, role, args.QueryInt("score"));
            }

            await ETTask.CompletedTask;
        }
    }
}
