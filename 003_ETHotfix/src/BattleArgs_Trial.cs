/*
 * Trial battles are never verified and use a 180-second limit. The player's stored enemy becomes
 * eteam, and the request's nodeId and eventType are reported as fill data.
 */
using ETModel;

namespace ETHotfix
{
    public class BattleArgs_Trial : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            return BattleCheckKind.None;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            var data = new DData();
            data.SetInt("nodeId", args.QueryInt("nodeId"));
            data.SetInt("eventType", args.QueryInt("eventType"));
            return data;
        }
    }
}
