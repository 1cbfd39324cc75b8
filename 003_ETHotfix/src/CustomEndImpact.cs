/*
 * Turns custom AI off for the target; a null target returns success and the release is never
 * checked.
 */
using ETModel;

namespace ETHotfix
{
	public class CustomEndImpact: AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
            {
                return true;
            }
            
            target.RefreshCustomeAI(false, 1);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
