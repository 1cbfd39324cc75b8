/*
 * For a set time, forces the enemies selected for this release to target the caster and swaps the
 * caster's idle and move animations. Execute calls DoForce, which points every living selected
 * unit at the caster, sets the "Idle2" and "Move2" overrides, and waits time seconds. After that,
 * CancelForce releases only the units still forced onto the caster, and the overrides are cleared.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;
using System.Collections.Generic;
using static ETHotfix.NPEntranceObj;

namespace ETHotfix
{
    /// <summary>
    /// 巨盾守卫
    /// </summary>
    [Serializable]
    [NodeMenuLabel("98_废弃/巨盾守卫")]
    public class NPGuardianForm: NPImpactData
    {
        //时间
        [CustomLabel("持续时间")]
        public float time;
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            DData skillRelease = battleField.SkillRelease.Get(releaseID);
            SkillData skillData = skillRelease.Query<SkillData>(DataID.SkillData);
            DoForce(battleField, releaseID, skillData);
            skillData.Unit.UnitData.BattleData.SetOther(DataID.Motion_Idle, "Idle2");
            skillData.Unit.UnitData.BattleData.SetOther(DataID.Motion_Move, "Move2");
            // Setting the same state again lets the new idle animation take effect; the reset
            // later does this for any state up to Run.
            if (skillData.Unit.UnitState == UnitState.Idle)
            {
                skillData.Unit.SetUnitState(skillData.Unit.UnitState, null, true);
            }
            await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(time));
            // If the release becomes unavailable during the wait, the node returns here, before
            // the steps below that undo the force and the animations.
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            CancelForce(battleField, skillData);
            skillData.Unit.UnitData.BattleData.SetOther(DataID.Motion_Idle, string.Empty);
            skillData.Unit.UnitData.BattleData.SetOther(DataID.Motion_Move, string.Empty);
            if (skillData.Unit.UnitState <= UnitState.Run)
            {
                skillData.Unit.SetUnitState(skillData.Unit.UnitState, null, true);
            }
            await ETTask.CompletedTask;
            return true;
        }
        void DoForce(BaseBattleField battleField, long releaseID, SkillData skillData)
        {
            // The using block disposes the selected-target array, and a null result skips the
            // loop.
            using (LongArray targets= skillData.Deployer.GetSelectTargets(releaseID))
            {
                if (targets != null)
                {
                    for (int i = 0; i < targets.Length; i++)
                    {
                        SubUnit unit = battleField.GetUnit(targets[i], true);
                        if(unit != null && !unit.IsDie)
                        {
                            battleField.FightComponent.ForceUpdateUnitEnemy(unit, skillData.UnitIID, true);
                        }
                    }
                }
            }
        }
        void CancelForce(BaseBattleField battleField, SkillData skillData)
        {
            FightDistance fightDist = battleField.FightComponent.GetFightDistance(skillData.UnitIID);
            if (fightDist != null)
            {
                List<long> myList = fightDist.GetAllAttackedList();
                // The attacked list is walked backwards. A unit is released with target 0 only if
                // its forced target is still this caster, so a force set elsewhere stays.
                for (int i = myList.Count - 1; i >= 0; i--)
                {
                    SubUnit mine = battleField.GetUnit(myList[i], true);
                    if (mine != null && !mine.IsDie && battleField.FightComponent.GetUnitForceTarget(mine)==skillData.UnitIID)
                    {
                        battleField.FightComponent.ForceUpdateUnitEnemy(mine, 0, false);
                    }
                }
            }
        }
    }
}
