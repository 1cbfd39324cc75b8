/*
 * Does nothing with its target and reports success at once.
 */
using ETModel;

namespace ETHotfix
{
    public class C3103301Impact : AImpactEffect
    {
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
