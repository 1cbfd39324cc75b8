/*
 * Picks targets for ordinary attacks: SkillHelper gathers the units in the release's affected
 * area, and DealTargets filters and caps them.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 普通选择器，一般用作普通攻击技能
    /// </summary>
    public class CommonSelector : ASelector
    {
        public override LongArray SelectTargets(SkillData data, long releaseID)
        {
            //找到影响范围内的单位
            var array = SingleComponent<SkillHelper>.Instance.GetSkillUnits(data.BattleField, releaseID);

            //找到可以作用的目标
            return DealTargets(array, data, releaseID);
        }
    }
}
