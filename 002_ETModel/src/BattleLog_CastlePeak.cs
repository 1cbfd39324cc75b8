using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's castle peak replays, newest first, as many as the player's castle peak log list (20).
    /// </summary>
    public class BattleLog_CastlePeak : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
