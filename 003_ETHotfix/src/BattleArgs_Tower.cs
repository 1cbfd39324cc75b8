/*
 * Sets the rules for tower battles. A reported win on a tower level that is a multiple of ten gets
 * a direct check, and any other result gets none. The battle record stores the enemy team and the
 * level for the current tower level, and the caller gets the level back.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 试胜
    /// </summary>
    public class BattleArgs_Tower : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            // For example, level 20 leaves remainder 0 and is checked, while level 23 leaves 3 and
            // is not. Level 0 also leaves 0.
            if (player.Profile.TowerLevel % 10 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            LevelConfig levelConfig = SingleComponent<LevelHelper>.Instance
                .GetLevel(50000, player.Profile.TowerLevel);
            var eTeam = SingleComponent<LevelHelper>.Instance.GetLevelTeam(levelConfig);
            battleDb.SetData("eteam", eTeam);
            battleDb.SetInt("checklv", player.Profile.TowerLevel);
            data.SetInt("lv", player.Profile.TowerLevel);
            return data;
        }
    }
}
