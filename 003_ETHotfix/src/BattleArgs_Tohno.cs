/*
 * Tohno stage battles use a 180-second limit and take the enemy team from the stage's first
 * battle.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 配置关卡
    /// </summary>
    public class BattleArgs_Tohno : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            /// 是否胜利
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            var subId = args.QueryInt("subId");
            /// 不是大关卡
            if (subId % 6 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var id = args.QueryInt("id");
            // Only the first entry of the config's Battles is used, both for the level looked up
            // in the 95000 group and for lv. cpt is fixed at 95000.
            var bossConfig = TohnoLevelConfigCategory.Instance.Get(id);
            LevelConfig levelConfig = SingleComponent<LevelHelper>.Instance
                .GetLevel(95000, bossConfig.Battles[0]);
            var eTeam = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelConfig);
            battleDb.SetData("eteam", eTeam);
            var data = new DData();
            data.SetInt("cpt", 95000);
            data.SetInt("lv", bossConfig.Battles[0]);
            return data;
        }
    }
}
