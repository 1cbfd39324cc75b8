/*
 * Unlocks one or more systems for the player. Each UnlockSystem call is awaited in list order, and
 * the ids are echoed back under "unlocks".
 */
using ETModel;
using System.Collections.Generic;


namespace ETHotfix
{
    //解锁权益
    public class CMD_UNLOCK: RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1004;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            int id = args.QueryInt("id");
            List<int> arr = args.QueryIntList("array");
            // Without an array, only the single id is used, so a request with id 5 and no array
            // unlocks just 5.
            if (arr == null)
            {
                arr = new List<int> { id };
            }
            for (int i = 0; i < arr.Count; i++)
            {
                await player.UnlockSystem(arr[i]);
            }
            return new DData("unlocks", arr);
        }
    }
}
