/*
 * Turns configured materials into a crafted item, n times in one request. Every input is checked
 * before any cost is taken, so a failed check never leaves a partial deduction. All products are
 * 32-bit checked in long arithmetic: config.ItemNum * n, and each CostNum[i] * n.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 道具合成
    /// </summary>
    public class CMD_ITEM_PROP_SYNTHESIS : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4113;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData response = new DData();

            int id = args.QueryInt("id");
            int num = args.QueryInt("n");
            PropSynthesisConfig config = PropSynthesisConfigCategory.Instance.Get(id);
            // Rejects an unknown recipe, a count of zero or less, and an output total beyond int
            // range. For example, an ItemNum of 2 with n = 1,500,000,000 gives 3,000,000,000 and
            // is refused.
            if (config == null || num <= 0 || (long)config.ItemNum * num > int.MaxValue)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // CostId and CostNum are parallel arrays, so a length mismatch is treated as bad
            // config data.
            if (config.CostId == null || config.CostNum == null || config.CostId.Length != config.CostNum.Length)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            for (int i = 0; i < config.CostId.Length; i++)
            {
                // For example, a CostNum of 3 with n = 4 requires 12 of that material.
                long cost = (long)config.CostNum[i] * num;
                if (cost > int.MaxValue || !player.Role.CheckCost(config.CostId[i], (int)cost))
                {
                    return ResponseUtil.CommonError("NotEnough_Material");
                }
            }

            // Deduction runs only after every material passed CheckCost in the loop above.
            for (int i = 0; i < config.CostId.Length; i++)
            {
                player.CostItem(config.CostId[i], config.CostNum[i] * num, "新道具合成");
            }

            player.GiveBonus(config.ItemId, config.ItemNum * num, "新道具合成");

            return response;
        }
    }
}
