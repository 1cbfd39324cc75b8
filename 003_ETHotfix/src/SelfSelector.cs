/*
 * Targets only the skill's own unit and returns an array holding that one id.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 自身选择器
    /// </summary>
    public class SelfSelector : ASelector
    {
        public override LongArray SelectTargets(SkillData data, long releaseID)
        {
            var units = LongArray.Create(1, true);
            units.Add(data.Unit.Id);
            return units;
        }
    }
}
