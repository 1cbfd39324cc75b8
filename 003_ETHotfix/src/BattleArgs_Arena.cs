/*
 * Arena challenges always use Battle verification with a 180-second limit and copy the chosen
 * enemy team into the record instead of returning fill data.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 竞技场挑战
    /// </summary>
    public class BattleArgs_Arena : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Battle;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var index = args.QueryInt("index");
            var arenaEnemy = player.GetBattleEnemy(battleType);
            var teams = arenaEnemy.QueryData("teams");
            // index is 1-based over the keys of the enemy's teams, in their enumeration order.
            // Index 2 picks the second key, and any value outside 1..Count adds no eteam.
            var keyList = new List<string>(teams.Keys);
            if (index < 1 || index > keyList.Count) return null;
            var teamData = teams.QueryData(keyList[index - 1]);
            // The enemy's other top-level fields, except teams and ActorId, are added onto the
            // selected team entry before it is stored as eteam.
            foreach (var pair in arenaEnemy)
            {
                if (pair.Key == "teams" || pair.Key == "ActorId") continue;
                teamData.Add(pair.Key, pair.Value);
            }
            battleDb.SetData("eteam", teamData);
            return null;
        }
    }
}
