/*
 * Bonus row for a band of ranks. OnInitialized stores Max and Min as Range[0] and Range[1], and
 * Level returns Max.
 */
using System;
using ETModel;

namespace ETHotfix
{
    public class RankBonusConfig : AServerBonusConfig
    {
        protected int m_Level;
        protected int[] m_Range;
        public virtual int Max { get; protected set; }
        public virtual int Min { get; protected set; }
        public virtual int Group { get; protected set; }

        public int[] Range => m_Range;

        public int Level
        {
            get
            {
                Initialize();
                return m_Level;
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Range = new[] {Max, Min};
            m_Level = Max;
        }

        public bool IsInRange(int rank)
        {
            Initialize();
            // Range[0] is the lowest rank included, and a zero Range[1] leaves the band
            // open-ended. Example: Max 4 and Min 10 cover ranks 4 to 10, while Min 0 covers rank 4
            // and every rank after it.
            return rank >= m_Range[0] && (rank <= m_Range[1] || m_Range[1] == 0);
        }

        public int GetLower()
        {
            Initialize();
            return m_Range[0];
        }

        public int GetUpper()
        {
            Initialize();
            return m_Range[1];
        }
    }
}
