/*
 * Ranks friend candidates by a packed 64-bit score and keeps only the best of them, up to a fixed
 * capacity. Initialize resets the selector with excluded keys, the caller's power and the current
 * time. Insert then scores each entry and adds it to a list sorted by descending score, dropping
 * the lowest entry when the list is full. Take copies the top entries into a result through a
 * converter. The component holds one selector with capacity 80, so callers share its state and
 * must call Initialize before each round of Insert calls.
 */
using System;
using System.Collections.Generic;

namespace ETModel
{
    [HideInHierarchy]
    public class FriendComponent : SingleComponent<FriendComponent>
    {
        public FriendSelector Selector = new FriendSelector(80);
    }

    public class FriendSelector
    {
        public readonly int Capacity;

        private readonly int m_LastIndex;
        private HashSet<string> m_Exclude;
        private List<Candidate> m_Datas;

        private long m_Now;
        private long m_RefPower;
        private long m_Range;

        public FriendSelector(int capacity)
        {
            this.Capacity = capacity;
            // This is the slot of the lowest-scored candidate once the list is full.
            m_LastIndex = capacity - 1;
            m_Exclude = new HashSet<string>();
            m_Datas = new List<Candidate>(capacity);
        }

        public void Initialize(IList<string> exclude, long power, long now)
        {
            m_Datas.Clear();
            m_Exclude.Clear();
            m_Now = now;
            m_RefPower = power;
            // A power within 10% of the caller's counts as close. For example, a power of 5000
            // gives a range of 500.
            m_Range = power / 10;
            if (exclude != null)
            {
                foreach (var key in exclude)
                {
                    m_Exclude.Add(key);
                }
            }
        }

        public void Insert(string guid, DData data)
        {
            if (m_Exclude.Contains(guid))
            {
                return;
            }

            long lont = data.QueryLong("lont");
            long loft = data.QueryLong("loft");
            int timeLater = 0;
            // The time since logout counts only when the logout is later than the login. Otherwise
            // timeLater stays 0 and the entry is scored as online.
            if (loft > lont)
            {
                timeLater = (int)(m_Now - loft);
            }

            // The limit 3600 * 24 treats now and loft as seconds, so entries last seen more than
            // 86400 units ago are skipped.
            if (timeLater > 3600 * 24)
            {
                // 1天以前登录过，不参与匹配
                return;
            }

            // Higher bits dominate the ulong comparison. Being online (bit 61) outranks being
            // within range (bit 60), and both outrank the fields written into the lower bits.
            ulong score = 0;
            if (timeLater == 0) // 在线
            {
                SortHelper.SetSortValueBits(ref score, 61, true);
            }
            else
            {
                SortHelper.SetSortValueBits(ref score, 0, 17, timeLater, true);
            }

            // The difference is narrowed to int before its absolute value is taken and packed into
            // bits 18 and up.
            int diffPower = (int)(data.QueryLong("mpw") - m_RefPower);
            if (diffPower > 0) // 主公战力大于自己的＋
            {
                SortHelper.SetSortValueBits(ref score, 17, true);
            }

            diffPower = Math.Abs(diffPower);
            if (diffPower <= m_Range)
            {
                SortHelper.SetSortValueBits(ref score, 60, true);
            }

            SortHelper.SetSortValueBits(ref score, 18, 32, diffPower, true);

            Insert(guid, data, score);
        }

        private void Insert(string guid, DData data, ulong score)
        {
            // When the list is full, a score that is not strictly above the last entry is
            // rejected, so on a tie the earlier candidate stays. Otherwise the last entry is
            // removed first, to keep the count at Capacity.
            if (m_Datas.Count >= Capacity)
            {
                ulong last = m_Datas[m_LastIndex].Score;
                if (score <= last)
                {
                    return;
                }

                m_Datas.RemoveAt(m_LastIndex);
            }

            int pos = GetInsertPos(score);
            m_Datas.Insert(pos, new Candidate { Guid = guid, Data = data, Score = score });
        }

        /// <summary>
        /// Binary search over a list sorted in descending order. For scores [9,7,3] and a new score
        /// of 5: mid 1 (7&gt;5) sets begin to 2, then mid 2 (3&lt;5) sets end to 2, so the result
        /// is 2. An equal score returns its index, so the new entry goes before it.
        /// </summary>
        private int GetInsertPos(ulong score)
        {
            int begin = 0;
            int end = m_Datas.Count; // exclude
            while (end - begin > 0)
            {
                int mid = (begin + end) >> 1;
                ulong midVal = m_Datas[mid].Score;
                if (midVal > score)
                {
                    begin = mid + 1;
                }
                else if (midVal < score)
                {
                    end = mid;
                }
                else
                {
                    return mid;
                }
            }

            return begin;
        }

        public void Take(DData result, int count, Func<DData, DData> converter)
        {
            // The count is clamped, so asking for more than are held copies only the entries held.
            count = Math.Min(count, m_Datas.Count);
            for (int i = 0; i < count; i++)
            {
                var candidate = m_Datas[i];
                result.Set(candidate.Guid, converter.Invoke(candidate.Data));
            }
        }

        private class Candidate
        {
            public string Guid;
            public DData Data;
            public ulong Score;
        }
    }
}
