/*
 * Moves the tree's position to one of a configured set of offsets, added to a base position locked
 * on first use. Offsets are chosen in order, at random with repeats, or from a random selection of
 * Count indices that is drawn again each cycle. m_Index and m_Array carry that choice between
 * calls, and OnStop resets them.
 */
using System;
using ETModel;
using Self.FixMath;
using NPBehave;
using Self.RuntimeTree;

namespace ETHotfix
{
    /// <summary>
    /// 随机位置偏移组
    /// </summary>
    [Serializable]
    [NodeMenuLabel("1_技能位置/随机技能位置偏移")]
    public class NPSetRandPos: NPImpactData
    {
        /// <summary>
        /// M个位置中选择N个
        /// </summary>
        [CustomLabel("个数")]
        public int Count;
        
        /// <summary>
        /// 是否随机
        /// </summary>
        [CustomLabel("随机")]
        public bool IsRandom = false;
        
        [CustomLabel("可重复")]
        public bool IsRepeat = false;
        
        public VectorArray PosArray = new VectorArray();

        /// <summary>
        /// The next slot to use. It is shared by the sequential mode and the non-repeating random
        /// mode.
        /// </summary>
        [NonSerialized] private int m_Index;
        
        [NonSerialized] private int[] m_Array;
        
        public override bool IsArray => true;
        
        protected override bool IsChangePos => true;

        protected override void OnStop()
        {
            base.OnStop();
            m_Array = null;
            m_Index = 0;
        }

        public override async ETTask<bool> DoArray(BaseBattleField battleField, long releaseID, LongArray targets)
        {
            var runTimeTree = OwnerRuntimeTree as ETRuntimeTree;
            if (PosArray == null || PosArray.List.Count == 0)
            {
                Log.Error("设置了空的位置组");
                return true;
            }

            var lockName = "LockPos";
            // LockPos is taken from Position only once, so every offset is added to the same base
            // instead of building on earlier moves.
            if (!runTimeTree.DData.ContainsKey(lockName))
            {
                runTimeTree.DData.Set(lockName, runTimeTree.DData.QueryFix3("Position"));
            }
            var location = runTimeTree.DData.QueryFix3(lockName);
            var total = PosArray.List.Count;
            int index;
            // Sequential mode cycles 0, 1, 2, 0 for three entries.
            if (!IsRandom)
            {
                index = m_Index;
                m_Index++;
                if (m_Index >= total)
                {
                    m_Index = 0;
                }
            }
            else
            {
                if(IsRepeat)
                    index = battleField.BattleInfo.FightRandom.Next(total);
                else
                {
                    // A new selection is drawn whenever the previous one is used up. A Count of 0
                    // or below selects all entries.
                    if (m_Array == null || m_Index == 0)
                    {
                        m_Array = battleField.BattleInfo.FightRandom
                            .SelectNFromM(total, Count > 0? Count : total);
                    }
                    index = m_Array[m_Index];
                    m_Index++;
                    if (m_Index >= m_Array.Length)
                    {
                        m_Index = 0;
                    }
                }
            }
            var pos = PosArray[index].Value;
            // The x offset is multiplied by the unit's Forward, so the pattern follows its facing.
            if (pos.x != Fix64.zero)
                pos.x *= runTimeTree.SubUnit.Forward;
            location += pos;
            runTimeTree.SetPosition(location);
            return true;
        }
    }
}
