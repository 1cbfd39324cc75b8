/*
 * Behavior-tree flow node that asks the skill component of the unit owning the running tree to
 * fire its trigger for the chosen trigger point, passing the release id and the target. The
 * trigger point is an int from an editor popup, cast to RefTriggerType. A null target is a
 * successful no-op.
 */
using System;
using ETModel;
using NPBehave;

namespace ETHotfix
{
	[Serializable]
	[NodeMenuLabel("5_流程/触发技能时机")]
	public class NPTriggerSkill : NPImpactData
	{
        [Popup("GetRefTriggerType")]
		[CustomLabel("触发时机点")]
		public int RefTriggerType;

        [CustomLabel("是否释放者")]
        public bool IsSelf;

        public PopupValues<int> GetRefTriggerType => BehaviourHelper.GetRefTriggerType();

        protected override void OnInit()
        {
            IsSelfTarget = IsSelf;
        }

        public override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (target == null)
                return true;

            (this.OwnerRuntimeTree as ETRuntimeTree).SubUnit.SkillComponent?.OnTriggerSkill(
                (RefTriggerType)this.RefTriggerType, releaseID, target);

            return true;
        }
    }
}
