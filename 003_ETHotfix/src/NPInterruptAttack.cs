/*
 * Sets the InterruptAttack flag on the target's UnitData; a missing or dead target is skipped, and
 * Execute reports success in every case.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/打断普攻")]
    public class NPInterruptAttack: NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            this.IsSelfTarget = this.IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(target == null || target.IsDie) return true;
            target.UnitData.InterruptAttack = true;
            return true;
        }
    }
}
