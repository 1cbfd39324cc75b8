/*
 * Decrements the target's CantRelease counter, undoing one CantReleaseImpact; a null or dead
 * target returns true before the skill's availability is checked.
 */
using System;
namespace ETHotfix
{
    public class CantReleaseEndImpact: AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return true;

            if (battleField.UnAvailableSkill(releaseID))
                return false;

            target.UnitData.BattleData.CantRelease--;
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
