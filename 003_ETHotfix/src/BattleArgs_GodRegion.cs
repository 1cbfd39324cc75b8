/*
 * Sets up the God Region battle by overriding base hooks: a direct check kind, a maximum time of
 * 180, and enemy team data taken from the player.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 神域之战战斗
    /// </summary>
    public class BattleArgs_GodRegion : BaseBattleArgs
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
            // Writes the player's enemy for this battle type into the passed battleDb under
            // "eteam"; null is returned rather than a DData.
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            return null;
        }
    }
}
