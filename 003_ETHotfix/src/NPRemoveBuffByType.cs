/*
 * Removes every buff type listed in the editor from a target. Each BuffTypeData entry holds a
 * numeric type. The editor fills that number by picking from a popup of known types, and
 * OnTypeSelected copies the choice into BuffType. At run time, a type found in
 * BattleValueComponent.SpecialBuffs is removed one mapped buff ID at a time. Any other type goes
 * to RemoveBuffByType. An empty list removes nothing and still succeeds.
 */
using System;
using ETModel;
using NPBehave;
using System.Collections.Generic;

namespace ETHotfix
{
    [Serializable]
    public class BuffTypeData
    {
        /// <summary>
        /// Buff类型
        /// </summary>
        [CustomLabel("Buff类型")]
        public int BuffType;

        /// <summary>
        /// 可选类型
        /// </summary>
        [Popup("GetBuffSelectTypes", true), ChangeTrigger("OnTypeSelected"), CustomLabel("可选类型")]
        public int SelectType;

        public PopupValues<int> GetBuffSelectTypes => BehaviourHelper.BuffTypes;

        /// <summary>
        /// Fired by the ChangeTrigger when the popup value changes. An unchanged selection keeps
        /// any BuffType typed in by hand.
        /// </summary>
        private void OnTypeSelected(int from, int to)
        {
            if (from == to)
            {
                return;
            }

            BuffType = SelectType;
        }
    }

    [Serializable]
    public class RemoveBuffTypeList : SerializedFieldList<BuffTypeData>
    {
    }

    /// <summary>
    /// 按类型移除增益
    /// </summary>
    [Serializable, NodeMenuLabel("4_效果/按类型移除增益")]
    public class NPRemoveBuffByType : NPImpactData
    {
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        /// <summary>
        /// Buff类型数据
        /// </summary>
        [SerializeFieldList(EmptyLabel = "无", CustomLabel = "Buff类型")]
        public RemoveBuffTypeList DataList = new RemoveBuffTypeList();

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        /// <summary>
        /// 执行效果
        /// </summary>
        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie || target.BuffComponent == null)
            {
                return true;
            }

            if (UnAvailable)
            {
                return false;
            }

            List<BuffTypeData> list = DataList.List;
            for (int i = 0; i < list.Count; i++)
            {
                int buffType = list[i].BuffType;
                // Special types map to an explicit collection of buff IDs, so they are removed one
                // by one rather than by their type value.
                if (SingleComponent<BattleValueComponent>.Instance.SpecialBuffs.ContainsKey(buffType))
                {
                    var sorList = SingleComponent<BattleValueComponent>.Instance.SpecialBuffs[buffType];
                    foreach (var v in sorList)
                    {
                        target.BuffComponent?.RemoveBuff(v);
                    }
                }
                else
                {
                    // Types without a special entry are treated as a BuffType enum value.
                    BuffType type = (BuffType)buffType;
                    target.BuffComponent?.RemoveBuffByType(type);
                }
            }

            await ETTask.CompletedTask;
            return true;
        }
    }
}
