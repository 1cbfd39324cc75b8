using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's god region replays, newest first, as many as the player's god region log list (20).
    /// </summary>
    public class BattleLog_GodRegion : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
