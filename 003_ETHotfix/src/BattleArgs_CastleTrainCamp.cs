/*
 * Castle train camp battles use Direct verification with a 180-second limit. FillData writes the
 * player's stored enemy as eteam and reports the request's defBuffLevel as fill data.
 */
using ETModel;

namespace ETHotfix
{
    public class BattleArgs_CastleTrainCamp : BaseBattleArgs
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
            var data = new DData();
            data.SetInt("defBuffLevel", args.QueryInt("defBuffLevel"));
            return data;
        }
    }
}
