/*
 * Behaviour-tree condition that passes only when the target unit's job matches the int chosen from
 * a popup listing BehaviourHelper.s_UnitJobType.
 */
using NPBehave;
using System;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("职业筛选")]
    public class NPCondJobBuff : NPBaseCondition
    {
        [Popup("GetUnitJobTypes", true)]
        [CustomLabel("职业")]
        public int UnitJob;

        public PopupValues<int> GetUnitJobTypes
        {
            get { return BehaviourHelper.s_UnitJobType; }
        }

        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A null target fails the check; otherwise the job enum is compared by its int value.
            if (target == null)
            {
                return false;
            }
            return (int)target.UnitData.UnitJob == UnitJob;
        }
    }
}
