/*
 * Opens a chosen number of custom boxes and grants the reward item the player picked from the box
 * group. It checks, in order, the request fields, that the item is a custom box, that the box is
 * usable and owned in the requested amount, and that the group offers the picked item. Only after
 * all checks pass are the boxes spent and the reward granted.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_CUSTOMBOX_USE : RoleCommand
    {
        public override ushort GetMsgID() { return 4107; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            int item = args.QueryInt("item");
            int num = args.QueryInt("num");
            // A zero item or a non-positive count is rejected before any config lookup.
            if(item == 0 || num <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            ItemConfig config = ItemConfigCategory.Instance.Get(id);
            if (config == null || !CompareUtil.Is(config.ItemType, ItemType.BOX_CUSTOM))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (!config.IsUse)
            {
                return ResponseUtil.CommonError("Item_Disable");
            }
            if (!player.Role.CheckCost(config.Id, num))
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }
            
            BoxGroupConfig boxGroupConfig = BoxConfigCategory.Instance.GetConfig(id);
            if (boxGroupConfig == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            BoxConfig boxConfig = boxGroupConfig.GetCustom(item);
            // A pick the group does not offer is logged and rejected before any box is spent.
            if (boxConfig == null)
            {
                Log.Error($"Bad bonus {item} of custom box {boxGroupConfig.Id}");
                return ResponseUtil.CommonError("Data_Error");
            }

            player.CostItem(id, num, "道具使用", true);
            
            // The reward is the box count times the choice's Amount: 3 boxes with Amount 10 give
            // 30 of the item.
            num *= boxConfig.Amount;
            // When Amount is zero or less, the boxes are still spent but no bonus is given.
            if (num > 0)
            {
                player.GiveBonus(item, num, "自选宝箱使用", seed: boxConfig.Seed);
            }
            return await ResponseUtil.SuccessTask();
        }
    }
}
