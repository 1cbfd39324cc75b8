/*
 * Increments the target's CantRelease counter; each increment is undone by one
 * CantReleaseEndImpact, so the two must run in matching pairs.
 */
using System;
namespace ETHotfix
{
    public class CantReleaseImpact: AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return true;

            if (battleField.UnAvailableSkill(releaseID))
                return false;

            target.UnitData.BattleData.CantRelease++;
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
