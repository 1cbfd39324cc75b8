using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Normal-level replays of a level, newest first, as many as the level's cached time list (5).
    /// </summary>
    public class BattleLog_Normal : ABattleLog
    {
        public override int Capacity => 5;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
