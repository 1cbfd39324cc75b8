/*
 * Gives the casting unit attack for each enemy magic hero and changes those heroes' skill
 * cooldowns. Each run raises a per-unit cast counter in the team's battle data. Only the first run
 * applies the cooldown value; later runs reuse the value kept in a table keyed by that battle
 * data. A UnitDie handler removes one attack step per matching hero death. The caster's OnDead
 * handler lowers the counter and zeroes the shared cooldown value when the counter reaches zero.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    // 强制减少英雄cd并增加攻击力
    public class C2105301Impact : AImpactEffect
    {
        /// <summary>
        /// Holds one dictionary per battle data object, and an entry lasts only while that object
        /// is reachable. Repeated casts by the same unit id share one PropertyValue instance
        /// through it.
        /// </summary>
        private static readonly ConditionalWeakTable<object, Dictionary<object, PropertyValue>> SharedCdDec =
            new ConditionalWeakTable<object, Dictionary<object, PropertyValue>>();

        protected override async ETTask<bool> ExecuteArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            var entity = battleField.SkillRelease.Get(releaseID);
            var skillData = entity.Query<SkillData>("SkillData");
            // ReleaseDamage is a percentage, so 10 becomes 0.1 per magic hero.
            var releaseDamage = entity.QueryFix64("ReleaseDamage") / 100;
            var battleField1 = skillData.Unit.TeamData.BattleData;
            // A counter of 1 marks the first cast for this unit id, and only that cast refreshes
            // the targets' cooldown attribute.
            int unitNum = battleField1.GetUnitNum(skillData.Unit.UnitId) + 1;
            battleField1.SetUnitNum(skillData.Unit.UnitId, unitNum);

            var units = skillData.BattleField.BattleUnit.GetUnitBySkillSite(skillData.EnemyCamp,
                SkillSite.MagicHero, skillData.Unit);
            SingleComponent<SkillHelper>.Instance.CheckTargets(units, skillData);
            // The count is taken before the list is disposed. The death handler captures it as the
            // number of attack stacks left.
            var magicCount = units.Count;
            var cdStore = SharedCdDec.GetOrCreateValue(battleField1);
            PropertyValue cdDec;
            // A new value is created on the first cast or when none is stored. Otherwise the
            // stored instance is reused, so any cast's OnDead handler resets the same object the
            // targets were refreshed with.
            if (unitNum == 1 || !cdStore.TryGetValue(skillData.Unit.UnitId, out cdDec))
            {
                cdDec = PropertyValue.Create(skillData.Config.OtherValue / 100);
                cdStore[skillData.Unit.UnitId] = cdDec;
            }

            // 设置或增加属性
            if (unitNum == 1)
            {
	            for (int i = 0; i < units.Count; i++)
	            {
		            var unit = battleField.GetUnit(units[i]);
		            if (unit != null)
		            {
			            unit.UnitAttr.Refresh("SkillCDDec", cdDec);
			            // 输出战报
			            if (GlobalConstant.PrintBattleLog)
			            {
				            skillData.BattleField.BattleInfo.AddLog(SingleComponent<UnitHelper>.Instance.GetUnitTopName(unit.UnitId) + " [魔法窃取] " +
				                                                    $"冷却增加比例: {(cdDec.Value * 100).Format()}%",
					            skillData.Unit.IsEnemy);
			            }
		            } 
	            }
            }
            
            units.Dispose();
            units = null;
            
            // With releaseDamage 0.1 and 3 magic heroes this gives 0.3. The UnitDie handler lowers
            // this same object in place.
            var percent = PropertyValue.Create(releaseDamage * magicCount);
            skillData.Unit.UnitAttr.Refresh("AtkPercent", percent);
            if (GlobalConstant.PrintBattleLog)
            {
                skillData.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitTopName(skillData.Unit.UnitId)} [魔法窃取] " +
                                                  $"攻击比例: {(percent.Value * 100).Format()}% " +
                                                  $"= {(releaseDamage * 100).Format()}% x {magicCount}",
                    skillData.Unit.IsEnemy);
            }

            // 监听英雄死亡
            var battleType = skillData.BattleType;
            var camp = skillData.RealCamp;
            skillData.Subscribe<long>("UnitDie",(id) =>
            {
                // Deaths are ignored once no stacks remain or the caster is no longer available.
                if (magicCount == 0 || !skillData.UnitAvailable)
                {
                    return;
                }
                var unit = battleField.GetUnit(id);
                if (unit != null && battleType == unit.BattleType && unit.RealCamp != camp && unit.RefData.IsHero
	                && unit.UnitData.AtkType == AtkType.Magic)
                {
                    // Removes one step, clamped at zero: 0.3 becomes 0.2, and anything below 0.1
                    // becomes 0.
                    percent.Value = percent.Value >= releaseDamage ? percent.Value - releaseDamage : 0;
                    magicCount--;
                    if (GlobalConstant.PrintBattleLog)
                    {
                        unit.BattleField.BattleInfo.AddLog($"{SingleComponent<UnitHelper>.Instance.GetUnitTopName(skillData.Unit.UnitId)} [魔法窃取] " +
                                                          $"攻击比例: {(releaseDamage * magicCount * 100).Format()}% " +
                                                          $"= {(releaseDamage * 100).Format()}% x {magicCount}",
                            unit.IsEnemy);
                    }
                }
            }, true);

            
            // 监听技能单位死亡
            skillData.Unit.OnDead += () =>
            {
                // Battle data is read again with null checks because the caster's team data may be
                // gone by the time it dies.
                battleField1 = skillData.Unit?.TeamData?.BattleData;
                if (battleField1 == null)
                {
                    return;
                }
                unitNum = battleField1.GetUnitNum(skillData.Unit.UnitId) - 1;
                battleField1.SetUnitNum(skillData.Unit.UnitId, unitNum);
                if (unitNum <= 0)
                {
                    units = skillData.BattleField.BattleUnit.GetUnitBySkillSite(skillData.EnemyCamp,
                        SkillSite.MagicHero, skillData.Unit);
                    SingleComponent<SkillHelper>.Instance.CheckTargets(units, skillData);
                    // Only an exact drop to zero resets the cooldown value; a negative count only
                    // rebuilds and disposes the target list.
                    if (unitNum == 0)
                    {
	                    for (int i = 0; i < units.Count; i++)
	                    {
		                    var unit = battleField.GetUnit(units[i]);
		                    if (unit != null)
		                    {
			                    // The reset sits inside the loop, so the shared value is zeroed
			                    // only when at least one live target is found.
			                    cdDec.Value = 0;
			                    // 输出战报
			                    if (GlobalConstant.PrintBattleLog)
			                    {
				                    unit.BattleField.BattleInfo.AddLog(SingleComponent<UnitHelper>.Instance.GetUnitTopName(unit.UnitId) + " [魔法窃取] " +
				                                                            $"冷却增加比例: -{(cdDec.Value * 100).Format()}%",
					                    unit.IsEnemy);
			                    }
		                    } 
	                    }
                    }
                    units.Dispose();
                    units = null;
                }
            };
            await ETTask.CompletedTask;
            return true;
        }
    }
}
