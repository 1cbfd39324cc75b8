/*
 * Turns a passive shield buff's percentage into hit points. It follows TargetReleaseID to a second
 * live release and scales that skill's BuffData.Value by the owner's MaxHp. When OtherValue is
 * positive, it also adds a share of another unit's MaxHp.
 */
using ETModel;

namespace ETHotfix
{
    // 被动技能 hp
    public class C1600711Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (battleField.UnAvailableSkill(releaseID))
			{
				return false;
			}

            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");
            long id = entity.QueryLong("TargetReleaseID");
            // The linked release is checked separately, so either one being unusable stops the
            // effect with false.
            if (battleField.UnAvailableSkill(id))
            {
                return false;
            }
            var targetSkill = battleField.SkillRelease.Get(id).Query<SkillData>("SkillData");
            var buff = targetSkill.BuffData;
            if (buff == null)
            {
                // A target skill without a buff is not a failure; the effect counts as done.
                return true;
            }
            
            // Value is overwritten in place, so a second run on the same buff would scale the
            // already converted number again.
            var hp1 = buff.Value / 100 * skillData.Unit.MaxHp;
            buff.Value = hp1;
            // When OtherValue is positive the team base's share is added to the shield as well.
            if (skillData.OtherValue > 0)
            {
                var fixUnit = skillData.Unit.TeamData.GetBattleBottom();
                if (fixUnit != null)
                {
                    // With MaxHp 8000 and OtherValue 5 this gives 400, so a 1000 shield becomes
                    // 1400.
                    var hp2 = fixUnit.MaxHp / 100 * skillData.OtherValue;
                    hp1 += hp2;
                    
                    if (GlobalConstant.PrintBattleLog)
                    {
                        skillData.BattleField.BattleInfo.AddLog($"[{SingleComponent<UnitHelper>.Instance.GetUnitFullName(skillData.Unit.UnitId)}]额外增加装甲血量护盾: " +
                                                          $"{hp2} = {fixUnit.MaxHp} * {(skillData.OtherValue / 100).Format()}", 
                            skillData.Unit.IsEnemy);
                    }
                }
                buff.Value = hp1;
            }

			await ETTask.CompletedTask;
			return true;
		}
	}

}
