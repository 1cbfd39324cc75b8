/*
 * Handles message 9055, moving a role to the fishing farm given by "id" when that farm isn't
 * locked and the role's fishing level reaches its unlock level.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_FISHING_FARM : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 9055;
        }

        public override async ETTask<DData> ProcessCommand(Role role, DData args)
        {
            //升级农场的等级不能与当前等级相同
            int farm = args.QueryInt("id");
            
            // Choosing the current farm again succeeds without changing anything.
            if (role.FishingInfo.FishFarm == farm)
            {
                return ResponseUtil.Success;
            }
            
            // Either a locked farm or a level below the unlock level fails.
            if (FishFarmConfigCategory.Instance.GetFarmLock(farm) || role.FishingInfo.FishingLevel < FishFarmConfigCategory.Instance.GetFarmUnlockLevel(farm))
            {
                return ResponseUtil.CommonError("Fishing_Farm_Unlock");
            }
            
            //修改玩家农场等级信息
            role.FishingInfo.FishFarm = farm;
            
            return ResponseUtil.Success;
        }
    }
}
