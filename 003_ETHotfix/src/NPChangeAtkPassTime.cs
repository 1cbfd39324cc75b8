/*
 * Behavior-tree data node that looks up the skill data of the current release and has its unit's
 * attack component set the attack pass time from Percentage, given as a fraction. A release that
 * is no longer available fails the node by returning false.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/设置普攻经过时间")]
    public class NPChangeAtkPassTime: NPImpactData
    {
        [CustomLabel("百分比:小数")]
        public float Percentage;

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            var data = battleField.SkillRelease.Get(releaseID);
            var skillData = data.Query<SkillData>("SkillData");
            // A release without SkillData or without a unit is a silent no-op.
            skillData?.Unit?.AtkComponent.SetPassTimeBySpeed(this.Percentage);

            await ETTask.CompletedTask;
            return true;
        }
    }
}
