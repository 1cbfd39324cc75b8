/*
 * Completes at once with success for any input, doing no work and not checking the release.
 */
using ETModel;

namespace ETHotfix
{
    public class HitEffectImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            await ETTask.CompletedTask;
            return true;
        }
    }
}
