/*
 * Blocks or unblocks a target's skill release and cooldown by moving counters on its BattleData.
 * Only a flag set to false affects its counter. A start node adds 1 and an IsOver node subtracts
 * 1, so overlapping silences stack. For example, two starts leave a count of 2 and one end leaves
 * 1.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 沉默
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/沉默")]
    public class NPSilence : NPImpactData
    {
        /// <summary>
        /// 可否释放技能
        /// </summary>
        [CustomLabel("可否释放技能")]
        public bool CanRelease;

        /// <summary>
        /// 可否技能CD
        /// </summary>
        [CustomLabel("可否技能CD")]
        public bool CanCD;

        /// <summary>
        /// 是否结束
        /// </summary>
        [CustomLabel("是否结束")]
        public bool IsOver;

        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (UnAvailable)
            {
                return false;
            }

            if (target == null || target.IsDie)
            {
                return true;
            }

            // The end node must be set up with the same Can flags as its start node to cancel it
            // exactly.
            int key = IsOver ? -1 : 1;
            if (CanRelease == false)
            {
                target.BattleData.CantRelease += key;
            }

            if (CanCD == false)
            {
                target.BattleData.CantCooldown += key;
            }

            await ETTask.CompletedTask;
            return true;
        }
    }
}
