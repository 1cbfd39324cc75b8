using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's training camp replays, newest first, as many as the player's training camp log list (20).
    /// </summary>
    public class BattleLog_CastleTrainCamp : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
