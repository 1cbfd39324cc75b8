/*
 * Filter node that drops targets failing a SkillRequire condition, checked by SkillHelper against
 * the tree's sub-unit. In single-target mode, when ImpactTarget is set, it tests only the stored
 * Target. On failure it clears both the ImpactTarget flag and the Targets entry. Otherwise it
 * hands the passed array to SkillHelper's checks.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 筛选
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/筛选")]
    [System.Serializable]
    public class NPSelectedFilter : NPImpactData
    {
        [NPBehave.Popup("GetSkillRequire", isNotEnum: true)]
        [NPBehave.CustomLabel("目标需求")]
        public int Require;

        [NPBehave.Conditional("GetIsIntRequire", NPBehave.BoolTest.ShowIfTrue)]
        [NPBehave.CustomLabel("特殊排序需求值")]
        public int RequireValue;


        public NPBehave.PopupValues<int> GetSkillRequire => BehaviourHelper.GetSkillRequire();
        /// <summary>
        /// RequireValue is shown in the editor only for the WithBuff requirement, although it is
        /// passed to every check.
        /// </summary>
        public bool GetIsIntRequire => Require == (int)SkillRequire.WithBuff;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            var runtimeTree = this.OwnerRuntimeTree as ETRuntimeTree;
            if (runtimeTree.DData.QueryBoolean("ImpactTarget"))
            {
                var targetId = runtimeTree.DData.QueryLong("Target");
                var target = battleField.GetUnit(targetId);
                if (!SingleComponent<SkillHelper>.Instance.IsSatisfyRequire(target, runtimeTree.SubUnit, (SkillRequire)Require,
                        (Fix64)RequireValue))
                {
                    runtimeTree.DData.SetBoolean("ImpactTarget", false);
                    runtimeTree.DData.Set("Targets", null);
                }
                return true;
            }
            if (targets == null) return true;

            // WithBuff goes through the buff-specific check, with RequireValue as its parameter.
            // Every other requirement runs the general check and then its after-step, in that
            // order.
            if (Require == (int)SkillRequire.WithBuff)
            {
                SingleComponent<SkillHelper>.Instance.CheckTargetsBuff(targets, runtimeTree.SubUnit, RequireValue);
            }
            else
            {
                SingleComponent<SkillHelper>.Instance.CheckTargetRequire(targets, runtimeTree.SubUnit, (SkillRequire)Require, (Fix64)RequireValue);
                SingleComponent<SkillHelper>.Instance.AfterCheckTargetRequire(targets, runtimeTree.SubUnit, RequireValue, (SkillRequire)Require);
            }
            return true;
        }
    }
}
