/*
 * Does nothing and reports success for any target.
 */
using ETModel;

namespace ETHotfix
{
	public class CommonImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
