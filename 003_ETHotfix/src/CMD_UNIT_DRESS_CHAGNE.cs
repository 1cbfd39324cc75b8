/*
 * Buys an outfit with item 1173. The dress config must have a positive price, be enabled in
 * ItemOpenConfigCategory, and not be owned yet.
 */
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 战姬皮肤兑换
    /// </summary>
    public class CMD_UNIT_DRESS_CHAGNE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2037;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            var id = args.QueryInt("id");
            UnitDressConfig config = UnitDressConfigCategory.Instance.Get(id);
            if (config == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            if (config.Price > 0 && ItemOpenConfigCategory.Instance.IsEnable(config.Id))
            {
                if (player.Profile.GetHaveDress(config.SaveKey))
                {
                    return ResponseUtil.CommonError("Data_Error");
                }

                // With a price of 30 and 25 items held, the request fails; with 30 or more held,
                // exactly the price is taken and the dress item is added.
                if (player.GetItemNum(1173) < config.Price)
                {
                    return ResponseUtil.CommonError("Draw_NotEnough_RaceToken");
                }
                player.CostItem(1173, config.Price, "皮肤兑换", true);
                player.Role.AddDressItem(id, "皮肤兑换", 0);
            }
            else
            {
                // A price of zero or a disabled outfit cannot be bought here.
                return ResponseUtil.CommonError("Data_Error"); 
            }
            return ResponseUtil.Success;
        }
    }
}
