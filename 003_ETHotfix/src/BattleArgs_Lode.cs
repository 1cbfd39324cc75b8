/*
 * Lode battles are never verified and use a 180-second limit.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 宝典
    /// </summary>
    public class BattleArgs_Lode : BaseBattleArgs
    {
        protected override bool PreCheck()
        {
            return base.PreCheck();
        }

        protected override BattleCheckKind GetCheckKind()
        {
            var isWin = args.QueryBoolean("isWin");
            return BattleCheckKind.None;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var lodeId = args.QueryInt("id");
            LodeEns lodeEns = player.Lodes.Get(lodeId);
            // The challenge level comes from the config for the next level, Level + 1. A lode at
            // level 4 reports the Challenge of level 5's config as lv, with llv 4 and cpt fixed at
            // 70000.
            int lvId = lodeEns.GetLodeConfig(lodeEns.Level + 1).Challenge;

            var data = new DData();
            data.SetInt("cpt", 70000);
            data.SetInt("lv", lvId);
            data.SetInt("lid", lodeId);
            data.SetInt("llv", lodeEns.Level);
            return data;
        }
    }
}
