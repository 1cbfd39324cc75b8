/*
 * Stops a target from releasing skills and cooling down for the skill's LastTime. Execute
 * increments the target's CantRelease and CantCooldown counters and starts DoTask. DoTask retains
 * the release, waits, and then decrements both counters if the target still lives. When the wait
 * returned true, it first runs the ResetCd impact on the target.
 */
using ETModel;

namespace ETHotfix
{
    // X秒内禁止出手
    public class C3101301Impact : AImpactEffect
    {
		protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
		{
            if (target == null)
            {
                return true;
            }
            if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");
            var unitId = target.Id;
            // Counters rather than flags, so overlapping effects stack and each one removes only
            // its own increment.
            target.UnitData.BattleData.CantRelease++;
            target.UnitData.BattleData.CantCooldown++;
            DoTask(battleField, skillData, unitId, releaseID).Coroutine();

            await ETTask.CompletedTask;
			return true;
		}

        private async ETTask DoTask(BaseBattleField battleField, SkillData skillData, long id, long releaseID)
        {
            battleField.SkillRelease.RefRetain(releaseID);
            // isFull holds the timer's result; only a true result triggers ResetCd below.
            bool isFull = await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(skillData.LastTime));
            // The target is looked up again by id after the wait instead of reusing the earlier
            // object.
            var target = battleField.GetUnit(id, false);
            if (target != null && !target.IsDie)
            {
                if (isFull)
                {
                    SkillDeployerFactory.CreateImpact("ResetCd")?.DoTarget(battleField, releaseID, target).Coroutine();
                }
                target.UnitData.BattleData.CantRelease--;
                target.UnitData.BattleData.CantCooldown--;
            }

            // Released whether or not the target survived.
            battleField.SkillRelease.RefRelease(releaseID);
        }

    }
}
