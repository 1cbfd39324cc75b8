/*
 * Trigger that subscribes to nothing and always returns false, so it never fires its skill.
 */
using ETModel;

namespace ETHotfix
{
    public class NoTrigger : ATrigger
    {
        public override void Init(SkillData data)
        {
        }
        public override bool Trigger(SkillData data, bool isAuto)
        {
            return false;
        }
    }
}
