/*
 * Normal stage battles use a 180-second limit and report the player's current chapter and level as
 * fill data.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 普通关卡
    /// </summary>
    public class BattleArgs_Normal : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            /// 前两章
            if (player.Role.Profile.BattleChapter <= 2) return true;
            return false;
        }

        protected override BattleCheckKind GetCheckKind()
        {
            /// 是否胜利
            if (args.QueryBoolean("isWin") == false) return BattleCheckKind.None;
            /// 不是大关卡
            int level = player.Role.Profile.BattleLevel;
            // Only wins at a non-zero level divisible by 5 are verified: level 10 gives Direct,
            // and level 7 gives None.
            if (level == 0 || level % 5 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var data = new DData();
            data.SetInt("cpt", player.Profile.BattleChapter);
            data.SetInt("lv", player.Profile.BattleLevel);
            return data;
        }
    }
}
