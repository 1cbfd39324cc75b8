/*
 * Lode boss battles use a 180-second limit and verify only some wins.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 宝典BOSS
    /// </summary>
    public class BattleArgs_LodeBoss : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            /// 是否胜利
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            var id = args.QueryInt("id");
            // The level is the id minus 100, and only wins on levels that are multiples of 5 are
            // verified. Id 105 gives Direct, while 103 or 100 gives None.
            var lv = id - 100;
            /// 不是大关卡
            if (lv <= 0 || lv % 5 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var id = args.QueryInt("id");
            // The request id picks the boss config, whose LevelId is reported as lv. cpt is the
            // player's current BattleChapter.
            var bossConfig = LodeBossConfigCategory.Instance.Get(id);
            var data = new DData();
            data.SetInt("cpt", player.Profile.BattleChapter);
            data.SetInt("lv", bossConfig.LevelId);
            data.SetInt("cid", id);
            return data;
        }
    }
}
