/*
 * Puts each target into stealth. It adds a UnitStealthComponent to the target's Logic entity when
 * none exists and awaits EnterStealth before succeeding.
 */
using ETModel;

namespace ETHotfix
{
	public class StealthImpact : AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
			if (battleField.UnAvailableSkill(releaseID)) return false;

			UnitStealthComponent stealthComponent = target.Logic.GetComponent<UnitStealthComponent>();
			if (stealthComponent == null) stealthComponent = target.Logic.AddComponent<UnitStealthComponent>();
			await stealthComponent.EnterStealth(null);
			await ETTask.CompletedTask;
			return true;
		}
	}
}
