/*
 * Impact node that waits up to a set time for a release and ends early when Check passes: with
 * NewEnd, when the release data's "InReleaseId" equals this release; with FirstDead, when the
 * first target is missing or dead. DoArray polls Check once per frame-timer step, counting each
 * step as 0.2 toward the wait time. It returns AlwaysTrue when the release data is missing or the
 * node becomes unavailable, and true otherwise.
 */
using System;
using NPBehave;
using ETModel;
using NLog;

namespace ETHotfix
{
    [Serializable, NodeMenuLabel("等待")]
    public class NPWaitTime : NPImpactData
    {
        /// <summary>
        /// Zero falls back to "WaitTime" in the tree's DData.
        /// </summary>
        [CustomLabel("等待时长")] 
        public float Time;
        [CustomLabel("重新释放直接结束")]
        public bool NewEnd;
        [CustomLabel("首目标死亡")]
        public bool FirstDead;
        /// <summary>
        /// Only affects the early exits; a timeout or a passed check returns true regardless.
        /// </summary>
        [CustomLabel("总是返回True")]
        public bool AlwaysTrue;
        
        public override bool IsArray => true;

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            ETRuntimeTree tree = OwnerRuntimeTree as ETRuntimeTree;
            float time = Time;
            if (time == 0)
            {
                time = tree.DData.QueryFix64("WaitTime").flt_value;
            }
            Fix64 targetTime = 0;

            var skillData = battleField.SkillRelease.Get(releaseID).Query<SkillData>("SkillData");
            var data = skillData.GetReleaseData(false);
            if (data == null)
            {
                return AlwaysTrue;
            }

            SubUnit firstTarget = null;
            // When the DData flag "ImpactTarget" is set, the first target is the unit stored under
            // "Target"; otherwise it is the first id in targets. If none is found, Check passes at
            // once.
            if (FirstDead)
            {
                if (tree.DData.QueryBoolean("ImpactTarget"))
                {
                    var userGuid = tree.DData.QueryLong("Target");
                    firstTarget = battleField.GetUnit(userGuid);
                } else if (targets != null && targets.Length > 0)
                {
                    firstTarget = battleField.GetUnit(targets[0]);
                }
            }

            // Checked once before any waiting. With Time 1 the loop runs roughly five steps before
            // timing out.
            if (!Check(data, releaseID, firstTarget))
            {
                while (targetTime < time)
                {
                    await battleField.FrameTimer.WaitAsync(1);
                    if (UnAvailable)
                    {
                        return AlwaysTrue;
                    }

                    if (Check(data, releaseID, firstTarget))
                    {
                        break;
                    }
                    targetTime += 0.2f;
                }
            }

            return true;
        }

        /// <summary>
        /// NewEnd is tested first; FirstDead passes when the target is null or IsDie; with neither
        /// flag set, it never passes and the full time runs.
        /// </summary>
        private bool Check(DData data, long releaseID, SubUnit firstTarget)
        {
            if (NewEnd && data.QueryLong("InReleaseId") == releaseID)
            {
                return true;
            }

            if (FirstDead )
            {
                if (firstTarget == null || firstTarget.IsDie)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
