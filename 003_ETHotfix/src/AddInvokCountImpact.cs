/*
 * Whole-array impact that adds one to the release's InvokeIndex each time it runs and ignores the
 * targets; OnlyArray is true to mark that it works only in the array form.
 */
using System;
namespace ETHotfix
{
    public class AddInvokCountImpact : AImpactEffect
    {
        public override bool OnlyArray => true;

        protected override async ETModel.ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, ETModel.LongArray targets)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            battleField.SkillRelease.Get(releaseID).AddInt("InvokeIndex", 1);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
