/*
 * Condition node that compares the target's current HP with Value, either as an absolute number or
 * as a percentage of MaxHp, using the selected Operator. A missing or dead target, or an unknown
 * operator, gives false.
 */
using NPBehave;
using System;
using ETModel;
using static ETHotfix.AIConfigHelper;

namespace ETHotfix
{
    /// <summary>
    /// 比较目标血量
    /// </summary>
    [Serializable]
    [NodeMenuLabel("98_废弃/判断对象血量")]
    public class NPCompartHp : NPImpactData
    {
        //数值
        [CustomLabel("比较值")]
        public int Value = 0;
        [CustomLabel("是否是百分比")]
        public bool IsPercent = false;

        /// <summary>
        /// 比较类型
        /// </summary>
        public PopupValues<string> GetConditionOpTypes => BehaviourHelper.ConditionOpTypes;
        [Popup("GetConditionOpTypes", true)]
        [CustomLabel("比较")]
        public string Operator = "Equal";

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
            {
                return false;
            }
            int hp = target.Hp;
            // Integer math truncates. For example, MaxHp 250 and Value 30 give 7500 / 100 = 75.
            int cmpValue = IsPercent ? target.MaxHp * Value / 100 : Value;
            switch (Operator)
            {
                case "Equal":
                    return hp == cmpValue;
                case "NoEqual":
                    return hp != cmpValue;
                case "Greater":
                    return hp > cmpValue;
                case "Smaller":
                    return hp < cmpValue;
            }
            return false;
        }
    }
}
