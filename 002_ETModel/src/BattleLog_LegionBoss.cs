using MongoDB.Driver;

namespace ETModel
{
    /// <summary>
    /// Legion boss replays of a group, newest first, 20 like the players' battle log lists.
    /// </summary>
    public class BattleLog_LegionBoss : ABattleLog
    {
        public override int Capacity => 20;

        public override SortDefinition<BattleLog> GetSortDefinition()
        {
            return Builders<BattleLog>.Sort.Descending(x => x.Value);
        }
    }
}
