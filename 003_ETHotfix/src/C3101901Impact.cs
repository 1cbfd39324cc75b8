/*
 * Clears a live target's main skill timer with ResetTime(0) and sets IsRelease to false; null or
 * dead targets are ignored but still count as success.
 */
using ETModel;

namespace ETHotfix
{
    // 清空技能CD
    public class C3101901Impact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }
            if (target == null || target.IsDie)
            {
                return true;
            }
            var skillData = target.SkillComponent.MainSkill;
            if (skillData != null)
            {
                skillData.ResetTime(0);
                skillData.IsRelease = false;
            }
            await ETTask.CompletedTask;
            return true;
        }
    }
}
