/*
 * Handles message 1753 by awaiting the stele-upgrade handler on the shared ZodiacHelper instance
 * with the player and arguments.
 */
using MongoDB.Bson;
using ETModel;
namespace ETHotfix
{
	[Message(1753)]
	public class CMD_ZODIAC_STELE_UPGRADE : RoleCommand
	{
		public override ushort GetMsgID() => 1753;

        public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
        {
            return await SingleComponent<ZodiacHelper>.Instance.CMD_ZODIAC_STELE_UPGRADE(player, args);
        }
    }
}
