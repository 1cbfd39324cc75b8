/*
 * Home guard battles allow 500 seconds, take the enemy team from the player and verify only some
 * wins.
 */
using ETModel;

namespace ETHotfix
{
    //家园守卫挑战
    public class BattleArgs_HomeGuard : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            // Only wins where the player's EndlessLevel is a non-zero multiple of 3 are verified:
            // level 6 gives Direct, while 7 or 0 gives None.
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            int level = player.HomeGuardInfo.EndlessLevel;
            if (level == 0 || level % 3 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 500;
        }

        protected override DData FillData(DData battleDb)
        {
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            var data = new DData();
            // cpt is fixed at 115000; lv, isEndless and enemyLevel are copied from the request.
            data.SetInt("cpt", 115000);
            data.SetInt("lv", args.QueryInt("lv"));
            data.SetBoolean("isEndless", args.QueryBoolean("isEndless"));
            data.SetInt("enemyLevel", args.QueryInt("enemyLevel"));
            return data;
        }
    }
}
