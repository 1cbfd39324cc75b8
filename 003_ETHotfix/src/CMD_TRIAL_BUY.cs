/*
 * Buys one trial secret shop item for diamonds. The item comes either from the shop node the
 * player is in, marked by a 1-based slot flag, or from the leftover list filled when leaving a
 * shop. Diamonds are checked before any state changes and spent only when the cost is positive.
 * Then the configured bonuses are granted.
 */
using System.Collections.Generic;
using ETModel;


namespace ETHotfix
{
	[Message(HeroTrialOpcode.CMD_TRIAL_BUY)]
	public class CMD_TRIAL_BUY:RoleCommand
    {
        public override ushort GetMsgID() { return HeroTrialOpcode.CMD_TRIAL_BUY; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            bool isFromNode = args.QueryBoolean("isFromNode");
            int nodeId = args.QueryInt("nodeId");
            int configId = args.QueryInt("configId");
            // The client sends a 0-based slot; shop flags are 1-based, matching the i + 1 used
            // when leaving a shop.
            int index = args.QueryInt("index") + 1;
            TrialSecretShopConfig config = TrialSecretShopConfigCategory.Instance.Get(configId);
            if(config == null)
            {
                return ResponseUtil.CommonError();
            }

            // The diamond check comes before any flag is set, so a player who cannot pay leaves
            // the shop state unchanged.
            if(!player.CheckDiamond((int)config.CostCount))
            {
                return ResponseUtil.CommonError(ErrorCode.NotEnough_Diamond);
            }

            if (isFromNode)
            {
                long iid = TrialNodeEns.GetIID(player.Trial.InNode, player.Trial.InStorey);
                TrialShopNodeEns nodeEns = player.TrialNodeContainer.GetNodeByIID(iid) as TrialShopNodeEns;
                // A missing shop node or a slot already flagged is reported as sold out.
                if (nodeEns == null || nodeEns.CheckShopFlag(index))
                {
                    return ResponseUtil.CommonError(ErrorCode.Activity_Shopout);
                }
                nodeEns.SetShopFlag(index, true);
            }
            else
            {
                // The off-node path consumes an entry from ResidueShops, which shop exit fills
                // with items left unbought; reassigning pushes the list back through its setter.
                player.Trial.ResidueShops.Remove(configId);
                player.Trial.ResidueShops = player.Trial.ResidueShops;
            }

            if(config.CostCount > 0)
            {
                player.UseDiamond(config.CostCount, Name);
            }

            var bonus = config.GetBonusInfos();
            int bonusCount = bonus?.Count ?? 0;
            if (bonusCount > 0)
            {
                for (int i = 0; i < bonusCount; i++)
                {
                    // Every bonus uses the config's Seed1 as its seed.
                    player.GiveBonus(bonus[i].ClassId, (int)bonus[i].Amount, Name, 0, (long)config.Seed1);
                }
            }

            return ResponseUtil.Success;
        }
    }
}
