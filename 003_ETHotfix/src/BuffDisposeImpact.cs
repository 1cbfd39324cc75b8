/*
 * Attaches a handler to the DisposeAction of the skill's buff on a target, if the buff is there.
 * When the buff is disposed, the handler looks up the caster by UnitIID and releases the skill
 * configured as BuffDisposeSkill. Nothing is attached when that id is not positive or the buff is
 * not found.
 */
namespace ETHotfix
{
    public class BuffDisposeImpact: AImpactEffect
    {
        protected override async ETModel.ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
                return false;

            if (target == null || target.IsDie || target.BuffComponent == null)
                return true;

            SkillData skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            // The caster is kept by id and looked up again when the buff ends; if it is gone, dead
            // or without a SkillComponent by then, nothing is released.
            long unitId = skillData.UnitIID;
            int disposeSkillId = skillData.Other.QueryInt("BuffDisposeSkill", 0);
            if (disposeSkillId <= 0)
                return true;
            BuffData buffData = target.BuffComponent.GetBuff(skillData.BuffData.Id);
            if (buffData != null)
            {
                buffData.DisposeAction += () =>
                {
                    SubUnit unit = battleField.GetUnit(unitId);
                    if (unit == null || unit.IsDie || unit.SkillComponent == null)
                        return;

                    unit.SkillComponent.GetSkillData(disposeSkillId)?.ReleaseSkill();
                };
            }
            return true;
        }
    }
}
