/*
 * Turns custom AI on for the target; a null target returns success without checking the release.
 */
using ETModel;

namespace ETHotfix
{
	public class CustomImpact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (target == null)
			{
				return true;
			}
			target.RefreshCustomeAI(true, 1);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
