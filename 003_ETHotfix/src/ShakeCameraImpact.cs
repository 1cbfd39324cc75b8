/*
 * Array-only impact: ExecuteArray finishes at once with true and changes no battle state.
 */
using ETModel;

namespace ETHotfix
{
	public class ShakeCameraImpact : AImpactEffect
	{
		public override bool OnlyArray => true;

		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			await ETTask.CompletedTask;
			return true;
		}
	}
}
