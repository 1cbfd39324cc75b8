/*
 * Handles inner command 7043 by reading guid, title and content from the args. It looks up the
 * "fbt" field in the USER Redis hash keyed by guid and "sp", then sends title and content through
 * PushNotificationSystem.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 中央服来的消息推送
    /// </summary>
    public class CMD_CS2G_PUSHNOTIFICATION : AInnerCommand
    {
        public override ushort MsgID => 7043;

        public override async ETTask<DData> Handle(DData args)
        {
            string guid = args.QueryString("guid");
            string title = args.QueryString("title");
            string content = args.QueryString("content");
            string fbt = await Redis.USER.GetHashAsync(RedisConst.GenerateKey(guid, "sp"), "fbt");
            // A missing or empty fbt skips the push, but the command still returns success, so the
            // sender sees no error.
            if (string.IsNullOrEmpty(fbt))
            {
                return ResponseUtil.Success;
            }
            PushNotificationSystem.PushNotification(SingleComponent<PushNotificationComponent>.Instance, fbt, title, content);
            return ResponseUtil.Success;
        }
    }
}
