/*
 * Behaviour-tree condition that passes only when the target unit's race matches the int chosen
 * from a popup listing BehaviourHelper.s_UnitRaceType.
 */
using NPBehave;
using System;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("种族筛选")]
    public class NPCondRaceBuff : NPBaseCondition
    {
        [Popup("GetUnitRaceTypes", true)]
        [CustomLabel("种族")]
        public int UnitRace;

        public PopupValues<int> GetUnitRaceTypes
        {
            get { return BehaviourHelper.s_UnitRaceType; }
        }

        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // A null target fails the check; otherwise the Race enum is compared by its int value.
            if (target == null)
            {
                return false;
            }
            return (int)target.UnitData.Race == UnitRace;
        }
    }
}
