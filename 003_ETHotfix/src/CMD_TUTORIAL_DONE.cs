/*
 * Marks a tutorial step as done. The key must be non-empty and known to TutorialMgr, and it is
 * then stored through SetTutorials and answered with an empty response.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_TUTORIAL_DONE : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1006;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData res = new DData();
            string key = args.QueryString("key");
            if (string.IsNullOrEmpty(key) || TutorialMgr.Instance.GetTypeKey(key) == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            player.SetTutorials(key);
            return res;
        }
    }
}
