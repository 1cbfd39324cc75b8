/*
 * Builds and serves the per-key data for the "VoidClashBattle" zone theme. Each data object keeps
 * an ordered list of player ids under "allPlayers" and one DData per player, stored under that
 * player's id. Rank queries treat the list order as the ranking, so rank n is list position n - 1.
 * Each player's score is read from their "show" value, with 0 when it is missing.
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace ETModel
{
    public class VoidClashBattleModule : ZoneThemeModule<VoidClashBattleData>
    {
        public override string Name => "VoidClashBattle";

        /// <summary>
        /// Builds the data object for a key and passes markAsDirty on to its constructor.
        /// </summary>
        protected override VoidClashBattleData Create(string key, DData data, bool markAsDirty)
        {
            return new VoidClashBattleData(key, data, markAsDirty);
        }
    }

    /// <summary>
    /// 主题数据
    /// </summary>
    [BsonIgnoreExtraElements(Inherited = true)]
    public class VoidClashBattleData : ThemeModuleData
    {
        /// <summary>
        /// 所有玩家
        /// </summary>
        public void AddPlayer(string iid)
        {
            var allPlayers = GetStringList("allPlayers");
            // The list is null until the first player is added, so a new one is started here.
            allPlayers ??= new List<string>();

            if (!allPlayers.Contains(iid))
            {
                allPlayers.Add(iid);
                // Stores the list only when the id was actually appended, so a duplicate id leaves
                // the stored list unchanged.
                Set("allPlayers", allPlayers);
            }
        }
        
        /// <summary>
        /// Replaces the whole list, which also sets the rank order.
        /// </summary>
        public void SetPlayer(List<string> list)
        {
            Set("allPlayers", list);
        }

        public List<string> GetPlayers()
        {
            return GetStringList("allPlayers");
        }

        /// <summary>
        /// 玩家数据
        /// </summary>
        public void SetPlayerData(string iid, DData data)
        {
            SetData(iid, data);
        }

        public DData GetPlayerData(string iid)
        {
            return GetData(iid);
        }

        /// <summary>
        /// 排名记录
        /// </summary>
        public RankMember[] GetRankRecords(int from, int count)
        {
            var ranks = GetPlayers();

            if (ranks == null || ranks.Count == 0)
                return null;

            // count is capped at the players from rank from onwards. For example, asking for 10 from
            // rank 1 with 3 players gives 3 records.
            if (ranks.Count - from + 1 < count)
                count = ranks.Count - from + 1;
            // Count goes negative when from is past the end. For example, from 6 with 4 players
            // gives 4 - 6 + 1 = -1, which is clamped here to an empty array.
            if (count < 0)
                count = 0;
            

            var records = new RankMember[count];

            // The loop index i is the array slot, and rank from + i sits at list position
            // from + i - 1.
            for (int i = 0; i < count; i++)
            {
                var power = GetPlayerData(ranks[from + i - 1]);
                records[i] = new RankMember {Guid = ranks[from + i - 1], Rank = from + i, Score = power?.QueryInt("show", 0) ?? 0 };
            }

            return records;
        }

        public RankMember GetRankRecord(string me)
        {
            var ranks = GetPlayers();

            if (ranks == null || ranks.Count == 0)
                return null;

            if (ranks.Contains(me))
            {
                var power = GetPlayerData(me);
                // Rank is the 1-based position of the first match in the list.
                return new RankMember {Guid = me, Rank = ranks.IndexOf(me) + 1, Score = power?.QueryInt("show", 0) ?? 0 };
            }

            // A player missing from the list gets rank 0 and the default score.
            return new RankMember {Guid = me, Rank = 0};
        }

        public VoidClashBattleData(string index, DData data, bool markAsDirty = false) : base(index, data, markAsDirty)
        {
        }
    }
}
