using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's ladder (and rally match) replays, newest first, as many as the player's ladder log list (20).
    /// </summary>
    public class BattleLog_Ladder : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
