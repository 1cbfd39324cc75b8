using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Race tower replays of a level, newest first, as many as the level's cached time list (5).
    /// </summary>
    public class BattleLog_RaceTower : ABattleLog
    {
        public override int Capacity => 5;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
