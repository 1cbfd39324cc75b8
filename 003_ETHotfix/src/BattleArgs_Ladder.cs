/*
 * Ladder battles use a 180-second limit and take the enemy team from the player.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 全球天梯挑战
    /// </summary>
    public class BattleArgs_Ladder : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            // Counts this battle as BattleCount + 1, so every third one is verified. BattleCount 2
            // gives 3 and Direct; BattleCount 3 gives 4 and None.
            if ((player.LadderInfo.BattleCount + 1) % 3 != 0) return BattleCheckKind.None;
            return BattleCheckKind.Direct;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            return null;
        }
    }
}
