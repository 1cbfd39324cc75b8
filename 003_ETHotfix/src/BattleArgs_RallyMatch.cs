/*
 * Rally match battles use Direct verification with a 180-second limit and NeedLog false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 行会推选比分
    /// </summary>
    public class BattleArgs_RallyMatch : BaseBattleArgs
    {
        public override bool NeedLog
        {
            get { return false; }
        }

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
            // Writes the player's stored enemy as eteam and passes no, rank, round and weaken from
            // the request through unchanged.
            battleDb.SetData("eteam", player.GetBattleEnemy(battleType));
            var data = new DData();
            data.SetInt("no", args.QueryInt("no"));
            data.SetInt("rank", args.QueryInt("rank"));
            data.SetInt("round", args.QueryInt("round"));
            data.SetInt("weaken", args.QueryInt("weaken"));
            return data;
        }
    }
}
