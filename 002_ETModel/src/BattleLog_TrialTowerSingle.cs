using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// A player's trial tower replays, newest first: the single and the all-heroes log lists keep 1 each and share this table.
    /// </summary>
    public class BattleLog_TrialTowerSingle : ABattleLog
    {
        public override int Capacity => 2;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
