/*
 * Trades one owned custom equipment box for an equipment item the client picks: ownership is
 * checked first, both item configs are validated, then the box is spent and the equipment granted.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_EQUIPBOX_USE : RoleCommand
    {
        public override ushort GetMsgID() { return 4109; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int box = args.QueryInt("item");
            int race = args.QueryInt("race");
            int equip = args.QueryInt("equip");
            if (!player.Role.CheckCost(box, 1))
            {
                return ResponseUtil.CommonError("Item_NoExist");
            }
            ItemConfig boxConfig = ItemConfigCategory.Instance.Get(box);
            ItemConfig equipConfig = ItemConfigCategory.Instance.Get(equip);
            // The chosen item must be equipment with the same quality as the box, so a box only
            // yields equipment of its own tier.
            if(!boxConfig.ItemType.Is(ItemType.Box) || boxConfig.ChildType != (int)BoxType.CustomEquipBox || equipConfig == null || !equipConfig.ItemType.Is(ItemType.Equip) || boxConfig.Quality != equipConfig.Quality)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // Nothing is spent until every check passes, so a rejected request leaves the
            // inventory unchanged.
            player.CostItem(box, 1, "装备定制", true);
            player.Role.AddEquip(equip, 1, "装备定制");
            return ResponseUtil.Success;
        }
    }
}
