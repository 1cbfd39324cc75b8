/*
 * Behavior-tree data node that records or clears, in the releasing unit's battle data, which
 * target unit it is bound to. The key is per-skill (SkillBindId plus an id) when SkillId is
 * non-zero, and the shared BindId otherwise. With IsPriorityAtk, the fight component is told to
 * update its priority-attack check for the bind target.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("6_数据/绑定单位")]
    public class NPBindUnit: NPImpactData
    {
        [CustomLabel("是否绑定")]
        public bool IsBind;
        [CustomLabel("绑定技能")]
        public int SkillId;
        [CustomLabel("是否优先攻击")]
        public bool IsPriorityAtk;
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
                return true;

            SubUnit purview = RuntimeTree?.SubUnit;
            if (purview == null || purview.BattleData == null)
                return true;

            // 确定绑定id
            int id = 0;
            if (this.SkillId != 0)
            {
                // A negative SkillId means the running tree's own skill. For example, SkillId -1
                // with tree skill 3005 gives key SkillBindId3005, while SkillId 12 gives
                // SkillBindId12.
                id = this.SkillId > 0 ? this.SkillId : this.RuntimeTree.SkillConfig.Id;
            }

            if (this.IsBind) // 绑定
            {
                if (id != 0)
                    purview.BattleData.SetOther("SkillBindId" + id, target.Id);
                else
                    purview.BattleData.SetOther("BindId", target.Id);

                if (this.IsPriorityAtk)
                {
                    battleField.FightComponent?.UpdateUnitCheck(purview, this.IsBind, releaseID, 
                        PriorityAtkType.BindTarget);
                }

                // Only binding writes a battle log entry.
                battleField.BattleInfo.AddLog($"[{purview.GetName()}]绑定单位[{target.GetName()}]", purview.IsEnemy, false, false);
            }
            else // 解除绑定
            {
                long bindId;
                if (id != 0)
                    bindId = purview.BattleData.QueryLong("SkillBindId" + id);
                else
                    bindId = purview.BattleData.QueryLong("BindId");

                // Unbinding only clears the slot when it still holds this target, so a bind to a
                // different unit is left intact.
                if (bindId == target.Id)
                {
                    purview.BattleData.SetOther(id != 0 ? "SkillBindId" + id : "BindId", 0);
                    if (this.IsPriorityAtk)
                        battleField.FightComponent?.UpdateUnitCheck(purview, this.IsBind, releaseID, 
                            PriorityAtkType.BindTarget);
                }
                
            }

            return true;
        }
    }
}
