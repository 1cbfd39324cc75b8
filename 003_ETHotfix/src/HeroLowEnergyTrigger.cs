/*
 * Polled condition that can hold back this skill while a teammate hero's main skill has not yet
 * come off cooldown. Manual casts always pass. On auto it scans the owner team's battling heroes,
 * skipping itself and dead heroes. It passes when some hero's main skill has at least TriggerValue
 * cooldown left, or when no other hero has a main skill at all.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 英雄技能能量不足触发
    /// </summary>
    public class HeroLowEnergyTrigger: ATrigger
    {       
        public override void Init(SkillData data)
        {           
        }

        public override bool Trigger(SkillData data, bool isAuto)
        {
            if (!base.Trigger(data, isAuto)) return false;
            bool isTrigger = !isAuto;
            if (isAuto)
            {                
                //群英卡，当英雄技能能量几乎满时，由近战延后运用技能
                LongArray teams = data.Unit.TeamData.GetBattleHeros();
                bool exist = false;
                if (teams != null)
                {
                    for (int ix = 0; ix < teams.Length; ix++)
                    {
                        SubUnit unit = data.BattleField.GetUnit(teams[ix]);
                        if (unit == null || unit == data.Unit || unit.IsDie) continue;//判断与英雄技能能量
                        var skill = unit.SkillComponent;
                        if (skill != null && skill.ExistMain)
                        {
                            exist = true;
                            // Remaining cooldown is CoolTime minus PassTime. For example, 10 minus
                            // 7 leaves 3, which passes with TriggerValue 2 and fails with 4.
                            if (skill.MainSkill.CoolTime - skill.MainSkill.PassTime >= data.Config.TriggerValue)
                            {
                                isTrigger = true;
                                break;
                            }
                        }                       
                    }
                    // The hero list is disposed after the loop, including after an early break.
                    teams.Dispose();
                }
                if (exist == false) isTrigger = true;
            }
            return isTrigger;
        }
    }
}
