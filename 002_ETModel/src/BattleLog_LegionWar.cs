using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A legion's war replays, newest first, as many as the legion's war log list (100).
    /// </summary>
    public class BattleLog_LegionWar : ABattleLog
    {
        public override int Capacity => 100;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
