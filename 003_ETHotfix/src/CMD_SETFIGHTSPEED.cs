/*
 * Saves the requested battle speed index on the role profile and queues a speed-change extra
 * message.
 */
using ETModel;

namespace ETHotfix
{
    //战斗内倍速
    public class CMD_SETFIGHTSPEED : RoleCommand
    {
        public override ushort GetMsgID()
        {
            return 1018;
        }
        
        //请求处理消息抽象方法
        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            DData resDb = new DData();
            int timeScale = args.QueryInt("timeScale");
            // Indexes past the end of GameTimeScale are clamped to the last one: with 4 entries, a
            // request of 7 becomes 3.
            if (timeScale >= CommonConfig.GameTimeScale.Length)
            {
                timeScale = (CommonConfig.GameTimeScale.Length - 1);
            }
            player.Role.Profile.FightSpeed = timeScale;
            player.AddExtraMessage(ExtraMessageType.OnFightSpeedChange);
            return resDb;
        }
    }
}
