/*
 * Filters a skill's targets by the behaviour tree's own unit: remove mode overwrites that unit's
 * Id with 0, and add mode passes a one-element list holding the Id to SetSkillTargets when it is
 * absent. Every path returns true.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 自身
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/自身")]
    [System.Serializable]
    public class NPSelectedSelf : NPImpactData
    {
        [NPBehave.CustomLabel("是否增加(默认移除）")]
        public bool IsAdd;
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;
            // An empty list can still be added to, so only remove mode returns here.
            if (targets.Count <= 0 && !IsAdd)
                return true;
            var self = RuntimeTree.SubUnit.Id;
            bool has = false;
            // The loop stops at the first match, so if the Id appears twice only the first copy is
            // zeroed.
            for (int i = 0; i < targets.Count; i++)
            {
                if (targets[i] == self)
                {
                    if (!IsAdd)
                    {
                        targets[i] = 0;
                    }
                    has = true;
                    break;
                }
            }

            if (IsAdd)
            {
                if (!has)
                {
                    var checkList = LongArray.Create(1, true);
                    checkList.Add(self);
                    this.SetSkillTargets(checkList, true);
                }
            }
            else
            {
                if (has)
                {
                    // Refresh is called only after an entry was set to 0.
                    targets.Refresh();
                }
            }
            return true;
        }
    }
}
