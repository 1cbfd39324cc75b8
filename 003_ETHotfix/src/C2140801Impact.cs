/*
 * Keeps pulling enemies onto one unit while the caster lives. Execute builds a per-unit action and
 * publishes it under a fresh id through AddBattleUpdateAction. It retains the release and
 * registers an OnDead handler on the caster that publishes RemoveBattleUpdateAction for that id
 * and releases the release. The action skips castle units and units that IsEnemyDisable rejects.
 * Units inside the skill Area that stay selectable after BeforeUnitAttacked are forced to target
 * the original target, but only when they have no forced target yet.
 */
using ETModel;

namespace ETHotfix
{
    // 持续抓取敌人
    public class C2140801Impact : AImpactEffect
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
            // The action captures the target's id, not the unit object.
            var unitId = target.Id;
            
            System.Action<SubUnit> action = (unit) =>
            {
                if (unit.UnitData.IsCastleUnit || 
                    SingleComponent<SkillHelper>.Instance.IsEnemyDisable(skillData, unit, releaseID))
                {
                    return;
                }
                bool isIn = SingleComponent<SkillHelper>.Instance.CheckInUnitArea(SkillScope.Area, skillData.Area, 
                    skillData.Position, unit, skillData.Forward, true);
                if (isIn)
                {
                    SingleComponent<SkillHelper>.Instance.BeforeUnitAttacked(skillData, unit);
                    if (unit.CantSelected)
                    {
                        return;
                    }

                    var fightDistance = battleField.FightComponent.GetFightDistance(unit.Id);
                    // A ForceTargetId of 0 means no forced target, the same value used to clear
                    // forcing elsewhere; units already forced by another effect keep theirs.
                    if (fightDistance != null && fightDistance.ForceTargetId == 0)
                    {
                        battleField.FightComponent.ForceUpdateUnitEnemy(unit, unitId, true);
                    }
                }
            };

            var actionId = battleField.IDGenerater.Get();
            battleField.MsgManager.Publish<long, System.Action<SubUnit>>("AddBattleUpdateAction", actionId, action);
            // This retain is paired with the RefRelease in the caster's OnDead handler.
            battleField.SkillRelease.RefRetain(releaseID);
            skillData.Unit.OnDead += () =>
            {
                battleField.MsgManager.Publish<long>("RemoveBattleUpdateAction", actionId);
                battleField.SkillRelease.RefRelease(releaseID);
            };
            await ETTask.CompletedTask;
            return true;
        }

    }
}
