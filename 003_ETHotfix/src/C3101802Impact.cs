/*
 * Sacrifice: kills the target outright and heals the caster. If the target's BloodBuff ability
 * value is positive, it is used as a buff id and added to the target before ForceDead. The caster
 * is then cured by DamagePercent percent of its own MaxHp, and both the requested and the actual
 * cure are logged.
 */
using ETModel;

namespace ETHotfix
{
    // 牺牲
    public class C3101802Impact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            if (target == null || target.IsDie)
            {
                return true;
            }
            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");

            var newUnitId = target.UnitData.Ability.GetAbilityValue(AbilityTag.BloodBuff).int_value;
            if (newUnitId > 0)
            {
                SingleComponent<BuffHelper>.Instance.AddBuff(newUnitId, target);
            }

            target.ForceDead(0, 9999999);

            // Example: MaxHp 2000 and DamagePercent 25 give 2000 / 100 * 25 = 500.
            int hp = (skillData.Unit.MaxHp / 100 * skillData.DamagePercent).int_value;
            // DoCure returns the amount actually applied, which is logged next to the request.
            int hp2 = skillData.Unit.LifeComponent.DoCure(hp, skillData.Unit, "None", false,
                skillData.GetSkillKind());
            if (GlobalConstant.PrintBattleLog)
            {
                skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetName(target.UnitId)}]蜘蛛献祭: " +
                                                        $" 治愈{hp} 实际治愈{hp2}",
                    skillData.Unit.IsEnemy);
            }
            await ETTask.CompletedTask;
            return true;
        }
    }
}
