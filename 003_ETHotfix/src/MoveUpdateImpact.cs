/*
 * Moves a damage area from the caster's side toward a destination. It stores the start in
 * LastMovePos and MovePos and registers a battle update callback that hands each unit to
 * SkillHelper.MoveUpdateAction with a pooled per-unit dictionary. It then awaits
 * SkillHelper.DoMoveTask. The callback passed to DoMoveTask clears the hit dictionary and can
 * switch to BackDamage. Afterwards the update callback is removed and the dictionary is returned
 * to the pool.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public class MoveUpdateImpact : AImpactEffect
    {
        public override bool OnlyArray => true;

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID,
            LongArray targets = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            var pos = releaseData.Query<Fix3>("Position");
            var skillDamage = releaseData.QueryFix64("SkillDamage");
            var releaseDamage = releaseData.QueryFix64("ReleaseDamage");
            
            // The start shifts back by half the area against the facing, then by MagicPos.
            // Example: x 10, Area 4, Forward 1 gives 8 before MagicPos.
            pos.x = pos.x - skillData.Config.Area / 2f * skillData.Forward;
            pos += skillData.MagicPos;
            var lastPos = pos;

            Dictionary<long, Fix64> updateDict = Pools.GetDict<long, Fix64>();
            Fix64 damage;
            // CheckDamagePercent takes priority over ReleaseDamage when it is positive.
            if (skillData.CheckDamagePercent > 0)
            {
                damage = skillData.CheckDamagePercent * skillDamage;
            }
            else
            {
                damage = releaseDamage * skillDamage;
            }

            // Example: ReleaseDamage 50 and SkillDamage 120 give 6000/100 = 60.
            releaseData.SetFix64("MoveDamage", damage / 100);

            System.Action<SubUnit> updateAction = (SubUnit target) =>
            {
                SingleComponent<SkillHelper>.Instance.MoveUpdateAction(battleField, releaseID, target, updateDict, Fix64.zero);
            };

            var actionId = battleField.IDGenerater.Get();
            battleField.MsgManager.Publish("AddBattleUpdateAction", actionId, updateAction);

            // Both points start equal, so the first update sweeps no distance.
            releaseData.Set("LastMovePos", lastPos);
            releaseData.Set("MovePos", pos);
            await SingleComponent<SkillHelper>.Instance.DoMoveTask(battleField, releaseID, () =>
            {
                // Clearing the dictionary lets units already hit be hit again once DoMoveTask
                // invokes this callback. A positive BackDamage then replaces MoveDamage.
                updateDict.Clear();
                if (skillData.Config.BackDamage > 0)
                    releaseData.SetFix64("MoveDamage", skillData.Config.BackDamage * skillDamage / 100);
            });

            // Cleanup runs after DoMoveTask, whatever the release state.
            battleField.MsgManager.Publish("RemoveBattleUpdateAction", actionId);
            Pools.Release(updateDict);
            await ETTask.CompletedTask;
            return true;
        }
    }
}
