/*
 * Tohno tower battles use a 180-second limit; every win is verified Direct and losses are not
 * verified.
 */
using ETModel;

namespace ETHotfix
{
    public class BattleArgs_TohnoTower : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            /// 是否胜利
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var id = args.QueryInt("id");
            var no = args.QueryInt("no");
            // The request no picks the level in the 250000 group; that level supplies eteam and is
            // also reported as lv. cpt is fixed at 95000.
            LevelConfig levelConfig = SingleComponent<LevelHelper>.Instance
                .GetLevel(250000, no);
            var eTeam = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelConfig);
            battleDb.SetData("eteam", eTeam);
            var data = new DData();
            data.SetInt("cpt", 95000);
            data.SetInt("lv", no);
            return data;
        }
    }
}
