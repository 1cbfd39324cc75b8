/*
 * Handles message 9054. Each bait type "t" is a bit in FreeBait. The first claim of a type sets
 * its bit and grants five of item 1282, and later claims get Reward_Received.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_BALANCE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9054;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            //领取免费鱼饵，每种类型只能领取一次
            int type = args.QueryInt("t");
            int freeBait = role.FishingInfo.FreeBait;
            if (BitsHelper.CheckBit(freeBait, type))
            {
                return ResponseUtil.CommonError("Reward_Received");
            }

            // The bit is set on a local copy and then written back, because SetBit takes its value
            // by ref.
            BitsHelper.SetBit(ref freeBait, type, true);
            role.FishingInfo.FreeBait = freeBait;
            role.GiveBonus(1282, 5, "钓鱼免费鱼饵");
            return ResponseUtil.Success;
        }
    }
}
