/*
 * Filter node that keeps the targets whose race equals Race, or removes them when IsRemove is set.
 * Targets not found on the battlefield are removed in both modes.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 指定目标阵营
    /// </summary>
    [NPBehave.NodeMenuLabel("2_筛选目标/目标阵营")]
    [System.Serializable]
    public class NPSelectedRace : NPImpactData
    {
        [NPBehave.Popup("GetUnitRaces", isNotEnum: true)]
        [NPBehave.CustomLabel("阵营")]
        public int Race = (int)UnitRace.Magic;
        [NPBehave.CustomLabel("是否排除")]
        public bool IsRemove;

        public NPBehave.PopupValues<int> GetUnitRaces => BehaviourHelper.GetUnitRaces();

        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (targets == null)
                return true;
            if (targets.Count <= 0)
                return true;
            // Rejected entries are zeroed in place so the loop index stays valid, and a single
            // Refresh runs after the loop. For example, Race Magic applied to a Magic unit and a
            // non-Magic unit keeps the first; with IsRemove it keeps the second.
            for (int i = 0; i < targets.Count; i++)
            {
                var iD = targets[i];
                var unit = battleField.GetUnit(iD);
                if (unit == null)
                {
                    targets[i] = 0;
                    continue;
                }
                bool isRace = (int)unit.RefData.UnitRace == Race;
                if (IsRemove)
                {
                    if (isRace)
                    {
                        targets[i] = 0;
                    }
                    continue;
                }
                if (!isRace)
                {
                    targets[i] = 0;
                }
            }
            targets.Refresh();
            return true;
        }
    }
}
