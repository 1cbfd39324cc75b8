/*
 * Message 1207 passes a client-reported log and the player to TA on the single
 * ThinkingDataComponent instance, and that call's result is the response.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class MSG_REPORT_TA_LOG : RoleCommand
    {
        public override ushort GetMsgID() { return 1207; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return TA.MSG_REPORT_TA_LOG(
               SingleComponent<ThinkingDataComponent>.Instance
               , player, args);
        }
    }
}
