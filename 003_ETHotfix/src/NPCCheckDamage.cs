/*
 * Reduces the damage a target is about to take by Percent percent of its stored "RealDamage". The
 * reduction can be capped at AtkLimit percent of the tree owner's base attack. For example, 1000
 * damage with Percent 30 gives a reduction of 300; with AtkLimit 50 and base attack 400, the cap
 * of 200 applies and 800 remains. The reduction can also be saved as "ReduceValue".
 */
using System;
namespace ETHotfix
{
    /// <summary>
    /// 特殊节点 : 检测伤害减免
    /// </summary>
    [Serializable, NPBehave.NodeMenuLabel("99_自定义/减免伤害")]
    public class NPCCheckDamage : NPImpactData
    {
        [NPBehave.CustomLabel("减免比例")]
        public float Percent;
        [NPBehave.CustomLabel("减免上限比例-攻击")]
        public float AtkLimit;
        [NPBehave.CustomLabel("是否记录减免")]
        public bool IsRecord;
        [NPBehave.CustomLabel("是否释放者")]
        public bool IsSelf;

        /// <summary>
        /// IsSelf makes the caster the node's target.
        /// </summary>
        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            // Returns false when unavailable; a missing target or battle data, or a zero Percent,
            // leaves the damage unchanged.
            if (UnAvailable) { return false; }
            if (target?.BattleData == null || Percent == 0)
            {
                return true;
            }
            Fix64 realDamage = target.BattleData.QueryFix64("RealDamage");
            int percentValue = (Percent / Fix64.hundred * realDamage).int_value;
            if (AtkLimit > 0) { percentValue = Math.Min((AtkLimit / Fix64.hundred * RuntimeTree.SubUnit.UnitData.BaseAttack).int_value, percentValue); }
            if (IsRecord)
            {
                RuntimeTree.DData.SetFix64("ReduceValue", (Fix64)percentValue);
            }
            realDamage -= percentValue;
            target.BattleData.SetOther("RealDamage", realDamage);
            await ETModel.ETTask.CompletedTask;
            return true;
        }
    }
}
