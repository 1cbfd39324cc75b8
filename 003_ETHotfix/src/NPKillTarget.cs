/*
 * Forces a unit to die through ForceDead and, while the release is still available, adds the
 * returned damage to the release's "CauseSkillDamage" counter.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("4_效果/击杀目标")]
    public class NPKillTarget: NPImpactData
    {
        [CustomLabel("是否反转")]
        public bool IsRevert;
        [CustomLabel("是否释放者")]
        public bool IsSelf;

        protected override void OnInit()
        {
            this.IsSelfTarget = this.IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if(UnAvailable) return false;
            if(target == null || target.IsDie) return true;
            SubUnit unit = RuntimeTree.SubUnit;
            // With IsRevert the roles swap: the tree's own unit dies, and the original target's id
            // is passed as the killer.
            if(this.IsRevert)
            {
                SubUnit oldTarget = target;
                target = unit;
                unit = oldTarget;
                if(target.IsDie) return true;
            }
            
            int damage = target.ForceDead(unit.Id, releaseID);
            if(!battleField.UnAvailableSkill(releaseID)) battleField.SkillRelease.Get(releaseID).AddInt("CauseSkillDamage", damage);
            return true;
        }
    }
}
