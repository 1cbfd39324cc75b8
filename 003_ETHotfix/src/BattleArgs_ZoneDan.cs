/*
 * Zone dan battles use Direct verification with a 180-second limit. The player's stored enemy for
 * this battle type goes into the record as eteam, with no fill data of their own.
 */
using ETModel;

namespace ETHotfix
{
    public class BattleArgs_ZoneDan : BaseBattleArgs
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
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            return null;
        }
    }
}
