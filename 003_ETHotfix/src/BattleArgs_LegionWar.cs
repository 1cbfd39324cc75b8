/*
 * Legion war battles use Direct verification with a 180-second limit.
 */
using ETModel;
using System;

namespace ETHotfix
{
    /// <summary>
    /// 公会战挑战
    /// </summary>
    public class BattleArgs_LegionWar : BaseBattleArgs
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
            // Reports the legion's MopUpLevel together with the request's star and pointId, and
            // writes the player's stored enemy as eteam.
            var legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, player.Legion.Guid);
            var data = new DData();
            data.SetInt("mopuplv", legion.LegionWar.MopUpLevel);
            data.SetInt("star", args.QueryInt("star"));
            data.SetInt("pointId", args.QueryInt("pointId"));
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            return data;
        }
    }
}
