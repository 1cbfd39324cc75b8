/*
 * Removes buffs from the target in one of three ways. A positive Id either strips a whole buff
 * type or one buff by unique ID. Otherwise IsBeforeAdd removes the range of unique IDs this skill
 * tree has handed out, and with ContainSon the child tree's range as well. With neither set, the
 * node calls SkillHelper.AddBuff with the release's SkillData. A dead or missing target is skipped
 * and counts as success.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 移除增益
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/移除增益")]
    public class NPRemoveBuff : NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        [CustomLabel("唯一ID")]
        public int Id;

        [CustomLabel("移除前面添加增益")]
        public bool IsBeforeAdd;

        [Conditional("GetIsBefore", BoolTest.ShowIfTrue)]
        [CustomLabel("包含子增益")]
        public bool ContainSon;

        public bool GetIsBefore => IsBeforeAdd;

        protected override void OnInit()
        {
            // IsSelf decides whether the effect is applied to the caster instead of the hit
            // targets.
            IsSelfTarget = IsSelf;
        }

        /// <summary>
        /// 执行效果
        /// </summary>
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
            {
                return true;
            }

            if (UnAvailable)
            {
                return false;
            }

            ETRuntimeTree curTree = RuntimeTree;
            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            if (Id > 0)
            {
                //当大于99999表示按唯一ID移除，小于99999表示按BUFF类型移除
                if (Id <= 99999)
                {
                    target.BuffComponent.RemoveBuffByType((BuffType) Id);
                }
                else
                {
                    target.BuffComponent.RemoveBuff(Id);
                }
            }
            else if (IsBeforeAdd) //移除前面添加增益
            {
                long uniqueID = curTree.UniquId;
                if (uniqueID > 0)
                {
                    // Own buff IDs start at MainID × 100 + 1. For MainID 12 with UniquId 1205, IDs
                    // 1201 through 1205 are removed.
                    for (int i = curTree.SkillConfig.MainID * 100 + 1; i <= uniqueID; i++)
                    {
                        target.BuffComponent.RemoveBuff(i);
                    }
                }

                if (ContainSon)
                {
                    uniqueID = curTree.ChildUniquId;
                    if (uniqueID > 0)
                    {
                        // Child buff IDs start at MainID × 100 + 51. For MainID 12 with
                        // ChildUniquId 1253, IDs 1251 through 1253 are removed.
                        for (int i = curTree.SkillConfig.MainID * 100 + 51; i <= uniqueID; i++)
                        {
                            target.BuffComponent.RemoveBuff(i);
                        }
                    }
                }
            }
            else
            {
                SingleComponent<SkillHelper>.Instance.AddBuff(skillData, target, false, releaseID, false, false);
            }

            await ETTask.CompletedTask;
            return true;
        }
    }
}
