/*
 * Chooses targets from the graveyard: dead, non-summoned units in the battlefield's dead-unit
 * array that IsEnemyDisable does not exclude. The kept ids go through CheckTargets and then
 * DealTargets. Null is returned when no unit qualifies.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 墓地选择器
    /// </summary>
    public class DieUnitSelector : ASelector
    {
        public override LongArray SelectTargets(SkillData data, long releaseID)
        {
            LongArray units = null;
            var array = data.BattleField.BattleUnit.DieUnitArray;
            var countAll = array?.Length ?? 0;
            if (countAll > 0)//墓地有已死亡的单位
            {
                for (var k = 0; k < countAll; k++)
                {
                    var unit = data.BattleField.GetUnit(array[k]);
                    if (unit == null || !unit.IsDie || unit.IsSummon)
                    {
                        continue;
                    }

                    if (SingleComponent<SkillHelper>.Instance.IsEnemyDisable(data, unit, data.ReleaseID))
                    {
                        continue;
                    }

                    if (units == null)
                    {
                        // Created only when the first unit qualifies, and sized to hold every dead
                        // unit.
                        units = LongArray.Create(countAll, true);
                    }

                    units.Add(unit.Id);
                }
            }
            // The dead-unit list is refreshed after the scan, whether or not any target was found.
            data.BattleField.BattleUnit.RefreshDieUnits();
            if (units != null)
            {
                SingleComponent<SkillHelper>.Instance.CheckTargets(units, data);
                var targetsDealed = DealTargets(units, data, releaseID);
                return targetsDealed;
            }
            return null;
        }
    }
}
