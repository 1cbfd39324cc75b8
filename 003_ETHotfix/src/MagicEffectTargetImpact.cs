/*
 * Waits for a skill effect to play on a target, and optionally plays it only for the first wave,
 * attack and invocation. PlayEffect holds the wait rule, and the other magic effect impacts call
 * it too.
 */
using ETModel;

namespace ETHotfix
{
    public class MagicEffectTargetImpact : AImpactEffect
    {
        protected override async ETTask<bool> Execute(BaseBattleField battleField, long releaseID, SubUnit target = null)
        {
            if (battleField.UnAvailableSkill(releaseID))
            {
                return false;
            }

            // Unlike most impacts here, a missing target is a failure.
            if (target == null)
            {
                return false;
            }

            var releaseData = battleField.SkillRelease.Get(releaseID);
            // 在玩家技能结算开始时特效首次播放后续不再播放
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            if (skillData.Other.QueryBoolean("IsFirstEffect"))
            {
                // 波数为第一波，攻击为第一个攻击，调用为第一个调用
                var wave = releaseData.QueryInt("Wave");
                var atkIndex = releaseData.QueryInt("AtkIndex");
                var invokeIndex = releaseData.QueryInt("InvokeIndex");
                // Any index above 1 skips the effect but still reports success.
                if (wave > 1 || atkIndex > 1 || invokeIndex > 1)
                    return true;
            }
           
            await PlayEffect(releaseData);
            await ETTask.CompletedTask;
            return true;
        }

        public async ETTask PlayEffect(DData releaseData)
        {
            var skillData = releaseData.Query<SkillData>(ConstValue.SkillData);
            // A zero MagicTime becomes a fixed-point zero, which never passes the checks below.
            var waitTime = skillData.Config.MagicTime != 0 ? skillData.Config.MagicTime : Fix64.zero;
            
            // Waits only when WaitEffect is set on the release or the skill, and the time's size
            // exceeds 0.05. A negative time is waited by its size, so -0.5 waits 0.5 and 0.03 does
            // not wait.
            if ((releaseData.QueryBoolean("WaitEffect") ||
                 skillData.Other.QueryBoolean("WaitEffect")) && Fix64.Abs(waitTime) > (Fix64) 0.05f &&
                 waitTime != 0)
            {
                if (waitTime < 0)
                    waitTime = -waitTime;
                await skillData.BattleField.FrameTimer.WaitAsync(FixHelper.MicroSec(waitTime));
            }
        }
    }
}
