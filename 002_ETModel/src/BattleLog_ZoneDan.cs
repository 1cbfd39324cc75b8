using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's zone dan replays, newest first, as many as the player's zone dan log list (20).
    /// </summary>
    public class BattleLog_ZoneDan : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
