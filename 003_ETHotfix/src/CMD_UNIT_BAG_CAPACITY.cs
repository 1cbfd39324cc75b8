/*
 * Expands the unit bag by one level. The config for the current level supplies the diamond price,
 * which is spent before the level goes up.
 */
using System.Linq;
using ETModel;

namespace ETHotfix
{
    //扩容战姬背包
    public class CMD_UNIT_BAG_CAPACITY : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 2005;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData resDb = new DData();
            int num = player.Profile.UnitBagLevel;

            // UnitBagLevel is the config key, so the config for level n holds the price of going
            // to n+1. The Count check stops growth once the level reaches the number of configs.
            UnitBagConfig unitBagCapacity = UnitBagConfigCategory.Instance.Get(num);
            //判断下一个容量配置是否存在,存在则++，不存在则返回
            if (unitBagCapacity == null || num >= UnitBagConfigCategory.Instance.Count)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            //判断钻石是否足够
            if (player.Profile.Diamond < unitBagCapacity.Diamond)
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }
            
            //执行
            player.UseDiamond(unitBagCapacity.Diamond, "单位背包扩容");
            player.Profile.UnitBagLevel = num + 1;
            await ETTask.CompletedTask;
            return resDb;
        }
    }
}
