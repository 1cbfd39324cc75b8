/*
 * Filter node that keeps the targets whose job equals Job, or removes them when IsRemove is set.
 * Targets not found on the battlefield are removed in both modes.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 指定目标职业
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/目标职业")]
    [System.Serializable]
    public class NPSelectedJob : NPImpactData
    {
        [NPBehave.Popup("GetUnitJobTypes", isNotEnum: true)]
        [NPBehave.CustomLabel("职业")]
        public int Job = (int)UnitJob.Mage;
        [NPBehave.CustomLabel("是否排除")]
        public bool IsRemove;

        public NPBehave.PopupValues<int> GetUnitJobTypes => BehaviourHelper.s_UnitJobType;

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;
            if (targets.Count <= 0)
                return true;
            // Entries are set to 0 during the loop so the indices stay stable, and Refresh runs
            // once afterwards. For example, Job Mage applied to a mage and a non-mage keeps the
            // mage; with IsRemove it keeps the other unit.
            for (int i = 0; i < targets.Count; i++)
            {
                var iD = targets[i];
                var unit = battleField.GetUnit(iD);
                if (unit == null)
                {
                    targets[i] = 0;
                    continue;
                }
                // The comparison uses the integer value of the unit's reference-data job.
                bool isJob = (int)unit.RefData.UnitJob == Job;
                if (IsRemove)
                {
                    if (isJob)
                    {
                        targets[i] = 0;
                    }
                    continue;
                }
                if (!isJob)
                {
                    targets[i] = 0;
                }
            }
            targets.Refresh();
            return true;
        }
    }
}
