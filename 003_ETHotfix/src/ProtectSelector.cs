/*
 * Returns the unit the owner protects, read from its Protect ability. When no protected unit is
 * stored, it picks the back-row guard with the highest attack and saves that id into the ability,
 * so later calls reuse it. The result holds at most one id.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 庇护选择器
    /// </summary>
    public class ProtectSelector : ASelector
    {
        public override LongArray SelectTargets(SkillData data, long releaseID)
        {
            LongArray units = LongArray.Create(1, true);
            
            var ability = data.Unit.UnitData.Ability.GetAbility(AbilityTag.Protect) as ValueAbility;
            // The protected unit's id is kept in the raw internal value of the ability's Fix64.
            long id = ability.Value.internal_value;

            if (id <= 0) //目前没有庇护对象
            {
                //找出战力最高的后排单位
                var backUnits = data.Unit.TeamData.GetBattleGuards(0, false);
                if (backUnits != null)
                {
                    // Because the search starts at 0, a unit with attack 0 or less is never
                    // chosen, and on a tie the earliest unit wins. Example: attacks of 50, 80 and
                    // 80 pick the second unit.
                    int maxAttack = 0;
                    for (int i = 0; i < backUnits.Length; i++)
                    {
                        var u = data.BattleField.GetUnit(backUnits[i]);
                        if (u == null)
                        {
                            continue;
                        }

                        var atk = u.UnitData.Attack;
                        if (maxAttack < atk)
                        {
                            id = backUnits[i];
                            maxAttack = atk;
                        }
                    }
                    
                    // The guard list is disposed here, after the scan.
                    backUnits.Dispose();
                    backUnits = null;
                }

                if (id > 0)
                {
                    ability.SetValue(Fix64.New(id)); //庇护对象
                }
            }

            if (id > 0)
            {
                units.Add(id);
            }
            
            return units;
        }
    }
}
