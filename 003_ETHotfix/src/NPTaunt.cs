/*
 * Forces units to attack each other, or lifts that forcing. DoArray runs the base targeting, then
 * holds the node for TauntTime on the frame timer while the release is still available. A failed
 * wait returns false. Execute normally makes each target attack the caster; IsReverse makes the
 * caster attack the target instead. With IsTaunt off, the forced target is cleared only if it is
 * still that enemy.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 嘲讽单位
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/嘲讽单位")]
    public class NPTaunt : NPImpactData
    {
        /// <summary>
        /// 是否嘲讽
        /// </summary>
        [CustomLabel("是否嘲讽")]
        public bool IsTaunt = true;

        /// <summary>
        /// 嘲讽时长
        /// </summary>
        [CustomLabel("嘲讽时长")]
        public float TauntTime;

        /// <summary>
        /// 反向嘲讽
        /// </summary>
        [CustomLabel("反向嘲讽")]
        public bool IsReverse;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            // The base result is ignored; only the wait below can make DoArray fail.
            await base.DoArray(battleField, releaseID, targets);

            if (TauntTime > 0 && UnAvailable == false)
            {
                //等待到时间执行
                if (!await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(TauntTime)))
                {
                    return false;
                }
            }

            return true;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;

            if (target == null || target.IsDie)
            {
                return true;
            }

            // owner is the unit whose target is forced, and enemy is the unit it is forced onto.
            SubUnit owner, enemy;
            if (IsReverse)
            {
                owner = curTree.SubUnit;
                enemy = target;
            }
            else
            {
                owner = target;
                enemy = curTree.SubUnit;
            }

            if (battleField.FightComponent == null)
            {
                return true;
            }

            if (IsTaunt)
            {
                battleField.FightComponent.ForceUpdateUnitEnemy(owner, enemy.Id, true);
            }
            else
            {
                // Only the taunt set by this pairing is lifted, so a forced target set by someone
                // else stays in place.
                if (battleField.FightComponent.GetUnitForceTarget(owner) == enemy.Id)
                {
                    battleField.FightComponent.ForceUpdateUnitEnemy(owner, 0);
                }
            }

            return true;
        }
    }
}
