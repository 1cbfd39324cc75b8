using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Tower replays of a stage, lowest power first, as many as the stage's cached power list (5).
    /// </summary>
    public class BattleLog_TowerX : ABattleLog
    {
        public override int Capacity => 5;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Ascending(x => x.Value);
        }
    }
}
