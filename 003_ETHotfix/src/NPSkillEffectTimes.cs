/*
 * Impact node that adds a count of effect uses for the current skill to the caster's battle data;
 * when that update returns true and the node is still available, it sets "Disable" on the release
 * data.
 */
using System;
using NPBehave;
using ETModel;

namespace ETHotfix
{
    [Serializable, NodeMenuLabel("技能整场生效次数")]
    public class NPSkillEffectTimes : NPImpactData
    {
        [CustomLabel("生效次数（默认1）")] public int Value;


        /// <summary>
        /// Marks the node as self-targeting. Execute still returns true and does nothing when
        /// handed a null target.
        /// </summary>
        protected override void OnInit()
        {
            IsSelfTarget = true;
        }
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
            {
                return true;
            }

            // A Value of zero or less means 1; for example, Value 3 adds 3 in Add mode.
            var times = Value > 0 ? Value : 1;
            var subUnit = RuntimeTree.SubUnit;
            // Skipped when the caster or its BattleData is null; the release is disabled only when
            // UpdateSkillEffectTimes returns true.
            if (subUnit?.BattleData != null && subUnit.BattleData.UpdateSkillEffectTimes(RuntimeTree.SkillConfig.Id, times,
                EffectTimesModeType.Add, false))
            {
                if (UnAvailable)
                {
                    return false;
                }
                battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData")
                    .GetReleaseData(false).SetBoolean("Disable", true);
            }

            return true;
        }
    }
}
