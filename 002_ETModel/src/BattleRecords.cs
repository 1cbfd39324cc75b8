using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// The records under one cache key, listed by group, and the groups changed since they were
    /// last written.
    /// </summary>
    public class BattleRecords
    {
        public Dictionary<int, List<BattleRecord>> Datas = new Dictionary<int, List<BattleRecord>>();
        public HashSet<int> Dirties = new HashSet<int>();
    }
}
