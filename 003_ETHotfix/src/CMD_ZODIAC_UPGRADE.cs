/*
 * Handles message 1751 by awaiting the upgrade handler on the shared ZodiacHelper instance with
 * the player and arguments.
 */
using MongoDB.Bson;
using ETModel;
namespace ETHotfix
{
	[Message(1751)]
	public class CMD_ZODIAC_UPGRADE : RoleCommand
	{
		public override ushort GetMsgID() => 1751;

        public override async ETTask<DData> ProcessCommand(ETModel.Player player, DData args)
        {
            return await SingleComponent<ZodiacHelper>.Instance.CMD_ZODIAC_UPGRADE(player, args);
        }
    }
}
