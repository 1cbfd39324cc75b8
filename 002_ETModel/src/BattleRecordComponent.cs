using System.Collections.Generic;

namespace ETModel
{
    /// <summary>
    /// Battle records of one game server: one handler per battle type, and the record lists by
    /// cache key.
    /// </summary>
    [HideInHierarchy]
    public class BattleRecordComponent : SingleComponent<BattleRecordComponent>
    {
        public Dictionary<int, IBattleRecordHandler> Handlers = new Dictionary<int, IBattleRecordHandler>();
        public Dictionary<string, BattleRecords> Records = new Dictionary<string, BattleRecords>();
    }
}
