using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Race tower replays of a level, lowest power first, as many as the level's cached power list (5).
    /// </summary>
    public class BattleLog_RaceTowerX : ABattleLog
    {
        public override int Capacity => 5;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Ascending(x => x.Value);
        }
    }
}
