/*
 * Diamond adventure battles are never verified, use a 180-second limit and have NeedLog false.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 钻石大冒险
    /// </summary>
    public class BattleArgs_DiamondAdv : BaseBattleArgs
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
            return BattleCheckKind.None;
        }

        protected override int GetMaxTime()
        {
            return 180;
        }

        protected override DData FillData(DData battleDb)
        {
            var dLv = args.QueryInt("dLv");
            var dNode = args.QueryInt("dNode");
            // The battle level is resolved from config by the request's dLv and dNode pair and
            // reported as lv, alongside the raw pair. cpt is fixed at 100000.
            var dConfig = DiamondAdventureDataConfigCategory.Instance.GetConfig(dLv, dNode);
            var data = new DData();
            data.SetInt("dLv", dLv);
            data.SetInt("dNode", dNode);
            data.SetInt("cpt", 100000);
            data.SetInt("lv", dConfig.BattleId);
            return data;
        }
    }
}
