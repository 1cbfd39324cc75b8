/*
 * Array-only impact: ExecuteArray returns true right away and changes no battle state.
 */
using ETModel;

namespace ETHotfix
{
	public class SceneImpact : AImpactEffect
	{
		public override bool OnlyArray => true;
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
