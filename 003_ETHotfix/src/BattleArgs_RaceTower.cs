/*
 * Race tower battles use Direct verification with a 180-second limit and take the enemy team from
 * level config.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 种族试炼
    /// </summary>
    public class BattleArgs_RaceTower : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var race = args.QueryInt("race");
            var level = args.QueryInt("level");
            // The first GetLevel argument steps by 1000 per race: race 1 uses 56000 and race 3
            // uses 58000. The request level picks the entry within it.
            var levelConfig = SingleComponent<LevelHelper>.Instance.GetLevel(56000 + 1000 * (race - 1), level);
            var eTeam = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelConfig);
            battleDb.SetData("eteam", eTeam);
            var data = new DData();
            data.SetInt("race", race);
            data.SetInt("level", level);
            return data;
        }
    }
}
