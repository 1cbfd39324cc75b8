/*
 * Looks up a stored battle log entity by the "index" string and returns its data under "entity",
 * which is null when no entity is found.
 */
using ETModel;

namespace ETHotfix
{
    public class CMD_BATTLELOGDATA_GET : RoleCommand
    {
        public override ushort GetMsgID() { return 3160; }

        public override async ETTask<DData> ProcessCommand(Player player, DData args)
        {
            string md5 = args.QueryString("index");
            BattleLogDataEntity entity = SingleComponent<BattleLogDataComponent>.Instance.Get(md5);
            DData data = new DData();
            data.Set("entity",entity?.GetDData());
            return data;
        }
    }
}
