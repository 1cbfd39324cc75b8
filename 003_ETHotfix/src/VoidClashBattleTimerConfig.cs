/*
 * Builds the chained timer for a void clash event: three three-day stages, each with a battle node
 * and a balance node, then Over at day nine.
 */
using ETModel;

namespace ETHotfix
{
    public class VoidClashBattleTimerConfig
    {
        /// <summary>
        /// This is 10800 seconds, three hours.
        /// </summary>
        public const int AheadBalanceTime = 3 * 3600;

        public static ChainTimer StartClient(VoidClashBattle theme, System.Action<ChainTimer> handler)
        {
            var timer = CreateTimer(theme.StartTime);
            timer.SetHandler(handler).SetOffset(90).ConfigDebug(true).ConfigSkipLoop(true).ConfigSkipNode(true).Start();
            return timer;
        }

        public static ChainTimer CreateTimer(long startTime)
        {
            var timer = ChainTimer.Create(nameof(VoidClashBattle)).SetTime(startTime, 0)
                .ConfigSkipNode(true);
            // Each balance node gets 3 * 86400 - AheadBalanceTime = 248400 seconds, three hours
            // short of a full stage.
            timer.AddNode(0,VoidClashBattleState.Battle1).AppendNode(3 * 86400 - AheadBalanceTime, VoidClashBattleState.Balance1);
            timer.AddNode(3 * 86400, VoidClashBattleState.Battle2).AppendNode(3 * 86400 - AheadBalanceTime, VoidClashBattleState.Balance2);
            timer.AddNode(6 * 86400, VoidClashBattleState.Battle3).AppendNode(3 * 86400 - AheadBalanceTime, VoidClashBattleState.Balance3);
            timer.AddNode(9 * 86400, VoidClashBattleState.Over);
            return timer;
        }
    }
}
