/*
 * Acts as a behaviour-tree loop condition that returns true until DoArray has been called Count
 * plus ExtLoopCount times, writing the running count to LoopCount; in async mode it raises
 * TraverseTaskCount on the first call and lowers it once when the loop ends, and OnStop resets the
 * counter.
 */
using NPBehave;
using System;
using ETModel;

namespace ETHotfix
{
    [Serializable]
    [NodeMenuLabel("循环次数")]
    public class NPCondLoopCount : NPBaseCondition
    {
        [CustomLabel("次数")]
        public int Count;
        [CustomLabel("是否异步")]
        public bool IsAsync;

        /// <summary>
        /// 计数
        /// </summary>
        private int m_Count;

        protected override bool GetShowSelf => false;

        protected override bool GetShowOpt => false;

        public override bool IsArray { get { return true; } }

        protected override void OnStop()
        {
            base.OnStop();
            m_Count = 0;
        }

        public override async ETModel.ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            DData ddata = RuntimeTree.DData;
            if (IsAsync && m_Count == 0)
            {
                ddata.AddInt("TraverseTaskCount", 1);
            }
            int count = Count + ddata.QueryInt("ExtLoopCount", 0);
            // With Count 3, calls return true at m_Count 0, 1 and 2, and the fourth returns false
            // with LoopCount 4.
            bool result = m_Count++ < count;
            ddata.SetInt("LoopCount", m_Count);

            // This holds only on the first false call (4 - 2 < 3), and m_Count == 1 covers a
            // negative count, so the increment is undone once.
            if (IsAsync && !result && (m_Count == 1 || m_Count - 2 < count))
            {
                RuntimeTree.DData.AddInt("TraverseTaskCount", -1);
            }
            return result;
        }
    }
}
