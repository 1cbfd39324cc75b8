/*
 * Turns lucky value into boxes: each 1000 points is spent on one item 1453, repeating while enough
 * remains. A balance below 1000 returns an error.
 */
using ETModel;

namespace ETHotfix
{
    //幸运值开宝箱
    public class CMD_EMBLEM_BOX : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 4237;
        }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            if (player.Profile.EmblemValue < 1000)
            {
                return ResponseUtil.CommonError("Emblem_NotEnough_Lucky");
            }
            var ct = 0;
            while (player.Profile.EmblemValue >= 1000)
            {
                player.Profile.EmblemValue -= 1000;
                player.GiveBonus(1453, 1, "纹章宝箱");
                // ct is compared before it is incremented, so the loop breaks after at most 101
                // grants.
                if (ct++ >= 100)
                {
                    break;
                }
            }
           
            return await ResponseUtil.SuccessTask();
        }
    }
}
