using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Tower replays of a stage, newest first, as many as the stage's cached time list (5).
    /// </summary>
    public class BattleLog_Tower : ABattleLog
    {
        public override int Capacity => 5;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
