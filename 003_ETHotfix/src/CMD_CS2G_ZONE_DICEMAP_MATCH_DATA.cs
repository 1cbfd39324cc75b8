/*
 * Handles command 16001 by reading "guid" (null if absent), converting it with RadixHelper.UID,
 * awaiting the player's load, then exporting that player's DiceMapInfo match data.
 */
using ETModel;
namespace ETHotfix
{
    public class CMD_CS2G_ZONE_DICEMAP_MATCH_DATA : AInnerCommand
    {
        public override ushort MsgID { get => 16001; }

        public override async ETTask<DData> Handle(DData args)
        {
            string guid = args.QueryString("guid", null);
            var model = await SingleComponent<PlayerComponent>.Instance
                .GetOrLoad(RadixHelper.UID(guid));
            return DiceMapInfoExtension.ExportMatchData(model.DiceMapInfo);
        }
    }
}
