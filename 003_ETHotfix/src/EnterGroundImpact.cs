/*
 * Lands a unit by awaiting EnterGround on its UnitGroundComponent. The component is added to the
 * unit's Logic the first time it is needed.
 */
using System;
using ETModel;

namespace ETHotfix
{
	//  进入陆地 EnterGround
	public class EnterGroundImpact: AImpactEffect
	{
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
			if (battleField.UnAvailableSkill(releaseID))
            {
				return false;
			}

            UnitGroundComponent unitLandComponent = target.Logic.GetComponent<UnitGroundComponent>();
			if (unitLandComponent == null)
			{
				unitLandComponent = target.Logic.AddComponent<UnitGroundComponent>();
			}
			await unitLandComponent.EnterGround();
			await ETTask.CompletedTask;
			return true;
		}
	}
}
