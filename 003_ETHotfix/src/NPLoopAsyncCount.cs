/*
 * Repeats a branch of the tree a fixed number of times, with an optional wait between passes. Its
 * progress is kept in the release's DData as "AtkIndex" against "MaxAtkIndex". The first DoArray
 * call only registers the traversal: it bumps "TraverseTaskCount", opens a "TraverseTask" list and
 * sets "NoCheckAtkIndex". Every later call runs StartArray first, and that call's false result
 * ends the loop. OnStop clears both flags so the next run registers again.
 */
using System.Collections.Generic;
using ETModel;
using NPBehave;

namespace ETHotfix
{
    /// <summary>
    /// 按次数循环
    /// </summary>
    [System.Serializable, NodeMenuLabel("5_流程/异步循环次数")]
    public class NPLoopAsyncCount : NPImpactData
    {
        /// <summary>
        /// 间隔时长
        /// </summary>
        [CustomLabel("间隔时长")]
        public float Time;
        
        /// <summary>
        /// 次数
        /// </summary>
        [CustomLabel("次数")]
        public int Count;
        
        /// <summary>
        /// Set once MaxAtkIndex has been written from a positive Count.
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// False until the first DoArray call, so that call skips StartArray.
        /// </summary>
        private bool m_IsStart;

        protected override bool IsTraverseNode => true;

        public override bool IsArray => true;

        protected override Action.Result SetResult(Action.Result result, bool isStop = true)
        {
            // Always passes isStop false, so reporting a result does not stop the node between
            // passes.
            return base.SetResult(result, false);
        }

        protected override void OnStop()
        {
            base.OnStop();
            m_IsInit = false;
            m_IsStart = false;
            
        }
        
        /// <summary>
        /// 执行效果
        /// </summary>
        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            bool result = true;
            // Only calls after the first one advance the loop, and a false result here stops the
            // node before it registers again.
            if (m_IsStart)
            {
                if (!await StartArray(battleField, releaseID, targets))
                {
                    return false;
                }
            }

            m_IsStart = true;
            
            if (UnAvailable)
            {
                return false;
            }

            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            DData data = battleField.SkillRelease.Get(releaseID);
            curTree.DData.AddInt("TraverseTaskCount", 1);
            curTree.DData.Set("TraverseTask", new List<NPImpactData>());

            data.SetBoolean("NoCheckAtkIndex", true);
            return result;
        }
        
        private void RefreshAtkNum(BaseBattleField battleField, long releaseID)
        {
            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            DData data = battleField.SkillRelease.Get(releaseID);

            // A Count of 0 or less leaves MaxAtkIndex untouched, and StartArray then never reports
            // completion.
            int count = Count;
            if (count > 0)
            {
                data.SetInt("MaxAtkIndex", count);
                if (!m_IsInit)
                {
                    m_IsInit = true;
                }
            }
        }

        public async ETTask<bool> StartArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            if (UnAvailable)
            {
                return false;
            }
            if (!m_IsInit)
            {
                RefreshAtkNum(battleField, releaseID);
            }
            
            ETRuntimeTree curTree = OwnerRuntimeTree as ETRuntimeTree;
            DData releaseData = battleField.SkillRelease.Get(releaseID);
            // The dispatch is fired before the completion check, so the final call still triggers
            // the branch once more.
            DoMultiTask(0, false, targets).Coroutine();

            int atkIndex = releaseData.QueryInt("AtkIndex");
            int maxAtkIndex = releaseData.QueryInt("MaxAtkIndex");
            // With Count 3, a call that sees AtkIndex 2 dispatches, waits and raises it to 3. The
            // next call sets TraverseCountDone, pins AtkIndex at 3 and returns false.
            if (Count > 0 && atkIndex >= maxAtkIndex)
            {
                curTree.MainData.SetBoolean("TraverseCountDone", true);
                if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
                {
                    releaseData.SetInt("AtkIndex", maxAtkIndex);
                }

                return false;
            }
            
            //休眠间隔时间
            if (Time > 0)
            {
                // Time is given in seconds and converted to microseconds for the frame timer.
                await battleField.FrameTimer.WaitAsync(FixHelper.MicroSec(Time));
            }
            
            //遍历次数累加
            if (Count > 0 && !battleField.UnAvailableSkill(releaseID))
            {
                // The index is not advanced once the skill release has become unavailable.
                releaseData.AddInt("AtkIndex", 1);
            }

            return true;
        }
    }
}
