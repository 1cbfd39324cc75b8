/*
 * Filters a list of candidate unit ids down to the targets that a skill release actually affects.
 * Subclasses build the candidate list in SelectTargets and usually pass it to DealTargets.
 * DealTargets uses the release's stored "Position" as the centre and keeps the units that pass the
 * area and disable checks. It applies knockback through SkillHelper when the release is not the
 * skill's own current one, and it caps the result at the skill's target count. DealTargets takes
 * ownership of the input array and disposes it before it returns a new one.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public abstract class ASelector
    {
        /// <summary>
        /// Returns the chosen unit ids for the given release, or null when nothing is chosen.
        /// </summary>
        public abstract LongArray SelectTargets(SkillData data, long releaseID);

        protected virtual LongArray DealTargets(LongArray array, SkillData data, long releaseID)
        {
            if (array == null)
            {
                return null;
            }

            // Sized to the input's length so it can hold every candidate; it stays empty when no
            // unit passes.
            var units = LongArray.Create(array.Length, true);
            var release = data.BattleField.SkillRelease.Get(releaseID);
            var controller = data;
            var center = release.Query<Fix3>("Position");
            var skillData = data;
            // Knockback is skipped when the release id equals the skill's own ReleaseID.
            var isSelf = releaseID == skillData.ReleaseID;
            var safeIndex = 0;
            // Upper limit on kept targets; a SkillCount of 0 or less means no limit beyond the
            // candidate count. Example: SkillCount 3 with ten candidates, five of them in the
            // area, keeps the first three in array order.
            var count = controller.SkillCount > 0 ? controller.SkillCount : array.Length;
            var targetType = controller.Config.SkillScope;
            // For single-target skills, scopes ordered before AllEnemy collapse to Single;
            // AllEnemy and later scopes keep their own value.
            if (controller.IsSingleSkill && targetType < SkillScope.AllEnemy)
            {
                targetType = SkillScope.Single;
            }

            // Shoot skills use a knockback range of zero.
            var range = controller.Config.SkillType == SkillType.Shoot ? Fix64.zero : controller.Config.RangeHitBack;
            var selectDie = controller.Other.QueryBoolean("SelectDieTarget", false);
            switch (targetType)
            {
                case SkillScope.None:
                case SkillScope.Single:
                {
                    // Keeps only the first unit in array order that CheckUnitDisable lets through;
                    // no area test is made in this branch.
                    for (var i = 0; i < array.Length; i++)
                    {
                        var unit = skillData.BattleField.GetUnit(array[i]);
                        if (!SingleComponent<SkillHelper>.Instance.CheckUnitDisable(skillData, unit, true))
                        {
                            if (!isSelf)
                            {
                                SingleComponent<SkillHelper>.Instance.DoHitBack(range, center, unit, data.UnitIID);
                            }

                            units.Add(array[i]);
                            safeIndex += 1;
                            break;
                        }
                    }
                    break;
                }
                default:
                {
                    for (var i = 0; i < array.Length; i++)
                    {
                        var unit = skillData.BattleField.GetUnit(array[i]);
                        // Missing units are skipped, and dead units are skipped too unless the
                        // skill's "SelectDieTarget" flag is set.
                        if (unit == null || (unit.IsDie && !selectDie))//施法自身为空或者目标死亡
                        {
                            continue;
                        }

                        var add = SingleComponent<SkillHelper>.Instance.CheckInUnitArea(skillData.Config.SkillScope, skillData.Area, center, unit, skillData.Forward);

                        if (SingleComponent<SkillHelper>.Instance.CheckUnitDisable(skillData, unit, add))
                        {
                            continue;
                        }
                        
                        if (add)
                        {
                            units.Add(array[i]);
                            //位移
                            if (!isSelf && add)
                            {
                                SingleComponent<SkillHelper>.Instance.DoHitBack(range, center, unit, data.UnitIID);
                            }
                        }
                        
                        //筛选到的目标数量
                        if (add)
                        {
                            // Only units that passed the area test use up the count; the loop
                            // stops as soon as the count reaches zero.
                            count -= 1;
                            safeIndex += 1;
                            if (count <= 0)
                            {
                                break;
                            }
                        }
                    }

                    break;
                }
            }
            // The caller's array is disposed here, so the caller must not use it after this call.
            array.Dispose();
            return units;
        }
    }
}
