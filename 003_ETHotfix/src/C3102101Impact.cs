/*
 * Periodic self-heal. Every CheckTime, the caster is cured by ReleaseDamage times SkillDamage
 * percent of its MaxHp, multiplied by the number of targets, for LastTime / CheckTime ticks. It
 * stops early with false when the release becomes unavailable, or when the caster dies or loses
 * its LifeComponent. A caster at full hp skips that tick's heal, but the tick still counts.
 */
using ETModel;

namespace ETHotfix
{
    public class C3102101Impact : AImpactEffect
    {
		protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
		{
			if (targets == null)
			{
				return true;
			}

            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            var entity = battleField.SkillRelease.Get(releaseID);
			var skillData = entity.Query<SkillData>("SkillData");
            var skillDamage = entity.QueryFix64("SkillDamage");
			var releaseDamage = entity.QueryFix64("ReleaseDamage");
            Fix64 checkTime = skillData.Config.CheckTime;
            // LastTime 5 and CheckTime 1 give 5 ticks; a result of 0 still runs one tick because
            // the check follows the body.
            int maxCount = (skillData.LastTime / checkTime).int_value;
            var realDamage = releaseDamage * skillDamage;
            // MaxHp 1000, realDamage 2 and three targets give 20 * 3 = 60 per tick.
            int cureHp = (skillData.Unit.MaxHp * (realDamage / 100)).int_value * targets.Length;
            do
            {   
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(checkTime));
                
                if (battleField.UnAvailableSkill(releaseID))
                {
	                return false;
                }

                if (skillData.Unit.IsDie || skillData.Unit.LifeComponent == null)
                {
	                return false;
                }
                
                if (skillData.Unit.HpPercent < 1)
				{
					skillData.Unit.LifeComponent.DoCure(cureHp, skillData.Unit, "None", false, skillData.GetSkillKind());
				}
				
                maxCount--;
            }
            while (maxCount > 0);

            return true;
		}
	}


}
