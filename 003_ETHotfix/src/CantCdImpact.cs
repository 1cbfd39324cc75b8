/*
 * Increments the target's CantCooldown counter; each increment is undone by one CantCdEndImpact,
 * so the two must run in matching pairs.
 */
using System;
namespace ETHotfix
{
    public class CantCdImpact : AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return true;

            if (battleField.UnAvailableSkill(releaseID))
                return false;

            target.UnitData.BattleData.CantCooldown++;
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
