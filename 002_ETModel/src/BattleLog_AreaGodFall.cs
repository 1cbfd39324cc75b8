using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's god fall replays, newest first, as many as the player's god fall log list (40).
    /// </summary>
    public class BattleLog_AreaGodFall : ABattleLog
    {
        public override int Capacity => 40;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
