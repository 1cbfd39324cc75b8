/*
 * Array-only and completes immediately with success, ignoring the release and targets.
 */
using ETModel;

namespace ETHotfix
{
    public class MuzzleImpact : AImpactEffect
    {
        public override bool OnlyArray => true;

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            await ETTask.CompletedTask;
            return true;
        }
    }
}
