/*
 * Converts chips of chosen shapes into each shape's configured decompose item. Every key of the
 * request is read as a shape ID and its value as the chip count to convert.
 */
using System;
using ETModel;
namespace ETHotfix
{
    public class CMD_ARK_DECOMPOSECHIP : RoleCommand
    {
        public override ushort GetMsgID() { return 7560; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // A missing or empty request is rejected before any item is touched.
            if(args == null || args.Count <= 0)
            {
                return ResponseUtil.CommonError("ArkLab_Shape_NotSelected");
            }
            foreach(var pair in args)
            {
                int shape = Convert.ToInt32(pair.Key);
                int count = args.QueryInt(pair.Key);
                ShapesConfig shapeConfig = ShapesConfigCategory.Instance.Get(shape);
                int chipId = ItemHelper.GetPieceId(shapeConfig.Item);
                // Entries with a non-positive count or too few chips are skipped silently, so the
                // request can succeed while converting nothing.
                if (count > 0 && player.Role.CheckCost(chipId, count))
                {
                    player.CostItem(chipId, count, "形态碎片分解", true);
                    // The reward scales with count: DItemNum 5 and count 3 gives 15 of DItem.
                    player.GiveBonus(shapeConfig.DItem, shapeConfig.DItemNum * count,"形态碎片分解");
                }
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
