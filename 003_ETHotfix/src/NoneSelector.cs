/*
 * Selects nothing and always returns null.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 无效选择器，一般选择效果指定对象
    /// </summary>
    public class NoneSelector : ASelector
    {
        public override LongArray SelectTargets(SkillData data, long releaseID)
        {
            return null;
        }
    }
}
