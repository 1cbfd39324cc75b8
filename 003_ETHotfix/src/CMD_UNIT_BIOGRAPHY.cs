/*
 * Claims a unit biography reward by id. The config must exist, IsRec must be false and IsUnlock
 * true for the player; the bonuses are then given and the id is recorded under UnitBiography.
 */
using ETModel;
using Model;

namespace ETHotfix
{
    //领取战姬专属传记奖励
    public class CMD_UNIT_BIOGRAPHY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2025;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            UnitBiographyConfig config = UnitBiographyConfigCategory.Instance.Get(id);
            //判断领取条件
            if(config == null || config.IsRec(player) || !config.IsUnlock(player))
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            //领取奖励
            player.Role.GiveBonus(config.GetBonusInfos(), "单位传记");
            //记录
            player.SetRecord(RecordType.UnitBiography, id, true);
            // An empty DData is the success reply.
            return new DData();
        }
    }
}
