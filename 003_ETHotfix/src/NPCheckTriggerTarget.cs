/*
 * Target-selection node that takes one unit id stored on the current skill release and writes it
 * into the skill targets. IsTarget chooses between the checked target and the triggering unit.
 * Dead units count only with ContainDie, and if no unit qualifies the targets are cleared unless
 * IsAdd asks to keep them.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// trigger绑定目标
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/触发来源")]
    [System.Serializable]
    public class NPCheckTriggerTarget : NPImpactData
    {
        /// <summary>
        /// 是否触发目标
        /// </summary>
        [NPBehave.CustomLabel("是否触发目标")]
        public bool IsTarget;

        [NPBehave.CustomLabel("是否添加")]
        public bool IsAdd;
        [NPBehave.CustomLabel("包含死亡")]
        public bool ContainDie;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            LongArray triggerIds = null;

            // The release for releaseID must exist here. The id comes from the release's data, not
            // from the incoming targets array, which this node does not read.
            var id = battleField.SkillRelease.Get(releaseID).QueryLong(IsTarget ? "CheckTargetId" : "CheckTriggerId");
            var triggerUnit = battleField.GetUnit(id);
            if (triggerUnit != null)
            {
                if (ContainDie || !triggerUnit.IsDie)
                {
                    triggerIds = LongArray.Create(1, true);
                    triggerIds.Add(id);
                }
            }

            if (triggerIds != null && triggerIds.Count > 0)
            {
                this.SetSkillTargets(triggerIds, IsAdd, false);
            }
            else
            {
                triggerIds?.Dispose();
                if (!IsAdd)
                {
                    this.SetSkillTargets(null, false, false);
                }
            }
            return true;
        }
    }
}
