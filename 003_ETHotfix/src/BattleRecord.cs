/*
 * Two thin handlers for battle records, messages 1208 and 1209, that pass the request to
 * BattleRecordSystem along with the shared BattleRecordComponent instance.
 */
using ETModel;
using static ETModel.Serializer;

namespace ETHotfix
{
    public class CMD_LOAD_BATTLE_RECORD : RoleCommand
    { 
        public override ushort GetMsgID() { return 1208; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            // Loading passes only the request arguments. The player is not forwarded, unlike the
            // query handler below.
            return BattleRecordSystem.CMD_LOAD_BATTLE_RECORD(
                SingleComponent<BattleRecordComponent>.Instance
                , args);
        }
    }

    public class CMD_QUERY_BATTLE_RECORD : RoleCommand
    {
        public override ushort GetMsgID() { return 1209; }
        public override ETTask<DData> ProcessCommand(Player player, DData args)
        {
            return BattleRecordSystem.CMD_QUERY_BATTLE_RECORD(
                SingleComponent<BattleRecordComponent>.Instance
                , player, args);
        }
    }
}
