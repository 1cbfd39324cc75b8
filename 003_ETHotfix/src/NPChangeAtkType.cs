/*
 * Behavior-tree data node that rewrites a unit's attack settings in its UnitData: attack type,
 * bullet prefab and bullet offset. SelectAtkType is an editor popup whose change callback copies
 * the chosen value into AtkType, which is the value Execute applies. The prefab is also reported
 * through GetAllBullets and GetAllModels.
 */
using System;
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/修改攻击方式")]
    public class NPChangeAtkType: NPImpactData
    {
        [CustomLabel("攻击方式")]
        public int AtkType;

        [Popup(new int[] { 0, 1, 2, 3, 4, 5 }, 
        new[] {"无", "近战","远程","魔法","闪电","弹射"})]
        [ChangeTrigger("OnTypeSelected")]
        [CustomLabel("攻击方式选择")]
        public int SelectAtkType;

        [CustomLabel("子弹")] 
        public string Prefab;

        [SerializeReference]
        [SharedValueReference("子弹偏移")]
        public SharedFix3 Offset = new SharedFix3();

        private void OnTypeSelected(int from, int to)
        {
            if (from == to) return;
            // The popup only writes AtkType when its value actually changes.
            AtkType = SelectAtkType;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null || target.IsDie)
                return true;

            // AtkType 0 keeps the unit's current attack type.
            if (this.AtkType != 0)
            {
                target.UnitData.UnitAtkType = this.AtkType;
            }

            // The prefab is overwritten, even by an empty Prefab, whenever either side is
            // non-empty. Only when both are empty is nothing written.
            if (!string.IsNullOrEmpty(target.UnitData.ArrowPrefab) || !string.IsNullOrEmpty(this.Prefab))
            {
                // 一些情况的预制体为空时，结算会直接生效，需手动配置
                target.UnitData.ArrowPrefab = this.Prefab;
            }
            
            // A zero offset keeps the current ArrowOffset.
            if (this.Offset.Value != Fix3.zero)
            {
                target.UnitData.ArrowOffset = this.Offset.Value;
            }     
            return true;
        }

        public override List<string> GetAllModels()
        {
            var list = new List<string>();
            list.AddRange(this.GetAllBullets());
            return list;
        }

        public override List<string> GetAllBullets()
        {
            return new List<string>() { this.Prefab };
        }
    }
}
